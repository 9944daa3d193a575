/*
 * Plays the attack clip and returns the NPC to idle once that clip's length has passed.
 */
using UnityEngine;

namespace Behaviours.NPC_Idle_Launch_States
{
    public class LaunchState : FSMState<NPC_Idle_Launch>
    {
        private float time;

        public LaunchState()
        {

        }

        public void Enter(NPC_Idle_Launch entity)
        {
			entity.animationCatalog.CrossFade(entity.m_attackAnimName);
			this.time = 0;
        }

        public void Execute(NPC_Idle_Launch entity)
        {
			var attackAnimState = entity.animationCatalog[entity.m_attackAnimName];
			
            // Counts its own time from Enter instead of reading the clip's time. For example, a
            // 1.2 s clip at 60 fps switches back after about 72 frames.
            this.time += Time.deltaTime;
			if (this.time >= attackAnimState.length)
			{
				entity.ChangeState(NPC_Idle_Launch.State.Idle);
			}
        }

        public void Exit(NPC_Idle_Launch entity)
        {
        }
        
		public void OnEvent(NPC_Idle_Launch entity, ESpidyEvent e, object param)
        {
        }
    }
}
