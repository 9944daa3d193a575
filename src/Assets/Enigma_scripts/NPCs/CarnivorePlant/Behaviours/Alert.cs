using UnityEngine;

namespace Behaviours.CarnivorousPlant
{	
	/// <summary>
	/// Carnivorous plant's alert state.
	/// </summary>
	public class Alert : FSMState <CarnivorePlant> 
	{
		#region IFSM implementation
		
		/// <summary>
		/// Start routine. (override in more specific states)
		/// </summary>
		public void Enter(CarnivorePlant entity)
		{
			// Play animation
			entity.animationCatalog.CrossFade("AlarmI");
			
			entity.mouth.collider.isTrigger = false;
			
			// Start sfx
			entity.PlaySound("Sound_NPC_CarnivorousPlant_Alert", false);
		}
		
		/// <summary>
		/// Updated every frame.
		/// </summary>
		public void Execute(CarnivorePlant entity)
		{
			// Change state conditions
			float distToFocus = Vector3.Distance(entity.focus.position, entity.transform.position);
			// Between attackRange and alertRange no change is requested and the plant stays alert.
			if (distToFocus > entity.alertRange)
				entity.ChangeState(CarnivorePlant.State.AlertToIdle);
			else if (distToFocus <= entity.attackRange)
				entity.ChangeState(CarnivorePlant.State.Attack);
			
			// Tested after the range checks, so on a head hit ChangeState can run twice in one
			// frame, with hiding requested last.
			if (entity.wasHitOnHead)
			{
				entity.ChangeState(CarnivorePlant.State.AnyToHiding);
				// Cleared here so that one hit starts hiding only once.
				entity.wasHitOnHead = false;
		    }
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
