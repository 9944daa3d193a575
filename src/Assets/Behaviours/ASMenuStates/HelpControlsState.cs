/*
 * Shows the help-controls screen while this state is active and returns to the help menu on Back.
 * OK is read but does nothing, and an open window blocks all input.
 */
using UnityEngine;
using System;


namespace Behaviours.ASMenuStates
{
	public class HelpControlsState : FSMState<ASMenu>
	{
		
		
		public HelpControlsState()
		{
		}


		public void Enter( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.HelpControls, true );
		}


		public void Execute( ASMenu entity )
		{
			if(entity.dManager.GetWindowManager().IsWindowEnabled()){
				return;
			}
			if (entity.GetPad().GetUIBack())
			{
				entity.ChangeState(ASMenu.State.Help);
			}
			if (entity.GetPad().GetUIOk())
			{
				
			}
		}


		public void Exit( ASMenu entity )
		{
			entity.ShowMenuScreen( ASMenu.State.HelpControls, false );
			// The cancel sound plays on every exit, which is why Back itself plays none.
			entity.PlayCancelSound();
		}

		
		public void OnEvent( ASMenu entity, ESpidyEvent e, System.Object param )
		{
		}
	}
}
