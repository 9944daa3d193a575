/*
 * Keeps the game paused in UI input mode while a message window is shown. Execute moves to Closed
 * once the window manager reports no enabled window, and Exit restores game input and resumes;
 * with no data manager, Execute never leaves this state.
 */
using UnityEngine;

namespace Behaviours.InGameScreenStates
{
	///////////////////////////////////////////////////
	/// <summary>
	/// In game screen message state.
	/// </summary>
	public class InGameScreenMsgState : FSMState<InGameScreen>
	{		
		public void Enter(InGameScreen entity)
		{						
			entity.GetPad().SetUIMode();
			Globals.game.PauseGame();
			Globals.game.GetPad().StopVibration();
			
			entity.PlaySelectSound();
		}
		
		public void Execute(InGameScreen entity)
		{
			if (entity.dManager != null && entity.dManager.GetWindowManager().IsWindowEnabled() == false)
			{			
				entity.ChangeState(InGameScreen.State.Closed);
			}
		}
		
		public void Exit(InGameScreen entity)
		{
			entity.GetPad().SetGameMode();
			Globals.game.ResumeGame();
		}

		public void OnEvent(InGameScreen entity, ESpidyEvent e, object param)
		{
		}
	}	
}
