/*
 * Bridges eating and sleeping: plays the go-to-sleep animation and its sound once, then switches
 * the bat to Sleep when the elapsed time reaches that clip's length.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class EatFruitToSleepState : FSMState<Bat>
	{
        float time;

		public EatFruitToSleepState ()
		{
		}
		
		public void Enter (Bat entity)
		{
			time = 0;

			entity.animationCatalog.CrossFade("BatGoSleep");
			// play sound
			entity.PlaySound ("Sound_NPC_Batjocker_EatFruitToSleep", false);
		}
		
		public void Execute (Bat entity)
		{
			AnimationState anim = entity.animationCatalog["BatGoSleep"];

			// Elapsed time is compared with the clip length rather than polling whether it still
			// plays.
			time += Time.deltaTime;

			// wait until the animation is completed
			if (time >= anim.length)
			{
				entity.ChangeState(Bat.State.Sleep);
			}
		}
		
		public void Exit (Bat entity)
		{
		}

		public void OnEvent (Bat entity, ESpidyEvent e, object param)
		{
		}
	}
}
