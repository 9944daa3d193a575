/*
 * Runs a reduced five-option main menu as a state of the ASMenu state machine, with the
 * Achievements, Unlock and Exit entries left out. Enter picks the availability mask from the game
 * state only and passes it to a shared MainMenuCommonState. Execute waits while a window is open,
 * lets the helper process navigation and dispatches the confirmed option; Back input and DLC title
 * texts are not handled here.
 */
using UnityEngine;


namespace Behaviours.ASMenuStates
{
//====================================================================
/// <summary>
/// MainMenu state.
/// </summary>

public class MainMenuState_PS3 : FSMState<ASMenu>
{
	/// <summary>
	/// Five entries indexed by EOptions; only Leaderboards differs between the two branches of
	/// Enter.
	/// </summary>
	private bool[] optionAvailable;

	public enum EOptions
	{
		Continue,
		StartNewGame,
		Statistics,
		Leaderboards,
		Help,
		Max,
	}
			
	private GameObject[] optObjects = new GameObject[(int)EOptions.Max];
	
	/// <summary>
	/// Order must match this EOptions, so Help is index 4 here, not 5 as in the full menu.
	/// </summary>
	private string[] nameObjects = new string[(int)EOptions.Max] { "OPTContinue", "OPTStartNewGame", "OPTStatistics",  "OPTLeaderboards" , "OPTHelp"};
	
	private MainMenuCommonState Common = new MainMenuCommonState();

	#region FSMState<ASMenu> implementation

	public void Enter(ASMenu entity)
	{
		// There is no Steam check, so Leaderboards depends on the game state alone.
		if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   	entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			optionAvailable = new bool[] {false, true, true, true, true};
		else
			optionAvailable = new bool[] {false, true, true, false, true};
		
		Common.CommonEnter (entity, (int)EOptions.Max, optionAvailable, optObjects, nameObjects);
	}
	

	
	public void Execute(ASMenu entity)
	{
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
				
			case EOptions.Help:
				Common.OnHelp();
				break;
			}
		}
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
