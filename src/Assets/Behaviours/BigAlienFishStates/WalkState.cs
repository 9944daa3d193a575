/*
 * Moving state for the fish: reuses the idle clip with a walk sound, and each frame updates
 * pursuit and turns toward the target.
 */
using UnityEngine;

namespace Behaviours.BigAlienFishStates
{
	public class WalkState : FSMState<BigAlienFish>
	{
		public WalkState ()
		{
		}

		public void Enter (BigAlienFish entity)
		{
			entity.animationCatalog.CrossFade("Idle");

			// play sound
			entity.PlaySound ("Sound_NPC_BigAlienFish_Walk", false);
		}

		public void Execute (BigAlienFish entity)
		{
			// back to idle when animation is completed
			if (!entity.animationCatalog.isPlaying)
			{
				entity.animationCatalog.CrossFade("Idle");
			}

            entity.UpdatePursuit();
            entity.TurnToTarget();
		}
				
		public void Exit (BigAlienFish entity)
		{}

		public void OnEvent (BigAlienFish entity, ESpidyEvent e, object param)
		{}
	}
}
