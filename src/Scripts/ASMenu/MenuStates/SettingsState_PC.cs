/*
 * Three ASMenu states. SettingsState_PC wires a seven-row PC settings list to SettingsStateCommon:
 * Enter resolves the rows and shows the stored values. Each frame, Execute lets the helper handle
 * input, then sends a left or right press to the Set* method of the selected row. StatisticsState
 * fills the statistics screen with totals and integer percentages from dManager and returns to the
 * main menu on back. TitleScreenState waits until start or OK has been pressed and save data has
 * finished loading, in either order, then moves to the main menu and runs the license check.
 */
using System;
using UnityEngine;
using Behaviours.ASMenuStates;

namespace Behaviours.ASMenuStates
{
public class SettingsState_PC : FSMState <ASMenu>
{
    //! Enum with available options
    public enum EOptions 
	{
        /// <summary>
        /// Values double as indexes into optionAvailable, nameObjects, nameValues and both object
        /// arrays, so their order must match those arrays; Max is the row count, 7.
        /// </summary>
        Vibration = 0,
        FullScreen,
        ScrResolution,
        Antialiasing,
        VSync,
        SFXVol,
        MusicVol,
        Max
    };


    //! Array to control if the option is available at some point
    private bool[] optionAvailable = new bool[] {true, true, 
                                                 true, true, true,true,
                                                 true};

    //! Objects in scene (only used when the Settings menu is selected, so no need of buffering)
    private string[] nameObjects = new string[] { "OPTVibrationBool","OPTFullScreen",
                                                   "OPTScreenResolution","OPTAntialiasing","OPTVsync",
                                                   "OPTSFXVolume","OPTMusicVolume"
                                                };

    /// <summary>
    /// Entries start as null and are filled in place by CommonEnter on the first entry, then
    /// reused; the same applies to valObjects.
    /// </summary>
    private GameObject[] optObjects = new GameObject[(int)EOptions.Max];

    private string[] nameValues = new string[] { "ValueVibrationBool","ValueFullScreenBool",
                                                 "ValueResolution","ValueAntialiasing","ValueVsync",
                                                 "ValueSFXVolume","ValueMusicVolume"
                                               };
	
    private GameObject[] valObjects =  new GameObject[(int)EOptions.Max];

	/// <summary>
	/// Keeps the pending screen settings and the resolution list for this state between frames.
	/// </summary>
	private SettingsStateCommon Common = new SettingsStateCommon();
	


    public void Enter(ASMenu entity)
    {
		// Must come first because it sets the entity that every Init* call reads through.
		Common.CommonEnter(entity,(int)EOptions.Max,optionAvailable,optObjects, nameObjects, valObjects, nameValues);
    
	    // Initialize values
        Common.InitVibrationValue((int)EOptions.Vibration,valObjects);

        //Init SFX Vol
        Common.InitSFXVolValue((int)EOptions.SFXVol, valObjects);

        //Init Music Vol
        Common.InitMusicVolValue((int)EOptions.MusicVol,valObjects);

        // Antialiasing
        Common.InitAntialiasingValue((int)EOptions.Antialiasing,valObjects);

        // vsync
        Common.InitVSyncValue((int)EOptions.VSync,valObjects);

        // Fullscreen
        Common.InitFullScreenValue((int)EOptions.FullScreen,valObjects);

        //Screen resolution
        Common.InitResolutionValue((int)EOptions.ScrResolution,valObjects);
    }

    public void Execute(ASMenu entity)
    {
		Common.CommonExecute((int)EOptions.Max,optionAvailable,optObjects,valObjects);

        // Set* methods run only on frames where left or right was pressed. Toggle rows flip
        // whichever direction was pressed; the slider rows use the sign as their step.
        if (Common.GetModifiedSetting() != 0)
        {
            
            // Selected is an index into the rows, read here as an EOptions value.
            switch ((EOptions)Common.GetSelected())
            {
                case EOptions.Vibration:
                    Common.SetVibration((int)EOptions.Vibration,valObjects);
                    break;

                case EOptions.SFXVol:
                    Common.SetVolSoundFX((int)EOptions.SFXVol, valObjects);
                    break;

                case EOptions.MusicVol:
                    Common.SetVolMusic((int)EOptions.MusicVol,valObjects);
                    break;

                case EOptions.Antialiasing:
                    Common.SetAntialiasing((int)EOptions.Antialiasing,valObjects);
                    break;

                case EOptions.FullScreen:
                    Common.SetFullScreen((int)EOptions.FullScreen,valObjects);
                    break;

                case EOptions.ScrResolution:
                    Common.SetResolution((int)EOptions.ScrResolution, valObjects);
                    break;
                case EOptions.VSync:
                    Common.SetVSync((int)EOptions.VSync,valObjects);
                    break;
            }
        }


    }


    public void Exit(ASMenu entity)
    {
		Common.CommonExit();
    }

    public void OnEvent( ASMenu entity, ESpidyEvent e, object param)
    {
    }

} 

/// <summary>
/// Read-only statistics screen; every value is written once on entry.
/// </summary>
public class StatisticsState : FSMState <ASMenu>
{
    public void Enter(ASMenu entity)
    {
        //Show the global statistics background
        entity.ShowMenuScreen(ASMenu.State.Statistics, true);

        AssignValue(entity, "ValueTotalScore", entity.dManager.GetAccumulatedGameScore());
        AssignValue(entity, "ValueTotalRespawns", entity.dManager.GetGlobalAccumulatedRespawns());
        AssignValue(entity, "ValueTotalLevelsPlayed", (long)entity.dManager.GetGlobalPlayedLevels());
        AssignValue(entity, "ValueTrainingLevels", (long)entity.dManager.GetGlobalPlayedTrainingLevels());
        
        // Each percentage is share × 100, truncated by the int cast; for example, 2 of 3 levels
        // gives 66.66, shown as "66%". When no levels have been played, every guard fails and
        // percent stays 0.
        float percent = 0;

        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedTrainingLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueTrainingLevelsPercent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueStandardLevels", (long)entity.dManager.GetGlobalPlayedStandardLevels());
        
        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedStandardLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }
        
        AssignValue(entity, "ValueStandardLevelsPercent", ((int)percent).ToString() + "%");
        
        AssignValue(entity, "ValueSpecialLevels", (long)entity.dManager.GetGlobalPlayedSpecialLevels());
        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedSpecialLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueSpecialLevelsPercent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueFinalLevels", (long)entity.dManager.GetGlobalPlayedFinalLevels());

        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedFinalLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueFinalLevelsPercent", ((int)percent).ToString() + "%");

        AssignValue(entity, "ValueForestLevels", (long)entity.dManager.GetGlobalPlayedForestLevels());
        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedForestLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueForestLevelsPercent", ((int)percent).ToString() + "%");

        AssignValue(entity, "ValuePondLevels", (long)entity.dManager.GetGlobalPlayedPondLevels());
        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedPondLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValuePondLevelsPercent", ((int)percent).ToString() + "%");

        AssignValue(entity, "ValueCavesLevels", (long)entity.dManager.GetGlobalPlayedCavesLevels());
        if (entity.dManager.GetGlobalPlayedLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalPlayedCavesLevels() / (float)entity.dManager.GetGlobalPlayedLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueCavesLevelsPercent", ((int)percent).ToString() + "%");

        // Reset because the star rows use a different denominator; without it a zero star count
        // would reuse the caves percentage.
        percent = 0;
        
        AssignValue(entity, "ValueLevels1", (long)entity.dManager.GetGlobalAccumulatedLevelStars(1));
        if (entity.dManager.GetGlobalPlayedStarLevels() > 0)
        {
            // Each star count is divided by the number of played star levels, so the five rows are
            // shares of the same total.
            percent = (float)entity.dManager.GetGlobalAccumulatedLevelStars(1) / (float)entity.dManager.GetGlobalPlayedStarLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueLevels1Percent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueLevels2", (long)entity.dManager.GetGlobalAccumulatedLevelStars(2));
        if (entity.dManager.GetGlobalPlayedStarLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalAccumulatedLevelStars(2) / (float)entity.dManager.GetGlobalPlayedStarLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueLevels2Percent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueLevels3", (long)entity.dManager.GetGlobalAccumulatedLevelStars(3));
        if (entity.dManager.GetGlobalPlayedStarLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalAccumulatedLevelStars(3) / (float)entity.dManager.GetGlobalPlayedStarLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueLevels3Percent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueLevels4", (long)entity.dManager.GetGlobalAccumulatedLevelStars(4));
        if (entity.dManager.GetGlobalPlayedStarLevels() > 0)
        {
                percent = (float)entity.dManager.GetGlobalAccumulatedLevelStars(4) / (float)entity.dManager.GetGlobalPlayedStarLevels();
                percent *= 100.0f;
        }

        AssignValue(entity, "ValueLevels4Percent", ((int)percent).ToString() + "%");
        AssignValue(entity, "ValueLevels5", (long)entity.dManager.GetGlobalAccumulatedLevelStars(5));
        
        if (entity.dManager.GetGlobalPlayedStarLevels() > 0)
        {
            percent = (float)entity.dManager.GetGlobalAccumulatedLevelStars(5) / (float)entity.dManager.GetGlobalPlayedStarLevels();
            percent *= 100.0f;
        }

        AssignValue(entity, "ValueLevels5Percent", ((int)percent).ToString() + "%");
    }

	public void Execute(ASMenu entity)
    {
		// While a window is open, input is ignored and the state cannot be left.
		if (entity.dManager.GetWindowManager().IsWindowEnabled()) return;

        if (entity.GetPad().GetUIBack())
            entity.ChangeState(ASMenu.State.MainMenu);

        if (entity.GetPad().GetUIOk())
        {
        }
	}

    public void Exit(ASMenu entity)
    {                                    
        //Hide scores
		entity.ShowMenuScreen(ASMenu.State.Statistics,false);

        entity.PlayCancelSound();
    }
    
    public void OnEvent( ASMenu entity, ESpidyEvent e, object param)
    {
    }

    /// <summary>
    /// Finds the named child under the statistics screen; a missing name makes the .gameObject
    /// access throw. The long overload below passes the number to MenuText.AssignValue rather than
    /// formatting it here.
    /// </summary>
    private void AssignValue(ASMenu entity, string ObjectName, string TextValue)
	{
        GameObject objEval = entity.m_ScrStatistics.transform.Find(ObjectName).gameObject;
        MenuText textScript = null;

        textScript = objEval.GetComponent<MenuText>();

        textScript.AssignText(TextValue);
	}
    
    private void AssignValue(ASMenu entity, string ObjectName, long Value)
	{
        GameObject objEval = entity.m_ScrStatistics.transform.Find(ObjectName).gameObject;
		MenuText textScript = null;
        
        textScript = objEval.GetComponent<MenuText>();

		textScript.AssignValue(Value);
	}

    
} 

public class TitleScreenState : FSMState <ASMenu>
{
    private SaveDataManager _saveDataManager;

    private DRM_Manager drmMgr;

    /// <summary>
    /// Both flags are only ever set to true in this class, and Enter does not clear them.
    /// </summary>
    private bool bIsStartPressed = false;

    private bool bIsLoadingStarted = false;

    public TitleScreenState(){}

    public void Enter(ASMenu entity)
    {
        //Show the title background
        entity.ShowMenuScreen(ASMenu.State.TitleScreen, true);

        // Must run before Execute, which calls drmMgr without a null check.
        OnEnteringTitleScreen(entity);

        entity.dManager.SteamInicializationErrorProcessing();
    }

	public void Execute(ASMenu entity)
    {
		if (entity.dManager.GetWindowManager().IsWindowEnabled()) return;

        if (!bIsStartPressed)
        {
            //Pressing start
            if (entity.GetPad().GetUIStart() || entity.GetPad().GetUIOk())
            {
                bIsStartPressed = true;

                // Used only if OnEnteringTitleScreen found no SaveDataManager component.
                if (_saveDataManager == null)
                {
                    _saveDataManager = entity.dManager.saveDataManager;
                }
            }
        }

        if (!bIsLoadingStarted)
        {
            if (_saveDataManager != null)
            {
                // Loading counts as started once the manager reports readiness; the press and this
                // can happen in either order.
                if (_saveDataManager.IsReadyForLoadingData())
                {
                    bIsLoadingStarted = true;
                }
            }
        }

        if (bIsLoadingStarted && bIsStartPressed)
        {
            // Waits until loading has finished before leaving; the state change comes before the
            // license check in the same frame.
            if (_saveDataManager != null && !_saveDataManager.IsLoadingData())
            {
                entity.ChangeState(ASMenu.State.MainMenu);
                drmMgr.CheckTrialFullLicense();
            }
        }
	}

    public void Exit(ASMenu entity)
    {
		entity.ShowMenuScreen(ASMenu.State.TitleScreen, false);

        // Accept sound plays whenever the title screen is left.
        entity.PlayAcceptSound();
    }

    public void OnEvent( ASMenu entity, ESpidyEvent e, object param)
    {
    }

    private void OnEnteringTitleScreen(ASMenu entity)
    {
        _saveDataManager = entity.dManager.GetComponent<SaveDataManager>();

        drmMgr = entity.dManager.GetComponent<DRM_Manager>();
        drmMgr.CheckGameTitleVersion(false);
    }

}
} 
