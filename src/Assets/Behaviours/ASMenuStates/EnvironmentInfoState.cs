/*
 * Menu state for an environment's info screen. Enter and Exit show and hide the screen for the
 * chosen environment through ASMenu. Execute sends the back input to the environment list and the
 * OK input to that environment's level-selection state.
 */
using System;
using UnityEngine;

namespace Behaviours.ASMenuStates
{
	public class EnvironmentInfoState : FSMState<ASMenu>
	{
		public void Enter(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.EnvironmentInfo, true);
		}
		
		public void Execute(ASMenu entity)
		{
			// While the window manager reports an open window, this state reads no pad input.
			if (entity.dManager.GetWindowManager().IsWindowEnabled())
				return;

			if(entity.GetPad().GetUIBack()){
				entity.ChangeState(ASMenu.State.Environment);
			}
			if(entity.GetPad().GetUIOk()){
				switch(entity.GetMenuEnv()) {
				case DataManager.ENVIRONMENT.FOREST:
					entity.ChangeState(ASMenu.State.SelectLevelForest);
					break;
				case DataManager.ENVIRONMENT.POND:
					entity.ChangeState(ASMenu.State.SelectLevelPond);
					break;
				case DataManager.ENVIRONMENT.CAVES:
					entity.ChangeState(ASMenu.State.SelectLevelCaves);
					break;
				}
			}
		}
		
		public void Exit(ASMenu entity)
		{
			entity.ShowMenuScreen(ASMenu.State.EnvironmentInfo, false);
		}
		
		public void OnEvent(ASMenu entity, ESpidyEvent e, object param)
        {
        }
	}
}
