/*
 * Jump state: it stamps the jump button time on entry and returns to the ground state on its next
 * update. A landing faster than 80 after a jump stuns the spider instead.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class Jump_BhvSpidy : Singleton<Jump_BhvSpidy>, FSMState<SpidyController> {

	public void Enter(SpidyController spidy) {
		spidy.jump.lastButtonTime = Time.time;
	}
	
	public void Execute(SpidyController spidy) {
		spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance );
	}
	
	public void Exit(SpidyController spidy) {
	}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
		if(e == ESpidyEvent.DidLand) {
			if(spidy.isLandingFromJump && spidy.landingVelocity > 80.0f) {
				// Stunned keeps its own timer, so a new instance is created for each stun.
				spidy.stateMachine.ChangeState(new Stunned_BhvSpidy());
			}
			else {
				spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance );
			}
		}
	}
}
