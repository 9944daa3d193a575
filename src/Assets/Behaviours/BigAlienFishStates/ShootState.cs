/*
 * Big alien fish shooting state: each Execute call runs the shot update and cross-fades to Idle
 * once no animation is playing.
 */
using UnityEngine;

namespace Behaviours.BigAlienFishStates
{
	public class ShootState : FSMState<BigAlienFish>
	{
		public ShootState()
		{
		}

		public void Enter (BigAlienFish entity)
		{
		}

		public void Execute (BigAlienFish entity)
		{
			// back to idle when animation is completed
			if (!entity.animationCatalog.isPlaying)
			{
				entity.animationCatalog.CrossFade("Idle");
			}

			entity.UpdateShoot();
		}
				
		public void Exit (BigAlienFish entity)
		{}

		public void OnEvent (BigAlienFish entity, ESpidyEvent e, object param)
		{}
	}
}
