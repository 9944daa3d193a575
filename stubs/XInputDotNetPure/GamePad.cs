// Stand-in for the XInputDotNetPure library (XInput gamepads): no device here, it keeps the vibration asked of each pad.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		internal static readonly float[,] vibration = new float[4, 2];

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			vibration[(int)playerIndex, 0] = leftMotor;
			vibration[(int)playerIndex, 1] = rightMotor;
		}
	}
}
