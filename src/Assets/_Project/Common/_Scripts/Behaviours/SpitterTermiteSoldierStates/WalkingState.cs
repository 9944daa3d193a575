/*
 * Moves the spitter termite soldier back and forth along the nodes of its iTweenPath. Enter aims
 * from node 0 at node 1 and faces the model along that first segment. Each Execute either lerps
 * further along the current segment or, on arrival, picks the next node, turns back, restarts or
 * hands over to Idle. targetNode against prevTargetNode gives the direction of travel, and swRight
 * records whether the model is turned so Exit can undo it; these fields hold one walk's progress.
 */
using UnityEngine;

namespace Behaviours.SpitterTermiteSoldierStates
{
    public class WalkingState : FSMState<SpitterTermiteSoldier>
    {	
		#region private variables
		Vector3 initPosition;
		Vector3 targetPosition;
		int targetNode = 0;
		int prevTargetNode;
		float dt = 0;
		bool swRight = true; // Are the Spideman is looking at Right?.
		#endregion
		#region Constructor
		public WalkingState () 
		{

		}
		#endregion

		#region FSM Implementation
		public void Enter (SpitterTermiteSoldier entity)
		{
			initPosition = entity.GetComponent<iTweenPath>().nodes[0];
			dt = 0.0f;
            targetNode = 1;
            prevTargetNode = 0;
            targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
			
			if(initPosition.x > targetPosition.x)
			{
				entity.transform.Rotate( new Vector3(0.0f, 180.0f, 0.0f));
			}
                        
			entity.animationCatalog.CrossFade("Walking");
			entity.PlaySound("Sound_NPC_SpitterTermite_Walking", false);
			swRight = initPosition.x <= targetPosition.x;
		}

		public void Execute (SpitterTermiteSoldier entity)
		{
			
			// Arrival compares x and y truncated to integers and ignores z, so being in the same
			// unit cell is enough; e.g. x 3.9 and a target of 3.1 both give 3.
			if((int)entity.transform.position.x == (int)targetPosition.x && (int)entity.transform.position.y == (int)targetPosition.y)
			{
				if( targetNode == 0 || targetNode == entity.GetComponent<iTweenPath>().nodeCount - 1)
				{
					if(targetNode == 0)
					{
						dt = 0.0f;
						targetNode++;
						initPosition = entity.transform.position;
						prevTargetNode = 0;
					}
					else if(entity.reStart)
					{
						// Same direction. no changes
						dt = 0.0f;
						targetNode = 1;
						// Restarting sets the start point back to node 0, so the next Lerp jumps
						// the soldier there; no rotation follows, since the facing stays the same.
						initPosition = entity.GetComponent<iTweenPath>().nodes[0];
						prevTargetNode = 0;
					}
					else
					{
						dt = 0.0f;
						targetNode--;
						initPosition = entity.transform.position;
						// Reversing from the last node puts prevTargetNode above targetNode, so
						// the middle-node branch keeps counting down toward node 0.
						prevTargetNode = targetNode + 1;
					}
					targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
		            
					if(entity.stopAtTheEnd)
					{
						entity.playOnAwake = false;
						entity.ChangeState( SpitterTermiteSoldier.State.Idle );
					}
					else
					{
						if(!entity.reStart)
						{
		            		entity.transform.Rotate( new Vector3(0.0f, 180.0f, 0.0f));
		            		swRight = !swRight;
						}
					}
				}
				else
				{
					if(prevTargetNode < targetNode)
					{
						targetNode++;
						prevTargetNode++;
						initPosition = entity.transform.position;
            			targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];
						dt = 0;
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
		        entity.transform.position = Vector3.Lerp(initPosition, targetPosition, dt);
		        // dt is the fraction of the segment covered; dividing by segment length gives 2 ×
		        // velocity units per second. E.g. velocity 1, deltaTime 0.02, length 4 adds 0.01,
		        // about 100 calls per segment.
		        dt += (entity.velocity * 2.0f * Time.deltaTime)/(Vector3.Distance(initPosition, targetPosition));
			}
			
			if(entity.swShooting)
	        {		          
	          AnimationState currShootAnim = entity.animationCatalog["Shooting"];
			  // The shot clip is timed by hand: after one clip length of accumulated time, walking
			  // resumes and the timer resets.
			  entity.fTimeFromShoot += Time.deltaTime;
	          if(entity.fTimeFromShoot >= currShootAnim.length)
	          {
	            entity.animationCatalog.CrossFade("Walking");
	            entity.swShooting = false;
				entity.fTimeFromShoot = 0.0f;
	          }
	        }
		}

		public void Exit (SpitterTermiteSoldier entity)
		{
			if(!swRight)
			{
				entity.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
				swRight = true;
			}
		}
			
		public void OnEvent( SpitterTermiteSoldier entity, ESpidyEvent e, object param )
		{
		}
		#endregion
    }	
}
