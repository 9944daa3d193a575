namespace Behaviours.InGameScreenStates
{
	// The pause screen's debug page (nothing opens it): shown while in it, Back returns to the main page.
	public class InGameScreenDebugState : FSMState<InGameScreen>
	{
		public void Enter(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Debug, true);
		}

		public void Execute(InGameScreen entity)
		{
			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(InGameScreen.State.Main);
				entity.PlayCancelSound();
			}
		}

		public void Exit(InGameScreen entity)
		{
			entity.ShowMenuScreen(InGameScreen.State.Debug, false);
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}
}
