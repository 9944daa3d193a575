/*
 * Plays the alternative attack clip and its sound once, keeps the fish pursuing while it plays,
 * and returns to Idle when the clip stops.
 */
using UnityEngine;

namespace Behaviours.BigAlienFishStates
{
	public class AlternateShootState : FSMState<BigAlienFish>
	{
		public AlternateShootState ()
		{
		}

		public void Enter (BigAlienFish entity)
		{
			entity.animationCatalog.CrossFade ("Attack_Alternative");

			// play sound
			entity.PlaySound ("Sound_NPC_BigAlienFish_AlternateShoot", false);
		}

		public void Execute (BigAlienFish entity)
		{
            entity.UpdatePursuit();

			// back to idle when animation is completed
			if (!entity.animationCatalog.IsPlaying("Attack_Alternative"))
			{
				entity.ChangeState(BigAlienFish.State.Idle);
			}
		}

		public void Exit (BigAlienFish entity)
		{}

		public void OnEvent (BigAlienFish entity, ESpidyEvent e, object param)
		{}
	}
}
