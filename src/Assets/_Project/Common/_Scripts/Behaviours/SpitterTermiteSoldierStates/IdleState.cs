/*
 * Idle state of the spitter soldier: it finishes the shooting cycle started by Launch, and when
 * the NPC is not frozen and playOnAwake is set, it waits delayTime seconds from entry before
 * switching to Walking.
 */
using UnityEngine;

namespace Behaviours.SpitterTermiteSoldierStates
{
    public class IdleState : FSMState<SpitterTermiteSoldier>
    {
		#region private variables
		/// <summary>
		/// Seconds spent waiting in this state, reset on each Enter so the delay restarts every
		/// time Idle is re-entered.
		/// </summary>
		float currentTime;
		#endregion
		
		#region Constructor
		public IdleState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (SpitterTermiteSoldier entity)
		{
			entity.animationCatalog.CrossFade("Idle");
			entity.PlaySound("Sound_NPC_SpitterTermite_Idle", false);
			currentTime = 0.0f;
			
		}

		public void Execute (SpitterTermiteSoldier entity)
		{
			if(entity.freezed || entity.swShooting)
			{
				if(entity.swShooting)
		        {		          
		          AnimationState currShootAnim = entity.animationCatalog["Shooting"];
				  entity.fTimeFromShoot += Time.deltaTime;
		          if(entity.fTimeFromShoot >= currShootAnim.length)
		          {
		            entity.animationCatalog.CrossFade("Idle");
		            entity.swShooting = false;
					entity.fTimeFromShoot = 0.0f;
		          }
		        }
			}
			if(!entity.freezed)
			{
				if (entity.playOnAwake)
				{
					// With delayTime 2 this check passes after roughly two seconds of frames; a
					// zero or negative delay switches to Walking on the first Execute.
					if(entity.delayTime > currentTime)
					{
						currentTime += Time.deltaTime;
						return;
					}
		     	    
					entity.ChangeState(SpitterTermiteSoldier.State.Walking);
				}
			}
			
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
