using UnityEngine;

namespace Behaviours.CarnivorousPlant
{	
	/// <summary>
	/// Carnivorous plant hiding transition state.
	/// After making a turn in the floor, enters #Hiding FSMState.
	/// </summary>
	public class AnyToHiding : FSMState <CarnivorePlant> 
	{
		#region IFSM implementation
		
		/// <summary>
		/// Start routine. (override in more specific states)
		/// </summary>
		public void Enter(CarnivorePlant entity)
		{
			// Play animation
			entity.animationCatalog.CrossFade("Trans03");
			
			// Start sfx
			entity.PlaySound("Sound_NPC_CarnivorousPlant_AnyToHiding", false);
		}
		
		/// <summary>
		/// Updated every frame.
		/// </summary>
		public void Execute(CarnivorePlant entity)
		{
			// Change state conditions
			AnimationState anim = entity.animationCatalog["Trans03"];
				// Switches 0.3 s before Trans03 ends, e.g. at 1.2 s of a 1.5 s clip. AlertToIdle
				// plays the same clip but waits for it to rewind.
				if (anim.time >= anim.length-0.3f)
				entity.ChangeState(CarnivorePlant.State.Hiding);
		}
		
		/// <summary>
		/// Ending routine. (override in more specific FSMStates)
		/// </summary>
		public void Exit(CarnivorePlant entity)
		{
		}
		public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
}
