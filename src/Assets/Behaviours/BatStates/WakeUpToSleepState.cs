/*
 * Plays the wake-to-sleep clip and its sound once, then returns the bat to Sleep once the elapsed
 * time reaches the clip's length.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class WakeUpToSleepState : FSMState<Bat>
	{
		float time;

		public WakeUpToSleepState ()
		{
		}

		public void Enter (Bat entity)
		{
			entity.animationCatalog.CrossFade("BatWakeUpToSleeping");
			// play sound

			entity.PlaySound ("Sound_NPC_Batjocker_WakeUpToSleep", false);

			time = 0;
		}

		public void Execute (Bat entity)
		{
			AnimationState anim = entity.animationCatalog["BatWakeUpToSleeping"];

			// Reset in Enter; with a 1.5s clip the change happens on the first frame whose total
			// reaches 1.5s.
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
