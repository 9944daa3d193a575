/*
 * Runs the spider's on-ground state: each frame, Execute can launch a web and drive the looping
 * super-speed sound. A web launch comes from the right stick, a mouse click or the Shot button,
 * and moves to a new WebLaunch_BhvSpidy. That launch waits timeForLaunchWeb on the ground and 0 in
 * the air. OnEvent turns a hard landing or contact damage at zero life into Stunned_BhvSpidy; a
 * hard landing also spawns a dust or water effect.
 */
using UnityEngine;

public class Ground_BhvSpidy : Singleton<Ground_BhvSpidy>, FSMState<SpidyController> {
	/// <summary>
	/// Delay handed to WebLaunch_BhvSpidy for launches started on the ground; airborne launches
	/// always pass 0.
	/// </summary>
	public float timeForLaunchWeb = 0.2f;
	public bool shotWithButton = true;

	public void Enter(SpidyController spidy) {
	}
	
	public void Execute(SpidyController spidy) {
		Pad pad = spidy.pad;

		// Once canShotWeb is false, it turns true again only when the right stick drops below 0.4
		// and isUnderWater is not positive. The gap up to the 0.8 fire threshold keeps a held
		// stick from firing again.
		if(!spidy.canShotWeb) {
			if(pad.RightGameAnalog().magnitude < 0.4f && spidy.isUnderWater <= 0) {
				spidy.canShotWeb = true;
			}
		}
		
		// A mouse click fires even while canShotWeb is false; the stick path needs canShotWeb.
		if( (spidy.canShotWeb && pad.RightGameAnalog().magnitude > 0.8f) || pad.GetGameButtonDown(ButtonType.LeftTriggerPC)) {
			spidy.webController.SpiderWebShootConeFactor = 1.0f;
			spidy.webLaunchrDir = Vector3.Normalize(pad.RightGameAnalog());
			// On a click, the cursor's world point is flattened onto z = 0, and the direction from
			// the spider to it replaces the stick direction.
			if(pad.GetGameButtonDown(ButtonType.LeftTriggerPC)){
				Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				wp.z = 0;
				spidy.webLaunchrDir = wp - spidy.transform.position;
				spidy.webLaunchrDir.Normalize();
			}

			if( spidy.IsOnAir())
				spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.0f));
			else
				spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(timeForLaunchWeb));
		}

		// The Shot button fires with cone factor 4 instead of 1, and only when isUnderWater is
		// exactly 0.
		if(shotWithButton) {
			if(pad.GetGameButtonDown(ButtonType.Shot) && spidy.isUnderWater == 0) {
				spidy.webController.SpiderWebShootConeFactor = 4.0f;
				spidy.webLaunchrDir = spidy.CalculateWebShotDirection();
				if(spidy.IsOnAir()) {
					spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.0f));
				}
				else {
					spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(timeForLaunchWeb));
				}
			}
		}

		// The else branch stops the source only when it is looping, so a non-looping clip already
		// playing is not cut.
		if(spidy.IsMoving() && !spidy.audio.isPlaying && !spidy.IsOnAir() && spidy.isSuperSpeedActivated) {
			spidy.audio.loop = true;
			spidy.audio.clip = spidy.AudioClipSuperSpeed;
			spidy.audio.Play();
		}
		else {
			if(spidy.audio.loop) {
				spidy.audio.loop = false;
				spidy.audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Stops the looping super-speed clip so it does not carry on into the next state.
	/// </summary>
	public void Exit(SpidyController spidy) {if(spidy.audio.loop) { spidy.audio.loop = false; spidy.audio.Stop();}}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
		if(e == ESpidyEvent.DidLand && param is float) {
			float landSpeed = (float)param;
			// Example: with maxFallSpeed 30 the threshold is -28, so a landing speed of -29 stuns
			// and -27 does not.
			if(landSpeed < -spidy.movement.maxFallSpeed+2) {
                ActivateEffects(spidy);
				spidy.stateMachine.ChangeState(new Stunned_BhvSpidy());
			}
		}
		else if(e == ESpidyEvent.ReceiveDamageFromContact) {
			if(spidy.CurrentLifePoints <= 0) {
				spidy.LaunchSpidyDeadEffect();
				spidy.stateMachine.ChangeState(new Stunned_BhvSpidy());						
			}
		}
	}
	public void ActivateEffects(SpidyController spidy){
				// Spawns dust when isUnderWater is 0 and a water splash when it is positive, at
				// the spider's pose. A null prefab for that case spawns nothing.
				if(spidy.fallGroundDust != null || spidy.fallGroundWater != null){
					if(spidy.isUnderWater == 0 && spidy.fallGroundDust != null) {
						Object.Instantiate(spidy.fallGroundDust, spidy.transform.position, spidy.transform.rotation);
					}
					else if(spidy.isUnderWater > 0 && spidy.fallGroundWater != null) {
						Object.Instantiate(spidy.fallGroundWater, spidy.transform.position, spidy.transform.rotation);
					}
				}
	}
}
