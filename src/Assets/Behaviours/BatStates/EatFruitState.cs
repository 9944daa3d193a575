/*
 * Plays the bat's eating animation and looping sound, then moves it to EatFruitToSleep once more
 * than timeEating seconds have passed.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class EatFruitState : FSMState<Bat>
	{
        float time;

		public EatFruitState ()
		{
		}

		public void Enter (Bat entity)
		{
			entity.animationCatalog.CrossFade("BatEating");
			// play sound
			entity.PlaySound ("Sound_NPC_Batjoker_EatFruit", true);

			time = 0;
		}
		
		public void Execute (Bat entity)
		{
			// Reset in Enter, so each visit to this state counts its eating time from zero.
			time += Time.deltaTime;

            // get the bat's time eating
            if (time > entity.GetComponent<Bat>().timeEating)
            {
                entity.ChangeState(Bat.State.EatFruitToSleep);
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
