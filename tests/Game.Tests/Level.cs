using UnityEngine;

// A level as a player reaches it: booted behind the licence gate, the level loaded, its challenge screen closed by OK.
static class Level
{
	// What inScene builds stands in the level scene from its load, as the objects a level holds (before any Start).
	internal static SpidyController Play(int level = 0, System.Action inScene = null)
	{
		BootTests.NewRunFolder();
		DataManager dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, level);
		if (inScene != null)
		{
			// CheckPoints appears once the level scene has loaded, so inScene runs then, before
			// any Start.
			while (GameObject.Find("CheckPoints") == null)
				Engine.Frame();
			inScene();
		}
		Engine.Frames(60);
		Press("Return");
		return Globals.game.GetSpidyController();
	}

	// A key held for some frames, then let go.
	internal static void Hold(string key, int frames)
	{
		// Unlike Press, this keeps the key down for every frame counted.
		Engine.Hold(key);
		Engine.Frames(frames);
		Engine.Hold();
	}

	// A key held for one frame, then a few frames.
	internal static void Press(string key, int frames = 10)
	{
		Engine.Hold(key);
		Engine.Frame();
		Engine.Hold();
		Engine.Frames(frames);
	}
}
