/*
 * Drives the game's start through Host.Program and the static Engine, then reads the resulting
 * scene, save file and DataManager state. Each test first calls NewRunFolder, so relative files
 * such as savegame.txt land in a fresh folder; the second boot in the save test reuses that folder
 * to read back what the first wrote. BootBehindTheGate runs setup, loads scene 0 and marks Steam
 * as started, after which frames are stepped with Engine.Frame or Engine.Frames and keys are held
 * through Engine.Hold. Process-wide state that a test changes, Engine.Log and the LANG variable,
 * is set again in finally blocks.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The start: boot scene, Steam's licence gate, save and load, message windows, language and music.
public class BootTests
{
	/// <summary>
	/// Sets a variable in the process environment through the C library; the final 1 replaces a
	/// value already there.
	/// </summary>
	[DllImport("libc")]
	static extern int setenv(string name, string value, int overwrite);

	// The Steam plugin stand-in keeps its files in the folder the game runs from.
	internal static void NewRunFolder()
	{
		// The GUID in N format is 32 hex digits with no dashes, so every call gets a folder of its
		// own; making it the current directory sends relative paths, such as savegame.txt in the
		// asserts, into it.
		string dir = Path.Combine(Path.GetTempPath(), "spidy-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
	}

	// The boot scene, then the state a successful SteamInicialization leaves.
	internal static DataManager BootBehindTheGate()
	{
		// Setup comes before LoadLevel(0), which loads the boot scene that holds the DataManager
		// found next.
		Host.Program.Setup();
		Engine.LoadLevel(0);
		DataManager dm = GameObject.Find("DataManager").GetComponent<DataManager>();
		// The two fields are written directly in place of the licence check, so the rest of the
		// boot sees Steam as started; the code value is used as it stands.
		dm.swSteamInitialized = true;
		dm.SteamIdErrorCode = 207000;
		return dm;
	}

	static string WindowText(DataManager dm, string path)
	{
		// If any object on the path is missing, Find gives null and the GetComponent call then
		// throws, so the test fails rather than getting a text.
		return dm.transform.Find("MessageWindows/GUI_MsgScreenSmall/" + path + "/TextMain").GetComponent<TextMesh>().text;
	}

	static void Press(string key)
	{
		// The key is held for two frames and then let go for two more, so both the press and the
		// release fall on frames the game runs.
		Engine.Hold(key);
		Engine.Frames(2);
		Engine.Hold();
		Engine.Frames(2);
	}

	[Fact]
	public void TheStartShowsSteamsRefusalOnTheTitleScreenAndOkQuits()
	{
		NewRunFolder();
		// Engine.Log is saved before Run and put back in finally, so later tests log as before
		// even if Run changes it or throws.
		var log = Engine.Log;
		var output = new StringWriter();
		try
		{
			// Run follows the reader line by line: wait, press Return on the refusal window, wait
			// again; what it writes to output is the screen transcript searched below.
			Host.Program.Run(new StringReader("wait 10\nReturn\n\nwait 10\n"), output);
		}
		finally
		{
			Engine.Log = log;
		}
		Assert.Contains("[screen] Could not connect to Steam. Start Steam and run the game again. | Quit | Press Start", output.ToString());
		Assert.DoesNotContain("Exception", output.ToString());
		// Return answers the refusal window's Quit button, so the engine records a quit request,
		// and a refused start writes no save.
		Assert.True(Engine.QuitRequested);
		Assert.False(File.Exists("savegame.txt"));
	}

	[Fact]
	public void ProgressAndSettingsAreSavedThroughSteamAndLoadedBackByANewDataManager()
	{
		NewRunFolder();
		DataManager dm = BootBehindTheGate();
		Engine.Frame();
		// A fresh folder has no save file, so the first load reports NoData.
		Assert.Equal(SaveDataManager.ReturnCode.NoData, dm.saveDataManager.GetResult());

		dm.currentLevel.SetLevel(20);
		dm.SetInGameHighScore(1234);
		dm.SetInGameStarsNumber(3);
		dm.SetConfigMusicVol(0.5f);
		// The save goes to savegame.txt; the high score not appearing in the file shows the values
		// are not stored as plain text.
		dm.saveDataManager.SaveGameData(true);
		Assert.Equal(SaveDataManager.ReturnCode.Success, dm.saveDataManager.GetResult());
		Assert.DoesNotContain("1234", File.ReadAllText("savegame.txt"));

		// Booting again in the same folder builds a new DataManager that loads the file written
		// above; the asserts expect level 20 to come back as FOREST, 6.
		dm = BootBehindTheGate();
		Engine.Frame();
		Assert.Equal(SaveDataManager.ReturnCode.Success, dm.saveDataManager.GetResult());
		Assert.Equal(1234, dm.GetHighScore(DataManager.ENVIRONMENT.FOREST, 6));
		Assert.Equal(3, dm.GetStarsNumber(DataManager.ENVIRONMENT.FOREST, 6));
		Assert.Equal(0.5f, dm.GetConfigMusicVol());
	}

	[Fact]
	public void ASaveWithABrokenHeaderIsReportedCorruptedAndLeavesTheProgressAlone()
	{
		NewRunFolder();
		string body = "0013_00000000_00000013_";
		// The body is encrypted with BlowFish in CBC mode, so decryption gets through and the
		// header inside is what the loader must reject.
		File.WriteAllText("savegame.txt", new BlowFishCS.BlowFish("<SAVE_ENCRYPTION_KEY>").Encrypt_CBC(body));
		DataManager dm = BootBehindTheGate();
		Engine.Frame();
		Assert.Equal(SaveDataManager.ReturnCode.Corrupted, dm.saveDataManager.lastMessageDialogType);
		// The rejected save leaves the stars at 0 and no window is open yet.
		Assert.Equal(0, dm.GetStarsNumber(DataManager.ENVIRONMENT.FOREST, 6));
		Assert.False(dm.GetWindowManager().IsWindowEnabled());

		// A save edited by hand in the middle, the same every run (a cipher text of "0005_0000001a_00000013_0_1"):
		// the cipher garbles a part of it, and the game's own checks judge it.
		NewRunFolder();
		// The text is 56 characters long, so index 28 is set to 'A', or to 'B' when it already is
		// 'A'; the change is fixed, so every run reads the same damaged file.
		char[] text = "L4MN03wW4EYOlDSa8+YzjZujPmSUmMajHfhFd+NOOZu10yAnFXhUrw==".ToCharArray();
		text[text.Length / 2] = text[text.Length / 2] == 'A' ? 'B' : 'A';
		File.WriteAllText("savegame.txt", new string(text));
		dm = BootBehindTheGate();
		Engine.Frame();
		Assert.Equal(SaveDataManager.ReturnCode.Corrupted, dm.saveDataManager.lastMessageDialogType);
	}

	[Fact]
	public void DialogsShowTheirTextsAndThePadAnswersThem()
	{
		NewRunFolder();
		DataManager dm = BootBehindTheGate();
		Engine.Frames(20);
		string answer = "";
		dm.saveDataManager.OpenMessageDialog(SaveDataManager.ReturnCode.ExitGameConfirmation, false, () => answer += "ok", () => answer += "cancel");
		// The three texts are read from the small window's message and its A and B buttons.
		Assert.Equal("Do you really want to quit Alien Spidy?", WindowText(dm, "MsgText"));
		Assert.Equal("Quit", WindowText(dm, "MsgButton(A)/Text"));
		Assert.Equal("Cancel", WindowText(dm, "MsgButton(B)/Text"));
		Engine.Frames(10);
		// Escape answers the B button, so only the cancel callback runs and the window closes.
		Press("Escape");
		Assert.Equal("cancel", answer);
		Assert.False(dm.GetWindowManager().IsWindowEnabled());

		dm.saveDataManager.OpenMessageDialog(SaveDataManager.ReturnCode.YouAreYetNotRankedOnThisLeaderboard, false, () => answer += " ok");
		// A dialog given only an ok callback hides its B button.
		Assert.False(dm.transform.Find("MessageWindows/GUI_MsgScreenSmall/MsgButton(B)").gameObject.active);
		Engine.Frames(10);
		// With no B button, Escape does nothing and the window stays open; Return then runs the ok
		// callback, which appends to the earlier answer.
		Press("Escape");
		Assert.True(dm.GetWindowManager().IsWindowEnabled());
		Press("Return");
		Assert.Equal("cancel ok", answer);
		Assert.False(dm.transform.Find("MessageWindows/GUI_MsgScreenSmall").gameObject.active);

		// The big background has the one message window too.
		dm.GetWindowManager().ShowWindow("Big", WindowManager.windowBackground.big, () => answer += " big", "OK");
		Assert.Equal("Big", WindowText(dm, "MsgText"));
		Engine.Frames(10);
		// Return answers the big window's single OK button and runs its callback.
		Press("Return");
		Assert.Equal("cancel ok big", answer);
		Assert.False(dm.GetWindowManager().IsWindowEnabled());
	}

	[Fact]
	public void WithoutSteamTheGameSpeaksEnglishWhateverTheMachinesLanguage()
	{
		NewRunFolder();
		// LANG is French only around Setup and the boot scene load; finally sets it to C.UTF-8,
		// not to the value it had before, so the other tests start from that.
		setenv("LANG", "fr_FR.UTF-8", 1);
		try
		{
			Host.Program.Setup();
			Engine.LoadLevel(0);
		}
		finally
		{
			setenv("LANG", "C.UTF-8", 1);
		}
		DataManager dm = GameObject.Find("DataManager").GetComponent<DataManager>();
		// This boot skips BootBehindTheGate, so Steam is never marked started, and the language
		// comes out EN.
		Assert.Equal(LanguageCode.EN, dm.GetLanguageCode());
		Engine.Frames(20);
		Assert.Equal("Press Start", GameObject.Find("ASMenu/TITLE_SCREEN/TextPressStart/TextMain").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void EachLevelPlaysItsOwnMusicAtTheMusicVolume()
	{
		NewRunFolder();
		DataManager dm = BootBehindTheGate();
		Engine.Frames(20);
		// The same Music source is checked before and after the level load, so it outlives the
		// scene change and only its clip is swapped.
		AudioSource music = dm.transform.Find("Music").audio;
		Assert.Equal("Menu", music.clip.name);
		Assert.True(music.isPlaying && music.loop);

		dm.LoadLevel(DataManager.ENVIRONMENT.FOREST, 0);
		Engine.Frames(5);
		// FOREST level 0 is the scene named Level14.
		Assert.Equal("Level14", Application.loadedLevelName);
		Assert.Equal("Forest", music.clip.name);
		Assert.True(music.isPlaying);
		dm.SetConfigMusicVol(0.5f);
		// The music source's volume is the set value times MUSIC_MULTIPLIER: 0.5 gives 0.5 ×
		// MUSIC_MULTIPLIER.
		Assert.Equal(0.5f * DataManager.MUSIC_MULTIPLIER, music.volume);
	}
}
