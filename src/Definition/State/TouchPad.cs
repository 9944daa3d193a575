/*
 * Implements the same pad interface from an on-screen TouchInput component: the two virtual sticks
 * feed GetAnalog, and only ReSpawn and Jump map to touch gestures. Digital directions, press and
 * release edges, and last-used tracking all report false.
 */
using UnityEngine;

public class TouchPad : IPadControl {
	
	private TouchInput touchInput;

	#region Constructor
	/////////////////////////////////////////////////////////////////////
	///		Constructor Section		/////////////////////////////////////////
	public TouchPad () {
	}
	/////////////////////////////////////////////////////////////////////
	#endregion
	
    /// Initializes the TouchPad instance.
    public void Init() {
		// GameObject.Find returns null when no object has that name, and the GetComponent call
		// then throws. GetButton dereferences touchInput directly, so it needs this lookup to have
		// succeeded.
		touchInput = GameObject.Find("TouchInput").GetComponent<TouchInput>();
	}
	
    /// Updates the TouchPad instance. AT FRAME RATE.
	public void Update() {
		if (Debug.isDebugBuild) {}
	}
	
    /// Retrieves the current active controller.
    public int GetCurrentActiveController () {
		return 0;
	}
	
	public Vector3 GetAnalog (AnalogType analogType) {
		Vector2 inputVec = Vector2.zero;
		if (touchInput != null) {
			switch (analogType) {
				case AnalogType.Left:
					inputVec = touchInput.leftAnalog.position;
					break;
				case AnalogType.Right:
					inputVec = touchInput.rightAnalog.position;
					break;
			}
		}
		return new Vector3(inputVec.x, inputVec.y, 0f);
	}
	public bool GetAnalogDigital (AnalogType analogType, AnalogDigitalType analogDigitalType) {
		return false;
	}
	
    public bool GetButton (ButtonType buttonType) {
		bool eventFired = false;
		switch (buttonType) {
			case ButtonType.ReSpawn:
				// Any left-stick vector with magnitude above 0.6 counts as ReSpawn; e.g. (0.5,
				// 0.5) has magnitude about 0.71 and fires.
				if (touchInput.leftAnalog.position.magnitude > 0.6f) eventFired = true;
				break;
			case ButtonType.Jump:
				if (touchInput.rightAnalog.tapCount > 0) eventFired = true;
				break;
			case ButtonType.Shot:
				break;
			case ButtonType.Start:
				break;
			case ButtonType.Select:
				break;
			case ButtonType.Aim:
				break;
			case ButtonType.ExitPC:
				break;
		}
		return eventFired;
	}
	
	public bool GetButtonUp (ButtonType buttonType) {
		return false;
	}
	public bool GetButtonDown (ButtonType buttonType) {
		return  false;
	}

    public void SetUseMouse(bool swUseMouse) {}

    public bool IsPadLastUsedControl() { return false; }
    public bool IsKeybLastUsedControl() { return false; }
    
}
