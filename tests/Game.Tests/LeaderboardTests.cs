using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Leaderboards and achievements through the Steam plugin stand-in, behind the licence gate: the scores that finished
// levels write, read back ranked by the main menu's and the pause screen's leaderboards; the trophies and the overlays.
public class LeaderboardTests
{
	/// <summary>
	/// Player and Rivals set USER with this before booting or writing, and the boards show it as
	/// the gamertag.
	/// </summary>
	[DllImport("libc")]
	static extern int setenv(string name, string value, int overwrite);

	const string Menu = "ASMenu/LEADERBOARDS";
	const string Page = "Scenary_Base/Game Interface/InGameScreen/Elements/Leaderboards/InGameLeaderboards(Clone)";
	const string Pause = "Scenary_Base/Game Interface/InGameScreen/Elements/Main/";

	// A Steam user of this machine with a DataManager of his own (nothing is saved between them).
	static DataManager Player(string user)
	{
		// An overwrite of 1 replaces the previous player's USER.
		setenv("USER", user, 1);
		DataManager dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		return dm;
	}

	// Rivals who played the level raw, each one better than the one before.
	static void Rivals(int count, int raw, long score)
	{
		// One DataManager writes for every rival, and only USER changes between writes, which
		// gives each row its gamertag. Rivals(3, 6, 1000) writes rival0 at 1,000 with 1 star,
		// rival1 at 1,100 with 2 and rival2 at 1,200 with 3.
		DataManager dm = Player("rival0");
		for (int i = 0; i < count; i++)
		{
			setenv("USER", "rival" + i, 1);
			Write(dm, raw, score + 100 * i, 1 + i % 5);
		}
	}

	// The level's high score and stars as StatisticsScreen leaves them at a level's end, then the write it asks for.
	static void Write(DataManager dm, int raw, long score, int stars)
	{
		// Levels count from LEVEL_FOREST_01, so raw 0 is the forest's first.
		dm.currentLevel.SetLevel(raw + (int)DataManager.MAP.LEVEL_FOREST_01);
		dm.SetInGameHighScore(score);
		dm.SetInGameStarsNumber(stars);
		dm.UpdateVariableData();
		dm.WriteCurrentMapLeaderBoards();
		// Ten frames cover the third-frame flush seen in the read test.
		Engine.Frames(10);
	}

	// The training levels before it done, then the level loaded and its challenge screen closed.
	static void Play(DataManager dm, int raw)
	{
		// Whatever raw is, at most raw 0 to 4 get a finished score; Play(dm, 4) writes raw 0 to 3
		// only.
		for (int i = 0; i < raw && i < 5; i++)
			Write(dm, i, 100, 1);
		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, raw);
		Engine.Frames(60);
		Press("Return", 10);
	}

	static void Press(string key, int frames = 60)
	{
		Engine.Hold(key);
		Engine.Frame();
		Engine.Hold();
		Engine.Frames(frames);
	}

	static bool Selected(Transform text)
	{
		return text.renderer.material.name.StartsWith("TextSelected");
	}

	// Down until the option is selected, then OK.
	static void Choose(string option, int frames = 60)
	{
		// There are at most ten Downs, so an option that is never selected still ends with an OK
		// on whatever is selected. A missing path makes GameObject.Find return null, and the loop
		// then throws.
		for (int i = 0; i < 10 && !Selected(GameObject.Find(option + "/TextMain").transform); i++)
			Press("Down", frames);
		Press("Return", frames);
	}

	static void ToMenuLeaderboards()
	{
		Press("Return");
		Choose("ASMenu/MAIN_MENU/OPTLeaderboards");
	}

	// Select and Shot open the pause screen.
	static void PauseAndChoose(string option)
	{
		Engine.Hold("Tab", "X");
		Engine.Frame();
		Engine.Hold();
		Engine.Frames(15);
		Choose(Pause + option, 15);
	}

	static string Text(string path)
	{
		return GameObject.Find(path + "/TextMain").GetComponent<TextMesh>().text;
	}

	// The table's rows shown, "rank gamertag score stars", with " *" after a row drawn as the player's.
	static string[] Rows(string screen)
	{
		var cells = GameObject.Find(screen).transform.Cast<Transform>().Where(t => t.name == "ValueEntries(Clone)")
			.Select(t => t.Find("TextMain")).ToList();
		// Four TextMain cells make a row in child order: rank, gamertag, score, stars. Rows whose
		// rank cell is inactive are a short page's unused slots and are left out, and an
		// incomplete last group is dropped.
		return Enumerable.Range(0, cells.Count / 4).Where(i => cells[4 * i].gameObject.active)
			.Select(i => string.Join(" ", cells.Skip(4 * i).Take(4).Select(c => c.GetComponent<TextMesh>().text))
				+ (Selected(cells[4 * i]) ? " *" : "")).ToArray();
	}

	// The row the cursor stands on.
	static int Cursor(float top, string screen = Menu)
	{
		// This is the selector's distance below top, at 3.1 per row, so 27.9 below is row 9. top
		// must be read while the cursor stands on the first row, as each test does when the board
		// opens.
		return Mathf.RoundToInt((GameObject.Find(screen + "/Leaderboards_Pegatina_Seleccion").transform.position.y - top) / -3.1f);
	}

	static int[] Ranks(string screen = Menu)
	{
		return Rows(screen).Select(r => int.Parse(r.Split(' ')[0])).ToArray();
	}

	static string[] Lines(string file)
	{
		// No file yet means nothing was written, which reads as no lines.
		return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
	}

	[Fact]
	public void ScoresWrittenWhenLevelsEndAppearRankedInTheMainMenusLeaderboards()
	{
		BootTests.NewRunFolder();
		Rivals(3, 6, 1000);
		DataManager dm = Player("spidy");
		Write(dm, 6, 1150, 4);
		ToMenuLeaderboards();
		// The board is ranked by score, highest first, so the player's 1,150 falls between
		// rival2's 1,200 and rival1's 1,100.
		Assert.Equal(new[] { "1 rival2 1,200 3", "2 spidy 1,150 4 *", "3 rival1 1,100 2", "4 rival0 1,000 1" }, Rows(Menu));
		Assert.Equal("4", Text(Menu + "/ValueEntries"));
		Assert.False(dm.GetWindowManager().IsWindowEnabled());
	}

	[Fact]
	public void ThePauseScreensLeaderboardsAskToSignInThenShowTheLevelsBoard()
	{
		BootTests.NewRunFolder();
		Rivals(2, 6, 1000);
		DataManager dm = Player("spidy");
		Write(dm, 6, 1050, 4);
		Play(dm, 6);
		InGameScreen screen = Globals.game.inGameScreen;
		// Without Steam, the option only brings up the sign-in dialog.
		dm.swSteamInitialized = false;
		PauseAndChoose("OPTLeaderboards");
		Assert.Equal(SaveDataManager.ReturnCode.YouHaveNoSignedInLeaderboards, dm.saveDataManager.lastMessageDialogType);
		Assert.True(dm.GetWindowManager().IsWindowEnabled());

		// Signed in: the dialog's OK, then the option again.
		dm.swSteamInitialized = true;
		// The first OK closes the dialog, and the second picks the option still under the cursor,
		// now that Steam is up.
		Press("Return", 15);
		Press("Return", 15);
		Assert.Equal("InGameScreenLeaderboardsState", screen.fsm.GetCurrentStateType().Name);
		// Raw 6 shows as Forest 7 because names count from 1.
		Assert.Equal("Forest 7", Text(Page + "/ValueSelected-Env-Map"));
		Assert.Equal(new[] { "1 rival1 1,100 2", "2 spidy 1,050 4 *", "3 rival0 1,000 1" }, Rows(Page));
		Press("Escape", 15);
		Assert.Equal("InGameScreenMainState", screen.fsm.GetCurrentStateType().Name);
	}

	[Fact]
	public void TabsViewsAndTriggersChooseTheBoardRead()
	{
		BootTests.NewRunFolder();
		Rivals(2, 6, 1000);
		DataManager dm = Player("spidy");
		Write(dm, 6, 1050, 4);
		Write(dm, 30, 700, 2);
		ToMenuLeaderboards();
		// The full game's board: the overall tab, then (Shot) my scores and friends, where the player has no friends.
		Assert.Equal(new[] { "1 spidy 1,750 3 *", "2 rival1 1,100 2", "3 rival0 1,000 1" }, Rows(Menu));
		Press("X");
		Press("X");
		Assert.Equal(new[] { "1 spidy 1,750 3 *" }, Rows(Menu));

		// Environment view: the triggers cycle the environments.
		Press("Right");
		Assert.Equal("Forest", Text(Menu + "/ValueSelected-Env-Map"));
		// The rank stays the player's place on the forest's whole board, where rival1's 1,100
		// comes first.
		Assert.Equal(new[] { "2 spidy 1,050 4 *" }, Rows(Menu));
		Press("D");
		Assert.Equal("Pond", Text(Menu + "/ValueSelected-Env-Map"));
		Assert.Equal(new[] { "1 spidy 700 2 *" }, Rows(Menu));
		Press("D");
		// No one scored in the third environment, and one more trigger wraps back to Forest.
		Assert.Empty(Rows(Menu));
		Press("D");
		Assert.Equal("Forest", Text(Menu + "/ValueSelected-Env-Map"));

		// Level view: the triggers skip the training levels, the environments' last levels and the DLC's.
		Press("Right");
		Assert.Equal("Forest 1", Text(Menu + "/ValueSelected-Env-Map"));
		Press("D");
		Assert.Equal("Forest 6", Text(Menu + "/ValueSelected-Env-Map"));
		Press("A");
		// Going back from Forest 6, the cycle wraps to Caves 23, not to Forest 1.
		Assert.Equal("Caves 23", Text(Menu + "/ValueSelected-Env-Map"));
		Press("D");
		Assert.Equal("Forest 6", Text(Menu + "/ValueSelected-Env-Map"));
		Press("D");
		Assert.Equal("Forest 7", Text(Menu + "/ValueSelected-Env-Map"));
		Assert.Equal(new[] { "2 spidy 1,050 4 *" }, Rows(Menu));

		// LbPrev: back to my scores.
		Press("PageUp");
		Assert.Equal(new[] { "1 rival1 1,100 2", "2 spidy 1,050 4 *", "3 rival0 1,000 1" }, Rows(Menu));
	}

	[Fact]
	public void TheTablePagesBy12AndMyScoresOpensAtThePlayersRow()
	{
		BootTests.NewRunFolder();
		Rivals(14, 6, 1000);
		DataManager dm = Player("spidy");
		Write(dm, 6, 1650, 4);
		ToMenuLeaderboards();
		float top = GameObject.Find(Menu + "/Leaderboards_Pegatina_Seleccion").transform.position.y;
		Assert.Equal(Enumerable.Range(1, 12), Ranks());
		// Rivals from 1,000 to 2,300 in steps of 100 put seven above 1,650, so the player is 8th
		// of 15.
		Assert.Equal("8 spidy 1,650 4 *", Rows(Menu)[7]);
		Assert.Equal("15", Text(Menu + "/ValueEntries"));

		// Down past the last row turns the page (the last page ends at the last row); Up past the first turns it back.
		for (int i = 0; i < 12; i++)
			Press("Down", 20);
		// Of twelve Downs from rank 1, the twelfth takes rank 13, which the last page (ranks 4 to
		// 15) shows on row 9.
		Assert.Equal(Enumerable.Range(4, 12), Ranks());
		Assert.Equal(9, Cursor(top));
		for (int i = 0; i < 10; i++)
			Press("Up", 20);
		Assert.Equal(Enumerable.Range(1, 12), Ranks());
		Assert.Equal(3, Cursor(top));

		Press("X");
		Assert.Equal(Enumerable.Range(2, 12), Ranks());
		Assert.Equal("8 spidy 1,650 4 *", Rows(Menu)[Cursor(top)]);

		// OK: Steam's card of the player on the cursor's row.
		Press("Return");
		// Overlays are logged one per line, and a player's card is logged by gamertag.
		Assert.Equal(new[] { "spidy" }, Lines("overlays.txt"));
	}

	[Fact]
	public void MyScoresOpensAtThePlayersRowNearTheBoardsEndAndOnAShortBoard()
	{
		// Level 6: the player 14th of 15; level 7: 8th of 10.
		BootTests.NewRunFolder();
		Rivals(14, 6, 1000);
		Rivals(9, 7, 1000);
		DataManager dm = Player("spidy");
		Write(dm, 6, 1050, 4);
		Write(dm, 7, 1150, 2);

		// The main menu's level view (my scores), the triggers from Forest 1 to Forest 7 and 8.
		ToMenuLeaderboards();
		float top = GameObject.Find(Menu + "/Leaderboards_Pegatina_Seleccion").transform.position.y;
		Press("X");
		Press("Right");
		Press("Right");
		Press("D");
		Press("D");
		Assert.Equal("Forest 7", Text(Menu + "/ValueSelected-Env-Map"));
		// Rank 14 of 15 lies on the last page, which ends at rank 15 and so starts at rank 4.
		Assert.Equal(Enumerable.Range(4, 12), Ranks());
		Assert.Equal("14 spidy 1,050 4 *", Rows(Menu)[Cursor(top)]);
		Press("D");
		Assert.Equal(Enumerable.Range(1, 10), Ranks());
		Assert.Equal("8 spidy 1,150 2 *", Rows(Menu)[Cursor(top)]);

		// The pause screen's, in level 6: my scores, then the triggers to level 7 and back.
		Play(dm, 6);
		PauseAndChoose("OPTLeaderboards");
		// The pause page has its own selector, so top is read again for it.
		top = GameObject.Find(Page + "/Leaderboards_Pegatina_Seleccion").transform.position.y;
		Press("X", 15);
		Assert.Equal(Enumerable.Range(4, 12), Ranks(Page));
		Assert.Equal("14 spidy 1,050 4 *", Rows(Page)[Cursor(top, Page)]);
		Press("D", 15);
		Assert.Equal(Enumerable.Range(1, 10), Ranks(Page));
		Assert.Equal("8 spidy 1,150 2 *", Rows(Page)[Cursor(top, Page)]);
		Press("A", 15);
		Assert.Equal(Enumerable.Range(4, 12), Ranks(Page));
		Assert.Equal("14 spidy 1,050 4 *", Rows(Page)[Cursor(top, Page)]);
	}

	[Fact]
	public void AReadAskedDuringAWriteWaitsForItsFlushAndReadsTheNewRows()
	{
		BootTests.NewRunFolder();
		DataManager dm = Player("spidy");
		LeaderBoardScript lb = dm.GetComponent<LeaderBoardScript>();
		dm.currentLevel.SetLevel(20);
		dm.SetInGameHighScore(1234);
		dm.SetInGameStarsNumber(3);
		dm.UpdateVariableData();
		dm.WriteCurrentMapLeaderBoards();
		// Asked in the same frame as the write, the read waits until that write is flushed, and
		// then it sees the new row.
		lb.ReadLeaderboard((LeaderBoardScript.MAP_VIEW_ID)6, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View, 12, 0);
		// The write reaches the file on its third frame. It adds three lines, each holding an id,
		// the score, the stars and the gamertag.
		Engine.Frames(2);
		Assert.Empty(Lines("leaderboards.txt"));
		Engine.Frame();
		Assert.Equal(new[] { "6 1234 3 spidy", "75 1234 3 spidy", "78 1234 3 spidy" }, Lines("leaderboards.txt"));
		// The write still counts as running after its flush. Five frames later the read has no
		// data; seven frames after that it has one row.
		Assert.True(lb.IsWritingLeaderboards());
		Engine.Frames(5);
		Assert.Null(lb.GetLeaderboardData());
		Engine.Frames(7);
		Assert.Equal(1u, lb.GetNumEntriesReturned());
		Assert.Equal("spidy", lb.GetLeaderboardData()[0].gamerTag);
		Assert.Equal(1234, lb.GetLeaderboardData()[0].highScore);
		Assert.False(lb.IsReadingLeaderboards());
	}

	[Fact]
	public void NoScoreReachesTheBoardsAfterACheatOrInTheTrial()
	{
		BootTests.NewRunFolder();
		DataManager dm = Player("spidy");
		dm.GetPad().bIsUsingCheats = true;
		Write(dm, 6, 1000, 3);
		Assert.Empty(Lines("leaderboards.txt"));
		dm.GetPad().bIsUsingCheats = false;
		dm.SetGameState(DataManager.GameState.Trial);
		Write(dm, 6, 1000, 3);
		Assert.Empty(Lines("leaderboards.txt"));
		dm.SetGameState(DataManager.GameState.Full);
		Write(dm, 6, 1000, 3);
		// One allowed write adds three lines.
		Assert.Equal(3, Lines("leaderboards.txt").Length);
	}

	[Fact]
	public void FinishingALevelUnlocksItsAchievementsTheOptionShowsThemAndTheDemoPopupSellsNothing()
	{
		BootTests.NewRunFolder();
		DataManager dm = Player("spidy");
		Play(dm, 4);
		Globals.game.SetDataManagerHighScore(900);
		Globals.game.SetDataManagerStarsNumber(2);
		Globals.game.trophies.EvaluateTrophiesAwarding(true);
		Assert.Contains(((int)Trophies.TrophyID.TROPHY_01).ToString(), Lines("achievements.txt"));
		PauseAndChoose("OPTAchievements");
		Assert.Equal(new[] { "achievements" }, Lines("overlays.txt"));
		Choose(Pause + "OPTResume", 15);

		// The trial's trophy popup: the first ten gems in a row bring it.
		GameObject go = Globals.game.trophyDemoScreen.gameObject;
		Transform elements = go.transform.Find("Elements");
		dm.SetGameState(DataManager.GameState.Trial);
		for (int i = 0; i < 10; i++)
			ItemTests.Gem(new Vector3(4 + 2 * i, 3, 0), 100);
		Level.Hold("Right", 70);
		Assert.True(go.active);
		Assert.Equal("Trophy: 10 items in a row! Get the full game to collect them all.", elements.Find("TrophyText").GetComponent<TextMesh>().text);
		Assert.Equal("Trophy10InRow", elements.Find("TrophyImage").renderer.material.name);
		Assert.True(Globals.game.IsGamePaused());
		// R leaves the popup up and the game in the trial. Only OK closes it and gives the pad
		// back to the game.
		Press("R", 10);
		Assert.True(go.active);
		Assert.Equal(DataManager.GameState.Trial, dm.gameState);
		Press("Return", 10);
		Assert.False(go.active);
		Assert.False(Globals.game.IsGamePaused());
		Assert.Equal(Pad.GAMEMODE, dm.GetPad().GetMode());
	}

	// What one evaluation at the end of level raw unlocks (the record starts again each time).
	static string[] Awarded(DataManager dm, int raw)
	{
		// File.Delete does nothing when the file is missing, so the first call needs no record to
		// exist.
		File.Delete("achievements.txt");
		dm.currentLevel.SetLevel(raw + (int)DataManager.MAP.LEVEL_FOREST_01);
		Globals.game.trophies.EvaluateTrophiesAwarding(true);
		return Lines("achievements.txt");
	}

	[Fact]
	public void EachTrophyComesWithItsConditionButNotAfterACheatInTheTrialOrWithoutSteam()
	{
		// Achievement ids are the trophies' numbers less one. Level 12 is special here, and level 7's high-value items
		// are not all collected.
		Level.Play(0);
		DataManager dm = Globals.game.dManager;
		dm.fixedData.Level[12].starsSpecialLevel = 1;
		dm.variableData.SetIsAllHighValueItemsCollected(7, false);
		Assert.Empty(Awarded(dm, 10));
		Assert.Equal(new[] { "1" }, Awarded(dm, 5));
		dm.variableData.SetStarsNumber(4, 5);
		Assert.Equal(new[] { "0" }, Awarded(dm, 4));

		// 09-11 the level's stars, 16 a special level finished, 17-19 every special level's stars.
		dm.variableData.SetStarsNumber(12, 5);
		// Each evaluation lists every trophy whose condition holds, not only new ones, so 8 and 16
		// to 18 come again below.
		Assert.Equal(new[] { "8", "9", "10", "15", "16", "17", "18" }, Awarded(dm, 12));

		// 15 every level's high-value items, 20 the forest's last level, 23 three stars or more everywhere.
		dm.variableData.SetIsAllHighValueItemsCollected(7, true);
		for (int raw = 0; raw < DataManager.MAX_LEVELS; raw++)
			dm.variableData.SetStarsNumber(raw, Mathf.Max(3, dm.variableData.GetStarsNumber(raw)));
		Assert.Equal(new[] { "8", "14", "16", "17", "18", "19", "22" }, Awarded(dm, 24));

		// 04 150,000 points and 12 a hundred items, over all the levels played.
		dm.AddScoreToAccumulatedScore(150000);
		dm.AddCollectedItemsToAccumulatedCollectedItems(100);
		Assert.Equal(new[] { "3", "8", "11", "14", "16", "17", "18", "22" }, Awarded(dm, 10));

		// Each condition is tried alone, with the one before it set back first.
		dm.GetPad().bIsUsingCheats = true;
		Assert.Empty(Awarded(dm, 5));
		dm.GetPad().bIsUsingCheats = false;
		dm.swSteamInitialized = false;
		Assert.Empty(Awarded(dm, 5));
		dm.swSteamInitialized = true;
		dm.SetGameState(DataManager.GameState.Trial);
		Assert.Empty(Awarded(dm, 5));
	}
}
