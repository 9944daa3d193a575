using System;
using UnityEngine;

namespace Host
{
	// The level scenes, one builder for every level scene id (the levels differ only in their art and layout, which are not
	// written): the Game object and all its Awake and Start find, the HUD and in-game screens, Spidy, the checkpoints, a ground
	// and a ceiling to hook a web to, the end-of-level item and the camera with its fade overlay. Blank placeholders: names,
	// components and the values the scripts read. Built at the origin, then placed: Spidy stands on the ground under the
	// ceiling, at the first checkpoint; the second checkpoint and the end item lie further right, three score items in each
	// checkpoint's section, an iconic tip trigger to the left.
	public static class LevelScene
	{
		/// <summary>
		/// The order matters at both ends. The prefabs root comes first so every builder below can
		/// put templates under it, and it is deactivated last so none of them is missed.
		/// </summary>
		public static void Build()
		{
			// The prefabs the scripts copy: inactive, as assets are out of the scene.
			Transform assets = Scenes.Obj("Prefabs", null).transform;
			// Everything the level's scripts find by path hangs under this root. The checkpoints,
			// stage, banner and camera are separate roots.
			Transform root = Scenes.Obj("Scenary_Base", null).transform;
			Transform game = Scenes.Obj("Game", root, typeof(Game), typeof(MapInfoData)).transform;
			for (int i = 0; i < 8; i++)
				Scenes.Obj("BonusItem" + i, game);
			Scenes.Obj("Instances", root);
			Hud(Scenes.Obj("Game Interface", root).transform, assets);
			// A root of its own holding both checkpoints; its SpawnPointManager is handed to Spidy
			// below.
			Transform checkPoints = Scenes.Obj("CheckPoints", null, typeof(SpawnPointManager)).transform;
			// Sections of 100 each: the first runs from x 0 to 100 and the second from 100 to 200,
			// where the end item stands.
			CheckPoint(checkPoints, "SpawnPoint01", 0f, 100f);
			CheckPoint(checkPoints, "SpawnPoint02", 100f, 100f);
			// This is the first checkpoint's spot, (0, 3, 0). The ground's top is at y 0 and the
			// capsule is 6 high, so his feet touch the ground.
			Spidy(assets, checkPoints.GetComponent<SpawnPointManager>()).transform.position = new Vector3(0f, 3f, 0f);
			Transform stage = Scenes.Obj("Stage_Scenary", null).transform;
			// Centred at y -5 and 10 thick, so its top is at y 0. It is 300 wide about x 100, so
			// it spans x -50 to 250, under the tip trigger at -30 and the end item at 200. Both
			// boxes go on the Terrain layer, as the web hooks to the ground and the ceiling.
			Box(stage, "Ground", new Vector3(100f, -5f, 0f), new Vector3(300f, 10f, 20f), false).gameObject.layer = Layers.Terrain;
			// Its underside is at y 40 (45 minus half of 10), which is also the top of each
			// checkpoint's item box.
			Box(stage, "Ceiling", new Vector3(100f, 45f, 0f), new Vector3(300f, 10f, 20f), false).gameObject.layer = Layers.Terrain;
			Box(stage, "EndLevelItem", new Vector3(200f, 3f, 0f), new Vector3(4f, 10f, 10f), true, typeof(EndLevelItem));
			IconicTip(Box(stage, "IconicTip", new Vector3(-30f, 3f, 0f), new Vector3(4f, 10f, 10f), true, typeof(ActivateIconicTipOnTrigger)));
			// Items at x 40, 45, 50 and 140, 145, 150. That is three inside each checkpoint's
			// section, six in all, the count set on MapInfoData below.
			foreach (float x in new[] { 40f, 140f })
				for (int i = 0; i < 3; i++)
					Item(stage, new Vector3(x + 5f * i, 3f, 0f));
			// The items to collect, as the statistics screen's pickups line shows them.
			game.GetComponent<MapInfoData>().maxNumItemsToCollect = 6;
			GameObject banner = Scenes.Obj("LevelCompleted", Scenes.Obj("LevelCompleted", null).transform, typeof(LevelCompletedLoad));
			// Not played on load; its one clip waits to be started.
			Anim(banner, 1f, WrapMode.Once, "LevelCompleted").playAutomatically = false;
			GameObject camera = Scenes.Camera("Main Camera");
			camera.AddComponent<CameraScrolling>();
			Scenes.Obj("CameraFade", camera.transform, typeof(CameraTransitionOverlay));
			// This reaches only the objects under Prefabs at this moment, so it stays the last
			// step. A template added after it would be left active in the scene.
			assets.gameObject.SetActiveRecursively(false);
		}

		// "Player Spidy" with the components his states use, SpidyAnimation's clips, the children Game and EnergyBar find,
		// and the inspector values of his web, laser sight and controller.
		static GameObject Spidy(Transform assets, SpawnPointManager checkPoints)
		{
			GameObject go = Scenes.Obj("Player Spidy", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(Animation),
				typeof(SpidyController), typeof(SpiderWebController), typeof(PowerUpController), typeof(LaserSight), typeof(SpidyAnimation), typeof(SpidyDamage));
			go.tag = "Player";
			go.layer = Layers.Spidy;
			// Frozen in z and in rotation, so he stays on the z 0 plane every level object lies in
			// and the physics cannot tip him over.
			go.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			// The cast holds because CapsuleCollider is among the components added above.
			CapsuleCollider capsule = (CapsuleCollider)go.collider;
			capsule.radius = 1.5f;
			// Radius 1.5 and height 6: the capsule reaches 3 down and 3 up from his centre, which
			// is why he is placed at y 3.
			capsule.height = 6f;
			SpidyClips(go.animation);
			Transform t = go.transform;
			Scenes.Obj("FX_PowerUpFewEnergy1stWarning", t).active = false;
			Scenes.Obj("FX_PowerUpFewEnergy2ndWarning", t).active = false;
			Scenes.Obj("EnergyHalo", t);

			SpiderWebController web = go.GetComponent<SpiderWebController>();
			// The effect, thread and drop templates live under Prefabs, so the deactivation at the
			// end of Build hides these too.
			web.webShotFX = Scenes.Obj("FX_WebShot", assets);
			web.webBreakFX = Scenes.Obj("FX_WebBreak", assets);
			web.thread_Obj = Scenes.Obj("Thread", assets, typeof(MeshFilter), typeof(MeshRenderer));
			web.drop_Obj = Scenes.Obj("Drop", assets, typeof(MeshFilter), typeof(MeshRenderer));
			web.headGlowMaterial = Mat("HeadGlow");
			web.threadMaterial = Mat("Thread");
			web.threadGlowMaterial = Mat("ThreadGlow");
			web.dropMaterial = Mat("Drop");
			web.dropGlowMaterial = Mat("DropGlow");
			web.couplingMaterial = Mat("Coupling");
			web.physicMaterial = new PhysicMaterial();
			web.LaunchWebAudio = Scenes.Clip("LaunchWeb");
			web.BreakWebAudio = Scenes.Clip("BreakWeb");
			web.HookWebAudio = Scenes.Clip("HookWeb");

			LaserSight laser = go.GetComponent<LaserSight>();
			laser.material0 = Mat("LaserSight0");
			laser.material1 = Mat("LaserSight1");
			// Registered with the engine under its own name rather than set on a field.
			Engine.AddResource("FX_LasserSight_GlowEnd", Scenes.Obj("FX_LasserSight_GlowEnd", assets));

			SpidyController spidy = go.GetComponent<SpidyController>();
			spidy.webController = web;
			spidy.spawnPointsManager = checkPoints;
			spidy.CurrentLifePoints = 100;
			spidy.movement.maxFallSpeed = 80f;
			spidy.movement.webClimbSpeedUp = 20f;
			spidy.movement.webClimbSpeedDown = 25f;
			spidy.movement.swingImpulse = 100f;
			spidy.movement.swingImpulseWebLengthFactor = 1f;
			spidy.movement.swingImpulseWeightSpidyVelocityDir = 0.5f;
			spidy.movement.swingImpulseWeightLeftAnalogStickDir = 0.5f;
			spidy.movement.swingMaxImpulseAceleration = 10f;
			spidy.movement.swingMaximumVelocity = 60f;
			spidy.movement.swingImpulseCentrifugalForce = 1f;
			spidy.maxVelocityChange = 10f;
			spidy.joystickDeathZoneWeb = 0.2f;
			spidy.AudioClipSuperSpeed = Scenes.Clip("SuperSpeed");
			spidy.bubbleAudioSource = Scenes.Obj("BubbleAudio", t, typeof(AudioSource)).audio;
			spidy.m_spidySubobjSkmr = Scenes.Obj("Spidy_Mesh", t, typeof(MeshRenderer)).renderer;
			spidy.materialOnRespawn = Mat("SpidyRespawn");
			spidy.fallGroundDust = Scenes.Obj("FX_FallGroundDust", assets);
			spidy.fallGroundWater = Scenes.Obj("FX_FallGroundWater", assets);
			spidy.FXPerfectStageEffectPrefab = Scenes.Obj("FX_PerfectStage", assets);
			return go;
		}

		// Every clip SpidyAnimation and LevelFinished_BhvSpidy play; "I"/"D" are the left and right versions. The idles and
		// web idles play once, as SpidyAnimation goes on to the next one when a clip ends.
		static void SpidyClips(Animation anim)
		{
			// Respawn, the first name of this first call, becomes the default clip, because Anim
			// sets one only while none is set.
			Anim(anim.gameObject, 1f, WrapMode.Once, "Respawn", "FallFloor", "Death_ImpactUp", "Death_ImpactD", "Death_ImpactI", "Death_ImpactDwn",
				"Death_Toxic", "Death_Bubble", "Death_Water", "In_Bubble", "Out_Bubble", "In_JetPack");
			Anim(anim.gameObject, 1f, WrapMode.Loop, "WebUp", "WebDown", "WebSwingD", "WebSwingI", "WebSwing_AJumpD", "WebSwing_AJumpI",
				"SlidingD", "SlidingI", "Fall", "Idle_Bubble", "Idle_JetPack");
			string[] once = { "Shoot", "JumpA", "JumpB", "JumpC", "Jump_SJumpA", "Jump_SJumpB", "Jump_SJumpC", "Jump_AJumpA", "Jump_AJumpB", "Jump_AJumpC",
				"Idle_01", "Idle_02", "Idle_03", "Idle_04", "Idle_05", "Idle_06", "Idle_07" };
			string[] loop = { "WalkSlow", "WalkSlow_SSpeed", "WalkSlow_Buoyancy", "Push_Object", "Idle_Buoyancy", "Idle_SSpeed" };
			// Every base name comes in both sides: JumpA gives JumpAI and JumpAD, and WalkSlow
			// gives WalkSlowI and WalkSlowD.
			foreach (string side in new[] { "I", "D" })
			{
				Anim(anim.gameObject, 1f, WrapMode.Once, Array.ConvertAll(once, n => n + side));
				Anim(anim.gameObject, 1f, WrapMode.Loop, Array.ConvertAll(loop, n => n + side));
			}
			for (int i = 1; i <= 6; i++)
				Anim(anim.gameObject, 1f, WrapMode.Once, "WebIdle_0" + i);
			foreach (string move in new[] { "Right", "Left", "Up", "Down" })
				Anim(anim.gameObject, 1f, WrapMode.Loop, "FreeMove" + move + "_Bubble", "FreeMove" + move + "_JetPack");
			// Two-second clips, with three variants each of the completed, failed and perfect
			// poses, e.g. _LevelCompleted_02_InGame.
			for (int i = 1; i <= 3; i++)
				Anim(anim.gameObject, 2f, WrapMode.Once, "_LevelCompleted_0" + i + "_InGame", "_LevelFailed_0" + i + "_InGame", "_LevelPerfect_0" + i + "_InGame");
		}

		// A checkpoint at x, and its section of the given length to the right: the closing animation and its light, the
		// trigger that makes it current, the box of its items, and the completion counter with its trigger at the section's end.
		static void CheckPoint(Transform checkPoints, string name, float x, float length)
		{
			// Built at the local origin and moved only at the end, so every child position below
			// is relative to the checkpoint.
			Transform sp = Box(checkPoints, name, Vector3.zero, new Vector3(4f, 6f, 4f), true, typeof(SpawnPoint)).transform;
			GameObject close = Scenes.Obj("Checkpoints_Close", sp);
			Anim(close, 1f, WrapMode.Once, "Checkpoints_Close").playAutomatically = false;
			Scenes.Obj("Checkpoints_Light", close.transform, typeof(MeshRenderer)).renderer.enabled = false;
			Box(sp, "SpawnPointTrigger", Vector3.zero, new Vector3(20f, 40f, 10f), true, typeof(SpawnPointTrigger));
			// Centred at half the length and as wide as it, so it covers x to x plus length. At
			// local y 17 and 40 high, it spans world y 0 to 40 once the checkpoint sits at y 3.
			Box(sp, "SpawnPointItemGroup", new Vector3(length / 2f, 17f, 0f), new Vector3(length, 40f, 10f), true, typeof(SpawnPointItemGroup));
			// Placed 25 short of the section's end: world x 75 for the first checkpoint and 175
			// for the second. The trigger below shares the spot and the size.
			Transform counter = Box(sp, "CheckPointCompletionCounter", new Vector3(length - 25f, 0f, 0f), new Vector3(4f, 40f, 10f), true,
				typeof(SpawnPointCompletionCounter)).transform;
			Scenes.Blank(counter, "01_BadState", "02_RegularState", "03_GoodState", "04_PerfectState");
			Box(sp, "CheckPointCompletionCounterTrigger", new Vector3(length - 25f, 0f, 0f), new Vector3(4f, 40f, 10f), true,
				typeof(SpawnPointCompletionCounterTrigger));
			// Local to CheckPoints, which is at the origin, so this x is the world x too.
			sp.localPosition = new Vector3(x, 3f, 0f);
		}

		// A score item in Spidy's way, with the points and energy it gives.
		static void Item(Transform parent, Vector3 position)
		{
			GameObject go = Scenes.Obj("ItemCollectable", parent, typeof(SphereCollider), typeof(ItemCollectable));
			go.transform.position = position;
			ItemCollectable item = go.GetComponent<ItemCollectable>();
			// Six items at 1000 each make 6000 points for collecting all of them.
			item.numPoints = 1000;
			item.numEnergyPoints = 5;
		}

		// The HUD and the in-game screens, under one parent as StatisticsScreen expects ("ActivePowerUp" and "TotalScore" beside it);
		// the trial's trophy popup with the pictures of its two trophies (150,000 points, ten items in a row).
		static void Hud(Transform hud, Transform assets)
		{
			foreach (string name in new[] { "StatisticsScreen", "StatisticsScreenFinal", "StatisticsScreenTraining", "StatisticsScreenTraining5" })
				StatisticsWindow(Scenes.Obj(name, hud, typeof(AudioSource), typeof(StatisticsScreen)));
			foreach (string name in new[] { "ChallengeScreen", "ChallengeScreenTraining", "ChallengeScreenFinalLevel" })
				ChallengeWindow(Scenes.Obj(name, hud, typeof(ChallengeScreen)));
			Scenes.Blank(Scenes.Obj("TotalScore", hud, typeof(ScoreInterface)).transform, "01_BadState", "02_RegularState", "03_GoodState", "04_PerfectState");
			Scenes.Obj("ActivePowerUp", hud, typeof(PowerUpInterface));
			GameObject energy = Scenes.Obj("EnergyBar", hud, typeof(EnergyBar));
			Scenes.Blank(energy.transform, "Energy00", "Energy01", "Energy02", "Bar00", "Bar01", "Bar02", "Bar03");
			energy.GetComponent<EnergyBar>().energyLostWhenSpidyDie = 20;
			Digits(Scenes.Obj("NumberFactory", hud, typeof(NumberFactory)).transform);
			PauseScreen(Scenes.Obj("InGameScreen", hud, typeof(AudioSource)), assets);
			Scenes.Obj("Elements", Scenes.Obj("IconicTipScreen", hud, typeof(IconicTipScreen)).transform, typeof(MeshRenderer));
			GameObject trophy = Scenes.Obj("TrophyDemoScreen", hud, typeof(TrophyDemoScreen));
			// The order of this array is the order of the two trophies: the score one first, the
			// ten-in-a-row one second.
			trophy.GetComponent<TrophyDemoScreen>().trophyMat = new[] { Mat("TrophyScore150000"), Mat("Trophy10InRow") };
			Transform elements = Scenes.Obj("Elements", trophy.transform).transform;
			Scenes.Obj("TrophyText", elements, typeof(TextMesh));
			Scenes.Obj("TrophyImage", elements, typeof(MeshRenderer));
		}

		// The digit templates NumberFactory copies, "0N_GUI_c" for the five colours; '_' is the space, and the '/' one is "0N_GUI_"
		// (GameObject.Find reads "0N_GUI_/" as a path whose last part is that object itself). A glyph's width is its box's.
		static void Digits(Transform factory)
		{
			// Five colour sets of 19 glyphs, 95 objects in all; e.g. set 2's digit 7 is
			// "02_GUI_7".
			for (int set = 1; set <= 5; set++)
				foreach (char c in "0123456789+-x_.,:%/")
				{
					// Only '/' gets no character in its name.
					GameObject glyph = Scenes.Obj("0" + set + "_GUI_" + (c == '/' ? "" : c.ToString()), factory, typeof(BoxCollider));
					((BoxCollider)glyph.collider).size = new Vector3(3f, 4f, 1f);
					Anim(glyph, 1f, WrapMode.Once, "GUI_ScreenNumbers", "GUI_ScreenNumbers_NULL", "GUI_ScreenNumbers_IN01");
				}
		}

		// The end-of-level window: the children of "Elements" that any of the four kinds looks up, and Spidy's poses.
		static void StatisticsWindow(GameObject go)
		{
			go.GetComponent<StatisticsScreen>().statisticsWindowAudioClip = Scenes.Clip("StatisticsWindow");
			Anim(go, 1f, WrapMode.Once, "StatisticsScreen");
			Transform elements = Scenes.Obj("Elements", go.transform).transform;
			GameObject spidy = Scenes.Obj("SpidyStatistics", elements);
			for (int i = 1; i <= 3; i++)
				Anim(spidy, 2f, WrapMode.Once, "_LevelFailed_0" + i + "_St", "_LevelCompleted_0" + i + "_St", "_LevelPerfect_0" + i + "_St");
			Scenes.Text(Scenes.Obj("Button(A)", elements).transform, "Text", "BUTTONBAR_CONTINUE");
			Scenes.Blank(elements, "Button(B)", "Button(Y)", "ButtonsStart", "LevelNameIcoForest", "LevelNameIcoPonds", "LevelNameIcoCaves",
				"ProgressIcoForest", "ProgressIcoPonds", "ProgressIcoCaves", "FinalLevelUnlockedTXT", "SpecialLevelUnlockedTXT", "NextTXT",
				"LevelFinished", "ChallengeUnaccomplished", "Score");
			Scenes.Values(elements, "Progress/ProgressLevelVALUE", "Progress/ProgressVALUE", "LevelNameTXT/LevelNameVALUE", "ScoreDifference/ScoreDifferenceVALUE",
				"PickupsScore/PickupsScoreVALUE", "Pickups/PickupsVALUE", "NextChallengeScore/NextChallengeScoreVALUE", "Time/TimeVALUE",
				"TimeScore/TimeScoreVALUE", "RespawnsScore/RespawnsScoreVALUE", "Respawns/RespawnsVALUE", "FriendsHighScore/FriendsHighScoreVALUE",
				"HighScore/HighScoreVALUE", "ChallengeAccomplished/ChallengeAccomplishedTXT/TextObject");
			Stars(elements, "StarsCenterPosition", "Star");
			// The next challenge's row has both Star01 to Star05 and StarOFF01 to StarOFF05.
			Stars(elements, "NextChallengeStarsCenterPosition", "Star", "StarOFF");
		}

		// The start-of-level window: the children of "Elements" that any of the three kinds looks up.
		static void ChallengeWindow(GameObject go)
		{
			Anim(go, 1f, WrapMode.Once, "ChallengeScreen");
			Transform elements = Scenes.Obj("Elements", go.transform).transform;
			Scenes.Blank(elements, "LevelNameIcoForest", "LevelNameIcoPonds", "LevelNameIcoCaves", "ToUnlockTXT", "ChallengeScore",
				"FinalLevelForestTXT", "FinalLevelPondTXT", "FinalLevelCavesTXT",
				"BasicActionsTXT", "ScoreItemsTXT", "Power-UpsTXT", "EnemiesTXT", "ScoringSystemTXT");
			Scenes.Values(elements, "LevelNameTXT/LevelNameVALUE", "LevelTitleTXT/LevelTitleVALUE");
			Stars(elements, "StarsCenterPosition", "Star");
		}

		// The pause screen: its sub-screens under "Elements" with the options and values their states find, the web
		// buttons, and the three prefabs it copies in (the leaderboards as the main menu's, the two help pages).
		static void PauseScreen(GameObject go, Transform assets)
		{
			Transform elements = Scenes.Obj("Elements", go.transform).transform;
			Transform main = Scenes.Obj("Main", elements).transform;
			Scenes.Text(main, "OPTResume", "INGAME_RESUME");
			Scenes.Text(main, "OPTReStart", "INGAME_RESTART");
			Scenes.Text(main, "OPTHelp", "MAINMENU_HELP");
			Scenes.Text(main, "OPTLeaderboards", "MAINMENU_LEADERBOARDS");
			Scenes.Text(main, "OPTAchievements", "MAINMENU_ACHIEVEMENTS");
			Scenes.Text(main, "OPTExitGame", "INGAME_EXITGAME");
			Transform help = Scenes.Obj("Help", elements).transform;
			Scenes.Text(help, "OPTHowToPlay", "HELP_HOWTOPLAY");
			Scenes.Text(help, "OPTControls", "HELP_CONTROLS");
			Scenes.Text(help, "OPTSettings", "HELP_SETTINGS");
			Transform settings = Scenes.Obj("HelpSettings", elements).transform;
			Scenes.Text(settings, "OPTVibration", "SETTINGS_VIBRATION");
			Scenes.Text(settings, "OPTVolFX", "SETTINGS_SFXVOLUME");
			Scenes.Text(settings, "OPTMusic", "SETTINGS_MUSICVOLUME");
			Scenes.Values(settings, "VALVibration", "VALVolFX", "VALMusic");
			Scenes.Blank(elements, "Leaderboards", "HelpHowToPlay", "HelpControls", "Debug");
			Scenes.Values(elements, "fpsText");
			Scenes.Blank(go.transform, "WebUp", "WebDown");

			InGameScreen screen = go.AddComponent<InGameScreen>();
			screen.defaultMaterial = Mat("TextDefault");
			screen.defaultMaterialShadow = Mat("TextDefaultShadow");
			screen.selectedMaterial = Mat("TextSelected");
			screen.selectedMaterialShadow = Mat("TextSelectedShadow");
			screen.disabledMaterial = Mat("TextDisabled");
			screen.disabledMaterialShadow = Mat("TextDisabledShadow");
			screen.GenericAcceptSound = Scenes.Clip("GenericAccept");
			screen.GenericCancelSound = Scenes.Clip("GenericCancel");
			screen.GenericSelectSound = Scenes.Clip("GenericSelect");
			// The in-game leaderboards template gets the same children as the main menu's
			// leaderboards screen, so either copy answers to the same child names.
			screen.leaderboardsPrefab = Scenes.Obj("InGameLeaderboards", assets);
			MenuScene.Leaderboards(screen.leaderboardsPrefab.transform);
			// Only the how-to-play page gets the page children; the controls page is just the
			// background.
			screen.helpControlsPrefab = HelpPage(assets, "InGameHelpControls");
			screen.helpHowToPlayPrefab = HelpPage(assets, "InGameHelpHowToPlay");
			MenuScene.HowToPlay(screen.helpHowToPlayPrefab.transform);
		}

		// A help page prefab: the menu's background, whose Spidy and logo the pause screen removes.
		static GameObject HelpPage(Transform assets, string name)
		{
			GameObject page = Scenes.Obj(name, assets);
			Scenes.Blank(Scenes.Obj("Background", page.transform).transform, "Menu_AlienSpidy", "Menu_AlienSpidy_Logo");
			return page;
		}

		// A tip picture shown when Spidy walks in: the pad's and the keyboard's.
		static void IconicTip(BoxCollider box)
		{
			ActivateIconicTipOnTrigger tip = box.GetComponent<ActivateIconicTipOnTrigger>();
			tip.iconicTipMaterial = Mat("IconicTip");
			tip.iconicTipMaterial_PC = Mat("IconicTip_PC");
		}

		/// <summary>
		/// An object under parent with a box collider of the given size, the extra components, a
		/// local position and the trigger flag. Returns the collider.
		/// </summary>
		static BoxCollider Box(Transform parent, string name, Vector3 localPosition, Vector3 size, bool trigger, params Type[] components)
		{
			GameObject go = Scenes.Obj(name, parent, typeof(BoxCollider));
			foreach (Type type in components)
				go.AddComponent(type);
			go.transform.localPosition = localPosition;
			BoxCollider box = (BoxCollider)go.collider;
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		// Placeholder clips by name; the first one is the object's default clip.
		static Animation Anim(GameObject go, float length, WrapMode mode, params string[] names)
		{
			// Reuses the object's Animation, so repeated calls add clips to one component.
			Animation anim = go.animation ?? go.AddComponent<Animation>();
			foreach (string name in names)
			{
				AnimationClip clip = new AnimationClip();
				clip.name = name;
				clip.length = length;
				clip.wrapMode = mode;
				anim.AddClip(clip, name);
			}
			// Only the first call on an object sets the default clip, and later calls keep it.
			// While none is set, names must hold at least one entry, or names[0] throws.
			if (anim.clip == null)
				anim.clip = anim.GetClip(names[0]);
			return anim;
		}

		static Material Mat(string name)
		{
			Material material = new Material(Shader.Find("Diffuse"));
			material.name = name;
			return material;
		}

		// A row of icons Star01..Star05 (and the other prefixes given).
		static void Stars(Transform parent, string name, params string[] prefixes)
		{
			Transform row = Scenes.Obj(name, parent).transform;
			foreach (string prefix in prefixes)
				for (int i = 1; i <= 5; i++)
					Scenes.Obj(prefix + "0" + i, row);
		}
	}
}
