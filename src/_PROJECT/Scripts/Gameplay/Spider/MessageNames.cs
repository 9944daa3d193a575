namespace InfSpawner
{
	// The spawner's message names, which the spider states alias.
	public static class MessageNames
	{
	}
}
