/*
 * Wraps a platform-specific input backend behind one API for game and menu code, using a touch
 * backend on Android and iOS and a PC backend everywhere else. Update must be called once per
 * frame: it advances the backend, counts down timed gamepad rumble, refreshes the idle timestamp
 * and decides whether the mouse is in use. A mode flag and a disable flag gate the button queries:
 * UI getters answer only in UI mode, game button getters only in game mode, and both return false
 * while controls are disabled. Most menu buttons fire on release, while game button queries fall
 * back to a paired PC or pad button.
 */
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Plain class, not a component, so its owner must construct it and call Update every frame;
/// otherwise rumble never stops and idle and mouse state go stale.
/// </summary>
public class Pad {

    //////////////////////////////////
    //
    // Public functions
    //
    /////////////////////////////////

    public Pad () {
		
		// The backend is fixed here by the runtime platform and every later query is forwarded to
		// it, so an instance never switches backends afterwards.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) currentControl = new TouchPad();
		else currentControl = new PCPad();

        currentControl.Init();
        // Starts in game mode, so every UI getter returns false until SetUIMode is called.
        m_padMode = GAMEMODE;
	}

	public int GetCurrentActiveController(){

        return currentControl.GetCurrentActiveController();
	}

    //*************************************************
    // VIBRACIONES
	
    public void SetVibration(bool swVib) {

        swVibration = swVib;
        // Turning vibration off also cuts any rumble already running instead of waiting for its
        // timer to run out.
        if (!swVibration) StopVibration();
    }

    public void SetVibrationVolume(float volume) {

        // Scale applied to every later force passed to SetVibration; with the default 0.7, a force
        // of 1.0 drives the motors at 0.7.
        vibrationVolume = volume;
    }
	
    public void SetVibration(float vibrationForce, float _vibrationTimeInSeconds) {
		
        if (swVibration == false) return;

        // No rumble is started while the keyboard was the last used control.
        if (IsKeybLastUsedControl()) return;

		// Update counts this duration down, and a new call replaces any time still left rather
		// than adding to it.
		vibrationTime = _vibrationTimeInSeconds;
		
       float finalVibration = vibrationForce * vibrationVolume;
        // The same strength goes to both motors of player one only; for example, force 0.5 at
        // volume 0.7 gives 0.35 on each motor.
        GamePad.SetVibration(PlayerIndex.One, finalVibration, finalVibration);
	}

    //*************************************************
    // MODOS
    public void SetGameMode()
    {
        m_padMode = GAMEMODE;
        // The mouse setting made here only lasts until the next Update, because
        // MouseInactivityControl sets it again every frame from actual mouse activity.
        currentControl.SetUseMouse(true);
    }

    public void SetUIMode()
    {
        m_padMode = UIMODE;
        // As in SetGameMode, the next Update overwrites this mouse setting.
        currentControl.SetUseMouse(false);
    }

    public int GetMode()
    {
        return m_padMode;
    }


    public void StopVibration() {
		
		// Zeroing the timer first stops Update from calling this again on later frames.
		vibrationTime = 0;
		GamePad.SetVibration(PlayerIndex.One, 0, 0);
	}

	public void Update () {
		
        // The backend updates first so the stick reads further down use this frame's values.
        currentControl.Update();

        if (vibrationTime > 0) {
			
			// Uses scaled delta time, so rumble lasts longer in slow motion and does not count
			// down at all while the time scale is zero.
			vibrationTime -= Time.deltaTime;
			if (vibrationTime <= 0) {
				
                StopVibration();
				vibrationTime = 0;
			}
		}

        // A stick counts as active when its squared length is above 0.1, which is a length above
        // about 0.32; mouse movement alone does not reset the idle time.
        if (Input.anyKey == true || RightAnalog().sqrMagnitude > 0.1f || LeftAnalog().sqrMagnitude > 0.1f ) {
			
			// Real time since startup is used, so idle time keeps growing even while the time
			// scale is zero.
			m_idleTime = Time.realtimeSinceStartup;		
		} else {

		}

        // Runs last each frame and decides whether the backend uses the mouse.
        MouseInactivityControl();
	}
		
	//*************************************************

	public float GetIdleTime() {
		
        // m_idleTime starts at 0, so before any input this is simply the number of seconds since
        // startup.
        return (Time.realtimeSinceStartup - m_idleTime);
	}

    //*************************************************

    public void ResetIdleTime() {

        m_idleTime = Time.realtimeSinceStartup;
    }

    //*************************************************

    private Vector3 LeftAnalog() {

        return currentControl.GetAnalog(AnalogType.Left);
    }

    //*************************************************

    private Vector3 RightAnalog() {

        return currentControl.GetAnalog(AnalogType.Right);
    }

    //*************************************************

    private bool GetButton(ButtonType buttonType) {

        return currentControl.GetButton(buttonType);
    }

    //*************************************************

    private bool GetButtonDown(ButtonType buttonType) {

        return currentControl.GetButtonDown(buttonType);
    }

    //*************************************************

    private bool GetButtonUp(ButtonType buttonType) {

        return currentControl.GetButtonUp(buttonType);
    }

    //*************************************************
    // ANALOGICOS

    public bool IsLeftAnalogXIdle(float deathZone) {

        // A value equal to the dead zone still counts as idle; with a dead zone of 0.2, x = 0.2 is
        // idle and x = 0.21 is not.
        if (System.Math.Abs(currentControl.GetAnalog(AnalogType.Left).x) > deathZone)
            return false;

        return true;
    }

    //*************************************************

    public bool IsLeftAnalogIdle(float deathZone) {

        // Checks the full stick length rather than one axis, so a diagonal of (0.15, 0.15), length
        // about 0.21, is not idle with a dead zone of 0.2.
        if (System.Math.Abs(currentControl.GetAnalog(AnalogType.Left).magnitude) > deathZone)
            return false;

        return true;
    }

    //*************************************************

    private bool IsLeftAnalogLeft() {

        // Direction reads use the backend's digital view of a stick, so the threshold that turns
        // an axis value into a press lives in the backend.
        return currentControl.GetAnalogDigital(AnalogType.Left, AnalogDigitalType.Left);
    }

    //*************************************************

    private bool IsLeftAnalogRight() {

        return currentControl.GetAnalogDigital(AnalogType.Left, AnalogDigitalType.Right);
    }

    //*************************************************

    private bool IsLeftAnalogUp() {

        return currentControl.GetAnalogDigital(AnalogType.Left, AnalogDigitalType.Up);
    }

    //*************************************************

    private bool IsLeftAnalogDown() {

        return currentControl.GetAnalogDigital(AnalogType.Left, AnalogDigitalType.Down);
    }

    //*************************************************

    //*************************************************

    private bool IsRightAnalogLeft() {

        return currentControl.GetAnalogDigital(AnalogType.Right, AnalogDigitalType.Left);
    }

    //*************************************************

    private bool IsRightAnalogRight() {

        return currentControl.GetAnalogDigital(AnalogType.Right, AnalogDigitalType.Right);
    }

    //*************************************************

    private bool IsRightAnalogUp() {

        return currentControl.GetAnalogDigital(AnalogType.Right, AnalogDigitalType.Up);
    }

    //*************************************************

    private bool IsRightAnalogDown() {

        return currentControl.GetAnalogDigital(AnalogType.Right, AnalogDigitalType.Down);
    }

    //*************************************************

    //*************************************************

    private bool IsLeftTriggerDown() {

        // Reads the Trigger axis with the Right direction code, while IsRightTriggerDown uses the
        // Up code; the backend defines what each code maps to.
        return currentControl.GetAnalogDigital(AnalogType.Trigger, AnalogDigitalType.Right);
    }

    //*************************************************

    private bool IsRightTriggerDown() {

        return currentControl.GetAnalogDigital(AnalogType.Trigger, AnalogDigitalType.Up);
    }

    //*************************************************
    //*************************************************
    //HELPERS PARA CREAR FUNCIONES DEL ENGINE

    public void ResetInputAxes() {

        // Clears Unity's axis and button state, so a press that is still held reads as released
        // after this call.
        Input.ResetInputAxes();
    }

    //*************************************************

    public bool GetUILeft() {

        // Every UI getter starts with these two guards: it returns nothing in game mode and
        // nothing while controls are disabled.
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsLeftAnalogLeft() == true) swAction = true;
        // Either stick can move the selection, and both reads are always made.
        if (IsRightAnalogLeft() == true) swAction = true;

        return swAction;
    }

    //*************************************************
    
    public bool GetUIRight() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsLeftAnalogRight() == true) swAction = true;
        if (IsRightAnalogRight() == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIUp() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsLeftAnalogUp() == true) swAction = true;
        if (IsRightAnalogUp() == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIDown() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsLeftAnalogDown() == true) swAction = true;
        if (IsRightAnalogDown() == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIOk() {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Button-up means the action fires once, on the release frame, not on every frame the
        // button is held.
        if (GetButtonUp(ButtonType.Jump) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIStart() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Start) == true) swAction = true;
        // Both the pad Start button and the PC start key count.
        if (GetButtonUp(ButtonType.StartPC) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIPrev() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Shot) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIY() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.ReSpawn) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIUnlockKey() {
	
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Works only in the editor, and needs Select held on the same frame that Shot is released.
        if (Application.isEditor && GetButton(ButtonType.Select) && GetButtonUp(ButtonType.Shot)) swAction = true;

        return swAction;
    }

    public bool GetUITrialFullDlcKey()
    {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Same chord as the unlock key but with ReSpawn released, and it has no editor
        // restriction.
        if (GetButton(ButtonType.Select) && GetButtonUp(ButtonType.ReSpawn)) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIBack() {
	
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Aim) == true) swAction = true;
        if (GetButtonUp(ButtonType.AimPC) == true) swAction = true;
        // Three buttons back out: pad Aim, its PC twin and the PC exit key.
        if (GetButtonUp(ButtonType.ExitPC) == true) swAction = true;

        return swAction;
    }

    public bool GetUISelect() {
	
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Select) == true) swAction = true;

        return swAction;
    }

    //*************************************************
    // CHEATS
    // (depuración)


    public bool GetUICheat1() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Each cheat chord needs a stick direction plus Select, both shoulder buttons and Start
        // held, with set face buttons up or held. This one uses left stick right with ReSpawn up;
        // GetUICheat4 is the same chord with left stick left.
        if (IsLeftAnalogRight() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.LeftButton) == true)
                    if (GetButton(ButtonType.RightButton) == true)
                        if (GetButton(ButtonType.Start) == true)
                            if (GetButton(ButtonType.Shot) == false)
                                if (GetButton(ButtonType.Jump) == false)
                                    if (GetButton(ButtonType.Aim) == false)
                                        if (GetButton(ButtonType.ReSpawn) == false)
                                            swAction = true;

        // Once any cheat fires, this flag stays set, and this class never clears it.
        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    // ************

    public bool GetUICheat2()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Like GetUICheat1, but ReSpawn must be held; GetUICheat3 is the left-stick version of
        // this chord.
        if (IsLeftAnalogRight() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.ReSpawn) == true)
                    if (GetButton(ButtonType.LeftButton) == true)
                        if (GetButton(ButtonType.RightButton) == true)
                            if (GetButton(ButtonType.Start) == true)
                                if (GetButton(ButtonType.Shot) == false)
                                    if (GetButton(ButtonType.Jump) == false)
                                        if(GetButton(ButtonType.Aim)==false)
                                            swAction = true;

        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }


    public bool GetUICheat3(){

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;
	
        bool swAction = false;

        if (IsLeftAnalogLeft() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.ReSpawn) == true)
                    if (GetButton(ButtonType.LeftButton) == true)
                        if (GetButton(ButtonType.RightButton) == true)
                            if (GetButton(ButtonType.Start) == true)
                                if (GetButton(ButtonType.Shot) == false)
                                    if (GetButton(ButtonType.Jump) == false)
                                        if (GetButton(ButtonType.Aim) == false)
                                            swAction = true;
	
        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    public bool GetUICheat4()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsLeftAnalogLeft() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.LeftButton) == true)
                    if (GetButton(ButtonType.RightButton) == true)
                        if (GetButton(ButtonType.Start) == true)
                            if (GetButton(ButtonType.Shot) == false)
                                if (GetButton(ButtonType.Jump) == false)
                                    if (GetButton(ButtonType.Aim) == false)
                                        if (GetButton(ButtonType.ReSpawn) == false)
                                            swAction = true;

        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    public bool GetUICheat5()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Right stick right with Shot up. GetUICheat6 is the same chord with Shot held, and
        // GetUICheat7 is GetUICheat6 with right stick left.
        if (IsRightAnalogRight() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.LeftButton) == true)
                    if (GetButton(ButtonType.RightButton) == true)
                        if (GetButton(ButtonType.Start) == true)
                            if (GetButton(ButtonType.ReSpawn) == false)
                                if (GetButton(ButtonType.Shot) == false)
                                    if (GetButton(ButtonType.Jump) == false)
                                        if (GetButton(ButtonType.Aim) == false)
                                            if (GetButton(ButtonType.ReSpawn) == false)
                                                swAction = true;

        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    public bool GetUICheat6()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsRightAnalogRight() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.LeftButton) == true)
                    if (GetButton(ButtonType.RightButton) == true)
                        if (GetButton(ButtonType.Start) == true)
                            if (GetButton(ButtonType.ReSpawn) == false)
                                if (GetButton(ButtonType.Shot) == true)
                                    if (GetButton(ButtonType.Jump) == false)
                                        if (GetButton(ButtonType.Aim) == false)
                                            if (GetButton(ButtonType.ReSpawn) == false)
                                                swAction = true;

        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    public bool GetUICheat7() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsRightAnalogLeft() == true)
            if (GetButton(ButtonType.Select) == true)
                if (GetButton(ButtonType.LeftButton) == true)
                    if (GetButton(ButtonType.RightButton) == true)
                        if (GetButton(ButtonType.Start) == true)
                            if (GetButton(ButtonType.ReSpawn) == false)
                                if (GetButton(ButtonType.Shot) == true)
                                    if (GetButton(ButtonType.Jump) == false)
                                        if (GetButton(ButtonType.Aim) == false)
                                            if (GetButton(ButtonType.ReSpawn) == false)
                                                swAction = true;

        if (swAction == true) bIsUsingCheats = true;
        return swAction;
    }

    //*************************************************
    // FUNCIONALIDADES

    //*************************************************

    public bool GetSPUIExit()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // Accepts only the PC exit key, unlike GetUIBack, which also accepts the Aim buttons.
        if (GetButtonUp(ButtonType.ExitPC) == true) swAction = true;

        return swAction;
    }

    //*************************************************
    
    public bool GetSPUIBackSpace()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.AimPC) == true) swAction = true;

        return swAction;
    }
    //*************************************************

    public bool GetSPStartButton()
    {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Start) == true) swAction = true;

        return swAction;
    }

    //*************************************************
    
    public bool GetSPUIBButton() {
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;
        bool swAction = false;

        // Reads the same Aim release as GetSPUINextLeaderboard, so both return true on the same
        // frame.
        if (GetButtonUp(ButtonType.Aim) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetSPUINextLeaderboard() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.Aim) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetSPUILbPrev() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.LbPrev) == true) swAction = true;

        return swAction;
    }

    //*************************************************
   
    public bool GetSPUILbNext() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.LbNext) == true) swAction = true;

        return swAction;
    }

    //*************************************************
    // TECLAS DEL JUEGO

    public bool GetGameButton(ButtonType buttonType) {
	
        // Game button queries are the mirror image of the UI ones and return false outside game
        // mode.
        if (m_padMode != GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = GetButton(buttonType);
        // A direct press wins, and the paired button is checked only when there is none.
        if (swAction == true) return true;

        // ala, esto es un puñetazo en el estómago, porque el método en si, no evalua, por tanto,
        // pasamos a modo PAD con el sistema modernizado de pulsación
        switch (buttonType)
        {

            // Aim and AimPC stand in for each other, as do Start and StartPC, so asking for Aim is
            // also true while AimPC is held. Any other button that is not pressed returns false.
            case ButtonType.Aim: swAction = GetButton(ButtonType.AimPC); break;
            case ButtonType.AimPC: swAction = GetButton(ButtonType.Aim); break;

            case ButtonType.Start: swAction = GetButton(ButtonType.StartPC); break;
            case ButtonType.StartPC: swAction = GetButton(ButtonType.Start); break;
        }

        return swAction;
    }

    //*************************************************

    public bool GetGameButtonDown(ButtonType buttonType) {
	
        if (m_padMode != GAMEMODE) return false;
        if (swControlsDisabled) return false;

        // Uses the same fallback pairs as GetGameButton, for the press frame.
        bool swAction = GetButtonDown(buttonType);
        if (swAction == true) return true;

        // ala, esto es un puñetazo en el estómago, porque el método en si, no evalua, por tanto,
        // pasamos a modo PAD con el sistema modernizado de pulsación
        switch (buttonType)
        {

            case ButtonType.Aim: swAction = GetButtonDown(ButtonType.AimPC); break;
            case ButtonType.AimPC: swAction = GetButtonDown(ButtonType.Aim); break;

            case ButtonType.Start: swAction = GetButtonDown(ButtonType.StartPC); break;
            case ButtonType.StartPC: swAction = GetButtonDown(ButtonType.Start); break;
        }

        return swAction;
    }

    //*************************************************

    public bool GetGameButtonUp(ButtonType buttonType) {

        if (m_padMode != GAMEMODE) return false;
        if (swControlsDisabled) return false;

        // Uses the same fallback pairs, for the release frame.
        bool swAction = GetButtonUp(buttonType);
        if (swAction == true) return true;

        // ala, esto es un puñetazo en el estómago, porque el método en si, no evalua, por tanto,
        // pasamos a modo PAD con el sistema modernizado de pulsación
        switch (buttonType)
        {

            case ButtonType.Aim: swAction = GetButtonUp(ButtonType.AimPC); break;
            case ButtonType.AimPC: swAction = GetButtonUp(ButtonType.Aim); break;

            case ButtonType.Start: swAction = GetButtonUp(ButtonType.StartPC); break;
            case ButtonType.StartPC: swAction = GetButtonUp(ButtonType.Start); break;
        }

        return swAction;
    }

    //*************************************************

    //*************************************************

    public Vector3 LeftGameAnalog() {

        // Stick reads are not gated by mode or by the disable flag, unlike the button queries.
        return LeftAnalog();
    }

    //*************************************************

    public Vector3 RightGameAnalog() {

        return RightAnalog();
    }


    //*************************************************

    public bool GetUILeftButton(){

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.LeftButton) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIRightButton(){
	
        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (GetButtonUp(ButtonType.RightButton) == true) swAction = true;

        return swAction;
    }

    //*************************************************	

    public bool GetUILeftTrigger() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        // The pad trigger counts while it is held, but the PC key counts only on release.
        if (IsLeftTriggerDown() == true) swAction = true;
        if (GetButtonUp(ButtonType.LeftTriggerPC) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetUIRightTrigger() {

        if (m_padMode == GAMEMODE) return false;
        if (swControlsDisabled) return false;

        bool swAction = false;

        if (IsRightTriggerDown() == true) swAction = true;
        if (GetButtonUp(ButtonType.RightTriggerPC) == true) swAction = true;

        return swAction;
    }

    //*************************************************

    public bool GetPauseMenuActivation() {

        // Has no mode or disable checks, so this chord works in both modes and while controls are
        // disabled. It needs Select held and Shot pressed this frame.
        if (GetButton(ButtonType.Select) == true && GetButtonDown(ButtonType.Shot) == true) return true;
		
        return false;
    }

    //*************************************************

    public bool IsMouseInactive() {
		
        return m_swMouseInactive;
    	}

    private void MouseInactivityControl() {
		
        // Seconds since the last click or cursor move, measured in scaled time.
        lastTimeUsedMouse += Time.deltaTime;
        // Holding any of the three mouse buttons counts as use.
        if (Input.GetMouseButton(0) == true || Input.GetMouseButton(1) == true || Input.GetMouseButton(2) == true) {
			
            lastTimeUsedMouse = 0;
            m_swMouseInactive = false;
        } else {
			
            // Cursor movement is detected by comparing against the position stored at the last
            // change.
            if (mouseposx != Input.mousePosition.x || mouseposy != Input.mousePosition.y) {
				
                mouseposx = Input.mousePosition.x;
                mouseposy = Input.mousePosition.y;
                lastTimeUsedMouse = 0;
                m_swMouseInactive = false;
            }
        }

        // After more than 4 seconds without use the mouse is marked inactive.
        if (lastTimeUsedMouse > 4.0f) m_swMouseInactive = true;


        // Applied every frame, which overrides whatever SetGameMode or SetUIMode set.
        if (IsMouseInactive())
			currentControl.SetUseMouse(false);
		else
			currentControl.SetUseMouse(true);
			
	}

    //*************************************************

    public void SetControlsDisabled(bool swDisable){

        // Disabling silences all mode-gated queries, but not the analog reads,
        // GetPauseMenuActivation or vibration.
        swControlsDisabled = swDisable;
	}

    //*************************************************
    public bool AreControlsDisabled() {

        return swControlsDisabled;
    }

    public bool IsPadLastUsedControl()
    {
        return currentControl.IsPadLastUsedControl();
    }

    public bool IsKeybLastUsedControl() {
        return currentControl.IsKeybLastUsedControl();
    }
    //*************************************************
    //*************************************************
    //*************************************************
    //*************************************************
	
	
    //////////////////////////////////
    //
    // Constants
    //
    /////////////////////////////////
	
    public const int GAMEMODE = 0;
    /// <summary>
    /// The UI mode value is private, so callers compare GetMode against GAMEMODE.
    /// </summary>
    const int UIMODE = 1;

    //////////////////////////////////
    //
    // Private variables
    //
    /////////////////////////////////

    float m_idleTime;

    /// <summary>
    /// Backend chosen in the constructor and used by every query.
    /// </summary>
    IPadControl currentControl;
    int m_padMode;

    public bool bIsUsingCheats = false;

    //////////////////////////////////
    //
    // Private functions
    //
    /////////////////////////////////

    //*************************************************
    // Mouse
    //*************************************************

    float					lastTimeUsedMouse;
    /// <summary>
    /// Starts true, so the mouse counts as inactive until the first click or cursor move is seen.
    /// </summary>
    bool					m_swMouseInactive					= true;
    bool					swControlsDisabled;
	
    /// <summary>
    /// Remaining rumble seconds; 0 means no timed rumble is running.
    /// </summary>
    float vibrationTime = 0;
    bool  swVibration = true;
    float vibrationVolume = 0.7f;
	/// <summary>
	/// Last seen cursor position, starting at 0,0.
	/// </summary>
	float mouseposx;
	float mouseposy;

}
