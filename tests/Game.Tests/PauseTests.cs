/*
 * Plays a level and drives the in-game pause screen and the iconic tip popup by keys, reading the
 * screen's state machine, its text meshes and global time, audio and save values. Screen looks the
 * screen up anew on every use, so after a level reload it finds the new instance. Pause, Press and
 * Choose build on held-key input, and Choose relies on the selected option's material name to know
 * when to stop stepping down.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The pause screen in a level and the iconic tip popups, by keys, behind the licence gate.
public class PauseTests
{
	static InGameScreen Screen { get { return (InGameScreen)Object.FindObjectOfType(typeof(InGameScreen)); } }

	static string State { get { return Screen.fsm.GetCurrentStateType().Name; } }

	static string Text(string path)
	{
		return Screen.transform.Find("Elements/" + path + "/TextMain").GetComponent<TextMesh>().text;
	}

	// Keys held together for one frame, then a few frames.
	static void Press(params string[] keys)
	{
		Engine.Hold(keys);
		Engine.Frame();
		// Releasing after the single frame makes the keys a press rather than a hold, and the ten
		// frames let the screen react.
		Engine.Hold();
		Engine.Frames(10);
	}

	// The pad's pause combination: Select (Tab) held, then Shot (X; F2 on the pad).
	static void Pause(string shot = "X")
	{
		// Select goes down a frame before Shot, so the combination is seen with Select already
		// held.
		Engine.Hold("Tab");
		Engine.Frame();
		Press("Tab", shot);
	}

	// Down until the option is the selected one, then OK.
	static void Choose(string option)
	{
		// At most ten steps down; if the option never shows the TextSelected material, OK is still
		// pressed on whatever is selected.
		for (int i = 0; i < 10 && !Screen.transform.Find("Elements/" + option + "/TextMain").renderer.material.name.StartsWith("TextSelected"); i++)
			Level.Press("Down");
		Level.Press("Return");
	}

	[Fact]
	public void ThePauseKeyStopsPlayAndTheScreenLeadsThroughHelpAndSettingsBackToPlay()
	{
		SpidyController spidy = Level.Play();
		Pause();
		Assert.Equal("InGameScreenMainState", State);
		Assert.Equal(0.001f, Time.timeScale);
		Assert.Equal("Resume", Text("Main/OPTResume"));
		// Keys held while paused must not take Spidy out of his ground state.
		Level.Hold("K", 5);
		Assert.Equal(typeof(Ground_BhvSpidy), spidy.stateMachine.GetCurrentStateType());

		Choose("Main/OPTHelp");
		Assert.Equal("InGameScreenHelpState", State);
		Level.Press("Return");
		Assert.Equal("InGameScreenHelpHowToPlayState", State);
		Assert.Equal(" 1 / 4", Screen.m_helpHowToPlayObj.transform.Find("ScreenId/TextMain").GetComponent<TextMesh>().text);
		Level.Press("Right");
		Assert.Equal(" 2 / 4", Screen.m_helpHowToPlayObj.transform.Find("ScreenId/TextMain").GetComponent<TextMesh>().text);
		Assert.False(Screen.m_helpHowToPlayObj.transform.Find("Background00").gameObject.active);
		Assert.True(Screen.m_helpHowToPlayObj.transform.Find("Background01").gameObject.active);
		Level.Press("Escape");
		Assert.Equal("InGameScreenHelpState", State);

		Choose("Help/OPTSettings");
		Assert.Equal("InGameScreenSettingsState", State);
		Level.Press("Down");
		Level.Press("Left");
		Assert.Equal("90%", Text("HelpSettings/VALVolFX"));
		Assert.Equal(0.9f, AudioListener.volume);
		// The save file appears only once settings are left with Escape, not when a value changes.
		Assert.False(File.Exists("savegame.txt"));
		Level.Press("Escape");
		Assert.Equal("InGameScreenHelpState", State);
		Assert.True(File.Exists("savegame.txt"));

		Level.Press("Escape");
		Choose("Main/OPTResume");
		Assert.Equal("InGameScreenClosedState", State);
		Assert.Equal(1f, Time.timeScale);
		Level.Hold("Right", 20);
		Assert.True(spidy.transform.position.x > 3f);
	}

	[Fact]
	public void RestartAndExitAskFirstThenReloadTheLevelOrReturnToTheMainMenu()
	{
		Level.Play();
		InGameScreen first = Screen;
		Pause();
		Choose("Main/OPTReStart");
		// Restart first opens a confirmation window; Escape closes it and leaves the main pause
		// state.
		Assert.True(Globals.game.dManager.GetWindowManager().IsWindowEnabled());
		Level.Press("Escape");
		Assert.False(Globals.game.dManager.GetWindowManager().IsWindowEnabled());
		Assert.Equal("InGameScreenMainState", State);
		// The first Return reopens the confirmation on the still-selected option and the second
		// accepts it.
		Level.Press("Return");
		Level.Press("Return");
		Engine.Frames(60);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// shows the old screen went away with the reload.
		Assert.True(first == null);
		Assert.Equal((int)DataManager.MAP.LEVEL_FOREST_01, Application.loadedLevel);

		Engine.Frames(60);
		Level.Press("Return");
		Pause();
		Choose("Main/OPTExitGame");
		Assert.True(Globals.game.dManager.GetWindowManager().IsWindowEnabled());
		Level.Press("Return");
		Engine.Frames(60);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("ASMenu"));
	}

	[Fact]
	public void TheJetPackCheatTogglesItKeepsItInTheSaveDataAndMarksCheating()
	{
		SpidyController spidy = Level.Play();
		Pause();
		// Four keys held together for one frame while paused toggle the jet pack cheat.
		Press("Tab", "F5", "Q", "E");
		Assert.True(spidy.cheatEnableJetPack);
		Assert.True(Globals.game.dManager.GetDebugDataJetPack());
		Assert.True(Globals.game.GetPad().bIsUsingCheats);
	}

	[Fact]
	public void VibrationTurnedOnWithThePadInThePausedGamePlaysATestRumble()
	{
		Level.Play();
		// F2 is Shot on the pad, so the game is paused with the pad's own keys.
		Pause("F2");
		Level.Press("K");
		Level.Press("K");
		Level.Press("F1");
		Level.Press("K");
		Level.Press("K");
		Level.Press("F1");
		Assert.Equal("InGameScreenSettingsState", State);
		// Off, then 0.6 s later on again: the test rumble waits 0.5 s between two.
		Level.Press("L", 30);
		Assert.Equal("Off", Text("HelpSettings/VALVibration"));
		Level.Press("L", 0);
		Assert.Equal("On", Text("HelpSettings/VALVibration"));
		Assert.Equal(0.42f, XInputDotNetPure.GamePad.vibration[0, 0], 3);
	}

	[Fact]
	public void WalkingIntoAnIconicTipShowsItsKeyboardPictureAndPausesUntilOkOnlyOnce()
	{
		SpidyController spidy = Level.Play();
		IconicTipScreen tip = Globals.game.iconicTipScreen;
		// Walks left one frame at a time, for up to 100 frames, until the tip activates.
		for (int i = 0; i < 100 && !tip.gameObject.active; i++)
			Level.Hold("Left", 1);
		Assert.True(tip.gameObject.active);
		Assert.Equal("IconicTip_PC", tip.transform.Find("Elements").renderer.material.name);
		Assert.Equal(0.001f, Time.timeScale);
		// The tip stops time on its own; the pause screen stays closed.
		Assert.Equal("InGameScreenClosedState", State);

		Level.Press("Return");
		Assert.False(tip.gameObject.active);
		Assert.Equal(1f, Time.timeScale);
		Level.Hold("Right", 30);
		// Walking back across the tip's place must not show it again.
		Level.Hold("Left", 60);
		Assert.False(tip.gameObject.active);
		Assert.True(spidy.transform.position.x < -35f);
	}
}
