/*
 * Dragonfly states. IdleState plays the idle clip and, when the entity's respawned flag is set,
 * resets its timers and clears the flag. JumpState plays the jump clip and, once the elapsed time
 * reaches the clip length, returns to the entity's oldState. WalkState hands control straight back
 * to IdleState on its first update.
 */
using UnityEngine;
namespace Behaviours.DragonflyStates
{
    public class IdleState : FSMState<Dragonfly>
    {
        private float currentTime;
        private float initTime;
        public IdleState () {}
        public void Enter ( Dragonfly entity)
        {
            // initTime takes the level time only on the first entry, while it is still 0; later
            // entries keep it.
            if(initTime == 0)
            {
                initTime = Time.timeSinceLevelLoad;
            }
            entity.animationCatalog.CrossFade(entity.m_idleAnimName);
            entity.PlaySound("Sound_NPC_DragonFly_Idle");
        }
        public void Execute ( Dragonfly entity)
        {
            if(entity.respawned)
            {
                currentTime = Time.timeSinceLevelLoad;
                initTime = currentTime;
                entity.respawned = false;
            }
        }
        public void Exit ( Dragonfly entity)
        {
        }
        
		public void OnEvent(Dragonfly entity, ESpidyEvent e, object param)
		{
		}
	}
    public class JumpState : FSMState<Dragonfly>
    {
        private float time;
        public JumpState () {}
        public void Enter ( Dragonfly entity)
        {
            entity.animationCatalog.CrossFade(entity.m_jumpAnimName);
            entity.PlaySound("Sound_NPC_DragonFly_Jump");
            // The timer is reset on each entry, so every jump waits a full clip length.
            time = 0;
        }
        public void Execute ( Dragonfly entity)
        {
            AnimationState animationState = entity.animationCatalog[entity.m_jumpAnimName];
            time += Time.deltaTime;
            if(time >= animationState.length)
            {
				 // Dragonfly.ChangeState set oldState when entering the jump, so this returns to
				 // where the jump came from, for example Idle to Jump to Idle; after the return,
				 // oldState becomes JumpState.
				 entity.ChangeState(entity.oldState);
            }
        }
        public void Exit ( Dragonfly entity)
        {
        }
        
		public void OnEvent(Dragonfly entity, ESpidyEvent e, object param)
		{
		}
	}
    public class WalkState : FSMState<Dragonfly>
    {
        private Vector3 initPosition;
        private Vector3 targetPosition;
        private int targetNode;
        private int prevTargetNode;
        private float dt;

        public WalkState () {}
        public void Enter ( Dragonfly entity)
        {
        }
        public void Execute ( Dragonfly entity)
        {
            entity.ChangeState(Dragonfly .State.IdleState);
        }
        public void Exit ( Dragonfly entity)
        {
        }
        
		public void OnEvent(Dragonfly entity, ESpidyEvent e, object param)
		{
		}
	}
}
