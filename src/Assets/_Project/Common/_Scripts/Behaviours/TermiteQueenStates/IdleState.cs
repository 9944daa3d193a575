/*
 * Idle state for the termite queen with two modes chosen by entity.freezed. When freezed, it
 * enables the LookAtPlayer components, shows the alert pose and, per Execute, times the death, hit
 * or shot clip by hand before going back to the alert loop. Otherwise it waits delayTime once
 * playOnAwake is set, then switches to Walking.
 */
using UnityEngine;

namespace Behaviours.TermiteQueenStates
{
    public class IdleState : FSMState<TermiteQueen>
    {        
        #region private variables        
        float currentTime;        
        #endregion
		
		#region Constructor
		public IdleState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (TermiteQueen entity)
		{
            if(entity.freezed)
			{
				foreach(LookAtPlayer lookComponent in entity.lookComponentList)
				{
					lookComponent.enabled = true;
				}
				
	            entity.animationCatalog.CrossFade("OnAlert");	
				entity.PlaySound("Sound_NPC_TermiteQueen_OnAlert", false);	
            }
		}

		public void Execute (TermiteQueen entity)
		{
			if(entity.freezed)
			{
				// Death returns early, so hit and shot timers stop; after the OnAlertFall clip
				// length the queen is moved to z -10000 and its TermiteQueenMargie child is
				// deactivated.
				if(entity.swDeath)
		        {		          
		          AnimationState currDeathAnim = entity.animationCatalog["OnAlertFall"];
				  entity.fTimeFromDeath += Time.deltaTime;
		          if(entity.fTimeFromDeath >= currDeathAnim.length)
		          {
					  entity.fTimeFromDeath = 0.0f;
			          
					entity.gameObject.transform.position = new Vector3(entity.gameObject.transform.position.x, entity.gameObject.transform.position.y, -10000f);
					entity.gameObject.transform.Find("TermiteQueenMargie").gameObject.SetActiveRecursively(false);
		          }
					return;
		        }
				// A hit is handled before a shot; a pending shot waits until the hit clip ends.
				if(entity.swDamaged)
		        {		          
		          AnimationState currHitAnim = entity.animationCatalog["OnAlertHitting"];
				  entity.fTimeFromHit += Time.deltaTime;
		          if(entity.fTimeFromHit >= currHitAnim.length)
		          {
		            entity.animationCatalog.CrossFade("OnAlert");
		            entity.swDamaged = false;
					entity.fTimeFromHit = 0.0f;
		          }
		        }
				else if(entity.swShooting)
		        {		          
		          AnimationState currShootAnim = entity.animationCatalog["OnAlertShot"];
				  entity.fTimeFromShoot += Time.deltaTime;
		          if(entity.fTimeFromShoot >= currShootAnim.length)
		          {
		            entity.animationCatalog.CrossFade("OnAlert");
		            entity.swShooting = false;
					entity.fTimeFromShoot = 0.0f;
		          }
		        }
			}
			else
			{
				if (entity.playOnAwake)
				{
					// currentTime accumulates across calls; e.g. delayTime 2 with deltaTime 0.5
					// switches on the fifth call, when currentTime is 2 and the strict comparison
					// fails.
					if(entity.delayTime > currentTime)
					{
						currentTime += Time.deltaTime;
						return;
					}
					
					entity.ChangeState(TermiteQueen.State.Walking);
				}
			}			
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
