// The physics layers of the game's scenes (the states' raw mask 528 is layers 4, water, and 9, terrain).
public static class Layers
{
	public const int Terrain = 9;
	public const int Spidy = 8;
	public const int DeadSpidy = 10;
	public const int NPC = 11;
	public const int ZoneTrigger = 12;
	public const int IgnoreCollisions = 13;
	public const int GameInterface = 14;

	// The layers a web thread can hit.
	public static int GetThreadLayerMask()
	{
		// 1 << 9 | 1 << 11 = 512 + 2048 = 2560.
		return 1 << Terrain | 1 << NPC;
	}
}
