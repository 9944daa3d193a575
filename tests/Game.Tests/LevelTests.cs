/*
 * Drives forest levels through the real game loop: each test boots behind the licence gate, loads
 * a level, then steps frames and holds keys while reading the HUD, the statistics screens,
 * DataManager and GameScoreInfo. Open and Level.Play both start a fresh run folder, so no test
 * sees another's save. The HUD helpers (Hud, Text, Number, HudScore, Bars) read the scene by
 * object path under "Scenary_Base/Game Interface" and by glyph names, so renaming those objects
 * breaks them. Later tests call GetScore and level-index methods directly to pin the score and
 * level-order rules.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// A level around Spidy: its challenge screen, checkpoints, HUD and statistics screen, and the rules of score and level order.
public class LevelTests
{
	// A forest level reached behind the gate with the game's unlock mode on (every level open), on its challenge screen.
	static DataManager Open(int level, int frames = 60)
	{
		BootTests.NewRunFolder();
		DataManager dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		// Unlock mode lets any level index load without a save that opened it.
		dm.SetConfigUnlockMode(true);
		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, level);
		Engine.Frames(frames);
		return dm;
	}

	// What a NumberFactory number reads: its glyphs are copies of the templates "0N_GUI_c".
	static string Number(Transform number)
	{
		// Substring(7) drops the seven-character "0N_GUI_" prefix, so a child named
		// "01_GUI_8(Clone)" reads "8", and the children are joined in transform order.
		return string.Concat(number.Cast<Transform>().Select(glyph => glyph.name.Replace("(Clone)", "").Substring(7)));
	}

	static Transform Hud(string path)
	{
		return GameObject.Find("Scenary_Base/Game Interface").transform.Find(path);
	}

	static string Text(string path)
	{
		return Hud(path + "/TextMain").GetComponent<TextMesh>().text;
	}

	static string HudScore()
	{
		// Single expects exactly one child of TotalScore to hold glyphs; the test at 208 relies on
		// none doing so when the factory is gone.
		return Number(Hud("TotalScore").Cast<Transform>().Single(t => t.GetChildCount() > 0));
	}

	static int Bars()
	{
		// Counts only active children named "Bar…", so the count follows the energy shown, not the
		// number of bar objects.
		return GameObject.Find("EnergyBar").transform.Cast<Transform>().Count(t => t.name.StartsWith("Bar") && t.gameObject.active);
	}

	// Spidy walks right into the end item; the statistics screen follows his end-of-level animation.
	static void Finish(SpidyController spidy)
	{
		Engine.Hold("Right");
		// Capped at 1000 frames so a level whose end Spidy cannot reach fails on the asserts below
		// instead of hanging.
		for (int i = 0; i < 1000 && !spidy.isLevelFinished; i++)
			Engine.Frame();
		Engine.Hold();
		// Spidy's end-of-level animation plays out during these 160 frames before the statistics
		// screen is checked.
		Engine.Frames(160);
	}

	[Fact]
	public void ALevelOpensOnItsChallengeScreenAndOkAfterTheIntroHandsSpidyTheControls()
	{
		DataManager dm = Open(5, 10);
		Assert.NotNull(Hud("StatisticsScreen"));
		// Level 5 is neither a training level nor the last one, so only the plain statistics and
		// challenge screens exist in its HUD.
		Assert.Null(Hud("StatisticsScreenTraining"));
		Assert.Null(Hud("StatisticsScreenTraining5"));
		Assert.Null(Hud("StatisticsScreenFinal"));
		Assert.Null(Hud("ChallengeScreenTraining"));
		Assert.Null(Hud("ChallengeScreenFinalLevel"));
		AudioSource music = dm.transform.Find("Music").audio;
		Assert.True(music.isPlaying);
		Assert.Equal("Forest", music.clip.name);

		Assert.True(Hud("ChallengeScreen").gameObject.active);
		Assert.True(Hud("ChallengeScreen/Elements/StarsCenterPosition/Star02").gameObject.active);
		Assert.False(Hud("ChallengeScreen/Elements/StarsCenterPosition/Star03").gameObject.active);
		// Level 5's challenge asks for 2 stars at 1,000 points, star 2's threshold for a 1000 to
		// 50000 range in the star test below.
		Assert.Equal("1,000", Number(Hud("ChallengeScreen/Elements/ChallengeScore/ChallengeScore")));
		Assert.Equal(2, Globals.mapInfoData.challengeNumStars);

		SpidyController spidy = Globals.game.GetSpidyController();
		Level.Hold("Right", 20);
		// Before OK the pad is in mode 1, so holding Right leaves Spidy at his start.
		Assert.True(spidy.transform.position.x < 0.1f);
		Assert.Equal(1, dm.GetPad().GetMode());
		Level.Press("Return");
		// A Return this early, still in the intro, does not close the challenge screen; the one
		// after 30 more frames does.
		Assert.True(Hud("ChallengeScreen").gameObject.active);

		Engine.Frames(30);
		Level.Press("Return");
		Assert.False(Hud("ChallengeScreen").gameObject.active);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, dm.GetPad().GetMode());
		Engine.Hold("Right");
		Engine.Frames(20);
		Assert.True(spidy.transform.position.x > 3f);
	}

	[Fact]
	public void ACheckpointTakesOverAsSpidyPassesItAndARespawnTakesBackTheScoreSinceThen()
	{
		SpidyController spidy = Level.Play();
		SpawnPointManager checkPoints = Globals.game.spawnPointManager;
		Engine.Hold("Right");
		while (checkPoints.GetCurrent().name == "SpawnPoint01")
			Engine.Frame();
		Transform sp = checkPoints.GetCurrent().transform;
		Assert.True(sp.Find("Checkpoints_Close/Checkpoints_Light").renderer.enabled);
		Transform counter = GameObject.Find("CheckPoints/SpawnPoint01/CheckPointCompletionCounter").transform;
		// Passing the first checkpoint at full completion shows only the "04_PerfectState" marker
		// on its counter.
		Assert.Equal(new[] { "04_PerfectState" }, counter.Cast<Transform>().Where(t => t.gameObject.active).Select(t => t.name));
		// R respawns him at the current checkpoint as a death does, with the score since then taken back.
		long atCheckPoint = Globals.game.gameScoreInfo.GetScore();
		// Spidy runs on past the checkpoint so that score is gained after it, which the respawn
		// must take back.
		while (spidy.transform.position.x < 152f)
			Engine.Frame();
		Engine.Hold();
		Level.Press("R", 1);
		while (spidy.GetRespawning())
			Engine.Frame();
		Assert.Equal(100f, spidy.transform.position.x);
		// Respawning at x 100 restores the score held at the checkpoint and then takes a further
		// 2500, as traced in the score test below.
		Assert.Equal(atCheckPoint - 2500, Globals.game.gameScoreInfo.GetScore());
	}

	[Fact]
	public void TheHudShowsTheScoreTheEnergyAndThePowerUp()
	{
		SpidyController spidy = Level.Play();
		EnergyBar energy = Globals.game.energyBar;
		Assert.Equal("0", HudScore());
		Assert.Equal(60, energy.GetCurrentEnergy());
		// 60 energy shows 29 bars here and 75 shows 36 below.
		Assert.Equal(29, Bars());

		Engine.Hold("Right");
		while (spidy.transform.position.x < 52f)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal(8250, Globals.game.gameScoreInfo.GetScore());
		Assert.Equal("8,250", HudScore());
		Assert.StartsWith("01_GUI_", Hud("TotalScore").Cast<Transform>().Single(t => t.GetChildCount() > 0).GetChild(0).name);
		Assert.Equal(75, energy.GetCurrentEnergy());
		Assert.Equal(36, Bars());
		Engine.Frames(50);
		// 50 idle frames take the shown score from 8,250 down to 8,150.
		Assert.Equal("8,150", HudScore());

		PowerUpController powerUps = spidy.GetComponent<PowerUpController>();
		// The power-up is set and activated by hand; the next frame the HUD text names it on its
		// first line.
		powerUps.currentPowerUp = new PowerUpUnbreakableSpiderWeb();
		powerUps.currentPowerUp.Activate(spidy);
		Engine.Frame();
		Assert.StartsWith("Power up UnbreakableSpiderWeb\n", Hud("ActivePowerUp").guiText.text);
	}

	// NumberFactory's numbers: the challenge score centred on its point, the HUD score right aligned on its own (a glyph 3 wide);
	// a glyph missing from the scene leaves the others, a missing factory leaves the HUD without a score.
	[Fact]
	public void NumbersAlignAsAskedAndTheHudStandsWithAGlyphOrTheFactoryMissing()
	{
		Open(5);
		float[] centred = Hud("ChallengeScreen/Elements/ChallengeScore/ChallengeScore").Cast<Transform>().Select(g => g.localPosition.x).ToArray();
		// For "1,000" (five glyphs) centred on its point, the first glyph's x mirrors the last
		// one's, moved one glyph further left: 3 × 2.5 × 0.6 = 4.5.
		Assert.Equal(-centred[4] - 3f * 2.5f * 0.6f, centred[0], 3);
		Level.Press("Return");
		// The HUD's "0" is one glyph, right aligned: it sits one glyph width left of the origin,
		// −3 × 1.2 × 0.6 = −2.16.
		Assert.Equal(-3f * 1.2f * 0.6f, Hud("TotalScore").Cast<Transform>().Single(t => t.GetChildCount() > 0).GetChild(0).localPosition.x, 3);

		// Renaming the "%" glyph's template before the level starts still leaves the digit "0"
		// drawn.
		Level.Play(0, () => GameObject.Find("05_GUI_%").name = "Gone");
		Assert.Equal("0", HudScore());

		SpidyController spidy = Level.Play(0, () => Object.DestroyImmediate(GameObject.Find("NumberFactory")));
		Engine.Hold("Right");
		while (spidy.transform.position.x < 52f)
			Engine.Frame();
		Engine.Hold();
		Assert.Equal(8250, Globals.game.gameScoreInfo.GetScore());
		// With NumberFactory destroyed the score is still counted (8250) but no child of
		// TotalScore gets glyphs.
		Assert.DoesNotContain(Hud("TotalScore").Cast<Transform>(), t => t.GetChildCount() > 0);
	}

	[Fact]
	public void FinishingALevelShowsItsStatisticsRecordsThemAndOkGoesOnToTheNextOneAndItsStatistics()
	{
		DataManager dm = Open(5);
		Level.Press("Return");
		SpidyController spidy = Globals.game.GetSpidyController();
		Finish(spidy);
		long score = Globals.game.gameScoreInfo.GetScore();
		// A score above 1000 and at most 23000 gives 2 stars by ComputeNumStars' thresholds,
		// checked at 221.
		Assert.InRange(score, 1001, 23000);
		Assert.True(Hud("StatisticsScreen").gameObject.active);
		Assert.True(Hud("StatisticsScreen/Elements/StarsCenterPosition/Star02").gameObject.active);
		Assert.False(Hud("StatisticsScreen/Elements/StarsCenterPosition/Star03").gameObject.active);
		Assert.Equal(score.ToString("N0"), Number(Hud("StatisticsScreen/Elements/Score/Score")));
		Assert.Equal(score.ToString("N0"), Text("StatisticsScreen/Elements/HighScore/HighScoreVALUE"));
		int seconds = (int)Globals.mapInfoData.mapTimeSeconds;
		Assert.InRange(seconds, 10, 13);
		Assert.Equal("0:" + seconds, Text("StatisticsScreen/Elements/Time/TimeVALUE"));
		Assert.Equal("0", Text("StatisticsScreen/Elements/Respawns/RespawnsVALUE"));
		Assert.Equal("6 / 6", Text("StatisticsScreen/Elements/Pickups/PickupsVALUE"));
		// The time score shown is minus 100 points per whole second of play, e.g. 11 s reads
		// "-1,100".
		Assert.Equal((-seconds * 100).ToString("N0"), Text("StatisticsScreen/Elements/TimeScore/TimeScoreVALUE"));
		Assert.Equal(score, dm.GetInGameHighScore());
		Assert.Equal(2, dm.GetInGameStarsNumber());
		Assert.Equal(score, dm.GetAccumulatedGameScore());
		// Finishing alone records the figures in DataManager; savegame.txt appears only once OK is
		// pressed at 237.
		Assert.False(File.Exists("savegame.txt"));

		Engine.Frames(50);
		Level.Press("Return");
		Engine.Frames(60);
		// Scene 20 is level 6, the next one: scene indices run as raw level plus 14, as 15 for
		// level 1 and Level16 for level 2 in the other tests show.
		Assert.Equal(20, Application.loadedLevel);
		Assert.True(File.Exists("savegame.txt"));
		LeaderBoardScript boards = dm.GetComponent<LeaderBoardScript>();
		boards.ReadLeaderboard((LeaderBoardScript.MAP_VIEW_ID)5, LeaderBoardScript.LEADERBOARDS_VIEW_TYPE.Overall_View, 10, 0);
		Engine.Frames(20);
		// The leaderboard for map 5 is read back after 20 frames and must hold the finished score
		// at its top.
		Assert.Equal(score, boards.GetLeaderboardData()[0].highScore);

		Level.Press("Return");
		Finish(Globals.game.GetSpidyController());
		Assert.True(Hud("StatisticsScreen").gameObject.active);
	}

	[Fact]
	public void OnTheStatisticsScreenStartRestartsTheLevelAndExitReturnsToTheMenuEachAfterItsConfirmation()
	{
		DataManager dm = Open(1);
		Level.Press("Return");
		SpidyController spidy = Globals.game.GetSpidyController();
		// Moving Spidy to x 185 keeps Finish's walk right to the end item short.
		spidy.transform.position = new Vector3(185f, 3f, 0f);
		Finish(spidy);
		Assert.True(Hud("StatisticsScreenTraining").gameObject.active);
		Engine.Frames(50);
		Level.Press("Backspace");
		// Backspace only raises the restart confirmation; the Return below confirms it and the
		// same level reloads as scene 15.
		Assert.Equal(SaveDataManager.ReturnCode.RestartLevelConfirmation2, dm.saveDataManager.lastMessageDialogType);
		Level.Press("Return", 60);
		Assert.Equal(15, Application.loadedLevel);
		Assert.True(Hud("ChallengeScreenTraining").gameObject.active);

		Engine.Frames(60);
		Level.Press("Return");
		Globals.game.GetSpidyController().transform.position = new Vector3(185f, 3f, 0f);
		Finish(Globals.game.GetSpidyController());
		Engine.Frames(50);
		Level.Press("Escape");
		// Escape likewise asks first, and confirming it returns to scene 1, the menu.
		Assert.Equal(SaveDataManager.ReturnCode.BackFromGameStatistics, dm.saveDataManager.lastMessageDialogType);
		Level.Press("Return", 60);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheLastLevelOfAnEnvironmentHasItsFinalScreensAndOkThereGoesThroughItsVideoToTheEnvironmentChooser()
	{
		// A save with Forest's final level open: every level before it done.
		BootTests.NewRunFolder();
		DataManager dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		// Three stars on raw levels 0 to 23, committed by UpdateVariableData, open level 24, which
		// loads with the final screens instead of the plain ones.
		for (int raw = 0; raw < 24; raw++)
			dm.variableData.SetStarsNumber(raw, 3);
		dm.UpdateVariableData();
		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, 24);
		Engine.Frames(60);
		Assert.NotNull(Hud("StatisticsScreenFinal"));
		Assert.Null(Hud("StatisticsScreen"));
		Assert.True(Hud("ChallengeScreenFinalLevel").gameObject.active);
		Assert.Null(Hud("ChallengeScreen"));
		Level.Press("Return");
		SpidyController spidy = Globals.game.GetSpidyController();
		spidy.transform.position = new Vector3(185f, 3f, 0f);
		Finish(spidy);
		Assert.True(Hud("StatisticsScreenFinal").gameObject.active);
		Engine.Frames(50);
		Level.Press("Return", 60);
		Assert.Equal(1, Application.loadedLevel);
		// OK on the final statistics screen lands in the menu scene with its state machine already
		// in EnvironmentState.
		Assert.Equal("EnvironmentState", GameObject.Find("ASMenu").GetComponent<ASMenu>().fsm.GetCurrentStateType().Name);
	}

	[Fact]
	public void StarsFollowTheScoreThresholdsAndARespawnCostsAtMostItsPrice()
	{
		Level.Play();
		GameScoreInfo score = Globals.game.gameScoreInfo;
		// Star thresholds for a 1000 to 50000 range: star 1 needs 0, star 2 1000, star 3 23000,
		// star 4 38000, star 5 46000.
		Assert.Equal(new long[] { 0, 1000, 23000, 38000, 46000 }, Enumerable.Range(1, 5).Select(i => score.GetChallengeScoreStar(1000, 50000, i)));
		// A score equal to a threshold does not reach that star: 1000 gives 1 star, 1001 gives 2,
		// 23000 gives 2, 23001 gives 3, and 0 still gives 1.
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 4, 5 }, new long[] { 0, 1000, 1001, 23000, 23001, 38001, 46001 }.Select(s => score.ComputeNumStars(1000, 50000, s)));
		// With no stars recorded the challenge is 1000; after recording 4 it becomes 46000, star
		// 5's threshold, and mapInfoData follows.
		Assert.Equal(1000, score.ComputeChallengeScore());
		Globals.game.SetDataManagerStarsNumber(4);
		Assert.Equal(46000, score.ComputeChallengeScore());
		Assert.Equal(46000, Globals.mapInfoData.challengeMapScore);

		// Restoring 1500 above a checkpoint at 0 takes all 1500 (the 2500 price caps at what is
		// there), so the score reads 0 and the cost 1500.
		score.AddScore(1500);
		score.ClearCurrentCheckPointScore();
		score.RestoreCurrentCheckPointScore();
		Assert.Equal(0, score.GetScore());
		Assert.Equal(1500, score.scoreRespawnCost);
		// Checkpoint at 6000, 3000 gained after it: restoring drops the 3000 and 2500 more, 3500,
		// and the cost adds up to 1500 + 2500 = 4000.
		score.AddScore(6000);
		score.ClearCurrentCheckPointScore();
		score.AddScore(3000);
		score.RestoreCurrentCheckPointScore();
		Assert.Equal(3500, score.GetScore());
		Assert.Equal(4000, score.scoreRespawnCost);
		Assert.Equal("3,500", HudScore());
	}

	[Fact]
	public void TheNextLevelSkipsLockedMissingAndSpecialLevelsAndPastTheEndWrapsToTheMenu()
	{
		BootTests.NewRunFolder();
		DataManager dm = BootTests.BootBehindTheGate();
		Engine.Frames(20);
		// On a fresh save no level after 0 is open, so the next index is −1.
		Assert.Equal(-1, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 0, true));
		foreach (int level in new[] { 0, 1, 2, 3, 4, 8 })
		{
			// SetInGameStarsNumber records on the current level, so each one is made current
			// first; level 8 stays current afterwards.
			dm.currentLevel.SetLevel((int)DataManager.MAP.LEVEL_FOREST_01 + level);
			dm.SetInGameStarsNumber(2);
		}
		// Level 9 wants 3 stars from the level before it, so with 2 on level 8 the next after 8 is
		// 10 and the previous before 10 is 8.
		dm.fixedData.Level[9].starsSpecialLevel = 3;
		Assert.Equal(5, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 4, true));
		Assert.Equal(10, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 8, true));
		Assert.Equal(8, dm.GetPrevLevelIndex(DataManager.ENVIRONMENT.FOREST, 10, true));
		Assert.Equal(15, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 13, true));
		// Past level 23 the index wraps to 0, and before 0 to 23.
		Assert.Equal(0, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 23, true));
		Assert.Equal(23, dm.GetPrevLevelIndex(DataManager.ENVIRONMENT.FOREST, 0, true));
		dm.SetInGameStarsNumber(3);
		// Three stars on level 8 meet level 9's demand, so 9 follows 8.
		Assert.Equal(9, dm.GetNextLevelIndex(DataManager.ENVIRONMENT.FOREST, 8, true));

		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, 8);
		Engine.Frames(60);
		Globals.game.LoadNextLevel();
		Engine.Frames(60);
		Assert.Equal(DataManager.MAP.LEVEL_FOREST_01 + 10, (DataManager.MAP)Application.loadedLevel);
		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, 23);
		Engine.Frames(60);
		Globals.game.LoadNextLevel();
		Engine.Frames(30);
		// LoadNextLevel from level 23 goes to scene 1, the menu.
		Assert.Equal(1, Application.loadedLevel);
	}
}
