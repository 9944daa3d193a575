using UnityEngine;

// A source of pad input (keyboard and joysticks on PC, the touch screen on mobiles) that Pad reads.
public interface IPadControl
{
	void SetUseMouse(bool swUseMouse);
	bool IsPadLastUsedControl();
	bool IsKeybLastUsedControl();
	void Init();
	void Update();
	int GetCurrentActiveController();
	Vector3 GetAnalog(AnalogType analogType);
	bool GetAnalogDigital(AnalogType analogType, AnalogDigitalType analogDigitalType);
	bool GetButton(ButtonType buttonType);
	bool GetButtonUp(ButtonType buttonType);
	bool GetButtonDown(ButtonType buttonType);
}
