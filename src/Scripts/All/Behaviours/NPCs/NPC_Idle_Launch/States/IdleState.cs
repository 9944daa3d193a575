/*
 * Idle state for NPC_Idle_Launch. On entry it cross-fades to the configured idle clip and plays
 * the idle sound once. Each frame it does nothing and waits for an outside Launch().
 */
using UnityEngine;

namespace Behaviours.NPC_Idle_Launch_States
{
    public class IdleState : FSMState<NPC_Idle_Launch>
    {
        public IdleState()
        {

        }

        public void Enter(NPC_Idle_Launch entity)
        {
            entity.animationCatalog.CrossFade(entity.m_idleAnimName);

			entity.PlaySound ("Sound_NPC_IdleLaunch_idle", false);
		}

        public void Execute(NPC_Idle_Launch entity)
        {
        }

        public void Exit(NPC_Idle_Launch entity)
        {
			
        }
        public void OnEvent(NPC_Idle_Launch entity, ESpidyEvent e, object param)
        {
        }
    }
}
