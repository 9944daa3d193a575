// The physics layers of the game's scenes.
public static class Layers
{
	public const int Terrain = 8;
	public const int Spidy = 9;
	public const int DeadSpidy = 10;
	public const int NPC = 11;
	public const int ZoneTrigger = 12;
	public const int IgnoreCollisions = 13;
	public const int GameInterface = 14;

	// The layers a web thread can hit.
	public static int GetThreadLayerMask()
	{
		return 1 << Terrain | 1 << NPC;
	}
}
