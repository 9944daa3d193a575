/*
 * Root component of the menu scene: it finds each screen under its own transform, registers one
 * state object per menu State and runs them on a finite-state machine. Awake picks the starting
 * state from the level DataManager reports as played last. Each state change goes through
 * ChangeState: it queues the target and fades to black, and Update finishes the switch once the
 * fade ends. States share the helpers here for sounds, text materials, option cycling and the
 * selected environment.
 */
using UnityEngine;
using System;
using Behaviours.ASMenuStates;
using System.Collections.Generic;

[AddComponentMenu ("- Brightfield -/Menu/ASMenu ( Componente principal de control del menu)")]
public class ASMenu : MonoBehaviour
{
	/// <summary>
	/// Max only bounds the hiding loop in Awake; ChangeState accepts just the values registered in
	/// InitStates, because it looks them up in the states dictionary.
	/// </summary>
	public enum State { 
		TitleScreen, 
		MainMenu, 
		Environment, 
		EnvironmentInfo, 
		Statistics,
		Leaderboards,
		Settings, 
		Help, HelpControls, HelpHowToPlay, HelpCredits, 
		SelectLevelForest, 
		SelectLevelPond,
		SelectLevelCaves,
		LeaderboardsMyScores, LeaderboardsFriends, LeaderboardsGeneral,
		Controls_Demo,
		DemoFinalScreen,
		Max 
	};
		
	//AUDIO
	public AudioClip GenericAccept;
	public AudioClip GenericCancel;
	public AudioClip GenericSelect;
	
	//SCREENS
	//COMMON
	public CameraTransitionOverlay menuFade;
	/// <summary>
	/// Set while a requested change waits for the fade; newState keeps the target until Update
	/// hands it back to ChangeState.
	/// </summary>
	public bool changeStatePending;
	public State newState;
	
	
	//MENUTEXT PREFABS
	public MenuText CreditsTextPrefab;

	//MATERIALS
	public UnityEngine.Material m_materialTextDefault;
	public UnityEngine.Material m_materialTextDefaultShadow;
	public UnityEngine.Material m_materialTextSelected;
	public UnityEngine.Material m_materialTextSelectedShadow;
	public UnityEngine.Material m_materialTextDisabled;
	public UnityEngine.Material m_materialTextDisabledShadow;
	public UnityEngine.Material m_materialTextSecondaryTitle;
	public UnityEngine.Material m_materialTextSecondaryTitleShadow;
	public UnityEngine.Material m_materialTextMainTitle;
	public UnityEngine.Material m_materialTextMainTitleShadow;
	public UnityEngine.Material m_materialTextCrew;
	public UnityEngine.Material m_materialTextCrewShadow;

	[NonSerialized]
	public GameObject m_ScrTitleScreen;
	[NonSerialized]
	public GameObject m_ScrMainMenu;
	[NonSerialized]
	public GameObject m_ScrEnvironment;
	[NonSerialized]
	public GameObject m_ScrEnvironmentForestInfo;
	[NonSerialized]
	public GameObject m_ScrEnvironmentPondInfo;
	[NonSerialized]
	public GameObject m_ScrEnvironmentCavesInfo;
	[NonSerialized]
	public GameObject m_ScrStatistics;
	[NonSerialized]
	public GameObject m_ScrLeaderboards;
	[NonSerialized]
	public GameObject m_ScrSettings;
	[NonSerialized]
	public GameObject m_ScrHelp;
	[NonSerialized]
	public GameObject m_ScrHelpControls;
	[NonSerialized]
	public GameObject m_ScrHelpHowToPlay;
	[NonSerialized]
	public GameObject m_ScrHelpCredits;
	[NonSerialized]
	public GameObject m_ScrSelectLevelForest;
	[NonSerialized]
	public GameObject m_ScrSelectLevelPond;
	[NonSerialized]
	public GameObject m_ScrSelectLevelCaves;
	[NonSerialized]
	public GameObject m_ScrControlsDemo;
	[NonSerialized]
	public GameObject m_ScrDemoFinalScreen;
	
	[NonSerialized]
	public GameObject m_ScrCommonControlsBar;
	
	[NonSerialized]
	public DataManager dManager;
	[NonSerialized]
	public int ScenerySelectedOnMenu;	//1-Bosque 1, 2-Bosque 2, ... , 9-Cueva 3, 10-Cueva 4
	
	/// <summary>
	/// Read by ShowMenuScreen to pick the info screen and by EnvironmentInfoState to pick the level
	/// selector.
	/// </summary>
	private DataManager.ENVIRONMENT menuEnvSelected;
	
	[NonSerialized]
	public State prevMenu;
	
	
	//Level selector keymap
	public class TLevelsKeyMap
	{
		public int left;
		public int right;
		public int up;
		public int down;
		
		public TLevelsKeyMap(int _left, int _right, int _up, int _down) 
		{
			left = _left;
			right = _right;
			up = _up;
			down = _down;
		}
	}
	
	//States
	internal FiniteStateMachine< ASMenu > fsm = new FiniteStateMachine< ASMenu >();
	/// <summary>
	/// Filled once by InitStates; a State registered twice makes Add throw, and looking up an
	/// unregistered State throws.
	/// </summary>
	internal Dictionary< State, FSMState< ASMenu > > states = new Dictionary< State, FSMState< ASMenu > >();
	
	//Pad
	[NonSerialized]
	Pad m_pad;

	void Awake()
	{
		// A missing child makes .gameObject throw, so every name must exist; the main menu and
		// settings screens use per-platform child names.
		m_ScrTitleScreen = transform.Find("TITLE_SCREEN").gameObject;

		if (Application.platform == RuntimePlatform.PS3)
		{
			m_ScrMainMenu = transform.Find("MAIN_MENU_PS3").gameObject;
		}
		else
		{
			m_ScrMainMenu = transform.Find("MAIN_MENU").gameObject;
		}

		m_ScrEnvironment = transform.Find("ENVIRONMENT").gameObject;

		m_ScrEnvironmentForestInfo = transform.Find("ENVIRONMENT_FOREST_INFO").gameObject;
		m_ScrEnvironmentPondInfo = transform.Find("ENVIRONMENT_POND_INFO").gameObject;
		m_ScrEnvironmentCavesInfo = transform.Find("ENVIRONMENT_CAVES_INFO").gameObject;

		m_ScrStatistics = transform.Find("STATISTICS").gameObject;
		m_ScrLeaderboards = transform.Find("LEADERBOARDS").gameObject;

		if (Application.platform == RuntimePlatform.PS3 || Application.platform == RuntimePlatform.XBOX360)
		{
			m_ScrSettings = transform.Find("SETTINGS").gameObject;
		}
		else
		{
			m_ScrSettings = transform.Find("SETTINGS_PC").gameObject;
		}

		m_ScrHelp = transform.Find("HELP").gameObject;
		m_ScrHelpControls = transform.Find("HELP_CONTROLS").gameObject;
		m_ScrHelpHowToPlay = transform.Find("HELP_HOWTOPLAY").gameObject;
		m_ScrHelpCredits = transform.Find("HELP_CREDITS").gameObject;

		m_ScrSelectLevelForest = transform.Find("SELECT_LEVEL_FOREST").gameObject;
		m_ScrSelectLevelPond = transform.Find("SELECT_LEVEL_POND").gameObject;
		m_ScrSelectLevelCaves = transform.Find("SELECT_LEVEL_CAVES").gameObject;

		m_ScrCommonControlsBar = transform.Find("COMMON_CONTROLSBAR").gameObject;
		
		m_ScrControlsDemo = transform.Find("CONTROLS_DEMO").gameObject;
		m_ScrDemoFinalScreen = transform.Find("DEMO_FINAL_SCREEN").gameObject;
		
		// The start-state choice below reads dManager, so the scene needs an object named
		// DataManager with that component.
		GameObject goDataManager = GameObject.Find("DataManager");		
		if (goDataManager != null)
			dManager = goDataManager.GetComponent<DataManager>();
		
		if (dManager != null)
		{
			dManager.UpdateVariableData();
		}
		
		// Hides the screen of every State below Max so the starting state can show its own.
		for(State s = State.TitleScreen; s < State.Max; s++)	
			ShowMenuScreen(s, false);
		
		InitStates();
		
		State menuState = State.TitleScreen;
		// Resumes from the last played level; for example, POND with scene level 63 accomplished
		// opens Environment, any other POND level opens SelectLevelPond, and unmatched cases keep
		// TitleScreen.
		switch(dManager.GetPrevEnv())
		{
		case DataManager.ENVIRONMENT.FOREST:
			if(dManager.gameState == DataManager.GameState.Trial)
			{
				if(dManager.GetPrevScnLevel() == 36 && dManager.IsPrevLevelAccomplished())
					menuState = State.MainMenu;
				else
					menuState = State.SelectLevelForest;
			}
			else
			{
				if(dManager.GetPrevScnLevel() == 38 && dManager.IsPrevLevelAccomplished())
					menuState = State.Environment;
				else
					menuState = State.SelectLevelForest;
			}
			break;
			
		case DataManager.ENVIRONMENT.POND:
			if(dManager.GetPrevScnLevel() == 63 && dManager.IsPrevLevelAccomplished())
				menuState = State.Environment;
			else
				menuState = State.SelectLevelPond;
			break;
			
		case DataManager.ENVIRONMENT.CAVES:
			// Full and DLC game states check scene level and completion; any other game state
			// checks the raw level and whether GetStarsNumber with -2 is above zero.
			if(dManager.gameState == DataManager.GameState.Full || dManager.gameState == DataManager.GameState.Dlc1 
				|| dManager.gameState == DataManager.GameState.Dlc2 || dManager.gameState == DataManager.GameState.DlcAll)
			{
				if(dManager.GetPrevScnLevel() == 88 && dManager.IsPrevLevelAccomplished())
					menuState = State.Environment;
				else
					menuState = State.SelectLevelCaves;
			}
			else
			{
				if(dManager.GetPrevRawLevel() == 62 && dManager.GetStarsNumber(dManager.GetPrevEnv(), -2) > 0)
					menuState = State.Environment;
				else
					menuState = State.SelectLevelCaves;
			}
			break;

		default:
			// For any other previous environment, scene levels 7, 8 and 9 preselect forest, pond
			// and caves for the Environment screen, and 10 opens DemoFinalScreen.
			if(dManager.GetPrevScnLevel() == 7)
			{
				SetMenuEnv(DataManager.ENVIRONMENT.FOREST);
				menuState = ASMenu.State.Environment;
			}
			else if(dManager.GetPrevScnLevel() == 8)
			{
				SetMenuEnv(DataManager.ENVIRONMENT.POND);
				menuState = ASMenu.State.Environment;
			}
			else if(dManager.GetPrevScnLevel() == 9)
			{
				SetMenuEnv(DataManager.ENVIRONMENT.CAVES);
				menuState = ASMenu.State.Environment;
			}
			else if(dManager.GetPrevScnLevel() == 10)
			{
				menuState = ASMenu.State.DemoFinalScreen;
			}
			break;
		}
		
		// Runs after InitStates because it needs the registered state object.
		fsm.Configure(this, states[menuState]);
		
		// Only the 4:3 ratio changes the camera size; other ratios keep the scene's value.
		if(dManager.SpidyAspectRatio == DataManager.ARatio.AR43)
		{
			Camera.mainCamera.orthographicSize = 53.5f;
		}
	}
	
	/// <summary>
	/// The pad is fetched here, not in Awake, so GetPad is null until Start; fsm.Update runs from
	/// Update, which Unity calls after Start.
	/// </summary>
	void Start()
	{
		m_pad = dManager.GetPad();
		m_pad.SetUIMode();
		
		dManager.PlayMusic();
		
		dManager.InitPCPDLevel();
	}
	
	/// <summary>
	/// PS3 gets its own main menu state, and PS3 and XBOX360 their own settings state, matching the
	/// screen variants Awake picks.
	/// </summary>
	void InitStates()
	{
		states.Add(State.TitleScreen, 				new TitleScreenState());

		if (Application.platform == RuntimePlatform.PS3)
		{
			states.Add(ASMenu.State.MainMenu, new Behaviours.ASMenuStates.MainMenuState_PS3());
		}
		else
		{
			states.Add(ASMenu.State.MainMenu, new Behaviours.ASMenuStates.MainMenuState());
		}

		states.Add(State.Environment, 				new EnvironmentState());
		states.Add(State.EnvironmentInfo, 			new EnvironmentInfoState());
		states.Add(State.Statistics, 				new StatisticsState());
		states.Add(State.Leaderboards, 				new Behaviours.ASMenuStates.LeaderboardsState());

		if (Application.platform == RuntimePlatform.PS3 || Application.platform == RuntimePlatform.XBOX360)
		{
			states.Add(State.Settings, new SettingsState());
		}
		else
		{
			states.Add(State.Settings, new Behaviours.ASMenuStates.SettingsState_PC());
		}

		states.Add(State.Help, new HelpState());
		states.Add(State.HelpControls, new HelpControlsState());
		states.Add(State.HelpHowToPlay, new HelpHowToPlayState());
		states.Add(State.HelpCredits, new HelpCreditsState());
		states.Add(State.SelectLevelForest, new SelectLevelForestState());
		states.Add(State.SelectLevelPond, new SelectLevelPondState());
		states.Add(State.SelectLevelCaves, new SelectLevelCavesState());
		states.Add(State.Controls_Demo, new Controls_DemoState());
		states.Add(State.DemoFinalScreen, new DemoFinalScreenState());
	}
	
	/// <summary>
	/// States get no update, and so no input, while a fade runs; once it stops, a pending change
	/// goes back to ChangeState.
	/// </summary>
	void Update()
	{
		if (!menuFade.fadingEnabled)
		{
			fsm.Update();
		}
		
		if(changeStatePending && !menuFade.fadingEnabled)
		{
            ChangeState(newState);
		}
	}

    void OnSignedInAfterClosingSignInDialog()
    {
        ChangeState(ASMenu.State.Leaderboards);
    }

	/// <summary>
	/// The first call stores the target, sets the flag and starts the fade to black; the call from
	/// Update after the fade finds the flag set and the fade finished, switches state and clears
	/// the flag, so FadeOut does nothing. Leaderboards without an online user goes to DRM_Manager
	/// instead, with no fade or change.
	/// </summary>
	public void ChangeState(State nextState)
	{
		if (nextState == State.Leaderboards && !dManager.CurrentUserIsOnline())
		{
			dManager.GetComponent<DRM_Manager>().EvaluateSignOutEvent();
			return;
		}

		if(menuFade.FadingHasFinished() && changeStatePending)
		{
            // The flag is cleared only after the switch, so a ShowMenuScreen(..., false) reached
            // during it, such as from a state's Exit, still passes true to FadeIn.
            fsm.ChangeState(states[nextState]);
			changeStatePending = false;
		}
		else
		{
            newState = nextState;
            changeStatePending = true;
		}

        FadeOut(changeStatePending);
	}
	
	/// <summary>
	/// The environment and level-selection screens also toggle the shared controls bar;
	/// EnvironmentInfo toggles only the info screen for the current menu environment.
	/// </summary>
	public void ShowMenuScreen(State screen, bool show)
	{
        if (!show) FadeIn(changeStatePending);

		switch(screen)
		{
		case State.TitleScreen:
            SetActivate(m_ScrTitleScreen, show);
			break;
			
		case State.MainMenu:
            SetActivate(m_ScrMainMenu, show);
			break;
			
		case State.Environment:
            SetActivate(m_ScrEnvironment, show);
            SetActivate(m_ScrCommonControlsBar, show);
			break;

		case State.EnvironmentInfo:
			switch(GetMenuEnv()) 
			{
				case DataManager.ENVIRONMENT.FOREST:
					SetActivate(m_ScrEnvironmentForestInfo, show);
					break;
					
				case DataManager.ENVIRONMENT.POND:
					SetActivate(m_ScrEnvironmentPondInfo, show);
					break;
					
				case DataManager.ENVIRONMENT.CAVES:
					SetActivate(m_ScrEnvironmentCavesInfo, show);
					break;
			}
			break;
			
		case State.Statistics:
            SetActivate(m_ScrStatistics, show);
			break;

		case State.Leaderboards:
			SetActivate(m_ScrLeaderboards, show);
			break;
			
		case State.Settings:
            SetActivate(m_ScrSettings, show);
			break;
			
		case State.Help:
            SetActivate(m_ScrHelp, show);
			break;
			
		case State.HelpControls:
            SetActivate(m_ScrHelpControls, show);
			break;
			
		case State.HelpHowToPlay:
            SetActivate(m_ScrHelpHowToPlay, show);
			break;
			
		case State.HelpCredits:
            SetActivate(m_ScrHelpCredits, show);
			break;
			
		case State.SelectLevelForest:
            SetActivate(m_ScrSelectLevelForest, show);
            SetActivate(m_ScrCommonControlsBar, show);
			break;
			
		case State.SelectLevelPond:
            SetActivate(m_ScrSelectLevelPond, show);
            SetActivate(m_ScrCommonControlsBar, show);
			break;
			
		case State.SelectLevelCaves:
            SetActivate(m_ScrSelectLevelCaves, show);
            SetActivate(m_ScrCommonControlsBar, show);
			break;
			
		case State.Controls_Demo:
            SetActivate(m_ScrControlsDemo, show);
			break;
			
		case State.DemoFinalScreen:
            SetActivate(m_ScrDemoFinalScreen, show);
			break;
			
		}
	}
	
	public void SetActivate(GameObject obj, bool activate)
	{
		obj.SetActiveRecursively(activate);
		// Visibility is applied only on activation and after SetActiveRecursively, which would
		// otherwise switch every hidden child back on.
		if (activate)
		{
			// First, set platform dependent of the root
			if (obj.GetComponent<PlatformDependent>() != null)
			{
				obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
			}
			
			// Then search platform dependent in children elements (it's allowed to have platform dependent in root + depending in children)
			PlatformDependent[] platformDependentsInChildren = obj.GetComponentsInChildren<PlatformDependent>();
			foreach(PlatformDependent platformDependentChild in platformDependentsInChildren)
			{
				platformDependentChild.ApplyPlatformDependentVisibility();
			}
		}
	}


	/// <summary>
	/// Each play swaps the clip on the one AudioSource, so a new sound cuts off the one still
	/// playing.
	/// </summary>
	public void PlayAcceptSound()
	{
		audio.clip = GenericAccept;
		audio.Play();
	}

	public void PlayCancelSound()
	{
		audio.clip = GenericCancel;
		audio.Play();
	}

	public void PlaySelectSound()
	{
		audio.clip = GenericSelect;
		audio.Play();
	}
		
	public void SetMenuEnv(DataManager.ENVIRONMENT env)
	{
		menuEnvSelected = env;
	}
	
	public DataManager.ENVIRONMENT GetMenuEnv()
	{
		return menuEnvSelected;
	}
	
	//FADE
	public void FadeOut(bool eventChangeState)
	{
		// Starts the fade only for a state change and only when no fade is running, so repeated
		// calls during a fade do nothing.
		if(!menuFade.fadingEnabled && eventChangeState)
		{
			menuFade.EnableFadeToBlack();
		}
	}

	public void FadeIn(bool eventChangeState)
	{
		// Same guard as FadeOut, but fades from black.
		if(!menuFade.fadingEnabled && eventChangeState)
		{			
			menuFade.EnableFadeFromBlack();
		}
	}
	
	/// <summary>
	/// Needs a child named Text with a TextMesh; TextLabel is a key passed to Language.Get, not the
	/// text shown.
	/// </summary>
	public static void SetButtonText(GameObject Button, String TextLabel)
	{
		GameObject ButtonTxt = Button.transform.Find("Text").gameObject;
		TextMesh ButtonTextMesh = ButtonTxt.GetComponent<TextMesh>();
		ButtonTextMesh.text = Language.Get(TextLabel);
	}	

	public void AssignTextMaterials(MenuText text)
	{
		text.AssignDefaultMaterials(m_materialTextDefault, m_materialTextDefaultShadow);
		text.AssignSelectedMaterials(m_materialTextSelected, m_materialTextSelectedShadow);
		text.AssignDisabledMaterials(m_materialTextDisabled, m_materialTextDisabledShadow);
	}

	/// <summary>
	/// Credits reuse the three slots for other looks: default takes the secondary title materials,
	/// selected the main title ones and disabled the crew ones.
	/// </summary>
	public void AssignCreditsTextsMaterials(MenuText text)
	{
		text.AssignDefaultMaterials(m_materialTextSecondaryTitle, m_materialTextSecondaryTitleShadow);
		text.AssignSelectedMaterials(m_materialTextMainTitle, m_materialTextMainTitleShadow);
		text.AssignDisabledMaterials(m_materialTextCrew, m_materialTextCrewShadow);
	}

	/// <summary>
	/// An unavailable option always shows as disabled, whatever swSelect asks.
	/// </summary>
	public void SelectOption(int idOpt, bool swSelect, bool [] optionAvailable, GameObject [] optObjects)
	{
		MenuText text = optObjects[idOpt].GetComponent<MenuText>();

		if(optionAvailable[idOpt])
		{
			if(swSelect)
				text.SetSelected();
			else
				text.SetDefault();
		}
		else
		{
			text.SetDisabled();
		}
	}

	/// <summary>
	/// Steps forward with wrap-around; for example, selected 2, numOptions 4 and availability
	/// [true,false,false,false] checks 3, then 0, and returns 0. If no other option is available it
	/// returns selected, even when that one is unavailable.
	/// </summary>
	public int GetNextOption(int selected, int numOptions, bool [] optionAvailable)
	{
		int result = selected;

		while(true)
		{
			result++;
			if(result == numOptions)		result = 0;
			
			if(optionAvailable[result] == true)	return result;
			if(result == selected)				return result;
		}
	}

	/// <summary>
	/// Mirrors GetNextOption backward; selected 0 with numOptions 3 checks 2 first.
	/// </summary>
	public int GetPrevOption(int selected, int numOptions, bool [] optionAvailable)
	{
		int result = selected;

		while(true)
		{
			if(result == 0)		result = numOptions - 1;
			else				result--;
			
			if(optionAvailable[result] == true)	return result;
			if(result == selected)				return result;
		}		
	}
	
	public Pad GetPad()
	{
		return m_pad;
	}
}
