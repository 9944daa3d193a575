// What every script of a level reaches: the running Game and the level's MapInfoData.
public static class Globals
{
	public static Game game;
	public static MapInfoData mapInfoData;
}
