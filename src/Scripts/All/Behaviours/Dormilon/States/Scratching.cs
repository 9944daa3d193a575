/*
 * Scratching state for the sloth: it loops the scratch clip and, each time the played loops pass
 * loopsToExit, either sends the sloth to GoingToSleep if the focus has left the awareness
 * rectangle or waits one more loop.
 */
using UnityEngine;

namespace Behaviours.DormilonStates
{
	public class Scratching : FSMState<Dormilon>
	{
		private Scratching() { }
		/// <summary>
		/// Single shared instance; the private constructor keeps it the only one.
		/// </summary>
		public static readonly Scratching Instance = new Scratching();

		public void Enter(Dormilon entity)
		{
			entity.animationCatalog.Play(entity.scratchAnimation);
			entity.animationCatalog[entity.scratchAnimation].wrapMode = WrapMode.Loop;
			entity.loopsToExit = entity.loopsScratching;
			entity.PlaySound("Sound_NPC_Sloth_Scratch", true);
		}
		
		public void Execute(Dormilon entity)
		{
			// Time over length counts loops played, e.g. time 2.5s on a 1s clip gives 2.5, which
			// passes loopsToExit 2.
			if( (entity.animationCatalog[entity.scratchAnimation].time / entity.animationCatalog[entity.scratchAnimation].length) > entity.loopsToExit ) {
				
				if(!entity.awareOfSipdyBounds.Contains(entity.focus.position - entity.transform.position))
				{
					entity.fsm.ChangeState(Behaviours.DormilonStates.GoingToSleep.Instance);
				}
				else
				{
					entity.loopsToExit++;
				}
			}
		}
		
		public void Exit(Dormilon entity)
		{
			entity.loopsToExit = 0;
		}

		public void OnEvent(Dormilon entity, ESpidyEvent e, object param)
		{
			
		}
	}
}
