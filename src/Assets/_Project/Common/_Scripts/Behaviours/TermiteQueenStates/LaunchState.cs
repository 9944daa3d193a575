/*
 * Placeholder state for the termite queen: the constructor and all four state callbacks are empty,
 * so this state never acts or changes state.
 */
using UnityEngine;

namespace Behaviours.TermiteQueenStates
{
    public class LaunchState : FSMState<TermiteQueen>
    {	

		#region Constructor
		public LaunchState () 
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
