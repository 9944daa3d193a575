/*
 * Turns Unity's legacy Input Manager axes and buttons into the game's pad interface for PC,
 * reading a gamepad-named input first and a PC-named fallback for most actions. Each query that
 * sees input records in swLastInputUsed whether the pad or the keyboard/mouse produced it, and
 * IsPadLastUsedControl and IsKeybLastUsedControl report that flag. Update runs once per frame: it
 * feeds GetAnalog into a press-once state machine in AxisState, which GetAnalogDigital consumes,
 * and then lets mouse movement mark the keyboard as last used.
 */
using UnityEngine;

public class PCPad : IPadControl {

	#region private enum 
	/// <summary>
	/// Picks which Unity key query GetButtonEventStateJoys runs: held (GetKey), released this frame
	/// (GetKeyUp) or pressed this frame (GetKeyDown).
	/// </summary>
	enum KeyEvent {
		Button,
		ButtonUp,
		ButtonDown,
	}

    #endregion
	
	#region Enum definition

	private const int KeyArraySize = 430;

    /// <summary>
    /// Values stored in swLastInputUsed; because that field starts at 0, IsPadLastUsedControl is
    /// true until some keyboard or mouse input is seen.
    /// </summary>
    private const int PadWasUsed = 0;
    private const int  KeybWasUsed = 1;

	#endregion

	#region Declared Section
	/////////////////////////////////////////////////////////////////////
	//		Declared Section		/////////////////////////////////////////
	private int currentActiveJoystick = -1;
	/// <summary>
	/// Per-stick, per-direction flags written by UpdateAnalogDigital and consumed by
	/// GetAnalogDigital, indexed as [(int)AnalogType][(int)AnalogDigitalType].
	/// </summary>
	public AnalogDigitalState AxisState = new AnalogDigitalState();
	#endregion

	#region Constructor
	/////////////////////////////////////////////////////////////////////
	///		Constructor Section		/////////////////////////////////////////
	public PCPad () {
	}
	#endregion
	
    bool m_swUseMouse = false;
    public void SetUseMouse(bool swUseMouse) {
        m_swUseMouse = swUseMouse;
    }

    bool[] keyPressed = new bool[KeyArraySize];
	/// <summary>
	/// Gap between the same button on consecutive joysticks in the KeyCode enum: a code K for the
	/// first joystick becomes K+20, K+40 and K+60 for the next three.
	/// </summary>
	const int buttonStep = 20; 

    private int swLastInputUsed;	// 0 - джойстик, 1 - клавиатура

	public bool IsPadLastUsedControl () {
        return (swLastInputUsed == PadWasUsed);
    }

	public bool IsKeybLastUsedControl () {
        return (swLastInputUsed == KeybWasUsed);
    }

    ///инициализация переменных состояния кнопа
    //положил всем КЕЙКОДАМ состояние состояние false
	public void Init () {
		for (int i=0; i<KeyArraySize; ++i) {
			keyPressed[i] = false;
		}
	
		// Baseline for Update's movement test; without it the first Update compares against
		// (0,0,0), so any cursor more than one pixel from the origin marks the keyboard as last
		// used.
		mouseLastPos = Input.mousePosition;
	}
    Vector3 mouseLastPos;
	/// <summary>Updates the PCPad instance. AT FRAME RATE.</summary>
	public void Update () {
		// Runs before the mouse check, so the GetAnalog reads inside it may set the pad flag, and
		// a mouse move in the same frame still ends with the keyboard recorded.
		UpdateAnalogDigital(); // detect analog swipe (up/down/left/right)
		
		// Squared distance above 1 means the cursor moved more than one pixel since the last
		// recorded position; e.g. a move of (1,1) gives 2 and counts, while (1,0) gives 1 and does
		// not.
		if (Vector3.SqrMagnitude(Input.mousePosition-mouseLastPos)>1.0f) {
			mouseLastPos = Input.mousePosition;
            swLastInputUsed = KeybWasUsed;
		}
	}
	
	/// <summary>Retrieves the current active controller.</summary>
//                                  возвращение текущего активного управления
    public int GetCurrentActiveController () {
		// Always 0, so GetAnalog builds its axis names with the suffix "0".
		return 0;
	}
	
	#region Analog update
   /// <summary>Gets the analog vector.</summary>
    bool bAreAnalogStringsReady = false;
    string strVerticalL, strVerticalR, strHorizontalL, strHorizontalR;

    public Vector3 GetAnalog (AnalogType analogType) {
		
		// Axis names are built on the first call and then cached for good; e.g. controller 0
		// yields "Horizontal_L0" and "Vertical_R0". Each name must be defined in the Input
		// Manager, or Input.GetAxis throws.
		if (! bAreAnalogStringsReady) {
		 	int pcLastActiveController = GetCurrentActiveController();
			if (pcLastActiveController == -1) {
				return new Vector3(0f,0f,0f);
			}
			string strInd = pcLastActiveController.ToString();
			strVerticalL =   "Vertical_L"   + strInd;
			strVerticalR =   "Vertical_R"   + strInd;
			strHorizontalL = "Horizontal_L" + strInd;
			strHorizontalR = "Horizontal_R" + strInd;
			bAreAnalogStringsReady = true;
		}
		
		Vector2 vecXY = Vector2.zero;
		switch (analogType) {
		case AnalogType.Left:
			// Smoothed axes for the left stick; a component beyond ±0.01 counts as pad use, so a
			// near-centred stick does not claim the flag.
			vecXY = new Vector2(Input.GetAxis(strHorizontalL), Input.GetAxis(strVerticalL));
            if (Mathf.Abs(vecXY.x) > 0.01f) swLastInputUsed = PadWasUsed;
            if (Mathf.Abs(vecXY.y) > 0.01f) swLastInputUsed = PadWasUsed;												

			// Digital inputs replace the stick's x, and only one applies: the shoulder pair wins
			// over the Left/Right keys. ButtonType.RightButton gives x = -1 and
			// ButtonType.LeftButton gives +1. The flag set here replaces the one GetButton just
			// recorded, so even the PC variant of a shoulder button records pad use.
			if (GetButton(ButtonType.RightButton)) {
				vecXY = new Vector2(-1f, 0f);
				swLastInputUsed = PadWasUsed;
			}
			else if (GetButton(ButtonType.LeftButton)) {
				vecXY = new Vector2(1f, 0f);
				swLastInputUsed = PadWasUsed;
			}
			else if (GetButton(ButtonType.Left)) {
				vecXY = new Vector2(-1f, 0f);
				swLastInputUsed = KeybWasUsed;
			}
			else if (GetButton(ButtonType.Right)) {
				vecXY = new Vector2(1f, 0f);
				swLastInputUsed = KeybWasUsed;
			}
				
			// Up/Down replace only y, independently of the x choice above; e.g. stick (0.3, 0.2)
			// with Up held returns (0.3, 1), and with the Left key also held returns (-1, 1).
			// Because these values are ±1, keys also pass UpdateAnalogDigital's 0.5 threshold.
			if (GetButton(ButtonType.Up)) {
				vecXY = new Vector2(vecXY.x, 1f);
				swLastInputUsed = KeybWasUsed;
			}
			else if (GetButton(ButtonType.Down)) {
				vecXY = new Vector2(vecXY.x, -1f);
				swLastInputUsed = KeybWasUsed;
			}
			break;
			
			
		case AnalogType.Right:
		
			// Unsmoothed GetAxisRaw for the right stick, with the vertical axis value negated
			// before it is returned.
			vecXY = new Vector2(Input.GetAxisRaw(strHorizontalR), -Input.GetAxisRaw(strVerticalR));
            if (Mathf.Abs(vecXY.x) > 0.01f) swLastInputUsed = PadWasUsed;
            if (Mathf.Abs(vecXY.y) > 0.01f) swLastInputUsed = PadWasUsed;													

            if (m_swUseMouse) {
            }
            break;
			
		case AnalogType.Trigger:
			// Trigger axes carry no controller suffix; x is the left trigger and y the right.
			vecXY = new Vector2(Input.GetAxisRaw("LeftTrigger"), Input.GetAxisRaw("RightTrigger"));
			if(Mathf.Abs(vecXY.x) > 0.01f) swLastInputUsed = PadWasUsed;
			if(Mathf.Abs(vecXY.y) > 0.01f) swLastInputUsed = PadWasUsed;
													
			break;
		}
		return new Vector3(vecXY.x, vecXY.y, 0f);	
	}
	#endregion
	
	// call once per frame
	public void UpdateAnalogDigital () {
		// A stick must lean past half deflection to count as a digital direction; e.g. x = 0.7
		// fires Right, x = -0.4 fires nothing.
		float threshold = 0.5f;
		
		// Each direction calls GetAnalog afresh, so each stick is read four times per frame and
		// each read may update swLastInputUsed.
		for (AnalogType i = AnalogType.Left;  i < AnalogType.SizeInGame; ++i) {
			for (AnalogDigitalType j = AnalogDigitalType.Left; j < AnalogDigitalType.SizeInGame; ++j) {
				bool eventFired = false;
				
				// judge if analog is inclined to the direction "j"
				switch (j) {
				case AnalogDigitalType.Left:
						if (GetAnalog(i).x < -threshold) eventFired = true;
						break;
				case AnalogDigitalType.Right:
						if (GetAnalog(i).x > threshold) eventFired = true;
						break;
				case AnalogDigitalType.Down:
						if (GetAnalog(i).y < -threshold) eventFired = true;
						break;
				case AnalogDigitalType.Up:
						if (GetAnalog(i).y > threshold) eventFired = true;
						break;	
				}

				// state transition
				if(eventFired == false) {
					AxisState.adStates[(int)i][(int)j] = false;
					AxisState.adUsed[(int)i][(int)j] = false;
				}
				else if(AxisState.adUsed[(int)i][(int)j]) {
					AxisState.adStates[(int)i][(int)j] = false;
				}
				else if(AxisState.adStates[(int)i][(int)j] == false) {
					AxisState.adStates[(int)i][(int)j] = true;
					AxisState.adTimes[(int)i][(int)j] = Time.time;
				}
			}
		}
	}

	/// <summary>
	/// Reads the flag and marks it consumed; other callers in the same frame still see true,
	/// because the state is only cleared on the next UpdateAnalogDigital.
	/// </summary>
	public bool GetAnalogDigital (AnalogType analogType, AnalogDigitalType analogDigitalType) {
		
		// judge if the event occurred
		bool isEventFired = AxisState.adStates[(int)analogType][(int)analogDigitalType];
		
		if(isEventFired) AxisState.adUsed[(int)analogType][(int)analogDigitalType] = true;
		
		return isEventFired;
	}
	
	/// <summary>
	/// These three wrappers expand one button code into the same button on four joysticks,
	/// buttonStep apart, and differ only in the KeyEvent they pass.
	/// </summary>
	private bool GetButtonJoys(KeyCode keyJoy0) {
		return GetButtonEventStateJoys(keyJoy0, keyJoy0 + buttonStep, keyJoy0 + 2 * buttonStep, keyJoy0 + 3 * buttonStep,
                KeyEvent.Button);
	}
	
	private bool GetButtonDownJoys(KeyCode keyJoy0) {
		return GetButtonEventStateJoys(keyJoy0, keyJoy0 + buttonStep, keyJoy0 + 2 * buttonStep, keyJoy0 + 3 * buttonStep, 
                KeyEvent.ButtonDown);
	}
	
	private bool GetButtonUpJoys(KeyCode keyJoy0) {
		return GetButtonEventStateJoys(keyJoy0, keyJoy0 + buttonStep, keyJoy0 + 2 * buttonStep, keyJoy0 + 3 * buttonStep, 
                KeyEvent.ButtonUp);
	}
		
	/// <summary>
	/// Scratch arrays shared by every GetButtonEventStateJoys call and overwritten on entry, so no
	/// arrays are allocated per query.
	/// </summary>
	private KeyCode[] keyJoy = new KeyCode [4];
	private bool[] keyJoyPress = new bool [4];
	private bool GetButtonEventStateJoys(KeyCode keyJoy0, KeyCode keyJoy1, KeyCode keyJoy2, KeyCode keyJoy3, KeyEvent keyEvent) {
		keyJoy[0] = keyJoy0;
		keyJoy[1] = keyJoy1;
		keyJoy[2] = keyJoy2;
		keyJoy[3] = keyJoy3;
		
		// Once a joystick has been seen, only its code is queried; the four-way scan below runs
		// only while none has been chosen.
		if (currentActiveJoystick != -1) {
			switch (keyEvent) {	// if currentActiveJoystick = 0, it starts with keyJoy[0] = <keyJoy0>
				case KeyEvent.Button:
                    return Input.GetKey(keyJoy[currentActiveJoystick]);

                case KeyEvent.ButtonDown:
                    return Input.GetKeyDown(keyJoy[currentActiveJoystick]);

                case KeyEvent.ButtonUp:
                    return Input.GetKeyUp(keyJoy[currentActiveJoystick]);
			}
		}
		
		// Scans joysticks 0 to 3, and the first to report the event wins and becomes
		// currentActiveJoystick; e.g. if only joystick 2 presses, it is locked in and later calls
		// ignore joysticks 0, 1 and 3.
		for (int i=0; i<4; ++i) {
			switch (keyEvent) {
				case KeyEvent.Button:
					keyJoyPress[i] = Input.GetKey(keyJoy[i]);
					break;

                case KeyEvent.ButtonDown:
					keyJoyPress[i] = Input.GetKeyDown(keyJoy[i]);
					break;
					
                case KeyEvent.ButtonUp:
					keyJoyPress[i] = Input.GetKeyUp(keyJoy[i]);
					break;
			}
			if (keyJoyPress[i]) {
				currentActiveJoystick = i;
				return keyJoyPress[i];
			}
		}
		return false;
	}
	
	/// <summary>
	/// Most actions check a pad-named virtual button first and record pad use, then fall back to a
	/// PC-named one and record keyboard use. Start, Select and Aim are pad-only, and the rest are
	/// PC-only. The flag changes only when something is pressed, and a ButtonType without a case
	/// returns false. Each name must exist in the Input Manager, or Input.GetButton throws.
	/// </summary>
	public bool GetButton (ButtonType buttonType) {
		bool bPress = false;
		switch (buttonType) {
			case ButtonType.ReSpawn:
				bPress = Input.GetButton("ReSpawn");
				if (!bPress)  {
					bPress = Input.GetButton("RespawnPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
				
			case ButtonType.Jump:
				bPress = Input.GetButton("Jump");
				if (bPress) {
					swLastInputUsed = PadWasUsed;
				}
				else {
					// Jump accepts two PC bindings; JumpPC2 is checked only when JumpPC is not
					// held.
					bPress = Input.GetButton("JumpPC");
                    if (!bPress)
                        bPress = Input.GetButton("JumpPC2");

                    if (bPress)
                        swLastInputUsed = KeybWasUsed;
                }
					
				break;
			
			case ButtonType.Shot:
				bPress = Input.GetButton("Shot");
				if (!bPress ) {
					bPress = Input.GetButton("ShotPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
						
				break;
			
			case ButtonType.Start:
				bPress = Input.GetButton("Start");

				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Select:
				bPress = Input.GetButton("Select");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Aim:
				bPress = Input.GetButton("Aim");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			// This case reads the "LeftButton" inputs, and the LeftButton case reads
			// "RightButton"; GetAnalog turns this case into x = -1.
			case ButtonType.RightButton:
					bPress = Input.GetButton("LeftButton");
					if (!bPress) {
						bPress = Input.GetButton("LeftButtonPC");
						if (bPress) 
							swLastInputUsed = KeybWasUsed;
					} else
						swLastInputUsed = PadWasUsed;
					break;
			
			case ButtonType.LeftButton:
				bPress = Input.GetButton("RightButton");
				if (!bPress) {
					bPress = Input.GetButton("RightButtonPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
				
			
			case ButtonType.ExitPC:
				bPress = Input.GetButton("ExitPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Left:
				bPress = Input.GetButton("LeftPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Right:
				bPress = Input.GetButton("RightPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Down:
				bPress = Input.GetButton("DownPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Up:
				bPress = Input.GetButton("UpPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.LeftTriggerPC:
				bPress = Input.GetButton("LeftTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.RightTriggerPC:
				bPress = Input.GetButton("RightTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.LbPrev:
				bPress = Input.GetButton("LbPrev");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.LbNext:
				bPress = Input.GetButton("LbNext");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.AimPC:
				bPress = Input.GetButton("AimPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.StartPC:
				bPress = Input.GetButton("StartPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
		}
		return bPress;
	}
	
	/// <summary>
	/// Same bindings and flag rules as GetButton, but Input.GetButtonUp is true only on the frame a
	/// button is released, so the flag changes only on that frame.
	/// </summary>
	public bool GetButtonUp (ButtonType buttonType) {
		bool bPress = false;
		switch (buttonType) {
			case ButtonType.ReSpawn:
				bPress = Input.GetButtonUp("ReSpawn");
				if (!bPress) {
					bPress = Input.GetButtonUp("RespawnPC");
					if (bPress)		
						swLastInputUsed = KeybWasUsed;
				}else
					swLastInputUsed = PadWasUsed;
				break;
				
			case ButtonType.Jump:
				bPress = Input.GetButtonUp("Jump");
				if (bPress) {
					swLastInputUsed = PadWasUsed;
				}
				else {
					bPress = Input.GetButtonUp("JumpPC");
                    if (!bPress)
                        bPress = Input.GetButtonUp("JumpPC2");

                    if (bPress)
                        swLastInputUsed = KeybWasUsed;
                }
					
				break;
			
			case ButtonType.Shot:
				bPress = Input.GetButtonUp("Shot");
				if (!bPress) {
					bPress = Input.GetButtonUp("ShotPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Start:
				bPress = Input.GetButtonUp("Start");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Select:
				bPress = Input.GetButtonUp("Select");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Aim:
				bPress = Input.GetButtonUp("Aim");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.RightButton:
				bPress = Input.GetButtonUp("LeftButton");
				if (!bPress) {
					bPress = Input.GetButtonUp("LeftButtonPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.LeftButton:
				bPress = Input.GetButtonUp("RightButton");
				if (!bPress) {
					bPress = Input.GetButtonUp("RightButtonPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				}else
					swLastInputUsed = PadWasUsed;
				break;
				
			
			case ButtonType.ExitPC:
				bPress = Input.GetButtonUp("ExitPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Left:
				bPress = Input.GetButtonUp("LeftPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Right:
				bPress = Input.GetButtonUp("RightPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Down:
				bPress = Input.GetButtonUp("DownPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Up:
				bPress = Input.GetButtonUp("UpPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.LeftTriggerPC:
				bPress = Input.GetButtonUp("LeftTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.RightTriggerPC:
				bPress = Input.GetButtonUp("RightTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.LbPrev:
				bPress = Input.GetButtonUp("LbPrev");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.LbNext:
				bPress = Input.GetButtonUp("LbNext");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.AimPC:
				bPress = Input.GetButtonUp("AimPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.StartPC:
				bPress = Input.GetButtonUp("StartPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
		}
		return bPress;
	}
	
	/// <summary>
	/// Same bindings as GetButton, using Input.GetButtonDown, which is true only on the frame the
	/// button goes down; holding it returns false afterwards.
	/// </summary>
	public bool GetButtonDown (ButtonType buttonType) {
		bool bPress = false;
		switch (buttonType) {
			case ButtonType.ReSpawn:
				bPress = Input.GetButtonDown("ReSpawn");
				if (!bPress) {
					bPress = Input.GetButtonDown("RespawnPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
				
			case ButtonType.Jump:
				bPress = Input.GetButtonDown("Jump");
				if (bPress) {
					swLastInputUsed = PadWasUsed;
				}
				else {
					bPress = Input.GetButtonDown("JumpPC");
                    if (!bPress)
                        bPress = Input.GetButtonDown("JumpPC2");

                    if (bPress)
                        swLastInputUsed = KeybWasUsed;
                }
					
				break;
			
			case ButtonType.Shot:
				bPress = Input.GetButtonDown("Shot");
				if (!bPress) {
					bPress = Input.GetButtonDown("ShotPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Start:
				bPress = Input.GetButtonDown("Start");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Select:
				bPress = Input.GetButtonDown("Select");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.Aim:
				bPress = Input.GetButtonDown("Aim");
				if (bPress)
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.RightButton:
				bPress = Input.GetButtonDown("LeftButton");
				if (!bPress) {
					bPress = Input.GetButtonDown("LeftButtonPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				} else
					swLastInputUsed = PadWasUsed;
				break;
			
			case ButtonType.LeftButton:
				bPress = Input.GetButtonDown("RightButton");
				if (!bPress) {
					bPress = Input.GetButtonDown("RightButtonPC");
					if (bPress)
						swLastInputUsed = KeybWasUsed;
				}else
					swLastInputUsed = PadWasUsed;
				break;
				
			
			case ButtonType.ExitPC:
				bPress = Input.GetButtonDown("ExitPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Left:
				bPress = Input.GetButtonDown("LeftPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Right:
				bPress = Input.GetButtonDown("RightPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Down:
				bPress = Input.GetButtonDown("DownPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.Up:
				bPress = Input.GetButtonDown("UpPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.LeftTriggerPC:
				bPress = Input.GetButtonDown("LeftTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.RightTriggerPC:
				bPress = Input.GetButtonDown("RightTriggerPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
			
			case ButtonType.LbPrev:
				bPress = Input.GetButtonDown("LbPrev");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.LbNext:
				bPress = Input.GetButtonDown("LbNext");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;	

			case ButtonType.AimPC:
				bPress = Input.GetButtonDown("AimPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
				
			case ButtonType.StartPC:
				bPress = Input.GetButtonDown("StartPC");
				if (bPress)
					swLastInputUsed = KeybWasUsed;
				break;
		}
		return bPress;
	}
}
