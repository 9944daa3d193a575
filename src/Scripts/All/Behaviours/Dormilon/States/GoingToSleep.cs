/*
 * Plays a Dormilon's go-to-sleep clip, then switches it to the Sleeping state once that clip has
 * run its full length.
 */
using UnityEngine;

namespace Behaviours.DormilonStates
{
	public class GoingToSleep : FSMState<Dormilon>
	{
		private GoingToSleep() { }
		public static readonly GoingToSleep Instance = new GoingToSleep();

		public void Enter(Dormilon entity)
		{
			entity.animationCatalog.CrossFade(entity.goSleepAnimation);
			// ClampForever keeps the clip playing on its last frame after the end, so its time
			// reaches its length and the check in Execute can fire.
			entity.animationCatalog[entity.goSleepAnimation].wrapMode = WrapMode.ClampForever;
			entity.PlaySound("Sound_NPC_SlothSleepeing_gotosleep", false);
		}
		
		public void Execute(Dormilon entity)
		{
			if(entity.animationCatalog[entity.goSleepAnimation].time >= entity.animationCatalog[entity.goSleepAnimation].length)
			{
				entity.fsm.ChangeState(Behaviours.DormilonStates.Sleeping.Instance);
			}
		}
		
		public void Exit(Dormilon entity)
		{
			
		}
		
		public void OnEvent(Dormilon entity, ESpidyEvent e, object param)
		{
			
		}
	}
}
