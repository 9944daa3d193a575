/*
 * Placeholder state for the termite queen: the constructor and all four state callbacks have empty
 * bodies, so using this state does nothing.
 */
using UnityEngine;

namespace Behaviours.TermiteQueenStates
{
    public class RunningState : FSMState<TermiteQueen>
    {	

		#region Constructor
		public RunningState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (TermiteQueen entity)
		{
			
		}

		public void Execute (TermiteQueen entity)
		{
		}

		public void Exit (TermiteQueen entity)
		{
		}
			
		public void OnEvent( TermiteQueen entity, ESpidyEvent e, object param )
		{
		}
		#endregion
    }	
}
