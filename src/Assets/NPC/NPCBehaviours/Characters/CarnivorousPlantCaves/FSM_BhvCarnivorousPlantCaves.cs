/*
 * States for the cave plant. IdleState plays the idle clip and sound and does nothing per frame.
 * LaunchState plays the attack clip, counts elapsed time from Enter and returns to Idle once that
 * time reaches the clip's length.
 */
using UnityEngine;
namespace Behaviours.CarnivorousPlantCavesStates
{
    public class IdleState : FSMState<CarnivorousPlantCaves>
    {
        public IdleState () {}
        public void Enter ( CarnivorousPlantCaves entity)
        {
            entity.animationCatalog.CrossFade(entity.m_idleAnimName);
            entity.PlaySound("Sound_NPC_CarnivorousPlantCaves_Idle");
        }
        public void Execute ( CarnivorousPlantCaves entity)
        {
        }
        public void Exit ( CarnivorousPlantCaves entity)
        {
        }
        
		public void OnEvent(CarnivorousPlantCaves entity, ESpidyEvent e, object param)
		{
		}
	}
    public class LaunchState : FSMState<CarnivorousPlantCaves>
    {
        private float time;
        public LaunchState () {}
        public void Enter ( CarnivorousPlantCaves entity)
        {
            // Play, unlike the CrossFade used by IdleState, starts the attack clip at once without
            // blending.
            entity.animationCatalog.Play(entity.m_attackAnimName);
            entity.PlaySound("Sound_NPC_CarnivorousPlantCaves_Attack");
            // The timer is reset on each entry; for example, with a 1.5 s attack clip at 60 fps,
            // the state leaves after about 90 frames.
            time = 0;
        }
        public void Execute ( CarnivorousPlantCaves entity)
        {
            AnimationState animationState = entity.animationCatalog[entity.m_attackAnimName];
            time += Time.deltaTime;
            
            // check end of animation
            if(time >= animationState.length)
            {
                entity.ChangeState(CarnivorousPlantCaves.State.Idle);
            }
        }
        public void Exit ( CarnivorousPlantCaves entity)
        {
        }
        
		public void OnEvent(CarnivorousPlantCaves entity, ESpidyEvent e, object param)
		{
		}
	}
}
