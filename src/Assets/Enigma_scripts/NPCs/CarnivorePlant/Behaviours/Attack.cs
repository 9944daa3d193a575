/*
 * Runs the carnivorous plant's attack. It picks an attack clip from the angle to its focus, plays
 * it once, then waits attackAgainDelay before attacking again. Each frame it also checks range to
 * fall back to Idle or Alert, and it switches to hiding when hit on the head.
 */
using UnityEngine;

namespace Behaviours.CarnivorousPlant
{	
	/// <summary>
	/// Carnivorous plant's attack state.
	/// </summary>
	public class Attack : FSMState <CarnivorePlant> 
	{
		#region Private members
		private string currentAttackAnimation;
		private float elapsedTime;
		#endregion
		#region IFSM implementation
		
		/// <summary>
		/// Start routine. (override in more specific states)
		/// </summary>
		public void Enter(CarnivorePlant entity)
		{	
		}
		
		/// <summary>
		/// Updated every frame.
		/// </summary>
		public void Execute(CarnivorePlant entity)
		{
			if (!entity.justAttacked)
			{
				entity.mouth.collider.isTrigger = false;
				
				// Deduce angle group
				float angle = Vector3.Angle(Vector3.left, new Vector3(entity.focus.position.x - entity.transform.position.x, entity.focus.position.y-    entity.transform.position.y, 0));
				bool add = false;
				if (angle > 90 && angle <= 180)
				{
					angle-=90;
					add = true;
				}
				float angleSep = 22.5f;
				// Angles over 90 are folded down and mirrored with 5-n. For example, 45° gives
				// Attack02, 135° gives 45 then 5-2 for Attack03, and 180° gives 90 then 5-4 for
				// Attack01.
				int animNumber = Mathf.CeilToInt(angle/angleSep);
				
				// Start attack one time only
				if (currentAttackAnimation == null)
				{
					currentAttackAnimation = "Attack0"+((add)?5-animNumber:animNumber);
					entity.animationCatalog.CrossFade(currentAttackAnimation);
					
					// Start sfx
					entity.PlaySound("Sound_NPC_CarnivorousPlant_Attack", false);
				}
				else
				{
					// Check animation end
					AnimationState anim = entity.animationCatalog[currentAttackAnimation];
					// A time of zero or less is taken as the clip having finished, which starts
					// the cooldown.
					if (anim.time <= 0)
					{
						currentAttackAnimation = null;
						entity.justAttacked = true;
						elapsedTime = 0;
					}
				}
			}
			else
			{
				elapsedTime += Time.deltaTime;
				if (elapsedTime >= entity.attackAgainDelay)
				{
					entity.justAttacked = false;
					elapsedTime = 0;
				}
			}
			
			// Change state conditions
			float distToFocus = Vector3.Distance(entity.focus.position, entity.transform.position);
			if (distToFocus > entity.alertRange)
				entity.ChangeState(CarnivorePlant.State.Idle);
			else if (distToFocus <= entity.alertRange && distToFocus > entity.attackRange)
				entity.ChangeState(CarnivorePlant.State.Alert);
			
			// This runs after the range checks, so its ChangeState call is the last one issued
			// this frame.
			if (entity.wasHitOnHead)
			{
				entity.ChangeState(CarnivorePlant.State.AnyToHiding);
				entity.wasHitOnHead = false;
			}
		}
		
		/// <summary>
		/// Ending routine. (override in more specific FSMStates)
		/// </summary>
		public void Exit(CarnivorePlant entity)
		{
			// Clearing the clip name lets the next entry start a fresh attack. justAttacked stays
			// as it was on the entity.
			currentAttackAnimation = null;
			
			entity.mouth.collider.isTrigger = false;
		}
		public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
}
