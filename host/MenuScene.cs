using UnityEngine;

namespace Host
{
	// Build index 1, the main menu: the ASMenu object and every screen its states show, each screen with the children
	// its state finds by name (a MenuText where the code uses one), the text materials, the sounds, the fade overlay
	// and the credits text prefab. Blank placeholders: names, components and the values the scripts read.
	public static class MenuScene
	{
		/// <summary>
		/// ASMenu is added only after every screen exists, and its fields are set after that.
		/// </summary>
		public static void Build()
		{
			GameObject go = Scenes.Obj("ASMenu", null, typeof(AudioSource));
			Transform root = go.transform;
			// Each screen is a child of ASMenu named after its state, e.g. MAIN_MENU.
			TitleScreen(AddScreen(root, "TITLE_SCREEN"));
			MainMenu(AddScreen(root, "MAIN_MENU"));
			Environment(AddScreen(root, "ENVIRONMENT"));
			// The three info screens get no children.
			AddScreen(root, "ENVIRONMENT_FOREST_INFO");
			AddScreen(root, "ENVIRONMENT_POND_INFO");
			AddScreen(root, "ENVIRONMENT_CAVES_INFO");
			Statistics(AddScreen(root, "STATISTICS"));
			Leaderboards(AddScreen(root, "LEADERBOARDS"));
			Settings(AddScreen(root, "SETTINGS_PC"));
			Help(AddScreen(root, "HELP"));
			AddScreen(root, "HELP_CONTROLS");
			HowToPlay(AddScreen(root, "HELP_HOWTOPLAY"));
			Credits(AddScreen(root, "HELP_CREDITS"));
			SelectLevel(AddScreen(root, "SELECT_LEVEL_FOREST"));
			SelectLevel(AddScreen(root, "SELECT_LEVEL_POND"));
			SelectLevel(AddScreen(root, "SELECT_LEVEL_CAVES"));
			Scenes.Blank(AddScreen(root, "COMMON_CONTROLSBAR"), "Button(Y)");
			ControlsDemo(AddScreen(root, "CONTROLS_DEMO"));
			DemoFinalScreen(AddScreen(root, "DEMO_FINAL_SCREEN"));

			ASMenu menu = go.AddComponent<ASMenu>();
			// The fade overlay is a root object of its own, not a child of ASMenu.
			menu.menuFade = Scenes.Obj("MenuFade", null).AddComponent<CameraTransitionOverlay>();
			menu.GenericAccept = Scenes.Clip("GenericAccept");
			menu.GenericCancel = Scenes.Clip("GenericCancel");
			menu.GenericSelect = Scenes.Clip("GenericSelect");
			menu.m_materialTextDefault = TextMaterial("TextDefault");
			menu.m_materialTextDefaultShadow = TextMaterial("TextDefaultShadow");
			menu.m_materialTextSelected = TextMaterial("TextSelected");
			menu.m_materialTextSelectedShadow = TextMaterial("TextSelectedShadow");
			menu.m_materialTextDisabled = TextMaterial("TextDisabled");
			menu.m_materialTextDisabledShadow = TextMaterial("TextDisabledShadow");
			menu.m_materialTextSecondaryTitle = TextMaterial("TextSecondaryTitle");
			menu.m_materialTextSecondaryTitleShadow = TextMaterial("TextSecondaryTitleShadow");
			menu.m_materialTextMainTitle = TextMaterial("TextMainTitle");
			menu.m_materialTextMainTitleShadow = TextMaterial("TextMainTitleShadow");
			menu.m_materialTextCrew = TextMaterial("TextCrew");
			menu.m_materialTextCrewShadow = TextMaterial("TextCrewShadow");

			// The credits line HelpCredits copies (a prefab: its label is empty, so it shows nothing itself).
			menu.CreditsTextPrefab = Scenes.Text(null, "CreditsText", "");
		}

		static Transform AddScreen(Transform root, string name)
		{
			return Scenes.Obj(name, root).transform;
		}

		// An icon row Star1..Star5.
		static void Stars(Transform parent, string name)
		{
			Transform row = Scenes.Obj(name, parent).transform;
			for (int i = 1; i <= 5; i++)
				Scenes.Obj("Star" + i, row);
		}

		/// <summary>
		/// A Text-shader material told apart only by its name.
		/// </summary>
		static Material TextMaterial(string name)
		{
			Material material = new Material(Shader.Find("Text"));
			material.name = name;
			return material;
		}

		/// <summary>
		/// Local position in the parent's plane; z is always 0.
		/// </summary>
		static void At(Component c, float x, float y)
		{
			c.transform.localPosition = new Vector3(x, y, 0f);
		}

		static void TitleScreen(Transform screen)
		{
			Scenes.Text(screen, "TextPressStart", "TITLE_PRESS_START");
		}

		// MainMenuState: the options in order (the cursor OBJSelect goes to the selected one), the unlock-mode text
		// and the DLC/trial/full title texts it shows or hides.
		static void MainMenu(Transform screen)
		{
			string[,] options = {
				{ "OPTContinue", "MAINMENU_CONTINUE" }, { "OPTStartNewGame", "MAINMENU_START_NEW_GAME" },
				{ "OPTStatistics", "MAINMENU_STATISTICS" }, { "OPTLeaderboards", "MAINMENU_LEADERBOARDS" },
				{ "OPTAchievements", "MAINMENU_ACHIEVEMENTS" }, { "OPTHelp", "MAINMENU_HELP" },
				{ "OPTUnlockFullGame", "MAINMENU_UNLOCKFULLGAME" }, { "OPTExit", "MAINMENU_EXIT" } };
			// Stacked 5 apart downwards in order: OPTContinue at y 0, OPTExit at y -35.
			for (int i = 0; i < options.GetLength(0); i++)
				At(Scenes.Text(screen, options[i, 0], options[i, 1]), 0f, -5f * i);
			Scenes.Blank(screen, "OBJSelect", "TextUnlockedGameFlow", "DLC1TitleText", "DLC2TitleText", "TRIALTitleText", "FULLTitleText");
		}

		// EnvironmentState: one option per environment (Default, Disabled, Selected icons and its star percentage),
		// the selected environment's and the campaign's values, and the cursor OBJSpidy.
		static void Environment(Transform screen)
		{
			Scenes.Obj("OBJSpidy", screen);
			string[] options = { "OPTForest", "OPTPond", "OPTCaves" };
			for (int i = 0; i < options.Length; i++)
			{
				Transform option = Scenes.Obj(options[i], screen).transform;
				// x -20, 0 and 20 for the forest, pond and caves options.
				At(option, -20f + 20f * i, 0f);
				Scenes.Blank(option, "Default", "Disabled", "Selected");
				Scenes.Values(option, "ValuePercent");
			}
			Scenes.Values(screen, "ValueSelectedEnvHighScore", "ValueSelectedEnvGlobalHighScore", "ValueSelectedEnvName",
				"ValueCampStarsWon", "ValueCampHighScore");
			Stars(screen, "ValueSelectedEnvLevelStars");
			Stars(screen, "ValueCampAverageStars");
		}

		// SelectLevelCommon: the 25 level cells (Default, Disabled, Star1..5 and the Selection the cursor OBJSpidy
		// goes to), the selected level's and the environment's values.
		static void SelectLevel(Transform screen)
		{
			Scenes.Obj("OBJSpidy", screen);
			for (int i = 0; i < 25; i++)
			{
				// Two-digit names, OPTLevel01 to OPTLevel25.
				Transform cell = Scenes.Obj("OPTLevel" + (i + 1).ToString("00"), screen).transform;
				// A 5 by 5 grid 10 apart, filled row by row from the top left. Index 0 sits at
				// (-20, 20), index 6 (OPTLevel07) at (-10, 10) and index 24 at (20, -20).
				At(cell, -20f + 10f * (i % 5), 20f - 10f * (i / 5));
				Scenes.Blank(cell, "Default", "Disabled", "Star1", "Star2", "Star3", "Star4", "Star5", "Selection");
			}
			Scenes.Values(screen, "ValueSelectedLevelHighScore", "ValueSelectedLevelGlobalHighScore", "ValueSelectedLevelName",
				"ValueEnvStarsWon", "ValueEnvHighScore", "ValueMinStartsToPass");
			Stars(screen, "ValueSelectedLevelStars");
			Stars(screen, "ValueEnvAverageStars");
		}

		// StatisticsState: the global statistics it fills.
		static void Statistics(Transform screen)
		{
			Scenes.Values(screen, "ValueTotalScore", "ValueTotalRespawns", "ValueTotalLevelsPlayed",
				"ValueTrainingLevels", "ValueTrainingLevelsPercent", "ValueStandardLevels", "ValueStandardLevelsPercent",
				"ValueSpecialLevels", "ValueSpecialLevelsPercent", "ValueFinalLevels", "ValueFinalLevelsPercent",
				"ValueForestLevels", "ValueForestLevelsPercent", "ValuePondLevels", "ValuePondLevelsPercent",
				"ValueCavesLevels", "ValueCavesLevelsPercent");
			// ValueLevels1 to ValueLevels5, each with its percent.
			for (int i = 1; i <= 5; i++)
				Scenes.Values(screen, "ValueLevels" + i, "ValueLevels" + i + "Percent");
		}

		// LeaderboardsState: the ranking and view tabs (Selected and Default icons, and their texts), the column
		// titles whose positions place the rows, ValueEntries (also the row copied 12x4 times), the environment
		// icons, the triggers' button text and the row cursor.
		internal static void Leaderboards(Transform screen)
		{
			// Each tab has Selected and Default only. LeaderboardsState's SelectOption treats
			// Disabled as optional, so leaving it out is allowed.
			foreach (string tab in new[] { "OPTOverallScores", "OPTMyScores", "OPTFriends", "OPTOverallGame", "OPTEnvironment", "OPTLevel" })
				Scenes.Blank(Scenes.Obj(tab, screen).transform, "Selected", "Default");
			Scenes.Text(screen, "TextOverallScores", "LEADERBOARDS_OVERALLSCORES");
			Scenes.Text(screen, "TextMyScores", "LEADERBOARDS_MYSCORES");
			Scenes.Text(screen, "TextFriends", "LEADERBOARDS_FRIENDS");
			Scenes.Text(screen, "TextOverallGame", "LEADERBOARDS_OVERALLGAME");
			Scenes.Text(screen, "TextEnvironment", "LEADERBOARDS_ENVIRONMENT");
			Scenes.Text(screen, "TextLevel", "LEADERBOARDS_LEVEL");
			// LeaderboardsState places its row copies at these column titles' positions. The first
			// row sits 3.6 below them, at y 6.4, and each further row 3.1 lower.
			At(Scenes.Obj("TextColumnTitleRank", screen).transform, -30f, 10f);
			At(Scenes.Obj("TextColumnTitleGamerTag", screen).transform, -15f, 10f);
			At(Scenes.Obj("TextColumnTitleScore", screen).transform, 10f, 10f);
			// The stars title is a text because the state relabels it by view.
			At(Scenes.Text(screen, "TextColumnTitleStars", "LEADERBOARDS_STARS_AV"), 25f, 10f);
			// ValueEntries is also the template the state copies for every cell.
			Scenes.Values(screen, "ValueEntries", "ValueSelected-Env-Map");
			Scenes.Blank(Scenes.Obj("EnvironmentIcon", screen).transform, "Forest", "Pond", "Caves");
			// The state looks up this child "Text" to relabel the trigger hint by view.
			Scenes.Text(Scenes.Obj("LeftRightTriggers(LTRT)", screen).transform, "Text", "LEADERBOARDS_ENVIRONMENT");
			// At y 6.4, the first row's height (10 minus 3.6), and left of the rank column.
			At(Scenes.Obj("Leaderboards_Pegatina_Seleccion", screen).transform, -35f, 6.4f);
		}

		// SettingsState_PC: the seven options, their values and the apply button.
		static void Settings(Transform screen)
		{
			Scenes.Text(screen, "OPTVibrationBool", "SETTINGS_VIBRATION");
			Scenes.Text(screen, "OPTFullScreen", "SETTINGS_FULLSCREEN");
			Scenes.Text(screen, "OPTScreenResolution", "SETTINGS_RESOLUTION");
			Scenes.Text(screen, "OPTAntialiasing", "SETTINGS_ANTIALIASING");
			Scenes.Text(screen, "OPTVsync", "SETTINGS_VSYNC");
			Scenes.Text(screen, "OPTSFXVolume", "SETTINGS_SFXVOLUME");
			Scenes.Text(screen, "OPTMusicVolume", "SETTINGS_MUSICVOLUME");
			Scenes.Values(screen, "ValueVibrationBool", "ValueFullScreenBool", "ValueResolution", "ValueAntialiasing", "ValueVsync",
				"ValueSFXVolume", "ValueMusicVolume");
			Scenes.Blank(screen, "Button(A)");
		}

		static void Help(Transform screen)
		{
			Scenes.Text(screen, "OPTHowToPlay", "HELP_HOWTOPLAY");
			Scenes.Text(screen, "OPTControls", "HELP_CONTROLS");
			Scenes.Text(screen, "OPTSettings", "HELP_SETTINGS");
			Scenes.Text(screen, "OPTCredits", "HELP_CREDITS");
		}

		// HelpHowToPlayState: the pages Background00.. in order, the page number and the next/previous buttons.
		internal static void HowToPlay(Transform screen)
		{
			// Internal so the pause screen's help page gets the same children.
			Scenes.Blank(screen, "Background00", "Background01", "Background02", "Background03", "ButtonNext(A)", "Button(X)");
			Scenes.Values(screen, "ScreenId");
		}

		// HelpCreditsState: the object the credits scroll in and the logos it places by their collider's width.
		static void Credits(Transform screen)
		{
			Scenes.Obj("CreditsScrollObject", screen);
			foreach (string logo in new[] { "EnigmaLogo", "QuatetroLogo", "PandoraLogo", "UnityLogo" })
				Scenes.Obj(logo, screen, typeof(BoxCollider));
		}

		static void ControlsDemo(Transform screen)
		{
			Scenes.Text(Scenes.Obj("Button(A)", screen).transform, "Text", "BUTTONBAR_CONTINUE");
		}

		static void DemoFinalScreen(Transform screen)
		{
			Scenes.Text(screen, "OPTMainMenu", "DEMOFINAL_MAINMENU");
			Scenes.Text(screen, "OPTUnlockFullGame", "MAINMENU_UNLOCKFULLGAME");
			Scenes.Text(screen, "OPTReturnToGameLib", "DEMOFINAL_RETURNTOGAMELIB");
		}
	}
}
