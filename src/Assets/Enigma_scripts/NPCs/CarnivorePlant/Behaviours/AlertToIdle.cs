using UnityEngine;

namespace Behaviours.CarnivorousPlant
{	
	/// <summary>
	/// Carnivorous plant's alert to idle transition state.
	/// Goes from alert to idle and then enters #Idle FSMState.
	/// </summary>
	public class AlertToIdle : FSMState <CarnivorePlant> 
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
			entity.PlaySound("Sound_NPC_CarnivorousPlant_AlertToIdle", false);
		}
		
		/// <summary>
		/// Updated every frame.
		/// </summary>
		public void Execute(CarnivorePlant entity)
		{
			// Change state conditions
			AnimationState anim = entity.animationCatalog["Trans03"];
			// A time at or below zero marks the end of Trans03. This relies on the clip rewinding
			// when it finishes rather than holding at its length.
			if (anim.time <= 0)
				entity.ChangeState(CarnivorePlant.State.Idle);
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
