/*
 * Shared logic behind the settings screens: it binds each option row to its label and value
 * objects, moves the highlight, and turns left or right presses into a per-frame step of -1, 0 or
 * +1. Vibration, brightness and volume changes are written to entity.dManager at once.
 * Antialiasing, vsync, fullscreen and resolution are held as pending copies in m_current* fields,
 * and the apply button stays visible while they differ from what is stored. They take effect only
 * through ScreenApplyChanges when OK is pressed. CommonEnter must run before anything else because
 * it sets entity and ButtonApply. The Init* methods must run before the matching Set* methods.
 * Each frame, CommonExecute must run before any Set* call, since the Set* methods read
 * modifySetting.
 */
using UnityEngine;
using Behaviours.ASMenuStates;

 public class SettingsStateCommon
{
	//! screen resolutions
	private Resolution[] m_resolutions;

	//! Number of resolutions supported by the display
	private int m_numres;

	//! current resolution selected in the options menu
	private int m_currentres;

	//! Active resolution at exiting the menus to go to game
	private int m_currentActiveRes;

	//! Active fullscreen at exiting the menus to go to game
	private bool m_currentFullScreen;

	//! Active antialiasing at exiting the menus to go to game
	private bool m_currentAntialias;

	//! Active vsync at exiting the menus to go to game
	private bool m_currentVSync;

	//! new asset to apply resolution
	private GameObject ButtonApply;

	//! Screen assets
	private GameObject m_currentScreenAssets;

	//! current selected option on the menu
	private int Selected;

	//! Store change setting value
	private int modifySetting;

	/// <summary>
	/// Assigned in CommonEnter; every other method dereferences it, so they must not be called
	/// before CommonEnter.
	/// </summary>
	private ASMenu entity;

    /// <summary>
    /// Set by any left or right press, even one that is clamped and changes nothing; CommonExit
    /// saves only when it is true.
    /// </summary>
    private bool bDataHasModified;

    /// <summary>
    /// Seconds accumulated in CommonExecute; SetVibration rumbles only when this exceeds 2 and then
    /// resets it to 0, so repeated toggles preview the rumble at most once every two seconds.
    /// </summary>
    private float timeFromLastvib = 0;


/**
     * Common method of all settings states
*/
	public  SettingsStateCommon()
	 {
	 }

	/// <summary>
	/// The object arrays are the caller's own arrays, indexed by option. Null entries are filled in
	/// place from nameObjects and nameValues, so they are looked up once and reused on later
	/// entries. If a name is missing, Find returns null and the .gameObject access throws.
	/// </summary>
	public void CommonEnter ( ASMenu _entity , int numOptions , bool [] optionAvailable , 
                      GameObject [] optObjects, string [] nameObjects, GameObject [] valObjects, string [] nameValues)
	{
        bDataHasModified = false;
		
        entity = _entity;
		
        entity.ShowMenuScreen(ASMenu.State.Settings,true);	// Show the global settings background
		
        // If option 0 is disabled, the first enabled option after it becomes the initial
        // selection.
        if (optionAvailable[0])
			Selected = 0;
		else 
			Selected = entity.GetNextOption(0,numOptions,optionAvailable);

        // Resolved once; later entries reuse the cached settings screen root.
        if ( m_currentScreenAssets == null)
			m_currentScreenAssets = entity.m_ScrSettings;

		int i;

        // All objects are resolved before the second loop, which reads components from them.
        for (i = 0; i < numOptions; i++)
        {
			// Ini the entity.cs variable to avoid missing assets
            if( optObjects[i] == null )
                optObjects[i] = m_currentScreenAssets.transform.Find(nameObjects[i]).gameObject;

            if( valObjects[i] == null )
                valObjects[i] = m_currentScreenAssets.transform.Find(nameValues[i]).gameObject;
        }

        // Exactly one row, the selected one, is drawn highlighted, and both its label and its
        // value are highlighted.
        for (i = 0; i < numOptions; i++)
        {

			//Assign texts with materials
            MenuText texto = optObjects[i].GetComponent<MenuText>();
			entity.AssignTextMaterials(texto);
			texto = valObjects[i].GetComponent<MenuText>();
			entity.AssignTextMaterials(texto);

			//Select the option
			if ( Selected == i) 
			{
				entity.SelectOption( i, true, optionAvailable, optObjects);
				entity.SelectOption( i, true, optionAvailable, valObjects);
			}
			else
			{
				entity.SelectOption( i, false, optionAvailable, optObjects);
				entity.SelectOption( i, false, optionAvailable, valObjects);
			}
        }

        // Looked up on every entry and hidden, because nothing is pending yet; ShowApplyButton
        // depends on this field.
        ButtonApply = m_currentScreenAssets.transform.Find("Button(A)").gameObject;
		ButtonApply.SetActiveRecursively(false);
	}

    //! Common execute for all settings menu screens
    public void CommonExecute(int numOptions, bool[] optionAvailable,
                      GameObject[] optObjects, GameObject[] valObjects)
    {

        //Update elapsed time
        timeFromLastvib +=  Time.deltaTime;

        //Pressing back (B) returns to help menu
        if (entity.GetPad().GetUIBack())
    	    entity.ChangeState(ASMenu.State.Help);

        //Option navigation
        if (entity.GetPad().GetUIUp() == true)
        {
            // The old row is deselected before Selected moves, so only one row stays highlighted.
            // Wrapping and skipping disabled rows are left to GetPrevOption and GetNextOption.
            entity.SelectOption(Selected, false, optionAvailable, optObjects);
            entity.SelectOption(Selected, false, optionAvailable, valObjects);
            Selected = entity.GetPrevOption(Selected, numOptions, optionAvailable);
            entity.SelectOption(Selected, true, optionAvailable, optObjects);
            entity.SelectOption(Selected, true, optionAvailable, valObjects);
            entity.PlaySelectSound();
        }
        else if (entity.GetPad().GetUIDown() == true)
        {
            entity.SelectOption(Selected, false, optionAvailable, optObjects);
            entity.SelectOption(Selected, false, optionAvailable, valObjects);
            Selected = entity.GetNextOption(Selected, numOptions, optionAvailable);
            entity.SelectOption(Selected, true, optionAvailable, optObjects);
            entity.SelectOption(Selected, true, optionAvailable, valObjects);
            entity.PlaySelectSound();
        }


        //Calculate Modify setting;

        modifySetting = 0;

        // modifySetting is reset to 0 every frame, then right sets +1. If left is also pressed in
        // the same frame, the check below overrides it to -1.
        if (entity.GetPad().GetUIRight())
        {
            modifySetting = 1;
        }
        if (entity.GetPad().GetUILeft())
        {
            modifySetting = -1;
        }

        // Marks the session dirty so CommonExit knows to save.
        if (modifySetting != 0)
        {
            this.bDataHasModified = true;
        }

        //apply settings in resolution
        if (ScreenOptionsChanged() && entity.GetPad().GetUIOk())
        {
            // Runs only when something is pending and OK is pressed this frame; the button is
            // hidden because the pending and applied values now match.
            ScreenApplyChanges();
            ShowApplyButton(false); // Close button apply
        }
    }


	public void CommonExit()
	{

        // Saving happens only if a data manager exists and some left or right press occurred;
        // leaving without changes writes nothing.
        if (entity.dManager && bDataHasModified)
        {
            SaveDataManager save = entity.dManager.GetComponent<SaveDataManager>();
            save.SaveGameData(true);
        }

        //Hide common settings menu
		entity.ShowMenuScreen(ASMenu.State.Settings,false);	
        //sound
        entity.PlayCancelSound();
	}


    /// <summary>
    /// Returns -1, 0 or +1 for the current frame, and is only meaningful after CommonExecute has
    /// run in that frame.
    /// </summary>
    public int GetModifiedSetting()
	{
        return modifySetting;
	}

	public int GetSelected()
	{
        return Selected;
	}


    public void InitVibrationValue(int idVibration,  GameObject[] valObjects)
    {
        if (entity.dManager.GetConfigVibration())
            valObjects[idVibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idVibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");
    }

    public void InitBrightnessValue(int idBrightness,  GameObject[] valObjects)
    {
        // Stored as a fraction; for example 0.5 is shown as "50%".
        string texto = (entity.dManager.GetConfigBrightness() * 100.0f).ToString() + "%";

        valObjects[idBrightness].GetComponent<MenuText>().AssignText(texto);
    }


    public void InitAntialiasingValue(int idAntialiasing,  GameObject[] valObjects)
    {
        if (entity.dManager.GetConfigAntialiasing())
            valObjects[idAntialiasing].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idAntialiasing].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        // Seeds the pending value from stored config so ScreenOptionsChanged starts out false; the
        // same holds for vsync and fullscreen below.
        m_currentAntialias = entity.dManager.GetConfigAntialiasing();
    }

    public void InitVSyncValue(int idVSync,  GameObject[] valObjects)
    {
        if (entity.dManager.GetConfigVSync())
            valObjects[idVSync].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idVSync].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        m_currentVSync = entity.dManager.GetConfigVSync();
    }


    public void InitFullScreenValue(int idFullScreen,  GameObject[] valObjects)
    {

        if (entity.dManager.GetConfigFullScreen())
            valObjects[idFullScreen].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idFullScreen].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        m_currentFullScreen = entity.dManager.GetConfigFullScreen();
    }

    /// <summary>
    /// Copies Screen.resolutions into m_resolutions and picks the starting index. For example, with
    /// 5 modes and a saved index of 2, index 2 is used. With a saved index of 7, which is out of
    /// range, the mode equal to Screen.currentResolution is used instead. If nothing matches,
    /// m_currentres and m_currentActiveRes keep their previous values, 0 on a first call.
    /// </summary>
    public void InitResolutionValue(int idResolution,  GameObject[] valObjects)
    {
        Resolution[] res = Screen.resolutions;

        // compute number of resolutions supported
        m_numres = Screen.resolutions.Length;

        if (m_numres != 0)
        {
            m_resolutions = new Resolution[m_numres];

            // store resolutions supported
            bool bResolutionSaved = false;

            // The saved index is trusted only if it falls inside the list reported now.
            if (entity.dManager.GetConfigResolution() >= 0 && entity.dManager.GetConfigResolution() < m_numres)
                bResolutionSaved = true;

            // m_numres is reused as a running index; after the loop it equals the list length
            // again.
            m_numres = 0;
            foreach (Resolution r in res)
            {
                m_resolutions[m_numres] = r;

                if (bResolutionSaved)
                {
                    if (entity.dManager.GetConfigResolution() == m_numres)
                    {
                        m_currentres = m_numres;
                        m_currentActiveRes = m_numres;
                    }
                }
                else
                {
                    // All three of width, height and refresh rate must match the current mode.
                    if (r.width == Screen.currentResolution.width)
                        if (r.height == Screen.currentResolution.height)
                            if (r.refreshRate == Screen.currentResolution.refreshRate)
                            {
                                m_currentres = m_numres;
                                m_currentActiveRes = m_numres;
                            }
                }

                m_numres++;
            }
        }
        else
        {
            // When the platform reports no modes, a single entry copied from the current
            // resolution keeps the indexing in SetResolution and ScreenApplyChanges valid.
            m_resolutions = new Resolution[1];
            m_numres = 1;
            m_currentActiveRes = 0;
            m_currentres = 0;
            m_resolutions[0].height = Screen.currentResolution.height;
            m_resolutions[0].width = Screen.currentResolution.width;
            m_resolutions[0].refreshRate = Screen.currentResolution.refreshRate;
        }

        // Shown as width x height x refresh, for example "1920x1080x60".
        valObjects[idResolution].GetComponent<MenuText>().AssignText( m_resolutions[m_currentActiveRes].width.ToString() + "x" + m_resolutions[m_currentActiveRes].height.ToString()
                                          + "x" + m_resolutions[m_currentActiveRes].refreshRate.ToString());
    }


    public void InitSFXVolValue(int idSFXVol,  GameObject[] valObjects)
    {
        string texto = (entity.dManager.GetConfigSFXVol() * 100.0f).ToString() + "%";
        valObjects[idSFXVol].GetComponent<MenuText>().AssignText(texto);
    }

    public void InitMusicVolValue(int idMusicVol,  GameObject[] valObjects)
    {
        string texto = (entity.dManager.GetConfigMusicVol() * 100.0f).ToString() + "%";
        valObjects[idMusicVol].GetComponent<MenuText>().AssignText(texto);
    }

    public void SetVibration(int idVibration,GameObject[] valObjects)
    {
        entity.dManager.SetConfigVibration(!entity.dManager.GetConfigVibration());
        if (entity.dManager.GetConfigVibration())
        {
            valObjects[idVibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
            // Only switching vibration on gives a rumble preview, throttled by timeFromLastvib.
            if (timeFromLastvib > 2.0f)
            {
                entity.GetPad().SetVibration(0.6f, 0.1f);
                timeFromLastvib = 0.0f;
            }
        }
        else
            valObjects[idVibration].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        entity.PlayAcceptSound();
    }

    public void SetAntialiasing(int idAntialiasing,  GameObject[] valObjects)
    {
        // Only the pending copy flips; nothing reaches dManager or QualitySettings until
        // ScreenApplyChanges. Flipping twice hides the apply button again.
        m_currentAntialias = !m_currentAntialias;

        if (m_currentAntialias)
            valObjects[idAntialiasing].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idAntialiasing].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        entity.PlayAcceptSound();

        ShowApplyButton(ScreenOptionsChanged());
    }

    public void SetVSync(int idVSync,  GameObject[] valObjects)
    {
        m_currentVSync = !m_currentVSync;

        if (m_currentVSync)
            valObjects[idVSync].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idVSync].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        entity.PlayAcceptSound();
        
        ShowApplyButton(ScreenOptionsChanged());
    }

    public void SetFullScreen(int idFullScreen,  GameObject[] valObjects)
    {
        m_currentFullScreen = !m_currentFullScreen;

        if (m_currentFullScreen)
            valObjects[idFullScreen].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_ON");
        else
            valObjects[idFullScreen].GetComponent<MenuText>().AssignLocalizedText("INGAME_SETTINGS_OFF");

        entity.PlayAcceptSound();
        
        ShowApplyButton(ScreenOptionsChanged());
    }

    public void SetBrightness(int idBrightness,  GameObject[] valObjects)
    {
        // Steps of 10 points are applied to a rounded percentage, so float drift such as 69.9999
        // becomes 70 before stepping. For example, 0.95 gives 95, plus 10 is 105, clamped to 100,
        // stored as 1.0.
        int brightness = Mathf.RoundToInt(entity.dManager.GetConfigBrightness() * 100.0f);
        brightness += modifySetting * 10;

        if (brightness < 0)
            brightness = 0;
        else if (brightness > 100)
            brightness = 100;

        valObjects[idBrightness].GetComponent<MenuText>().AssignText(brightness.ToString() + "%");

        entity.dManager.SetConfigBrightness(((float)brightness) / 100);

        entity.PlayAcceptSound();
    }

    /// <summary>
    /// Works the same way as SetBrightness, and also pushes the value into AudioListener.volume,
    /// Unity's global listener volume.
    /// </summary>
    public void SetVolSoundFX(int idVolSoundFX, GameObject[] valObjects)
    {
        int vol = Mathf.RoundToInt(entity.dManager.GetConfigSFXVol() * 100.0f);
        vol += modifySetting * 10;

        if (vol < 0)
            vol = 0;
        else if (vol > 100)
            vol = 100;

        valObjects[idVolSoundFX].GetComponent<MenuText>().AssignText(vol.ToString() + "%");
        entity.dManager.SetConfigSFXVol(((float)vol) / 100);

        //Set the volume internally
        AudioListener.volume = entity.dManager.GetConfigSFXVol();

        entity.PlayAcceptSound();
    }

    /// <summary>
    /// Only stores and displays the value; nothing here applies it to playback.
    /// </summary>
    public void SetVolMusic(int idVolMusic,  GameObject[] valObjects)
    {
        int vol = Mathf.RoundToInt(entity.dManager.GetConfigMusicVol() * 100.0f);
        vol += modifySetting * 10;

        if (vol < 0)
            vol = 0;
        else if (vol > 100)
            vol = 100;

        valObjects[idVolMusic].GetComponent<MenuText>().AssignText(vol.ToString() + "%");
        entity.dManager.SetConfigMusicVol(((float)vol) / 100);

        entity.PlayAcceptSound();
    }

    /// <summary>
    /// Steps the index by one, clamped to the list. For example, with 3 modes at index 2, a right
    /// press gives 3, which is clamped back to 2. InitResolutionValue must have filled
    /// m_resolutions first.
    /// </summary>
    public void SetResolution(int idResolution, GameObject[] valObjects)
    {
        m_currentres += modifySetting;

        if (m_currentres < 0)
            m_currentres = 0;
        else if (m_currentres >= m_numres)
            m_currentres = m_numres - 1;


        valObjects[idResolution].GetComponent<MenuText>().AssignText( m_resolutions[m_currentres].width.ToString() + "x" + m_resolutions[m_currentres].height.ToString()
                                          + "x" + m_resolutions[m_currentres].refreshRate.ToString());
        
        ShowApplyButton(ScreenOptionsChanged());

        entity.PlayAcceptSound();
    }

    /// <summary>
    /// Pending resolution is compared with the applied index, and the three toggles with stored
    /// config; any difference means something is pending.
    /// </summary>
    public bool ScreenOptionsChanged()
    {
        if (m_currentres != m_currentActiveRes)
            return true;


        if (m_currentFullScreen != entity.dManager.GetConfigFullScreen())
            return true;


        if (m_currentAntialias != entity.dManager.GetConfigAntialiasing())
            return true;


        if (m_currentVSync != entity.dManager.GetConfigVSync())
            return true;


        return false;
    }

    public void ScreenApplyChanges()
    {

        // Each change is applied only when it differs from stored config; antialiasing uses 4
        // samples when on and 0 when off.
        if (m_currentAntialias != entity.dManager.GetConfigAntialiasing())
        {
            entity.dManager.SetConfigAntialiasing(m_currentAntialias);
            if (m_currentAntialias)
                QualitySettings.antiAliasing = 4;
            else
                QualitySettings.antiAliasing = 0;
        }

        if (m_currentVSync != entity.dManager.GetConfigVSync())
        {
            entity.dManager.SetConfigVSync(m_currentVSync);
            // A count of 1 waits for each vertical blank and 0 disables vsync.
            if (m_currentVSync)
                QualitySettings.vSyncCount = 1;
            else
                QualitySettings.vSyncCount = 0;
        }

        // A resolution change also passes the pending fullscreen flag in the same SetResolution
        // call and stores both. Otherwise only the fullscreen flag is switched, if it differs.
        if (m_currentres != m_currentActiveRes)
        {
            Screen.SetResolution(m_resolutions[m_currentres].width,
                                 m_resolutions[m_currentres].height,
                                 m_currentFullScreen,
                                 m_resolutions[m_currentres].refreshRate);

            // Updating the active index makes ScreenOptionsChanged stop reporting the resolution
            // as pending.
            m_currentActiveRes = m_currentres;

            entity.dManager.SetConfigResolution(m_currentActiveRes);
            entity.dManager.SetConfigFullScreen(m_currentFullScreen);
        }
        else
            if (m_currentFullScreen != entity.dManager.GetConfigFullScreen())
            {
                Screen.fullScreen = m_currentFullScreen;
                entity.dManager.SetConfigFullScreen(m_currentFullScreen);
            }
    }


    public void ShowApplyButton(bool swShow)
    {
        // Show resolution change buttons
        if (swShow)
        {
            ButtonApply.SetActiveRecursively(true);

            // The button is activated first because GetComponentsInChildren without
            // includeInactive skips components on inactive objects.
            PlatformDependent[] arrayScripts = ButtonApply.GetComponentsInChildren<PlatformDependent>();
            foreach (PlatformDependent script in arrayScripts)
            {
                script.ApplyPlatformDependentVisibility();
            }
        }
        else ButtonApply.SetActiveRecursively(false);
    }
}
