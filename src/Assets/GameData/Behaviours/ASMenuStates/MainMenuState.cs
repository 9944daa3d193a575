/*
 * Runs the main menu as a state of the ASMenu state machine. Enter builds a per-option
 * availability mask from the game state and Steam status, then hands the mask, object slots and
 * names to a shared MainMenuCommonState. Execute waits while a window is open, lets that helper
 * process navigation, and dispatches the confirmed option to it. Back leaves the menu, and Trial
 * builds go to the demo final screen instead of exiting.
 */
using UnityEngine;


namespace Behaviours.ASMenuStates
{
//====================================================================
/// <summary>
/// MainMenu state.
/// </summary>

public class MainMenuState : FSMState<ASMenu>
{
	/// <summary>
	/// Indexed by EOptions, so it holds eight entries; Continue (index 0) is false in every branch
	/// of Enter.
	/// </summary>
	private bool[] optionAvailable;

	public enum EOptions
	{
		Continue,
		StartNewGame,
		Statistics,
		Leaderboards,
		Achievements,
		Help,
		Unlock,
		Exit,
		Max,
	}
			
	/// <summary>
	/// Sized by Max and starts with null entries, which CommonEnter must fill before any entry is
	/// read.
	/// </summary>
	private GameObject[] optObjects = new GameObject[(int)EOptions.Max];
	
	/// <summary>
	/// Order must match EOptions; for example Unlock (6) maps to "OPTUnlockFullGame".
	/// </summary>
	private string[] nameObjects = new string[(int)EOptions.Max] { "OPTContinue", "OPTStartNewGame", "OPTStatistics",  "OPTLeaderboards" , "OPTAchievements", "OPTHelp", "OPTUnlockFullGame", "OPTExit"};
	
	private MainMenuCommonState Common = new MainMenuCommonState();

	#region FSMState<ASMenu> implementation

	public void Enter(ASMenu entity)
	{	
		if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			optionAvailable = new bool[] {false, true, true, true, true, true, true, true};
		else if (entity.dManager.gameState == DataManager.GameState.Trial)
			optionAvailable = new bool[] {false, true, true, false, false, true, true, true};
		else
			optionAvailable = new bool[] {false, true, true, false, false, true, false, true};
		
		// Applied after the game-state branch, so it also clears Leaderboards and Achievements for
		// Full and DLC states.
		if (!entity.dManager.swSteamInitialized)
		{
			optionAvailable[(int)EOptions.Leaderboards] = false;
			optionAvailable[(int)EOptions.Achievements] = false;
		}
		
		// Must precede the Unlock label lookup below, which reads optObjects[Unlock].
		Common.CommonEnter (entity, (int)EOptions.Max, optionAvailable, optObjects, nameObjects);
		
		// UNLOCK MENU OPTION LOCALIZATION
		if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			optObjects[(int)EOptions.Unlock].GetComponent<MenuText>().AssignLocalizedText("MAINMENU_DOWNLOADCONTENT");
		else
			optObjects[(int)EOptions.Unlock].GetComponent<MenuText>().AssignLocalizedText("MAINMENU_UNLOCKFULLGAME");
	}
	

	
	public void Execute(ASMenu entity)
	{
		// While a window is open, OK and Back are both ignored and DLC title texts are not
		// updated.
		if (entity.dManager.GetWindowManager().IsWindowEnabled())
			return;
		
		Common.CommonExecute ((int)EOptions.Max, optionAvailable, optObjects);
		
		if (entity.GetPad().GetUIOk())
		{
			switch ((EOptions)Common.GetSelected())
			{
			case EOptions.Continue:
				Common.OnContinue();
				break;
				
			case EOptions.StartNewGame:
				Common.OnStartNewGame();
				break;

			case EOptions.Statistics:
				Common.OnStatistics();
				break;
				
			case EOptions.Leaderboards:
				Common.OnLeaderboards();
				break;
				
			case EOptions.Achievements:
				Common.OnAchievements();
				break;
				
			case EOptions.Help:
				Common.OnHelp();
				break;
				
			case EOptions.Unlock:
				Common.OnUnlock();
				break;
				
			case EOptions.Exit:
				// Trial builds show the demo final screen rather than exiting.
				if(entity.dManager.gameState == DataManager.GameState.Trial)
					entity.ChangeState(ASMenu.State.DemoFinalScreen);
				else
					Common.OnExit();
				break;
			}
		}
		
		// Checked even when OK was pressed in the same frame, and independent of the selection.
		if (entity.GetPad().GetUIBack())
		{
			if(entity.dManager.gameState == DataManager.GameState.Trial)
				entity.ChangeState(ASMenu.State.DemoFinalScreen);
			else
				Common.OnExit();
		}
		
		Common.UpdateDLCTitleTexts();
	}
	
	public void Exit(ASMenu entity)
	{	
		Common.CommonExit();
	}
	
	public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
	{
	}
	
	#endregion
}
}
