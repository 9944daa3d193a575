/*
 * Checks the input pad by feeding held keys to the engine one frame at a time and polling the Pad
 * after each update; NewPad must run first, since Frame updates the shared static pad it sets.
 */
using UnityEngine;
using Xunit;

public class PadTests
{
	static Pad pad;

	static void Frame(params string[] keys)
	{
		Engine.Hold(keys);
		Engine.Frame();
		pad.Update();
	}

	static Pad NewPad()
	{
		Host.Program.Setup();
		return pad = new Pad();
	}

	[Fact]
	public void KeysReachTheMenuQueriesOncePerPressInUIModeOnly()
	{
		NewPad().SetUIMode();
		int oks = 0, downs = 0;
		// Each key is held three frames and then released, so one count per group shows the menu
		// queries fire on the press, not while held.
		foreach (string key in new[] { "Return", "Return", "Return", "", "Down", "Down", "Down", "" })
		{
			Frame(key);
			oks += pad.GetUIOk() ? 1 : 0;
			downs += pad.GetUIDown() ? 1 : 0;
		}
		Assert.Equal(1, oks);
		Assert.Equal(1, downs);

		pad.SetGameMode();
		Frame("Return");
		Assert.True(pad.GetGameButton(ButtonType.Jump));
		Frame();
		Assert.False(pad.GetUIOk());
		Frame("Left");
		Assert.Equal(-1f, pad.LeftGameAnalog().x);
	}

	[Fact]
	public void VibrationGoesToThePadForItsTimeButNotAfterTheKeyboardWasUsed()
	{
		NewPad().SetVibration(true);
		pad.SetVibrationVolume(0.5f);
		pad.SetGameMode();
		Frame("F1");
		Assert.True(pad.GetGameButton(ButtonType.Jump));
		pad.SetVibration(0.8f, 0.1f);
		// 0.8 strength scaled by the 0.5 volume gives the asserted 0.4.
		Assert.Equal(0.4f, XInputDotNetPure.GamePad.vibration[0, 0]);
		for (int i = 0; i < 6; i++)
			Frame();
		Assert.Equal(0f, XInputDotNetPure.GamePad.vibration[0, 0]);

		Frame("Return");
		Assert.True(pad.GetGameButton(ButtonType.Jump));
		pad.SetVibration(0.8f, 0.1f);
		Assert.Equal(0f, XInputDotNetPure.GamePad.vibration[0, 1]);
	}
}
