using UnityEngine;

namespace Host
{
	// The scenes the scripts look up, built as Unity loads them: blank objects named as the code finds them,
	// with the project's components and the inspector values they read.
	public static class Scenes
	{
		public static void Register()
		{
			Engine.AddScene(0, "Boot", () => { });
		}
	}
}
