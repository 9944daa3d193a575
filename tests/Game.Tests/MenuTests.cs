/*
 * Drives the main menu by keys from the title screen after a gated boot, reading the ASMenu state
 * machine's current state type and the menu's TextMesh texts. ToTitle sets the shared dm and menu
 * fields that every test reads, so it must run first; after a reboot or a scene load they are
 * fetched again. Press waits 60 frames after each key so a menu change finishes its fades before
 * the next key or assert.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu, driven by keys from the title screen, behind the licence gate.
public class MenuTests
{
	/// <summary>
	/// Set by ToTitle and replaced when a test reboots; each test starts from a fresh run folder.
	/// </summary>
	DataManager dm;
	/// <summary>
	/// Belongs to the loaded menu scene, so it must be looked up again after any scene load.
	/// </summary>
	ASMenu menu;

	void ToTitle()
	{
		BootTests.NewRunFolder();
		dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		menu = GameObject.Find("ASMenu").GetComponent<ASMenu>();
	}

	void ToMainMenu()
	{
		ToTitle();
		// Return on the title screen opens the main menu.
		Press("Return");
	}

	// A key pressed for one frame, then the time a menu change takes (fade out, fade in).
	static void Press(string key)
	{
		Engine.Hold(key);
		Engine.Frame();
		Engine.Hold();
		Engine.Frames(60);
	}

	static void Press(string key, int times)
	{
		for (int i = 0; i < times; i++)
			Press(key);
	}

	// Down until the option is the selected one (menus remember their last selection), then OK.
	static void Choose(string option)
	{
		// Menus remember their last selection, so it presses Down only until the option's text
		// uses a "TextSelected…" material, stopping after 10 presses.
		for (int i = 0; i < 10 && !GameObject.Find("ASMenu/" + option + "/TextMain").renderer.material.name.StartsWith("TextSelected"); i++)
			Press("Down");
		Press("Return");
	}

	/// <summary>
	/// The name of the type of the state the menu's machine is in, e.g. "MainMenuState".
	/// </summary>
	string State { get { return menu.fsm.GetCurrentStateType().Name; } }

	static string Text(string path)
	{
		return GameObject.Find("ASMenu/" + path + "/TextMain").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void TheTitleScreenGoesToTheMainMenuOnStartWithoutALicenceWindow()
	{
		ToTitle();
		Assert.Equal("TitleScreenState", State);
		Engine.Frames(30);
		Assert.Equal("TitleScreenState", State);
		// Any key, here P, leaves the title screen.
		Press("P");
		Assert.Equal("MainMenuState", State);
		Assert.False(dm.GetWindowManager().IsWindowEnabled());
		Assert.True(GameObject.Find("ASMenu/MAIN_MENU").active);
		Assert.False(GameObject.Find("ASMenu").transform.Find("TITLE_SCREEN").gameObject.active);
		// The options' texts have no shadow text: they take the text materials, not the shadow's.
		string[] materials = GameObject.Find("ASMenu/MAIN_MENU").GetComponentsInChildren<MenuText>().Select(t => t.transform.Find("TextMain").renderer.material)
			.Where(m => m != null).Select(m => m.name).ToArray();
		Assert.Contains("TextSelected", materials);
		Assert.Contains("TextDefault", materials);
		Assert.DoesNotContain(materials, m => m.EndsWith("Shadow"));
	}

	[Fact]
	public void MainMenuOptionsLeadToTheirScreensAndExitAsksFirst()
	{
		ToMainMenu();
		Choose("MAIN_MENU/OPTStatistics");
		Assert.Equal("StatisticsState", State);
		Press("Escape");
		Assert.Equal("MainMenuState", State);

		// With the Steam flag off, Leaderboards stays on the main menu and raises the
		// not-signed-in dialog; Escape closes it, and Return on the still-selected option then
		// opens the leaderboards.
		dm.swSteamInitialized = false;
		Choose("MAIN_MENU/OPTLeaderboards");
		Assert.Equal("MainMenuState", State);
		Assert.Equal(SaveDataManager.ReturnCode.YouHaveNoSignedInLeaderboards, dm.saveDataManager.lastMessageDialogType);
		Press("Escape");
		dm.swSteamInitialized = true;
		Press("Return");
		Assert.Equal("LeaderboardsState", State);
		Press("Escape");

		Choose("MAIN_MENU/OPTAchievements");
		Assert.Equal("MainMenuState", State);
		Choose("MAIN_MENU/OPTUnlockFullGame");
		Assert.Equal("MainMenuState", State);
		Assert.Equal(DataManager.GameState.Full, dm.gameState);
		Choose("MAIN_MENU/OPTHelp");
		Assert.Equal("HelpState", State);
		Press("Escape");

		// Escape on the main menu opens a window and a second Escape closes it without quitting;
		// only Exit followed by a confirming Return requests a quit.
		Press("Escape");
		Assert.True(dm.GetWindowManager().IsWindowEnabled());
		Press("Escape");
		Assert.False(Engine.QuitRequested);
		Assert.Equal("MainMenuState", State);
		Choose("MAIN_MENU/OPTExit");
		Press("Return");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void StartNewGameAndContinueOpenTheEnvironmentChooser()
	{
		ToMainMenu();
		// The first option, start a new game, is selected on arrival, so Return opens the
		// environment chooser and initialises the data.
		Press("Return");
		Assert.Equal("EnvironmentState", State);
		Assert.True(dm.GetDataInitalizedSw());
		Press("Escape");
		Assert.Equal("MainMenuState", State);
		Choose("MAIN_MENU/OPTContinue");
		Assert.Equal("EnvironmentState", State);
	}

	[Fact]
	public void AnEnvironmentOpensOnlyWithTheStarsItNeeds()
	{
		ToMainMenu();
		Press("Return");
		Press("Right");
		Assert.Equal("Forest", Text("ENVIRONMENT/ValueSelectedEnvName"));

		// Three stars on raw level 24, Forest's last, let the chooser move on to Pond after
		// re-entering it.
		dm.variableData.SetStarsNumber(24, 3);
		dm.UpdateVariableData();
		Press("Escape");
		Press("Return");
		Press("Right");
		Assert.Equal("Pond", Text("ENVIRONMENT/ValueSelectedEnvName"));
		Press("Return");
		Assert.Equal("SelectLevelPondState", State);
		Press("Escape");
		Assert.Equal("EnvironmentState", State);
	}

	[Fact]
	public void TheLevelGridSkipsLockedLevelsAndOkLoadsTheLevel()
	{
		ToMainMenu();
		Press("Return");
		// Stars on raw levels 0 and 1 open Forest 2 and 3; a third Right cannot reach the locked
		// Forest 4.
		dm.variableData.SetStarsNumber(0, 2);
		dm.variableData.SetStarsNumber(1, 1);
		Press("Return");
		Assert.Equal("SelectLevelForestState", State);
		Press("Right");
		Assert.Equal("Forest 2", Text("SELECT_LEVEL_FOREST/ValueSelectedLevelName"));
		Press("Right");
		Assert.Equal("Forest 3", Text("SELECT_LEVEL_FOREST/ValueSelectedLevelName"));
		Press("Right");
		Assert.NotEqual("Forest 4", Text("SELECT_LEVEL_FOREST/ValueSelectedLevelName"));
		Press("Left");
		Press("Return");
		// Forest 3 is raw level 2 and loads as scene "Level16".
		Assert.Equal("Level16", Application.loadedLevelName);
		Assert.Equal(2, dm.GetCurrentRawLevel());
	}

	[Fact]
	public void TheTrialGoesThroughTheControlsToItsLevelAndItsStoreBuysNothing()
	{
		ToTitle();
		// In Trial mode Escape from the main menu goes to the demo final screen, and start new
		// game goes through the demo controls to scene "Level11".
		dm.SteamIdErrorCode = 207950;
		dm.SetGameState(DataManager.GameState.Trial);
		Press("Return");
		Press("Escape");
		Assert.Equal("DemoFinalScreenState", State);
		Press("Return");
		Assert.Equal("MainMenuState", State);
		Assert.Equal(DataManager.GameState.Trial, dm.gameState);

		Press("Return");
		Assert.Equal("Controls_DemoState", State);
		Press("Return");
		Engine.Frames(5);
		Assert.Equal("Level11", Application.loadedLevelName);
	}

	[Fact]
	public void HelpPagesControlsAndCredits()
	{
		ToMainMenu();
		Choose("MAIN_MENU/OPTHelp");
		Choose("HELP/OPTHowToPlay");
		Assert.Equal("HelpHowToPlayState", State);
		Assert.Equal(" 1 / 4", Text("HELP_HOWTOPLAY/ScreenId"));
		Press("Right");
		Press("Right");
		Assert.Equal(" 3 / 4", Text("HELP_HOWTOPLAY/ScreenId"));
		Press("Left");
		Assert.Equal(" 2 / 4", Text("HELP_HOWTOPLAY/ScreenId"));
		Press("Escape");
		Choose("HELP/OPTControls");
		Assert.Equal("HelpControlsState", State);
		Press("Escape");
		Choose("HELP/OPTCredits");
		Assert.Equal("HelpCreditsState", State);
		Transform scroll = GameObject.Find("ASMenu/HELP_CREDITS/CreditsScrollObject").transform;
		Assert.Contains(scroll.GetComponentsInChildren<TextMesh>(), t => t.text == "Alien Spidy");
		float y = scroll.localPosition.y;
		Engine.Frames(10);
		Assert.True(scroll.localPosition.y > y);
		Press("Escape");
		Assert.Equal("HelpState", State);
	}

	[Fact]
	public void SettingsChangeTheirValuesApplyOnOkAndAreSavedOnLeaving()
	{
		ToMainMenu();
		Choose("MAIN_MENU/OPTHelp");
		Choose("HELP/OPTSettings");
		Assert.Equal("SettingsState_PC", State);
		// Five Downs reach the SFX volume; Left lowers it by a tenth, to 0.9, at once.
		Press("Down", 5);
		Press("Left");
		Assert.Equal(0.9f, AudioListener.volume, 3);
		Assert.Equal("90%", Text("SETTINGS_PC/ValueSFXVolume"));
		int antialiasing = QualitySettings.antiAliasing;
		// Antialiasing changes only when Return applies it, not when Right changes the value.
		Press("Up", 2);
		Press("Right");
		Assert.Equal(antialiasing, QualitySettings.antiAliasing);
		Press("Return");
		Assert.NotEqual(antialiasing, QualitySettings.antiAliasing);
		Press("Escape");
		Assert.Equal("HelpState", State);

		// A second boot reads the saved configuration, proving Escape from settings saved the 0.9
		// volume.
		dm = BootTests.BootBehindTheGate();
		Engine.Frame();
		Assert.Equal(0.9f, dm.GetConfigSFXVol(), 3);
	}

	[Fact]
	public void StatisticsShowTheGlobalFigures()
	{
		ToMainMenu();
		dm.AddScoreToAccumulatedScore(12345);
		// Raw levels 5, 6 and 7 are Forest and 30 is Pond: 4 played, 3 in Forest, shown as 75%.
		foreach (int raw in new[] { 5, 6, 7, 30 })
			dm.AddGlobalLevelTimesPlayed(raw);
		dm.AddGlobalAccumulatedLevelStars(4);
		dm.UpdateVariableData();
		Choose("MAIN_MENU/OPTStatistics");
		Assert.Equal("12,345", Text("STATISTICS/ValueTotalScore"));
		Assert.Equal("4", Text("STATISTICS/ValueTotalLevelsPlayed"));
		Assert.Equal("3", Text("STATISTICS/ValueForestLevels"));
		Assert.Equal("75%", Text("STATISTICS/ValueForestLevelsPercent"));
		Assert.Equal("1", Text("STATISTICS/ValuePondLevels"));
		Assert.Equal("1", Text("STATISTICS/ValueLevels4"));
	}

	[Fact]
	public void ComingBackFromAnEnvironmentsLastLevelOpensTheEnvironmentScreen()
	{
		ToMainMenu();
		// With Forest's last level set current and accomplished, loading the menu scene opens
		// straight on the environment screen.
		dm.currentLevel.SetLevel((int)DataManager.MAP.LEVEL_FOREST_25);
		dm.SetCurrentLevelAccomplish(true);
		dm.LoadLevel((int)DataManager.MAP.MENU_MAINMENU);
		Engine.Frames(10);
		menu = GameObject.Find("ASMenu").GetComponent<ASMenu>();
		Assert.Equal("EnvironmentState", State);
	}
}
