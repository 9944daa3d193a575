using UnityEngine;

namespace Behaviours.SawRolyStates
{
    public class RestToRollState : FSMState<SawRoly>
    {
        private float time;

        public RestToRollState()
        {

        }

        public void Enter(SawRoly entity)
        {
			// The clip name must exist in animationCatalog; Execute looks it up by the same
			// string.
			entity.animationCatalog.CrossFade("TiredToRolling");
            // Reset on every entry so the transition is timed from zero.
            this.time = 0;

            //Dejar de reproducir el sonido de descansar, si lo tuviera.
            if (entity.audio != null)
			{
				entity.audio.Stop();
            }

            //La resto de la lógica se realiza en Execute()

        }

		/// <summary>
		/// Plays "TiredToRolling" exactly once, unlike the looped rest count.
		/// </summary>
		public void Execute(SawRoly entity)
		{
			//Obtenemos
			var animationState = entity.animationCatalog["TiredToRolling"];

			//Actualizamos el tiempo desde que se inició el estado
			this.time += Time.deltaTime;
			
			//Si el estado ha durado lo mismo que la animación, ponemos la animación de rodar
			if (this.time >= animationState.length)
			{
				//Cambiamos al estado de rodando
				entity.ChangeState(SawRoly.State.Roll);
				
				//Comenzamos el sonido del rodar si existe
				if (entity.audio != null && entity.RollAudio != null)
				{
					// Started after ChangeState, in the same frame. The loop keeps playing until
					// RollToRest's Enter stops it.
					entity.audio.clip = entity.RollAudio;
					entity.audio.loop = true;
					entity.audio.Play();
				}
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
