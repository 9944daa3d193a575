namespace Behaviours.InGameScreenStates
{
	// The pause screen while it is closed: the game runs, and the pad's pause combination opens the screen.
	public class InGameScreenClosedState : FSMState<InGameScreen>
	{
		public void Enter(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Closed, true);
			// Only a screen that was opened hands the pad back to game mode.
			if (entity.IsOpened())
				entity.GetPad().SetGameMode();
		}

		public void Execute(InGameScreen entity)
		{
			Pad pad = entity.GetPad();
			// Only acts in game mode, so once the pad is in UI mode the combination is ignored
			// here.
			if (pad.GetMode() == Pad.GAMEMODE && pad.GetPauseMenuActivation())
			{
				pad.SetUIMode();
				Globals.game.PauseGame();
				entity.SetOpened(true);
				entity.ShowWindow();
			}
		}

		public void Exit(InGameScreen entity)
		{
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}
}
