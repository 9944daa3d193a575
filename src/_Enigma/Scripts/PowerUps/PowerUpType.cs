// The power-ups Spidy can carry; None when he carries none.
public enum PowerUpType
{
	None,
	Buoyancy,
	Bubble,
	UnbreakableSpiderWeb,
	AmazingJump,
	SuperSpeed,
	SuperJump,
	JetPack
}
