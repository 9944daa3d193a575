using UnityEngine;

namespace Behaviours.DormilonStates
{
	public class Scratching : FSMState<Dormilon>
	{
		private Scratching() { }
		public static readonly Scratching Instance = new Scratching();

		private int loopsToExit;

		public void Enter(Dormilon entity)
		{
			entity.animationCatalog.Play(entity.scratchAnimation);
			entity.animationCatalog[entity.scratchAnimation].wrapMode = WrapMode.Loop;
			this.loopsToExit = entity.loopsScratching;
			entity.PlaySound("Sound_NPC_Sloth_Scratch", true);
		}
		
		public void Execute(Dormilon entity)
		{
			if( (entity.animationCatalog[entity.scratchAnimation].time / entity.animationCatalog[entity.scratchAnimation].length) > this.loopsToExit ) {
				
				if(!entity.awareOfSipdyBounds.Contains(entity.focus.position))
				{
					entity.fsm.ChangeState(Behaviours.DormilonStates.GoingToSleep.Instance);
				}
				else
				{
					this.loopsToExit++;
				}
			}
		}
		
		public void Exit(Dormilon entity)
		{
			this.loopsToExit = 0;
		}

		public void OnEvent(Dormilon entity, ESpidyEvent e, object param)
		{
			
		}
	}
}
