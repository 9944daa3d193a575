/*
 * Placeholder state for the spitter termite soldier: the constructor and all four state callbacks
 * are empty, so entering, updating, leaving or receiving events changes nothing.
 */
using UnityEngine;

namespace Behaviours.SpitterTermiteSoldierStates
{
    public class LaunchState : FSMState<SpitterTermiteSoldier>
    {	

		#region Constructor
		public LaunchState () 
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
