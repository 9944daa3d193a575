namespace Behaviours.InGameScreenStates
{
	// The pause screen's help page.
	public class InGameScreenHelpState : FSMState<InGameScreen>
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
