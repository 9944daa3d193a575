/*
 * Dormilon state that starts the sleep animation and loops a snoring sound on entry, does nothing
 * per update, and switches to waking up when any event arrives.
 */
namespace Behaviours.DormilonStates
{
    public class Sleeping : FSMState<Dormilon>
    {	
		#region Constructor
		private Sleeping () 
		{
		}
		#endregion
		
		#region private variables
		#endregion
		
		#region Constants
		public readonly static Sleeping Instance = new Sleeping();
		#endregion

		#region FSM Implementation
		public void Enter (Dormilon entity)
		{
			entity.animationCatalog.CrossFade(entity.sleepingAnimation);
			entity.PlaySound("Sound_NPC_SlothSleeping_Snoring", true);
		}

		public void Execute (Dormilon entity)
		{
		}

		public void Exit (Dormilon entity)
		{
		}
			
		public void OnEvent( Dormilon entity, ESpidyEvent e, object param )
		{
			// Any event wakes it; neither e nor param is inspected.
			entity.fsm.ChangeState( WakingUp.Instance );
		}
		#endregion
    }
} // Behaviours.DormilonStates
