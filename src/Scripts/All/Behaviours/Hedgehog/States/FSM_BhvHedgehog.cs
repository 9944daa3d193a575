/*
 * Hedgehog launch state: it cross-fades to the attack clip, resets its timer on each entry, adds
 * deltaTime every frame and returns the hedgehog to Idle once that time reaches the clip's length,
 * playing no sound of its own.
 */
using UnityEngine;
namespace Behaviours.HedgehogStates
{
    public class LaunchState : FSMState<Hedgehog>
    {
        private float time;
        public LaunchState () {}
        public void Enter ( Hedgehog entity)
        {
            entity.animationCatalog.CrossFade(entity.m_attackAnimName);
            time = 0;
        }
        public void Execute ( Hedgehog entity)
        {
            AnimationState animationState = entity.animationCatalog[entity.m_attackAnimName];
            time += Time.deltaTime;
            if(time >= animationState.length)
            {
                entity.ChangeState(Hedgehog.State.Idle);
            }
        }
        public void Exit ( Hedgehog entity)
        {
        }
        
		public void OnEvent(Hedgehog entity, ESpidyEvent e, object param)
		{
		}
	}
}
