/*
 * Bat's awake state: Enter plays the wake-up animation and sound once, and each Execute sends the
 * bat toward sleep when its focus leaves alertRange.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class WakeUpState : FSMState<Bat>
	{
		public WakeUpState ()
		{
		}

		public void Enter (Bat entity)
		{
			entity.animationCatalog.CrossFade ("BatWakeUp");

			// play sound
			entity.PlaySound ("Sound_NPC_Batjocker_WakeUp", false);
		}

		public void Execute (Bat entity)
		{

			float distance = Vector3.Distance(entity.focus.position, entity.transform.position);

			// the player left the zone, transit back to normal
			if (distance > entity.alertRange)
			{
				// Strictly greater, so a focus exactly at alertRange keeps the bat awake.
				entity.ChangeState(Bat.State.WakeUpToSleep);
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
