/*
 * Hanging sloth states. IdleState plays the idle clip and song and makes both death-trigger box
 * colliders solid. AttackState plays the attack clip and complaint, turns those colliders into
 * triggers for the length of the clip and returns to Idle once elapsed time reaches that length.
 */
using UnityEngine;
namespace Behaviours.HangingSlothStates
	{
		public class IdleState : FSMState<HangingSloth>
	    {
	        public IdleState () {}
	        public void Enter ( HangingSloth entity)
	        {
	            entity.animationCatalog.CrossFade(entity.m_IdleAnimName);
                // Both deathtrigger entries need a BoxCollider, and their isTrigger flag is true
                // only while the sloth is attacking.
                entity.deathtrigger[0].GetComponent<BoxCollider>().isTrigger = false;
                entity.deathtrigger[1].GetComponent<BoxCollider>().isTrigger = false;
                entity.PlaySound("Sound_NPC_Sloth_Sing",true);
	        }
	        public void Execute ( HangingSloth entity)
	        {
	        }
	        public void Exit ( HangingSloth entity)
	        {

	        }
	        public void OnEvent(HangingSloth entity, ESpidyEvent e, object param)
	        {
	        }
	    }
	    public class AttackState : FSMState<HangingSloth>
	    {
	        float time;
	        public AttackState () {}
	        public void Enter ( HangingSloth entity)
	        {
                // The timer is reset on each entry; for example, a 2 s attack clip keeps the
                // colliders as triggers for about 2 s.
                time = 0;
				entity.animationCatalog.CrossFade(entity.m_AttackAnimName);
                entity.deathtrigger[0].GetComponent<BoxCollider>().isTrigger = true;
                entity.deathtrigger[1].GetComponent<BoxCollider>().isTrigger = true;
                entity.PlaySound("Sound_NPC_Sloth_Complain", true);
	        }
	        public void Execute ( HangingSloth entity)
	        {
                // check end of animation
				AnimationState animationState = entity.animationCatalog[entity.m_AttackAnimName];
                time += Time.deltaTime;
				if(time >= animationState.length)
				{
	                entity.ChangeState(HangingSloth.State.IdleState);
				}
	        }
	        public void Exit ( HangingSloth entity)
	        {
	        }
	        
	        public void OnEvent(HangingSloth entity, ESpidyEvent e, object param)
	        {
				
	        }
	    }
	}
