namespace Behaviours.InGameScreenStates
{
	// The pause screen's controls picture.
	public class InGameScreenHelpControlsState : FSMState<InGameScreen>
	{
		public void Enter(InGameScreen entity)
		{
			throw new System.NotImplementedException();
		}

		public void Execute(InGameScreen entity)
		{
			throw new System.NotImplementedException();
		}

		public void Exit(InGameScreen entity)
		{
			throw new System.NotImplementedException();
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
			throw new System.NotImplementedException();
		}
	}
}
