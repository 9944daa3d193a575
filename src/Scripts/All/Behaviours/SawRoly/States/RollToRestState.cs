using UnityEngine;

namespace Behaviours.SawRolyStates
{
    public class RollToRestState : FSMState<SawRoly>
    {
        private float time;

        public RollToRestState()
        {

        }

        public void Enter(SawRoly entity)
        {
			// The clip name must exist in animationCatalog; Execute looks it up by the same
			// string.
			entity.animationCatalog.CrossFade("RollingToTired");
            // Reset on every entry so the transition is timed from zero.
            this.time = 0;

            //Dejar de reproducir el sonido de rodar, si lo tuviera.
            if (entity.audio != null)
            {
                entity.audio.Stop();
            }
            
			//El resto de la lógica se realiza en Execute()
        }

		/// <summary>
		/// Plays "RollingToTired" exactly once before going to Rest.
		/// </summary>
		public void Execute(SawRoly entity)
		{
			//Obtenemos
			var animationState = entity.animationCatalog["RollingToTired"];

			//Actualizamos el tiempo desde que se inició el estado
			this.time += Time.deltaTime;
			
			//Si el estado ha durado lo mismo que la animación, ponemos la animación de descansar
			if (this.time >= animationState.length)
			{
				//Cambiamos al estado de Descansando
				entity.ChangeState(SawRoly.State.Rest);
                
                //Comenzamos el sonido de descansar si existe
                if (entity.audio != null && entity.RestAudio != null)
				{
					// RestState never touches audio, so this looping clip keeps playing until
					// RestToRoll's Enter stops it.
					entity.audio.clip = entity.RestAudio;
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
