/*
 * Runs the spider's state while it hangs from a dragged web. Execute returns to Ground_BhvSpidy as
 * soon as the web leaves the SpidyWebDraged state. While the spider has control, Execute checks
 * input in order: new launches and Jump each change state and return early. Otherwise the left
 * stick's y climbs the rope, its x adds a swing force, and an outward push is applied along the
 * rope every frame. OnEvent handles hard hits, landing on flat terrain and contact damage.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class HangOnWeb_BhvSpidy : Singleton<HangOnWeb_BhvSpidy>, FSMState<SpidyController> {

	public void Enter(SpidyController spidy) {
	}

	public void Execute(SpidyController spidy) {
		Pad pad = spidy.pad;
		
		if(!spidy.canShotWeb) {
			if(pad.RightGameAnalog().magnitude < 0.4f && spidy.isUnderWater <= 0) {
				spidy.canShotWeb = true;
			}
		}

		// Leaving here skips all input handling for this frame.
		if(spidy.webController.State != SpiderWebController.SpidyWebState.SpidyWebDraged) {
			spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
		}
		else {
			// Without control, only the re-arm check and the web-state check run; no forces are
			// applied.
			if(spidy.canControl) {
				if(spidy.canShotWeb) {
					if( pad.RightGameAnalog().magnitude > 0.8f) {
						spidy.webController.SpiderWebShootConeFactor = 1.0f;
						spidy.unlinkedFromWebInThisFrame = true;
						spidy.webLaunchrDir = Vector3.Normalize(pad.RightGameAnalog());
						// Launches from the web always use zero delay, since the spider is off the
						// ground.
						spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.0f));
						return;
					}
				}
				// Spidy Dispara a click de raton
				if(spidy.canShotWeb && pad.GetGameButtonDown(ButtonType.LeftTriggerPC)) {
					Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					wp.z = 0;
					spidy.webLaunchrDir = wp - spidy.transform.position;
					spidy.webLaunchrDir.Normalize();
					spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.0f));
					return;
				}
				if(pad.GetGameButtonDown(ButtonType.Shot)) {
					spidy.webController.SpiderWebShootConeFactor = 4.0f;
					spidy.webLaunchrDir = spidy.CalculateWebShotDirection();
					spidy.unlinkedFromWebInThisFrame = true;
					spidy.stateMachine.ChangeState(new WebLaunch_BhvSpidy(0.0f));
					return;
				}
				
				// SplitThread(-1) releases the web before returning to the ground state.
				if( pad.GetGameButtonDown(ButtonType.Jump) ) {
					spidy.webController.SplitThread(-1);
					spidy.unlinkedFromWebInThisFrame = true;
					spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
					return;
				}
				
				float climbValue;
				// Up/Down
				{
					// Past the dead zone, stick y is scaled by separate up and down speeds and by
					// deltaTime. Example: y = -0.5, webClimbSpeedDown 20 and deltaTime 0.02 give
					// -0.2 passed to Up.
					float	direction_up_y  = pad.LeftGameAnalog().y;
					if ( System.Math.Abs (direction_up_y) > spidy.joystickDeathZoneWeb) {
						if( direction_up_y > 0 ){
							climbValue = spidy.movement.webClimbSpeedUp * direction_up_y  *Time.deltaTime;
						}else{
							climbValue = spidy.movement.webClimbSpeedDown * direction_up_y  *Time.deltaTime;
						}
						
						// Casts 4.1 units along the spider's local down against this layer mask. A
						// hit surface with normal y above 0.3 blocks downward climbing, so
						// climbValue is zeroed.
						int layers = 528;
						RaycastHit hitInfo;
						Vector3 normal = new Vector3();
						
						normal = -spidy.transform.up;
						bool bhit = Physics.Raycast(spidy.GetDummyPivot(), normal, out hitInfo, 4.1f, layers );
						if(bhit){
							if(hitInfo.normal.y > 0.3f && climbValue < 0){
								climbValue = 0;
							}
						}
						spidy.webController.Up(climbValue);
					}else{
						climbValue = 0.0f;
					}
					// Records the climb applied this frame; it is 0 inside the dead zone.
					spidy.climbVelocity = climbValue;
				}
				// X
				{
					float	direction_up_x 	= pad.LeftGameAnalog().x;
					if ( System.Math.Abs (direction_up_x) > spidy.joystickDeathZoneWeb) {
						// The impulse grows with the cube of the rope's length fraction. A
						// half-length rope multiplies it by 1.125, and a full-length rope doubles
						// it.
						float ropeCurvatureFactor = spidy.movement.swingImpulseWebLengthFactor;
						float ropeLengthFactor01 = spidy.webController.GetLastWeb().GetLength() / spidy.webController.SpiderWebMaxLength;
						ropeCurvatureFactor *= 1.0f + ropeLengthFactor01 * ropeLengthFactor01 * ropeLengthFactor01;
						float swingLateralImpulse = spidy.movement.swingImpulse * Time.deltaTime;
						swingLateralImpulse *= ropeCurvatureFactor;
						// The push direction blends the current velocity direction and the stick
						// direction by their weights.
						Vector3 swingWeightSpidyVelocityDir = spidy.GetVelocity().normalized * spidy.movement.swingImpulseWeightSpidyVelocityDir
							+ pad.LeftGameAnalog().normalized * spidy.movement.swingImpulseWeightLeftAnalogStickDir;
						// If the blend's x points against the stick, the impulse is negated so
						// that the force follows the stick's side.
						if(System.Math.Sign(direction_up_x) != System.Math.Sign(swingWeightSpidyVelocityDir.x)) {
							swingLateralImpulse *= -1;
						}
						// Caps the impulse at swingMaxImpulseAceleration and zeroes it above
						// swingMaximumVelocity; the speeds are compared squared.
						float swingAceleration = Mathf.Min(swingLateralImpulse, spidy.movement.swingMaxImpulseAceleration);
						float swingMaximumVelocitySquare = spidy.movement.swingMaximumVelocity*spidy.movement.swingMaximumVelocity;

						if(spidy.GetVelocity().sqrMagnitude > swingMaximumVelocitySquare) {
							swingAceleration = 0.0f;
						}
						
						spidy.webController.AddForce(swingWeightSpidyVelocityDir*swingAceleration);
					}
				}
				// Pushes the spider away from the first node of the last web with a fixed
				// magnitude each controlled frame; this push is not scaled by deltaTime.
				Vector3 direction = spidy.transform.position - spidy.webController.GetLastWeb().GetFirstNodePosition();
				direction.Normalize();
				direction *= spidy.movement.swingImpulseCentrifugalForce;
				spidy.webController.AddForce(direction);
			}
		}
	}
	
	public void Exit(SpidyController spidy) {
	}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
		switch (e) {
		case ESpidyEvent.DidLand:
			if (param is Collision){
				Collision collision = (Collision)param;
				// A collision faster than 80 removes control for 1 second and plays the beaten
				// facial reaction if one exists.
				if (collision.relativeVelocity.magnitude > 80.0f) {
					spidy.timeWithoutControl = 1.0f;
					if (SpidyFacialAnimation.Instance != null) {
						SpidyFacialAnimation.Instance.OnBeaten();
					}
				}
				// Terrain within 45 degrees of up counts as floor. The thread is cut, the spider
				// snaps 4 units above the contact point and returns to the ground state.
				if(collision.gameObject.layer == Layers.Terrain) {
					float angle = Vector3.Angle(collision.contacts[0].normal, Vector3.up);
					if(angle < 45) {
						spidy.webController.SplitThread(-1);
						// Ground level sticky feeling
						spidy.transform.position = new Vector3(spidy.transform.position.x, collision.contacts[0].point.y + 4, spidy.transform.position.z);
						spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
					}
				}
			}
			break;
		case ESpidyEvent.ReceiveDamageFromContact:
			if (param is DamageInfo){
				// Any DamageInfo contact cuts the thread, whether or not the spider survives.
				spidy.webController.SplitThread (0);
				if(spidy.CurrentLifePoints <= 0) {
					spidy.LaunchSpidyDeadEffect();
					spidy.stateMachine.ChangeState(new Stunned_BhvSpidy());						
				}
			}
			break;
		}
	}
}
