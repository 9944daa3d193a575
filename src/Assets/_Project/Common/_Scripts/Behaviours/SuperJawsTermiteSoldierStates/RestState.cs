/*
 * Rest state of the jaws soldier: plays Idle and, once playOnAwake is true, waits delayTime
 * seconds counted from entry before switching to Walk; WalkState clears playOnAwake when
 * stopAtTheEnd is set, which keeps the NPC here.
 */
using UnityEngine;

namespace Behaviours.SuperJawsTermiteSoldierStates
{
    public class RestState : FSMState<SuperJawsTermiteSoldier>
    {
		#region private variables
		float currentTime;
		#endregion
		
		#region Constructor
		public RestState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (SuperJawsTermiteSoldier entity)
		{
			entity.animationCatalog.CrossFade("Idle");
			currentTime = 0.0f;
		}

		public void Execute (SuperJawsTermiteSoldier entity)
		{
			if (entity.playOnAwake)
			{
				if(entity.delayTime > currentTime)
				{
					currentTime += Time.deltaTime;
					return;
				}
	     	    entity.ChangeState(SuperJawsTermiteSoldier.State.Walk);
			}
		}

		public void Exit (SuperJawsTermiteSoldier entity)
		{
		}
			
		public void OnEvent( SuperJawsTermiteSoldier entity, ESpidyEvent e, object param )
		{
			
		}
		#endregion
    }	
}
