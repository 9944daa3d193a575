namespace Behaviours.InGameScreenStates
{
	// The pause screen's debug page; nothing enters it, so it does nothing.
	public class InGameScreenDebugState : FSMState<InGameScreen>
	{
		/// <summary>
		/// No page is shown or hidden here, unlike the other states' Enter and Exit.
		/// </summary>
		public void Enter(InGameScreen entity)
		{
		}

		public void Execute(InGameScreen entity)
		{
		}

		public void Exit(InGameScreen entity)
		{
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}
}
