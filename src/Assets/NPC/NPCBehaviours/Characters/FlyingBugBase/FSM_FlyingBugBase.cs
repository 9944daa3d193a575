/*
 * States for flying bugs that pass the movement work to FlyingBugBase. IdleState makes sure a
 * ConstantForce component exists and zeroes it each tick. WalkState calls UpdatePursuit and then
 * TurnToTarget. ShootState calls UpdateShoot, which subclasses may override.
 */
using UnityEngine;
namespace Behaviours.FlyingBugBaseStates
{
    public class IdleState : FSMState<FlyingBugBase>
    {
        public IdleState () {}
        public void Enter ( FlyingBugBase entity)
        {
            entity.PlaySound("Sound_NPC_FlyingBug_Idle");
        }
        public void Execute ( FlyingBugBase entity)
        {
	        // The component is added the first time it is needed so the force can be set, and
	        // zeroing it every frame holds the bug still while idle.
	        if (entity.gameObject.constantForce == null)
	        {
	            entity.gameObject.AddComponent(typeof(ConstantForce));
	        }
	        entity.gameObject.constantForce.force = new Vector3(0, 0, 0);
        }
        public void Exit ( FlyingBugBase entity)
        {
        }
        
		public void OnEvent(FlyingBugBase entity, ESpidyEvent e, object param)
		{
		}
	}
	public class WalkState : FSMState<FlyingBugBase>
    {
        public WalkState () {}
        public void Enter ( FlyingBugBase entity)
        {
            entity.PlaySound("Sound_NPC_FlyingBug_Walk");
        }
        /// <summary>
        /// Pursuit sets the steering force first, then the model turns toward the current target or
        /// its home position.
        /// </summary>
        public void Execute ( FlyingBugBase entity)
        {
            // If bug is pursuing...
            entity.UpdatePursuit();
            // Turn to target
            entity.TurnToTarget();
        }
        public void Exit ( FlyingBugBase entity)
        {
        }
        
		public void OnEvent(FlyingBugBase entity, ESpidyEvent e, object param)
		{
		}
	}
	public class ShootState : FSMState<FlyingBugBase>
    {
        public ShootState () {}
        public void Enter ( FlyingBugBase entity)
        {
        }
        public void Execute ( FlyingBugBase entity)
        {
			// If bug is shooting...
			entity.UpdateShoot();
        }
        public void Exit ( FlyingBugBase entity)
        {
        }
        
		public void OnEvent(FlyingBugBase entity, ESpidyEvent e, object param)
		{
		}
	}

}
