using System;
using System.IO;
using UnityEngine;

namespace Host
{
	// The scenes the scripts look up, built as Unity loads them: blank objects named as the code finds them,
	// with the project's components and the inspector values they read.
	public static class Scenes
	{
		public static void Register()
		{
			Engine.AddScene(0, "Boot", Boot);
			Engine.AddScene(1, "MainMenu", MainMenu);
			Engine.AddScene(5, "LoadingScreen", LoadingScreen);
			// Build indexes 7 to 9: the environments' videos, each a blank scene with the video's stand-in.
			for (int scene = 7; scene <= 9; scene++)
				Engine.AddScene(scene, "EnvironmentVideo" + scene, () => Obj("EnvironmentVideo", null, typeof(EnvironmentVideo)));
			Engine.AddScene(11, "Level11", LevelScene.Build);
			Engine.AddScene(12, "Level12", LevelScene.Build);
			for (int scene = (int)DataManager.MAP.LEVEL_FOREST_01; scene < (int)DataManager.MAP.MAX; scene++)
				Engine.AddScene(scene, "Level" + scene, LevelScene.Build);
		}

		public static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			GameObject obj = new GameObject(name, components);
			obj.transform.parent = parent;
			return obj;
		}

		// A MenuText with its TextMain (TextMesh and MeshRenderer).
		public static MenuText Text(Transform parent, string name, string label)
		{
			GameObject obj = Obj(name, parent);
			Obj("TextMain", obj.transform, typeof(TextMesh), typeof(MeshRenderer));
			MenuText text = obj.AddComponent<MenuText>();
			text.Label = label;
			return text;
		}

		// Blank placeholders the scripts find by name.
		public static void Blank(Transform parent, params string[] names)
		{
			foreach (string name in names)
				Obj(name, parent);
		}

		// Texts the scripts write, by name or at a path "a/b" (the parents blank).
		public static void Values(Transform parent, params string[] paths)
		{
			foreach (string path in paths)
			{
				Transform t = parent;
				string[] names = path.Split('/');
				for (int i = 0; i < names.Length - 1; i++)
					t = t.Find(names[i]) ?? Obj(names[i], t).transform;
				Text(t, names[names.Length - 1], "");
			}
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip(name, 1f);
		}

		public static GameObject Camera(string name)
		{
			GameObject camera = Obj(name, null, typeof(Camera), typeof(AudioListener));
			camera.tag = "MainCamera";
			return camera;
		}

		// Build index 0: the persistent DataManager as the Steam build ships it, its message window and music, and the
		// (blank) prefab that Game copies to preload the level's assets.
		static void Boot()
		{
			Camera("Main Camera");
			GameObject go = Obj("DataManager", null, typeof(AudioSource));
			DataManager data = go.AddComponent<DataManager>();
			data.swUseSteam = true;
			data.gameState = DataManager.GameState.Full;
			data.startUpLevel = DataManager.MAP.MENU_MAINMENU;
			ReadLevelTables(data);
			WindowManager windows = go.AddComponent<WindowManager>();
			windows.GenericAcceptSound = Clip("GenericAccept");
			windows.GenericCancelSound = Clip("GenericCancel");
			go.AddComponent<RichPresence>();
			go.AddComponent<Trophies>();
			go.AddComponent<LeaderBoardScript>();
			go.AddComponent<DRM_Manager>();
			data.PreCaching = Obj("PreCaching", go.transform);
			data.PreCaching.SetActiveRecursively(false);
			Music music = Obj("Music", go.transform, typeof(AudioSource)).AddComponent<Music>();
			music.tracks = Array.ConvertAll(Enum.GetNames(typeof(MusicEnum)), Clip);
			Transform window = Obj("GUI_MsgScreenSmall", Obj("MessageWindows", go.transform).transform).transform;
			Text(window, "MsgText", "");
			Text(Obj("MsgButton(A)", window).transform, "Text", "");
			Text(Obj("MsgButton(B)", window).transform, "Text", "");
			window.gameObject.SetActiveRecursively(false);
		}

		// levels.txt: which scene ids the host builds, and each level's table row.
		static void ReadLevelTables(DataManager data)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt")))
			{
				string[] f = line.Split(' ');
				if (f[0] == "scene")
				{
					data.mapPaths[int.Parse(f[1])].idUnity = int.Parse(f[2]);
					data.mapPaths[int.Parse(f[1])].available = true;
				}
				else if (f[0] == "level")
				{
					DataManager.FixedDataClass.FixedDataLevel level = data.fixedData.Level[int.Parse(f[1])];
					level.minMapScore = int.Parse(f[2]);
					level.maxMapScore = int.Parse(f[3]);
					level.parMapTimeSeconds = int.Parse(f[4]);
					level.starsSpecialLevel = int.Parse(f[5]);
					level.numHighValueItems = int.Parse(f[6]);
					level.levelMusic = Enum.Parse<MusicEnum>(f[7]);
					level.levelSFX = Enum.Parse<SFXEnum>(f[8]);
				}
			}
		}

		// Build index 1: the main menu.
		static void MainMenu()
		{
			Camera("Main Camera");
			MenuScene.Build();
		}

		// Build index 5: the loading screen, which loads the level DataManager asked for.
		static void LoadingScreen()
		{
			Camera("Main Camera");
			Obj("LoadingScreen", null, typeof(LoadingScreen));
		}
	}
}
