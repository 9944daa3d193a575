/*
 * Holds the states that drive BigAlienFish_Path through its state machine. IdleState waits out
 * delayTime when playOnAwake is set and then switches to Walking. LaunchState and RunningState do
 * nothing in any callback. WalkingState moves the entity along its iTweenPath nodes one segment at
 * a time. At the last node it either restarts from node 0 or walks the nodes back in reverse, and
 * it drops to Idle when stopAtTheEnd is set.
 */
using UnityEngine;
using System;

namespace Behaviours.BigAlienFish_PathStates
{ 
	public class IdleState : FSMState <BigAlienFish_Path> 
	{
		/// <summary>
		/// Never reset in Enter, so time already waited carries over if Idle is entered again.
		/// </summary>
		private float currentTime;
		#region IFSM implementation
		
		public void Enter (BigAlienFish_Path entity)
		{
		}
		
		public void Execute (BigAlienFish_Path entity)
		{
			if (entity.freezed)
				return;

			if (entity.playOnAwake)
			{
				if (entity.delayTime > currentTime)
				{
					currentTime += Time.deltaTime;
					return;
				}

				entity.ChangeState(BigAlienFish_Path.State.Walking);
			}
		}
		
		public void Exit (BigAlienFish_Path entity)
		{
		}
		
		public void OnEvent (BigAlienFish_Path entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
	
	public class LaunchState : FSMState <BigAlienFish_Path>
	{
		#region IFSM implementation
		
		public void Enter (BigAlienFish_Path entity)
		{
		}
		
		public void Execute (BigAlienFish_Path entity)
		{
		}
		
		public void Exit (BigAlienFish_Path entity)
		{
		}
		public void OnEvent (BigAlienFish_Path entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
	
	public class RunningState : FSMState <BigAlienFish_Path>
	{
		#region IFSM implementation
		
		public void Enter (BigAlienFish_Path entity)
		{
		}
		
		
		public void Execute (BigAlienFish_Path entity)
		{
		}
		
		public void Exit (BigAlienFish_Path entity)
		{
		}
		public void OnEvent (BigAlienFish_Path entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
	
	public class WalkingState : FSMState <BigAlienFish_Path>
	{
		Vector3 initPosition;
		Vector3 targetPosition;
		
		int targetNode;
		int prevTargetNode = 0; 
		
		float dt = 0.0f;
		#region IFSM implementation
		
		public void Enter (BigAlienFish_Path entity)
		{
			// Requires at least two path nodes. The first segment lerps from node 0 itself, not
			// from the entity's current position.
			initPosition = entity.GetComponent<iTweenPath>().nodes[0];

			dt = 0.0f;
			targetNode = 1;
			prevTargetNode = 0;
			
			targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
			
			if (initPosition.x > targetPosition.x)
			{
			}
		}
		
		public void Execute (BigAlienFish_Path entity)
		{
			// Arrival compares x and y truncated to int, so reaching the same unit cell counts; z
			// is ignored.
			if ((int)entity.transform.position.x == (int)targetPosition.x && (int)entity.transform.position.y == (int)targetPosition.y) 
			{ 
				// End nodes flip or restart the walk. If reStart is false, reaching the last node
				// sets targetNode to nodeCount-2 and prevTargetNode above it, so the walk
				// reverses.
				if (targetNode == 0 || targetNode == entity.GetComponent<iTweenPath>().nodeCount - 1) 
				{ 
					if (targetNode == 0) 
					{ 
						dt = 0.0f; 
						targetNode++; 
						initPosition = entity.transform.position; 
						prevTargetNode = 0;
					} 
					else
					{ 
						if (entity.reStart) 
						{ 
							dt = 0.0f; 
							targetNode = 1; 
							initPosition = entity.GetComponent<iTweenPath>().nodes[0]; 
							prevTargetNode = 0;
						} 
						else 
						{ 
							dt = 0.0f; 
							targetNode--; 
							initPosition = entity.transform.position; 
							prevTargetNode = targetNode + 1;
						}
					} 
					targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode]; 
					if (entity.stopAtTheEnd) 
					{ 
						entity.playOnAwake = false; 
						entity.ChangeState(BigAlienFish_Path.State.Idle); 
					} 
					else 
					{ 
					} 
				} 
				else 
				{ 
					// Direction is read from prevTargetNode versus targetNode: lower means walking
					// forward.
					if (prevTargetNode < targetNode) 
					{
						targetNode++; 
						prevTargetNode++;
						initPosition = entity.transform.position; 
						targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode]; 
						dt = 0.0f; 
					} 
					else 
					{
						targetNode--; 
						prevTargetNode--;
						initPosition = entity.transform.position; 
						targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode]; 
						dt = 0.0f; 
					} 
				} 
				
			}
			else 
			{ 
				Vector3 nextPosition = Vector3.Lerp(initPosition, targetPosition, dt);
				
				Vector3 direction = nextPosition - entity.transform.position;
				// Skips rotation for near-zero steps, where Atan2 would give a meaningless
				// heading.
				if (direction.magnitude > 0.001f)
				{
					double angle = Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
					entity.transform.rotation = Quaternion.Euler(0, 0, (float)angle);
				}
				
				entity.transform.position = nextPosition; 
				
				// Advances the lerp fraction by a distance over the segment length. With velocity
				// 1, a segment of 4 and deltaTime 0.02, dt grows by 0.01 per frame, about 100
				// frames per segment.
				dt += (entity.velocity * 2 * Time.deltaTime) / Vector3.Distance(initPosition, targetPosition); 
			}

			// While walking, any pending shot flag is cleared and its timer zeroed each frame.
			if (entity.swShooting)
			{
				entity.swShooting = false;
				entity.fTimeFromShoot = 0.0f;
			}
			
		}
		
		public void Exit (BigAlienFish_Path entity)
		{
		}
		public void OnEvent (BigAlienFish_Path entity, ESpidyEvent e, object param)
		{
		}
		#endregion
	}
}
