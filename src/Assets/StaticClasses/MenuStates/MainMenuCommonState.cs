/*
 * Runs the main menu screen for an ASMenu owner. CommonEnter shows the screen, finds the option
 * objects by name, picks the highlighted option and sets the title and unlock texts from the data
 * manager's game state. CommonExecute runs on each call to toggle unlock mode on cheat input, wait
 * for save data to finish loading before enabling Continue, and move the highlight up or down. The
 * On handlers switch menu states, open confirmation dialogs or quit. Every later method uses the
 * entity stored by CommonEnter, so it must run first, and Selected persists across enters.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using Behaviours.ASMenuStates;


//====================================================================
/// <summary>
/// Common behaviours for Main Menu Screen.
/// </summary>
public class MainMenuCommonState
{
	/// <summary>
	/// Set by CommonEnter; until then it is null and every other method dereferences it.
	/// </summary>
	private ASMenu entity;
	/// <summary>
	/// Holds the caller's array reference, so enabling Continue here changes the caller's array;
	/// CommonExecute uses its own parameter of the same name instead.
	/// </summary>
	private bool[] optionAvailable;
	
	/// <summary>
	/// Indexes into optObjects and optionAvailable, so Continue must be the first option and Start
	/// New Game the second.
	/// </summary>
	private const int OPT_CONTINUE = 0;
	private const int OPT_STARTNEWGAME = 1;
	
	//- Local vars to optimize: -//
	private GameObject m_currentScreenAssets = null;
	//--------------------------//
	
	int Selected = -1;
	/// <summary>
	/// When above zero, StartNewGame resets data through ResetVariableDataForTesting with this
	/// value instead of ResetVariableData.
	/// </summary>
	public int testingCheatType = 0;
	
	private GameObject OBJSelect;

	public int numStartsCheat = 3;
	private GameObject gameflowText;
	
	[DllImport ("ASimplePlugin")]
	public static extern int SteamClose();
	
	
	/// <summary>
	/// Stays true until a SaveDataManager reports that loading is done; after that the load-check
	/// block never runs again for this instance.
	/// </summary>
	private bool checkLoadingData = true;
	
	
	#region Common behaviour

	private Transform objDLC1_text;
	private Transform objDLC2_text;
	private Transform objTRIAL_text;
	private Transform objFULL_text;

	private bool bFirstDLC_Check = true;
	/// <summary>
	/// Incremented on each CommonExecute while bFirstDLC_Check is set; on the 101st call it reaches
	/// 101 and clears the flag.
	/// </summary>
	private int bFirstDLC_CheckCount = 0;

	public void CommonEnter(ASMenu _entity, int numOptions, bool[] _optionAvailable, GameObject[] optObjects, string[] nameObjects)
	{
		entity = _entity;
		optionAvailable = _optionAvailable;
		
		entity.ShowMenuScreen(ASMenu.State.MainMenu, true);
		// Cached on the first enter and reused on later enters.
		if (m_currentScreenAssets == null)
			m_currentScreenAssets = entity.m_ScrMainMenu;

		
		// Only null slots are filled, so objects found on an earlier enter are kept; numOptions
		// must not exceed the length of optObjects or nameObjects.
		for (int i = 0; i < numOptions; i++)
			if (optObjects[i]== null)
				optObjects[i] = m_currentScreenAssets.transform.Find(nameObjects[i]).gameObject;
		
		
		// The Full and all DLC states label the option "start new game"; every other state gets
		// the demo label.
		if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			optObjects[OPT_STARTNEWGAME].GetComponent<MenuText>().AssignLocalizedText("MAINMENU_START_NEW_GAME");
		else
			optObjects[OPT_STARTNEWGAME].GetComponent<MenuText>().AssignLocalizedText("MAINMENU_START_DEMO");
		
		OBJSelect = entity.m_ScrMainMenu.transform.Find("OBJSelect").gameObject;
		OBJSelect.SetActiveRecursively(true);
		
		//-- Init menu buttons based on available data and last selected option: --//
		//-//
		if (entity.dManager.GetDataInitalizedSw())	optionAvailable[OPT_CONTINUE] = true;
		
		if (entity.dManager.GetDataInitalizedSw())
		{
			// With initialized data, a highlight that is unset, on Continue or on Start New Game
			// moves to Continue, and other options are kept; without data, only an unset highlight
			// defaults to Start New Game.
			if (Selected == -1 || Selected == OPT_CONTINUE || Selected == OPT_STARTNEWGAME)
				Selected = OPT_CONTINUE;
		}
		else if (Selected == -1)
			Selected = OPT_STARTNEWGAME;

		for (int i=0; i<numOptions; i++)
		{
			MenuText optMenuText = optObjects[i].GetComponent<MenuText>();
			entity.AssignTextMaterials (optMenuText);
			if (Selected == i)
			{
				entity.SelectOption (i, true, optionAvailable, optObjects);
				OBJSelect.transform.position = optObjects[i].transform.position;
			}
			else
				entity.SelectOption (i, false, optionAvailable, optObjects);
		}
		
		gameflowText = entity.m_ScrMainMenu.transform.Find("TextUnlockedGameFlow").gameObject;
		
		// Only Full and DLC states show the unlock text, following the saved setting; the other
		// states hide it and force unlock mode on.
		if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			gameflowText.active = entity.dManager.GetConfigUnlockMode();
		else if(entity.dManager.gameState == DataManager.GameState.PressDemo)
		{
			gameflowText.active = false;
			entity.dManager.SetConfigUnlockMode(true);
		}
		else
		{
			gameflowText.active = false;
			entity.dManager.SetConfigUnlockMode(true);
		}
		
		// Cached for UpdateDLCTitleTexts, which therefore needs CommonEnter to have run.
		objDLC1_text = m_currentScreenAssets.transform.Find("DLC1TitleText");
		objDLC2_text = m_currentScreenAssets.transform.Find("DLC2TitleText");
		objTRIAL_text = m_currentScreenAssets.transform.Find("TRIALTitleText");
		objFULL_text = m_currentScreenAssets.transform.Find("FULLTitleText");
		

		UpdateDLCTitleTexts();
	}

	public void UpdateDLCTitleTexts()
	{
		// All four texts are hidden first, so after any state change only the ones matching the
		// current state are shown.
		objDLC1_text.gameObject.SetActiveRecursively(false);
		objDLC2_text.gameObject.SetActiveRecursively(false);
		
		objTRIAL_text.gameObject.SetActiveRecursively(false);
		objFULL_text.gameObject.SetActiveRecursively(false);

		if (entity.dManager == null)
		{
			return;
		}
		
		// The Trial and Full texts appear only in the editor; DlcAll shows both DLC texts.
		if(entity.dManager.gameState == DataManager.GameState.Trial && Application.isEditor)
			objTRIAL_text.gameObject.SetActiveRecursively(true);
		if(entity.dManager.gameState == DataManager.GameState.Full && Application.isEditor)
			objFULL_text.gameObject.SetActiveRecursively(true);
		
		if(entity.dManager.gameState == DataManager.GameState.Dlc1)
			objDLC1_text.gameObject.SetActiveRecursively(true);
		if(entity.dManager.gameState == DataManager.GameState.Dlc2)
			objDLC2_text.gameObject.SetActiveRecursively(true);
		if(entity.dManager.gameState == DataManager.GameState.DlcAll)
		{
			objDLC1_text.gameObject.SetActiveRecursively(true);
			objDLC2_text.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void CommonExecute(int numOptions, bool[] optionAvailable, GameObject[] optObjects)
	{
		// The unlock key works only in the editor, the first cheat key anywhere; both toggle
		// unlock mode only in Full or DLC states.
		if ((entity.GetPad().GetUIUnlockKey() && Application.isEditor)||entity.GetPad().GetUICheat1())
		{
			if(entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   		entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
			{
				entity.dManager.SetConfigUnlockMode(!entity.dManager.GetConfigUnlockMode());
				gameflowText.active = entity.dManager.GetConfigUnlockMode();
			}
		}
		
		//-- Wait until load finishing --//
		if (checkLoadingData)
		{
			// Looked up on each call while waiting; if the component is absent the wait never
			// ends.
			SaveDataManager saveDataManager = entity.dManager.gameObject.GetComponent<SaveDataManager>();
			
			if (saveDataManager != null && !saveDataManager.IsLoadingData())
				checkLoadingData = false;
			
			if (! checkLoadingData)
			{
				bool swDataInitialized = entity.dManager.GetDataInitalizedSw();
				
				// Continue is enabled only for initialized data in a state other than Trial.
				if (swDataInitialized)
				if(entity.dManager.gameState != DataManager.GameState.Trial)	// this check is in case saved file is not from this app
				{
					if (Selected == -1 || Selected == OPT_CONTINUE || Selected == OPT_STARTNEWGAME)
					{						
						optionAvailable[OPT_CONTINUE] = true;
						
						// The old highlight is cleared before Continue is selected, so only one
						// option is drawn as selected.
						entity.SelectOption (Selected, false, optionAvailable, optObjects);
						
						Selected = OPT_CONTINUE;

						entity.SelectOption (Selected, true, optionAvailable, optObjects);
						
						//- Load settings slider -//
						//- SFX AND MUSIC -//
						entity.dManager.SetConfigMusicVol(entity.dManager.GetConfigMusicVol());
						// The SFX setting is applied through the global AudioListener volume.
						AudioListener.volume = entity.dManager.GetConfigSFXVol();
					}
				}
			}
			
			// Music volume is reapplied on each call while waiting, including the call on which
			// loading finishes.
			entity.dManager.SetConfigMusicVol(entity.dManager.GetConfigMusicVol());
		}
		
		// Up wins over down on the same call; each move clears the old highlight, asks the entity
		// for the next option using the availability array, selects it and moves the cursor onto
		// it.
		if (entity.GetPad().GetUIUp())
		{
			entity.SelectOption (Selected, false, optionAvailable, optObjects);
			Selected = entity.GetPrevOption (Selected, numOptions, optionAvailable);
			entity.SelectOption (Selected, true, optionAvailable, optObjects);
			OBJSelect.transform.position = optObjects[Selected].transform.position;
			
			entity.PlaySelectSound();
		}
		else if (entity.GetPad().GetUIDown())
		{
			entity.SelectOption (Selected, false, optionAvailable, optObjects);
			Selected = entity.GetNextOption (Selected, numOptions, optionAvailable);
			entity.SelectOption (Selected, true, optionAvailable, optObjects);
			OBJSelect.transform.position = optObjects[Selected].transform.position;
			
			entity.PlaySelectSound();
		}

		if(bFirstDLC_Check)
		{
			bFirstDLC_CheckCount++;
			
			if(bFirstDLC_CheckCount > 100) 
			{
				bFirstDLC_Check = false;
			}

		}
	}
	
	public void CommonExit()
	{
		entity.ShowMenuScreen(ASMenu.State.MainMenu, false);
	}
	
	#endregion
	
	#region Option get methods
	
	/// <summary>
	/// Returns -1 before any option has been chosen.
	/// </summary>
	public int GetSelected ()
	{
		return Selected;
	}
	
	#endregion
	
	#region Option select methods
	
	public void OnContinue()
	{
		// Variable data is updated before the state switches to Environment.
		entity.dManager.UpdateVariableData();
		entity.ChangeState(ASMenu.State.Environment);
		entity.PlayAcceptSound();
	}
	
	public void OnStartNewGame()
	{
		// A set Continue flag means saved data exists, so a confirmation dialog is opened and
		// StartNewGame runs only as its accept callback.
		if (optionAvailable[OPT_CONTINUE])
		{
			entity.dManager.GetComponent<SaveDataManager>().OpenMessageDialog
				(SaveDataManager.ReturnCode.CreateCampaign, false, new WindowManager.OnAcceptCB(StartNewGame));
			entity.GetPad().ResetInputAxes();
			
			return;
		}
		else
		{
			StartNewGame();
		}
	}
	
	private void StartNewGame()
	{
		// Data is reset, marked initialized and then updated, in that order, before the next state
		// is chosen.
		if (testingCheatType > 0)
			entity.dManager.ResetVariableDataForTesting(testingCheatType);
		else
			entity.dManager.ResetVariableData();
		
		entity.dManager.SetDataInitalizedSw(true);
		entity.dManager.UpdateVariableData();
		
		if (entity.dManager.gameState == DataManager.GameState.Full || entity.dManager.gameState == DataManager.GameState.Dlc1 ||
		   	entity.dManager.gameState == DataManager.GameState.Dlc2 || entity.dManager.gameState == DataManager.GameState.DlcAll)
		{
			entity.ChangeState(ASMenu.State.Environment);
		}
		else
		{
			// The demo starts on forest level 0; if that level is unavailable, GetNextLevelIndex
			// searches onward from 0.
			entity.ScenerySelectedOnMenu = 0;
			if(!entity.dManager.IsMapAvailable(DataManager.ENVIRONMENT.FOREST, entity.ScenerySelectedOnMenu, true))
				entity.ScenerySelectedOnMenu = entity.dManager.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 0, true);
			entity.ChangeState(ASMenu.State.Controls_Demo);
		}
		
		// Cheat and debug flags and the static ItemCollectable flags are cleared so a new game
		// starts without them.
		entity.dManager.GetPad().bIsUsingCheats = false;
		entity.dManager.SetDebugDataGodMode(false);
		entity.dManager.SetDebugDataJetPack(false);
		entity.dManager.SetDebugDataInfo(false);
		ItemCollectable.m_alreadyGot10InRow = false;
		ItemCollectable.m_alreadyGot150000 = false;

		entity.PlayAcceptSound();
	}

	
	public void OnStatistics()
	{
		entity.ChangeState(ASMenu.State.Statistics);
		entity.dManager.UpdateVariableData();		// To update again when writing data to file for other platforms.
		entity.PlayAcceptSound();
	}
	
	
	//=== Platform dependent ======
	
	public void OnLeaderboards () // Steam +
	{
		entity.ChangeState(ASMenu.State.Leaderboards);
		// prevMenu is set after the state change.
		entity.prevMenu = ASMenu.State.MainMenu;
		entity.PlayAcceptSound();
	}
	
	public void OnAchievements()
	{
		Trophies trophies = entity.dManager.GetComponent<Trophies>();
		trophies.ShowAchievementsUI();
		
		entity.PlayAcceptSound();
	}
	
	public void OnHelp()
	{
		entity.ChangeState(ASMenu.State.Help);
		entity.PlayAcceptSound();
	}
		
	public void OnUnlock()
	{
		// After the marketplace UI opens, the menu switches to TitleScreen and then straight back
		// to MainMenu.
		entity.dManager.GetComponent<DRM_Manager>().ShowMarketPlaceUI();
		entity.ChangeState(ASMenu.State.TitleScreen);
		entity.ChangeState(ASMenu.State.MainMenu);
		entity.PlayAcceptSound();
	}
	
	public void OnExit()
	{
		// Quitting happens only through OnExitCallbackExit when the dialog is accepted.
		entity.dManager.GetComponent<SaveDataManager>().OpenMessageDialog
			(SaveDataManager.ReturnCode.ExitGameConfirmation, false, new WindowManager.OnAcceptCB(OnExitCallbackExit));
		entity.GetPad().ResetInputAxes();
	}
	
	private void OnExitCallbackExit()
	{
		entity.PlayCancelSound();
		Application.Quit();
	}
	#endregion
	
}
