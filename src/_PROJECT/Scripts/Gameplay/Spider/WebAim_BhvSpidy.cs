/*
 * Aiming state: it switches the laser sight on at entry and, on the first update, moves on to a
 * web launch with a 0.16 second delay. Exit switches the laser off.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class WebAim_BhvSpidy : Singleton<WebAim_BhvSpidy>, FSMState<SpidyController> {
	LaserSight laser;

	public void Enter(SpidyController spidy) {
		laser = spidy.GetComponent<LaserSight>();
		laser.activate();
	}
	
	public void Execute(SpidyController spidy) {
		spidy.webController.SpiderWebShootConeFactor = 1.0f;
		spidy.timeHanging = 0.0f;
		spidy.canShotWeb = false;
		
		spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.16f));
	}
	
	public void Exit(SpidyController spidy) {
		// Uses the component cached in Enter, so Exit expects Enter to have run first.
		laser.deactivate();
	}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
	}
}
