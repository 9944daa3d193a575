/*
 * Holds the fish still: plays the idle clip and sound on entry and each frame zeroes a
 * ConstantForce, adding one first if the object lacks it.
 */
using UnityEngine;

namespace Behaviours.BigAlienFishStates
{
	public class IdleState : FSMState<BigAlienFish>
	{
		public IdleState ()
		{
		}

		public void Enter (BigAlienFish entity)
		{
			entity.animationCatalog.CrossFade ("Idle");

			// play sound
			entity.PlaySound ("Sound_NPC_BigAlienFish_Idle", false);
		}

		public void Execute (BigAlienFish entity)
		{
			// Added on demand so the zeroing below never meets a missing component.
			if (entity.gameObject.constantForce == null)
				entity.gameObject.AddComponent(typeof(ConstantForce));

			entity.gameObject.constantForce.force = new Vector3(0, 0, 0);
		}
				
		public void Exit (BigAlienFish entity)
		{}

		public void OnEvent (BigAlienFish entity, ESpidyEvent e, object param)
		{}
	}
}
