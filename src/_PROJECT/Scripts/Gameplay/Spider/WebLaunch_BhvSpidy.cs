/*
 * Web launch state with two phases. It first counts down the launch delay and then fires the web
 * from the spider's launch position with its current velocity. Afterwards it polls the web
 * controller each frame: a dragged web leads to climbing, a free web to the ground state, and a
 * web still travelling keeps waiting. Damage or a forced unlink releases the web.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class WebLaunch_BhvSpidy : FSMState<SpidyController> {
	enum State {
		eWaitForlaunch,
		eLaunching
	}
	State state;
	/// <summary>
	/// Counted down in place and not reset by Enter, so a reused instance would launch without a
	/// delay; fresh instances avoid this.
	/// </summary>
	float timeForLaunch;



	public WebLaunch_BhvSpidy(float timeForLaunch) {
		this.timeForLaunch = timeForLaunch;
	}
	
	public WebLaunch_BhvSpidy() {
		this.timeForLaunch = 0.16f;
	}
	
	public void Enter(SpidyController spidy) {
		state = State.eWaitForlaunch;
		spidy.canShotWeb = false;
	}
	
	public void Execute(SpidyController spidy) {
		switch(state) {
		case State.eWaitForlaunch:
			timeForLaunch -= Time.deltaTime;
			// With 0.16 s at 60 fps, about 0.0167 per frame, the value drops below zero on the
			// tenth frame, at about -0.0067.
			if(timeForLaunch < 0) {
				spidy.ManagePriorityShot ();
				// The launch counts as from the ground unless the previous state was aiming.
				bool isLaunchingFromGround = spidy.stateMachine.GetPreviousStateType() != Singleton<WebAim_BhvSpidy >.Instance.GetType();
				spidy.webController.LaunchSpiderWeb(spidy.webLaunchrDir, spidy.LaunchPosition(), spidy.GetVelocity(), isLaunchingFromGround);
				state = State.eLaunching;
			}
			break;
		case State.eLaunching:
			switch(spidy.webController.State) {
			case SpiderWebController.SpidyWebState.SpidyWebDraged:
				spidy.stateMachine.ChangeState(new ClimbWeb_BhvSpidy());
				break;
			case SpiderWebController.SpidyWebState.SpidyWebLaunched:
				break;
			case SpiderWebController.SpidyWebState.SpidyWebFree:
				spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
				break;
			}
			break;
		}
	}

	public void Exit(SpidyController spidy) {
	}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
		switch(e) {
		case ESpidyEvent.MustUnlikFromWeb:
			spidy.webController.UnLink();
			spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
			break;
		// After damage the web is released, but the state changes only when life points are gone;
		// otherwise it stays here and keeps polling the web state.
		case ESpidyEvent.ReceiveDamageFromContact:
			spidy.webController.UnLink();
			if(spidy.CurrentLifePoints <= 0) {
				spidy.stateMachine.ChangeState(new Stunned_BhvSpidy());						
			}
			
			break;	
		}
	}
}
