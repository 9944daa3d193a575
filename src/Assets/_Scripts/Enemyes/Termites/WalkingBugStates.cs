/*
 * Holds two states for a walking bug's state machine. Rest waits delayTime seconds while
 * playOnAwake is set, then switches to Walk. Walk moves the bug along its iTweenPath nodes one
 * segment at a time. At either end of the path, Walk does one of three things: it stops in Rest
 * with playOnAwake cleared, so Rest never restarts it; it jumps back to node 0 when reStart is
 * set; or it reverses and turns 180 degrees.
 */
using UnityEngine;

namespace Behaviours.WalkingBugStates
{
	public class RestState : FSMState<WalkingBug>
	{
	private float currentTime;
	
		public void Enter(WalkingBug entity)
		{
			// The timer is reset on every entry, so the delay runs again each time the bug returns
			// to Rest.
			currentTime = 0;
		}

		public void Execute(WalkingBug entity)
		{
			if (entity.playOnAwake)
			{
				if (entity.delayTime > currentTime)
				{
					currentTime += Time.deltaTime;
				} else {
					entity.ChangeState(WalkingBug.State.Walk);
				}
			}
		}

		public void Exit(WalkingBug entity)
		{
		}

		public void OnEvent(WalkingBug entity, ESpidyEvent e, System.Object param)
		{
		}
	}

	public class WalkState : FSMState<WalkingBug>
	{
		Vector3 initPosition;
		Vector3 targetPosition;
		int targetNode;
		int prevTargetNode;
		float dt = 0;
		bool swRight = true;
        
		public void Enter(WalkingBug entity)
		{
			initPosition = entity.GetComponent<iTweenPath>().nodes[0];
			dt = 0;
			targetNode = 1;
			prevTargetNode = 0;
			targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
			
			if (initPosition.x > targetPosition.x) {
				entity.transform.Rotate(new Vector3(0,180,0));
			}
			
			swRight = true;
		}

		public void Execute(WalkingBug entity)
		{
			// Arrival compares truncated x and y only, so any position with the same whole-unit
			// values as the node counts as reached, and z is ignored.
			if ((int)entity.transform.position.x == (int)targetPosition.x && (int)entity.transform.position.y == (int)targetPosition.y){
				//If it has already reached the destination , changes the direction 
				if (targetNode == 0 || targetNode == (entity.GetComponent<iTweenPath>().nodeCount-1)) {
					if (targetNode == 0) {
						dt = 0;
						targetNode++;
						initPosition = entity.transform.position;
						prevTargetNode = 0;
					} else if (entity.reStart) {
						dt = 0;
						targetNode = 1;
						initPosition = entity.GetComponent<iTweenPath>().nodes[0];
						prevTargetNode = 0;
						
						entity.transform.position = initPosition;
					} else {
						dt = 0;
						// Reversing at the far end means that, with 5 nodes, target 4 becomes 3
						// and prevTargetNode becomes 4, so the downward branch below carries on.
						targetNode = targetNode - 1;
						initPosition = entity.transform.position;
						prevTargetNode = (targetNode + 1);
					}
					
					targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
					
					if (entity.stopAtTheEnd) {
						entity.playOnAwake = false;
						entity.ChangeState(WalkingBug.State.Rest);
					} else {
						if (!entity.reStart) {
							entity.transform.Rotate(new Vector3(0,180,0));
						}
						
						swRight = !swRight;
					}
				} else if (prevTargetNode < targetNode) {
					targetNode = targetNode + 1;
					prevTargetNode = prevTargetNode + 1;
					initPosition = entity.transform.position;
					targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
					dt = 0;
				} else {
					targetNode = targetNode - 1;
					prevTargetNode = prevTargetNode - 1;
					initPosition = entity.transform.position;
					targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
					dt = 0;
				}
			} else {
				entity.transform.position = Vector3.Lerp(initPosition, targetPosition, dt);
				// dt grows by the distance covered over the segment length. For example, velocity
				// 1, a 4-unit segment and deltaTime 0.02 give 1·2·0.02/4 = 0.01 per frame.
				dt = dt + entity.velocity * 2 * Time.deltaTime / Vector3.Distance(initPosition, targetPosition);
			}
		}

		public void Exit(WalkingBug entity)
		{
			if (!swRight) {
				entity.transform.Rotate(new Vector3(0,180,0));
				swRight = true;
			}
		}

		public void OnEvent(WalkingBug entity, ESpidyEvent e, System.Object param)
		{
		}
	}
}
