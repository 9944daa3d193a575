/*
 * Free-flight state that lifts the spider's maximum velocity change to 200 while active and
 * restores the saved value on exit. A collision message from the spider that entered this state
 * sends it to the ground state.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class FreeFly_BhvSpidy : Singleton<FreeFly_BhvSpidy>, FSMState<SpidyController> {

	float oldMaxVelocityChange;
	/// <summary>
	/// Set only between Enter and Exit, so collisions while the state is inactive, or from other
	/// spiders, are ignored.
	/// </summary>
	SpidyController spidyController;
	public FreeFly_BhvSpidy() {
		// Registered once in the constructor, so the listener lives as long as the shared
		// instance.
		MessageDispatcher<MessageArgs>.AddListener(SpidyController.DidCollide, OnSpidyCollided);
	}
	
	public void Enter(SpidyController spidy) {
		oldMaxVelocityChange = spidy.maxVelocityChange;
		spidyController = spidy;
		spidy.maxVelocityChange = 200;
	}
	
	public void Execute(SpidyController spidy) {
	}
	
	public void Exit(SpidyController spidy) {
		spidy.maxVelocityChange = oldMaxVelocityChange;
		spidyController = null;
	}
	
	void OnSpidyCollided(string message, MessageArgs messageArgs)
	{
		if ( spidyController != null && messageArgs.sender==spidyController) {
			spidyController.stateMachine.ChangeState( Singleton<Ground_BhvSpidy>.Instance);
		}
	}
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
	}
}
