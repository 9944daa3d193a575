/*
 * Plays the waking clip and sound once, and when its length has elapsed goes to WakeUpToSleep if
 * the bat holds a fruit, otherwise to WakeUp.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class SleepToWakeUpState : FSMState<Bat>
	{
		float time;

		public SleepToWakeUpState ()
		{
		}

		public void Enter (Bat entity)
		{
			entity.animationCatalog.CrossFade("BatSleepingToWakeUp");
			// play sound
			entity.PlaySound ("Sound_NPC_Batjocker_SleepToWakeUp", false);

			time = 0;
		}

		public void Execute (Bat entity)
		{
			AnimationState anim = entity.animationCatalog["BatSleepingToWakeUp"];

			time += Time.deltaTime;

			// wait until the animation is completed
			if (time >= anim.length)
			{
				// With a fruit held, WakeUpToSleep leads to Sleep, whose first check then starts
				// PickUpFruit.
				if (entity.GetFruit())
				{
					entity.ChangeState(Bat.State.WakeUpToSleep);
				}
				else
				{
					entity.ChangeState(Bat.State.WakeUp);
				}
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
