/*
 * Runs the pause menu as a state machine. Start finds each screen object under Elements and hides
 * it, builds the leaderboard and help pages from prefabs, then registers one FSMState per State
 * and configures the machine with Closed. Update forwards each frame to the machine, and
 * ChangeState switches states by enum key. ShowWindow and HideWindow are the entry points from the
 * game, and the public helpers show screens, colour menu text, step through options and play
 * sounds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Behaviours.InGameScreenStates;


public class InGameScreen : MonoBehaviour
{
	// ------------------------------------------
	// States
	// ------------------------------------------
	public enum State
	{
		Closed,
		Main,
		Help,
		HelpSettings,
		Leaderboards,
		HelpControls,
		HelpHowToPlay,
		MsgWindow,
		Debug,
		
		Max
	}
	
	public Material defaultMaterial;
	public Material defaultMaterialShadow;
	public Material selectedMaterial;
	public Material selectedMaterialShadow;
	public Material disabledMaterial;
	public Material disabledMaterialShadow;
	
	public GameObject leaderboardsPrefab;
	public GameObject helpHowToPlayPrefab;
	public GameObject helpControlsPrefab;
	
	public AudioClip GenericAcceptSound;
	public AudioClip GenericCancelSound;
	public AudioClip GenericSelectSound;
	
	[System.NonSerialized]
	private Pad m_pad;
	
	[System.NonSerialized]
	public GameObject m_SrcMain;
	[System.NonSerialized]
	public GameObject m_SrcHelp;
	[System.NonSerialized]
	public GameObject m_SrcHelpSettings;
	[System.NonSerialized]
	public GameObject m_SrcLeaderboards;
	[System.NonSerialized]
	public GameObject m_SrcHelpHowToPlay;
	[System.NonSerialized]
	public GameObject m_SrcHelpControls;
	[System.NonSerialized]
	public GameObject m_SrcDebug;
	
	[System.NonSerialized]
	public GameObject m_Text_fps;
	
	[System.NonSerialized]
	public DataManager dManager;
	
	[System.NonSerialized]
	public SpidyController m_SpidyController;
	
	[System.NonSerialized]
	public GameObject m_leaderboardsObj;
	[System.NonSerialized]
	public GameObject m_helpControlsObj;
	[System.NonSerialized]
	public GameObject m_helpHowToPlayObj;
	[System.NonSerialized]
	public bool m_swDebugDataInfo;
	
	private bool opened = false;
	
	#region Keep track of current state
	internal FiniteStateMachine<InGameScreen> fsm = new FiniteStateMachine<InGameScreen>();
	/// <summary>
	/// InitStates fills this at the end of Start; until then ChangeState throws
	/// KeyNotFoundException because the lookup finds no key.
	/// </summary>
	internal Dictionary< State, FSMState<InGameScreen> > states = new Dictionary< State, FSMState<InGameScreen> >();
	#endregion

	
	// Private Method(s)
	/////////////////////
	void InitStates()
	{
		// Each State except Max gets one instance; adding a key twice would throw
		// ArgumentException, so InitStates must run only once.
		this.states.Add ( State.Closed,  	  	new InGameScreenClosedState() );
		this.states.Add ( State.Main,  	  	  	new InGameScreenMainState() );
		this.states.Add ( State.Help,     	  	new InGameScreenHelpState() );
		this.states.Add ( State.HelpSettings, 	new InGameScreenSettingsState() );
		this.states.Add ( State.Leaderboards,  	new InGameScreenLeaderboardsState() );
		this.states.Add ( State.HelpHowToPlay, 	new InGameScreenHelpHowToPlayState() );
		this.states.Add ( State.HelpControls,  	new InGameScreenHelpControlsState() );
		this.states.Add ( State.MsgWindow,     	new InGameScreenMsgState() );
		this.states.Add ( State.Debug,          new InGameScreenDebugState() );
		
			
	}
	// Initialization
	////////////////////
	void Start()
	{
		GameObject tempObj = transform.Find("Elements").gameObject;
		
		GameObject tempObjUp = transform.Find("WebUp").gameObject;
		tempObjUp.SetActiveRecursively(false);
		GameObject tempObjDown = transform.Find("WebDown").gameObject;
		tempObjDown.SetActiveRecursively(false);

		
		if( Application.platform == RuntimePlatform.PS3 )
		{
			m_SrcMain = tempObj.transform.Find("MainPS3").gameObject;
		}else
		{
			m_SrcMain = tempObj.transform.Find("Main").gameObject;
		}
		
		
		m_SrcHelp = tempObj.transform.Find("Help").gameObject;
		m_SrcHelpSettings = tempObj.transform.Find("HelpSettings").gameObject;
		m_SrcLeaderboards = tempObj.transform.Find("Leaderboards").gameObject;
		m_SrcHelpHowToPlay = tempObj.transform.Find("HelpHowToPlay").gameObject;
		m_SrcHelpControls = tempObj.transform.Find("HelpControls").gameObject;
		m_SrcDebug = tempObj.transform.Find("Debug").gameObject;
		m_Text_fps = tempObj.transform.Find("fpsText").gameObject;
		m_Text_fps.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		
		
		// Hides every screen from Main through Debug. Closed is skipped because ShowMenuScreen
		// treats it as the whole Elements root rather than as one screen.
		for ( State state = State.Main; state < State.Max; state++ )
		{
			ShowMenuScreen( state, false );
		}
		
		m_pad = Globals.game.GetPad();
		
		dManager = Globals.game.dManager;
		
		m_SpidyController = Globals.game.GetSpidyController();
		
		// Debug cheats are copied to the player controller only when both the data manager and the
		// controller exist; without a data manager the debug info switch stays off.
		if( dManager != null )
		{
			if(m_SpidyController != null)
			{
				
				m_SpidyController.godMode   = dManager.GetDebugDataGodMode();
				m_SpidyController.cheatEnableJetPack = dManager.GetDebugDataJetPack();
			}
			m_swDebugDataInfo = dManager.GetDebugDataInfo();
		}else{
			m_swDebugDataInfo = false;
		}
		
		// The prefab pages are built before InitStates and Configure, so their objects exist
		// before the machine enters any state.
		StartUpIngameLeaderboardsObjects();
		StartUpIngameHelpControlsObjects();
		StartUpIngameHelpHowToPlayObjects();
		this.InitStates();
		
		this.fsm.Configure( this, this.states[ State.Closed ] );
		
	}
	
	public void ShowMenuScreen( State screen, bool show )
	{
		// Each case maps one State to its screen object; MsgWindow has no object here, so it does
		// nothing for either value of show.
		switch ( screen )
		{
		case State.Closed:
		{
			// Showing Closed activates only the Elements root and leaves its children as they are;
			// hiding it deactivates the root and every child recursively.
			if(show)
			{/*Close the IGM, and Activate the game interfaces*/
				transform.Find("Elements").gameObject.active = show;
			}
			else
			{
				transform.Find("Elements").gameObject.SetActiveRecursively(show);
			}
			break;
		}
		case State.Main:
		{
			
			SetActivate(m_SrcMain, show);
			break;
		}
		case State.Help:
		{
			SetActivate(m_SrcHelp, show);
			break;
		}
		case State.HelpSettings:
		{
			SetActivate(m_SrcHelpSettings, show);
			break;	
		}
		case State.Leaderboards:
		{
			SetActivate(m_SrcLeaderboards, show);
			break;
		}
		case State.HelpHowToPlay:
		{
			SetActivate(m_SrcHelpHowToPlay, show);
			break;
		}
		case State.HelpControls:
		{
			SetActivate(m_SrcHelpControls, show);
			break;
		}
		case State.MsgWindow:
		{
			break;
		}
		case State.Debug:
		{
			SetActivate(m_SrcDebug, show);
			break;
		}	
		}
	}
	
	// This function activates the Game Objects and re-applies the platform
	// dependant settings (otherwise they remain false) because of the menu
	// implementation which disables the objects completely.
	public void SetActivate(GameObject obj, bool activate)
	{
		// SetActiveRecursively also turns on every PlatformDependent child, so when activating,
		// each one reapplies its platform visibility after that blanket call; in the opposite
		// order the blanket call would override them.
		obj.SetActiveRecursively(activate);
		
		if(activate)
		{
			if(obj.GetComponent<PlatformDependent>() != null)
				obj.GetComponent<PlatformDependent>().ApplyPlatformDependentVisibility();
				
			PlatformDependent[] childObjs = obj.GetComponentsInChildren<PlatformDependent>();

			foreach(PlatformDependent child in childObjs)
			{
				child.ApplyPlatformDependentVisibility();
			}
		}
	}

	
	// Update
	////////
	void Update()
	{
		this.fsm.Update();
	}
	
	public void ChangeState( State nextState )
	{
		// A value with no entry, such as Max, throws KeyNotFoundException here.
		this.fsm.ChangeState( this.states[nextState] );
	}
	public bool  IsOpened()
	{
		return opened;
	}
	public void  SetOpened( bool swOpened )
	{
		opened = swOpened;
	}
	public void  ShowWindow()
	{
		// When the statistics screen is minimized, the menu opens directly on Leaderboards instead
		// of Main.
		if( !Globals.game.IsStatisticsScreenMinimized() )
		{
			ChangeState( State.Main );
		}
		else
		{
			ChangeState( State.Leaderboards );
		}
	}
	public void  HideWindow()
	{
		ChangeState( State.Closed );
		Globals.game.ResumeGame();
		SetOpened( false );
	}
	public void  AssignTextMaterials( MenuText text )
	{
		text.AssignDefaultMaterials(defaultMaterial, defaultMaterialShadow);
		text.AssignSelectedMaterials(selectedMaterial, selectedMaterialShadow);
		text.AssignDisabledMaterials(disabledMaterial, disabledMaterialShadow);
	}
	public void  SelectOption( int idOpt, bool swSelect, bool[] optionAvailable, GameObject[] optObjects )
	{
		MenuText unitText;
		
		unitText = optObjects[idOpt].GetComponent<MenuText>();
    	// An unavailable option is drawn disabled whatever swSelect says; only available options
    	// switch between selected and default.
    	if ( optionAvailable[idOpt] == true )
    	{
        	if ( swSelect == true )
            	unitText.SetSelected();
       		else
           		unitText.SetDefault();
    	}
    	else
		{
       		unitText.SetDisabled();
		}
	}
	/// <summary>
	/// Steps forward, wrapping around, to the next available option. With numOptions 4, selected 3
	/// and availability {false, true, false, true}, opt becomes 4, wraps to 0 (unavailable), then
	/// reaches 1, which is returned. If no other option is available, the walk comes back to
	/// selected and returns it.
	/// </summary>
	public int   GetNextOption( int selected, int numOptions, bool[] optionAvailable )
	{
    	int opt = selected;
		
		do
		{
			opt++;
			if ( opt == numOptions )
       				opt = 0;
       
			if ( optionAvailable[opt] == true )
				return opt;
				
			if ( opt == selected )
				return opt;
			
			
		}while (true);
	}
	/// <summary>
	/// Works like GetNextOption but walks backwards, wrapping from 0 to numOptions-1. With
	/// numOptions 3, selected 0 and only index 1 available, opt goes to 2 and then to 1, and
	/// returns 1.
	/// </summary>
	public int   GetPrevOption( int selected, int numOptions, bool[] optionAvailable )
	{
    	int opt = selected;
		
		do
		{
			if ( opt != 0 )
				opt--;
			else
				opt = numOptions-1;
            
			if ( optionAvailable[opt] == true )
				return opt;
				
			if ( opt == selected )
				return opt;
			
			
		}while (true);
	}
	
	/// <summary>
	/// PlayAcceptSound.
	/// </summary>
	public void PlayAcceptSound() 
	{
		// All three sounds share this object's one AudioSource, so each call replaces the clip and
		// restarts playback, cutting off any sound still playing.
		this.audio.clip = GenericAcceptSound;
		this.audio.Play();
	}
	
	/// <summary>
	/// PlayCancelSound.
	/// </summary>
	public void PlayCancelSound() 
	{
		this.audio.clip = GenericCancelSound;
		this.audio.Play();
	}
	
	/// <summary>
	/// PlaySelectSound.
	/// </summary>
	public void PlaySelectSound() 
	{
		this.audio.clip = GenericSelectSound;
		this.audio.Play();
	}	
	
	public Pad GetPad()
	{
		return this.m_pad;
	}
	
	
	/// <summary>
	/// Walks the hierarchy depth-first and puts every descendant on the GameInterface layer; a
	/// child whose name contains Tip_iconico also gets its local z set to 0.5, keeping its x and y.
	/// </summary>
	void SetGameInterfaceLayerInChilds( GameObject obj )
	{
		for(int i=0;i<obj.transform.GetChildCount();i++)
		{
			obj.transform.GetChild(i).gameObject.layer = Layers.GameInterface;
			SetGameInterfaceLayerInChilds(obj.transform.GetChild(i).gameObject);
			
			string  _name = obj.transform.GetChild(i).name;
			
			if( _name.Contains( "Tip_iconico" ) )
			{
				Vector3 _pos = obj.transform.GetChild(i).localPosition;
				
				_pos = new Vector3( _pos.x, _pos.y, 0.5f );
				
				obj.transform.GetChild(i).localPosition = _pos;
			}
		}
	}
	
///#######################
///###   Leaderboards  ###
///#######################
	void StartUpIngameLeaderboardsObjects()
	{
		// The parent of the Leaderboards screen is the Elements root found in Start, so turning it
		// off keeps the new instance hidden from the start.
		m_SrcLeaderboards.transform.parent.gameObject.active = false;
		
		// The null check means the page is built only once; the clone is placed at the screen's
		// position and rotation, then parented under it.
		if( m_leaderboardsObj == null )
		{
			m_leaderboardsObj = (GameObject)Instantiate( leaderboardsPrefab, m_SrcLeaderboards.transform.position, m_SrcLeaderboards.transform.rotation );
			
			m_leaderboardsObj.transform.parent = m_SrcLeaderboards.transform;
			
			m_leaderboardsObj.layer = Layers.GameInterface;
			SetGameInterfaceLayerInChilds(m_leaderboardsObj);
		}
	}
	
	
///#######################
///##    Help Controls  ##
///#######################
	void StartUpIngameHelpControlsObjects()
	{
		if( m_helpControlsObj == null )
		{
			m_helpControlsObj = (GameObject)Instantiate( helpControlsPrefab, m_SrcHelpControls.transform.position, m_SrcHelpControls.transform.rotation );
			
			m_helpControlsObj.transform.parent = m_SrcHelpControls.transform;
			
			m_helpControlsObj.layer = Layers.GameInterface;
			
			SetGameInterfaceLayerInChilds(m_helpControlsObj);
			
			// Removes two decoration objects from the clone's Background. The prefab must contain
			// both, because a missing one makes Find return null and the gameObject access throw.
			GameObject background_src    = m_helpControlsObj.transform.Find("Background").gameObject;
			GameObject menuSpidy_src = background_src.transform.Find("Menu_AlienSpidy").gameObject;
			GameObject.Destroy(menuSpidy_src);
			menuSpidy_src    = background_src.transform.Find("Menu_AlienSpidy_Logo").gameObject;
			GameObject.Destroy(menuSpidy_src);
		}
		
		// Unlike the leaderboards setup, Elements is deactivated here after the build, so this
		// step runs even when the page already exists.
		m_SrcHelpControls.transform.parent.gameObject.active = false;
	}

///#######################
///## Help how to play  ##
///#######################
	void StartUpIngameHelpHowToPlayObjects()
	{
		if( m_helpHowToPlayObj == null )
		{
			// This prefab keeps its own stored position and rotation instead of the screen's, and
			// is parented only afterwards.
			m_helpHowToPlayObj = (GameObject)Instantiate( helpHowToPlayPrefab );
			
			m_helpHowToPlayObj.transform.parent = m_SrcHelpHowToPlay.transform;
			
			m_helpHowToPlayObj.layer = Layers.GameInterface;
			SetGameInterfaceLayerInChilds(m_helpHowToPlayObj);

			GameObject background_src    = m_helpHowToPlayObj.transform.Find("Background").gameObject;
			GameObject menuSpidy_src = background_src.transform.Find("Menu_AlienSpidy").gameObject;
			GameObject.Destroy(menuSpidy_src);
			menuSpidy_src    = background_src.transform.Find("Menu_AlienSpidy_Logo").gameObject;
			GameObject.Destroy(menuSpidy_src);
		}
	}
}
