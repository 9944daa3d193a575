/*
 * Dormilon state that plays the wake-up animation with a head-impact sound, then hands over to the
 * scratching state once that clip has played through.
 */
using UnityEngine;

namespace Behaviours.DormilonStates
{
    public class WakingUp : FSMState<Dormilon>
    {	
		#region Constructor
		private WakingUp () 
		{
		}
		#endregion
		
		#region private variables
		#endregion
		
		#region Constants
		public readonly static WakingUp Instance = new WakingUp();
		#endregion

		#region FSM Implementation
		public void Enter (Dormilon entity)
		{
			entity.animationCatalog.CrossFade(entity.wakeUpAnimation);
			// ClampForever keeps the clip on its last frame instead of stopping it, so its time
			// can reach its length and the check in Execute can fire.
			entity.animationCatalog[entity.wakeUpAnimation].wrapMode = WrapMode.ClampForever;
			entity.PlaySound("Sound_NPC_Sloth_HeadImpact", false);
		}

		public void Execute (Dormilon entity)
		{
			if(entity.animationCatalog[entity.wakeUpAnimation].time >= entity.animationCatalog[entity.wakeUpAnimation].length)
			{
				entity.fsm.ChangeState( Scratching.Instance );
			}
		}

		public void Exit (Dormilon entity)
		{
		}
			
		public void OnEvent( Dormilon entity, ESpidyEvent e, object param )
		{
		}
		#endregion
    }
} // Behaviours.DormilonStates
