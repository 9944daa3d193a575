/*
 * Resting state: loops the sleeping clip and sound, and each frame checks for a stored fruit,
 * which sends the bat to PickUpFruit, before checking range.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class SleepState : FSMState<Bat>
	{
		public SleepState ()
		{
		}

		public void Enter (Bat entity)
		{	
			entity.animationCatalog.CrossFade("BatSleeping");
			// play sound
			entity.PlaySound ("Sound_NPC_Batjocker_Sleep", true);
		}

		public void Execute (Bat entity)
		{
			float distance = Vector3.Distance(entity.focus.position, entity.transform.position);

			// player is in range, start wake up animation
			if (entity.GetFruit())
			{
				entity.ChangeState(Bat.State.PickUpFruit);
			}
			else if (distance <= entity.alertRange && !entity.spidyKilled)
			{
				entity.ChangeState(Bat.State.SleepToWakeUp);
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
