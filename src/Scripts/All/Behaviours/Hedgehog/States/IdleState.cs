/*
 * Idle behaviour for a hedgehog: on entry it cross-fades to the entity's chosen idle clip,
 * restarts its timer and starts the idle sound on loop.
 */
using UnityEngine;

namespace Behaviours.HedgehogStates
{
    public class IdleState : FSMState<Hedgehog>
    {
        /// <summary>
        /// Seconds since Enter. Each Hedgehog creates its own IdleState, so this timer is not
        /// shared between hedgehogs.
        /// </summary>
        private float time;

        public IdleState()
        {

        }

        public void Enter(Hedgehog entity)
        {
            entity.animationCatalog.CrossFade(entity.m_idleAnimName);
            this.time = 0f;
			entity.PlaySound ("Sound_NPC_Hedgehog_Iddle", true);
        }

        public void Execute(Hedgehog entity)
        {
            var attackAnimState = entity.animationCatalog["AttackI"];

            this.time += Time.deltaTime;
            if (this.time >= attackAnimState.length)
            {
            }
        }

        public void Exit(Hedgehog entity)
        {
			
        }
        public void OnEvent(Hedgehog entity, ESpidyEvent e, object param)
        {
        }
    }
}
