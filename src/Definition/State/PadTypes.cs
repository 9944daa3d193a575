// The buttons and analog sticks that IPadControl reports; AnalogType and AnalogDigitalType index AnalogDigitalState.
public enum ButtonType
{
	Jump,
	Shot,
	Aim,
	ReSpawn,
	Start,
	Select,
	LeftButton,
	RightButton,
	LbPrev,
	LbNext,
	Left,
	Right,
	Up,
	Down,
	AimPC,
	StartPC,
	ExitPC,
	LeftTriggerPC,
	RightTriggerPC
}

public enum AnalogType
{
	Left,
	Right,
	Trigger,
	SizeInGame
}

public enum AnalogDigitalType
{
	Left,
	Right,
	Up,
	Down,
	SizeInGame
}
