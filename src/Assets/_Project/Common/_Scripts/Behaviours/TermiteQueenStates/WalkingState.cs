/*
 * Walks the termite queen back and forth along the nodes of its iTweenPath with the same
 * node-stepping scheme as the spitter soldier's walking state, but every path step is skipped when
 * the entity has no iTweenPath. Enter also disables the LookAtPlayer components and starts the Run
 * loop; Execute first handles death and damage timing, then moves. targetNode against
 * prevTargetNode gives the direction, dt the progress along the segment, and swRight whether the
 * model is turned, which Exit undoes.
 */
using UnityEngine;

namespace Behaviours.TermiteQueenStates
{
    public class WalkingState : FSMState<TermiteQueen>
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
		public void Enter (TermiteQueen entity)
		{
            // Without an iTweenPath nothing is set up, so the fields keep whatever an earlier
            // Enter left in them.
            if (entity.GetComponent<iTweenPath>())
            {
                initPosition = entity.GetComponent<iTweenPath>().nodes[0];
                dt = 0.0f;
                targetNode = 1;
                prevTargetNode = 0;
                targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];

                // A first segment heading left turns the model 180 degrees about y; swRight below
                // records that so Exit can turn it back.
                if (initPosition.x > targetPosition.x)
                {
                    entity.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
                }
                
                            
				foreach(LookAtPlayer lookComponent in entity.lookComponentList)
				{
					lookComponent.enabled = false;
				}
				entity.animationCatalog.CrossFade("Run");
				entity.PlaySound("Sound_NPC_TermiteQueen_Walk", false);
                swRight = initPosition.x <= targetPosition.x;
            }
		}

		public void Execute (TermiteQueen entity)
		{
			// While swDeath is set only the Death timer runs, and the early return stops all
			// movement and damage handling.
			if(entity.swDeath)
	        {		          
	          AnimationState currDeathAnim = entity.animationCatalog["Death"];
			  entity.fTimeFromDeath += Time.deltaTime;
	          if(entity.fTimeFromDeath >= currDeathAnim.length)
	          {
	          }
				return;
	        }
			
			// Damage replays the Death cross-fade each call while movement continues; after one
			// Death clip length it returns to Run, replays the walk sound and resets velocity to
			// initialVelocity.
			if(entity.swDamaged)
	        {		          
	          	entity.animationCatalog.CrossFade("Death");
				AnimationState currHitAnim = entity.animationCatalog["Death"];
			  	entity.fTimeFromHit += Time.deltaTime;
	          	if(entity.fTimeFromHit >= currHitAnim.length)
	          	{
		            entity.animationCatalog.CrossFade("Run");
					entity.PlaySound("Sound_NPC_TermiteQueen_Walk", false);

		            entity.swDamaged = false;
					entity.fTimeFromHit = 0.0f;
					entity.velocity = entity.initialVelocity;
	          	}
	        }
			
            if(entity.GetComponent<iTweenPath>())
            {
                // Arrival compares truncated x and y only, so reaching the node's unit cell is
                // enough; e.g. 5.8 and 5.2 both give 5.
                if ((int)entity.transform.position.x == (int)targetPosition.x && (int)entity.transform.position.y == (int)targetPosition.y)
                {
                    // At node 0 or the last node the walk turns back, restarts from node 0 when
                    // reStart is set, or stops in Idle when stopAtTheEnd is set.
                    if (targetNode == 0 || targetNode == entity.GetComponent<iTweenPath>().nodeCount - 1)
                    {
                        if (targetNode == 0)
                        {
                            dt = 0.0f;
                            targetNode++;
                            initPosition = entity.transform.position;
                            prevTargetNode = 0;
                        }
                        else if (entity.reStart)
                        {
                            // Same direction. no changes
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
                        targetPosition = entity.GetComponent<iTweenPath>().nodes[targetNode];

                        if (entity.stopAtTheEnd)
                        {
                            // playOnAwake is cleared so Idle does not send the queen straight back
                            // to Walking.
                            entity.playOnAwake = false;
                            entity.ChangeState(TermiteQueen.State.Idle);
                        }
                        else
                        {
                            if (!entity.reStart)
                            {
                                entity.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
                                swRight = !swRight;
                            }
                        }
                    }
                    else
                    {
                        // E.g. with nodes 0 to 2: 1 to 2 goes forward here, reversal at 2 sets
                        // target 1 and prev 2, the else branch then goes 1 to 0, and node 0 sends
                        // it forward again.
                        if (prevTargetNode < targetNode)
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
                    // Progress per call is velocity × 2 × deltaTime over the segment length, so
                    // speed is 2 × velocity units per second whatever the length; e.g. velocity 3,
                    // deltaTime 0.02, length 6 adds 0.02.
                    dt += (entity.velocity * 2.0f * Time.deltaTime) / (Vector3.Distance(initPosition, targetPosition));
                }
            }
		}

		public void Exit (TermiteQueen entity)
		{
			if(!swRight)
			{
				entity.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
				swRight = true;
			}
		}
			
		public void OnEvent( TermiteQueen entity, ESpidyEvent e, object param )
		{
		}
		#endregion
    }	
}
