/*
 * Climbing state: each frame it reels the attached web in and leaves for the ground state as soon
 * as the web is no longer linked. Two downward raycasts from points above the spider, turned with
 * its z rotation, decide whether ground is close. The spider switches to hanging once the web is
 * short or the climb has run long enough. Damage or a forced unlink cuts the thread and drops the
 * spider to the ground state.
 */
using UnityEngine;

using MessageNamesSpawner = InfSpawner.MessageNames;

public class ClimbWeb_BhvSpidy : FSMState<SpidyController> {
	const float minTimeClimbing = 0.0f;
	const float maxTimeClimbing = 1.0f;
	const float minDistanceFromGround = 10.0f;

	/// <summary>
	/// Seconds spent in this state; it is reset in Enter and compared against the climbing limits
	/// each frame.
	/// </summary>
	float timeClimbing;

	public void Enter(SpidyController spidy) {
		timeClimbing = 0.0f;
	}
	
	public void Execute(SpidyController spidy) {
		timeClimbing += Time.deltaTime;
		if(!spidy.webController.IsLinked() ) {
			spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
			return;
		}
		// Frame-rate independent reel speed of 50 units per second, e.g. about 0.83 per frame at
		// 60 fps.
		float climbValueDistToEnd = 50.0f * Time.deltaTime;
		
		float right_ray	= 2.2f;
		float top_ray 	= 3.0f;
		
		int layers = 528;
		RaycastHit hitInfo1, hitInfo2;
		
		Vector3 downDir = Vector3.down;
		
		Transform spidyTransform = spidy.transform;
		// The probe points sit 2.2 units to each side and 3 above the spider, rotated by its z
		// angle so they follow its tilt.
		Vector3 point1 = spidyTransform.position + Quaternion.AngleAxis(spidyTransform.eulerAngles.z, Vector3.forward) * new Vector3(-right_ray, top_ray,0);
		Vector3 point2 = spidyTransform.position + Quaternion.AngleAxis(spidyTransform.eulerAngles.z, Vector3.forward) * new Vector3( right_ray, top_ray,0);
		// Each ray is 3 + 10 = 13 long, so from the probe height it reaches 10 below the spider's
		// own level.
		bool ground1   = Physics.Raycast(point1, downDir, out hitInfo1, top_ray+minDistanceFromGround, layers );
		bool ground2 = Physics.Raycast(point2, downDir, out hitInfo2, top_ray+minDistanceFromGround, layers );
		

		spidy.webController.Up(climbValueDistToEnd);
		if(ground1 || ground2) {
			// With ground below, it stops climbing once the web is within 1.5 times the minimum
			// length or after more than one second.
			if( spidy.webController.lastWeb.GetLength() <= spidy.webController.SpiderWebMinLength * 1.5f ||  timeClimbing > maxTimeClimbing) {
				spidy.stateMachine.ChangeState(Singleton<HangOnWeb_BhvSpidy>.Instance);
			}
		}
		else if( timeClimbing > minTimeClimbing ){
			spidy.stateMachine.ChangeState(Singleton<HangOnWeb_BhvSpidy>.Instance);
		}
	}
	
	public void Exit(SpidyController spidy) {
	}
	
	public void OnEvent(SpidyController spidy, ESpidyEvent e, object param) {
		switch (e) {
		case ESpidyEvent.MustUnlikFromWeb:
			spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
			spidy.webController.SplitThread (0);
			break;
		case ESpidyEvent.ReceiveDamageFromContact:
			if (param is DamageInfo){
				spidy.webController.SplitThread(0);
				spidy.stateMachine.ChangeState(Singleton<Ground_BhvSpidy>.Instance);
			}
		break;
		}
	}
}
