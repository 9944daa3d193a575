/*
 * Placeholder state for the spitter termite soldier: the constructor and all four state callbacks
 * have empty bodies, so entering, updating, leaving or any event does nothing.
 */
using UnityEngine;

namespace Behaviours.SpitterTermiteSoldierStates
{
    public class RunningState : FSMState<SpitterTermiteSoldier>
    {	

		#region Constructor
		public RunningState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (SpitterTermiteSoldier entity)
		{
			
		}

		public void Execute (SpitterTermiteSoldier entity)
		{
		}

		public void Exit (SpitterTermiteSoldier entity)
		{
		}
			
		public void OnEvent( SpitterTermiteSoldier entity, ESpidyEvent e, object param )
		{
		}
		#endregion
    }	
}
