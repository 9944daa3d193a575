/*
 * Resting state for SawRoly: it crossfades to "Tired" and counts elapsed time until the clip has
 * played loopsResting times, then asks the entity to switch to RestToRoll.
 */
using UnityEngine;

namespace Behaviours.SawRolyStates
{
    public class RestState : FSMState<SawRoly>
    {
        private float time;

        public RestState()
        {

        }

        public void Enter(SawRoly entity)
        {   
			entity.animationCatalog.CrossFade("Tired");
			this.time = 0f;

        }

        public void Execute(SawRoly entity)
        {
			var animationState = entity.animationCatalog["Tired"];
            this.time += Time.deltaTime;
            // Example: a 2s clip with loopsResting 3 leaves after 6 seconds.
            if (this.time/animationState.length >= entity.loopsResting)
            {
                entity.ChangeState(SawRoly.State.RestToRoll);
            }
        }

        public void Exit(SawRoly entity)
        {
			
        }
		
		public void OnEvent(SawRoly entity, ESpidyEvent e, object param)
		{
			
		}
    }
}
