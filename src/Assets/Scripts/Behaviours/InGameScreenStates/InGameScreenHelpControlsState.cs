/*
 * Shows the controls page on Enter and hides it on Exit, so the page is closed whichever state
 * comes next.
 */
namespace Behaviours.InGameScreenStates
{
	// The pause screen's controls picture (the help-controls prefab); Back returns to the help page.
	public class InGameScreenHelpControlsState : FSMState<InGameScreen>
	{
		public void Enter(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.HelpControls, true);
		}

		public void Execute(InGameScreen entity)
		{
			// Pad input waits while the window manager has a window open; a null dManager skips
			// this check.
			if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			if (entity.GetPad().GetUIBack())
				entity.ChangeState(InGameScreen.State.Help);
		}

		public void Exit(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.HelpControls, false);
			entity.PlayCancelSound();
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}
}
