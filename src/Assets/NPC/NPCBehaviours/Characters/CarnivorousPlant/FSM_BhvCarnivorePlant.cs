/*
 * Finite-state behaviours for the carnivorous plant. Idle watches the distance to entity.focus and
 * moves to IdleToAlert or Attack by range. Hiding waits hidingTime seconds, then returns to Idle.
 * IdleToAlert waits until its transition clip's time reads zero, then goes to Alert.
 * ChewingAndSpitting holds the player's SpidyController inside the mouth. It keeps the caught
 * controller, its previous parent and the plant in fields between Enter and Exit, and it
 * subscribes to the spit-out message only for that span, so Enter and Exit must stay paired.
 */
using UnityEngine;
namespace Behaviours.CarnivorousPlant
{
    public class Idle : FSMState<CarnivorePlant>
    {
        public Idle () {}
        public void Enter ( CarnivorePlant entity)
        {
            entity.animationCatalog.CrossFade("Idle");
            // The mouth collider is solid while idle; ChewingAndSpitting turns it into a trigger.
            entity.mouth.collider.isTrigger = false;
            entity.PlaySound("Sound_NPC_CarnivorousPlant_Idle");
        }
        public void Execute ( CarnivorePlant entity)
        {
            // The alert band runs from alertRange down to, but not including, attackRange: with
            // alertRange 10 and attackRange 3, a distance of 5 goes to IdleToAlert, 2 goes to
            // Attack and 12 stays in Idle.
            float distance = Vector3.Distance( entity.focus.position, entity.transform.position);
            if(distance <= entity.alertRange && distance > entity.attackRange)
            {
                entity.ChangeState ( CarnivorePlant.State.IdleToAlert );
                return;
            }
            if( distance <= entity.attackRange)
            {
                entity.ChangeState ( CarnivorePlant.State.Attack );
                return;
            }
        }
        public void Exit ( CarnivorePlant entity)
        {
        }
        
		public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
		}
	}
    public class Hiding : FSMState<CarnivorePlant>
    {
        private float elapsedTime;

        public Hiding(){}
        public void Enter ( CarnivorePlant entity)
        {
            entity.animationCatalog.CrossFade("Idle");
			// The timer is reset on each entry, so every hide lasts the full hidingTime, counted
			// from Enter by summing per-frame deltaTime.
			elapsedTime = 0;
            entity.PlaySound("Sound_NPC_CarnivorousPlant_Hiding");
        }
        public void Execute ( CarnivorePlant entity)
        {
			elapsedTime += Time.deltaTime;
            if (elapsedTime >= entity.hidingTime)
            {
                entity.ChangeState ( CarnivorePlant.State.Idle );
            }
        }
        public void Exit ( CarnivorePlant entity)
        {
        }
        
		public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
		}
	}
    public class IdleToAlert : FSMState<CarnivorePlant>
    {
        public IdleToAlert () {}
        public void Enter ( CarnivorePlant entity)
        {
            entity.animationCatalog.CrossFade("Trans01");
            entity.PlaySound("Sound_NPC_CarnivorousPlant_IdleToAlert"); 
        }
        public void Execute ( CarnivorePlant entity)
        {
            // The clip state is looked up by name each frame, and the state changes as soon as
            // that clip's playback time is zero or less.
            AnimationState animState = entity.animationCatalog["Trans01"];
             
            if(animState.time <= 0)   //después de hacer la transicion pasamos a FSM_BhvCarnivorousPlant_Alert
            {
                entity.ChangeState ( CarnivorePlant.State.Alert );
            }
        }
        public void Exit ( CarnivorePlant entity)
        {
        }
        public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
			
		}

	}
    public class ChewingAndSpitting : FSMState<CarnivorePlant>
    {
        /// <summary>
        /// The controller is cached across entries and is looked up from focus only while it is
        /// null.
        /// </summary>
        private SpidyController spidyController;
        /// <summary>
        /// This is the parent the controller had before being caught; Exit restores it and then
        /// clears it.
        /// </summary>
        private Transform spidyOldParent;
        /// <summary>
        /// This is the plant that ran Enter; SpitOut compares message senders against it.
        /// </summary>
        private CarnivorePlant targetPlant;
        public ChewingAndSpitting () {}
        public void Enter ( CarnivorePlant entity)
        {
            entity.animationCatalog.CrossFade("SpitOut");
            entity.PlaySound("Sound_NPC_CarnivorousPlant_SpitOut");
            targetPlant = entity; // Para poder comrobar con el mensaje que es sobre la planta correcta
            entity.mouth.collider.isTrigger = true; // Para poder detectar a Spidy dentro.
            // Enter freezes the player: the caught flag is set, control is removed, its collider
            // becomes a trigger and gravity is turned off, then it is parented to mouthCenter and
            // snapped to that position.
            if(spidyController == null && entity.focus != null)
            {
                spidyController = entity.focus.GetComponent<SpidyController>();
            }
            if(spidyController != null)
            {
                spidyController.SetCaught( true ) ;
                spidyController.SetCanControl(false);
                spidyController.collider.isTrigger = true;
                spidyController.rigidbody.useGravity = false;
                spidyOldParent = spidyController.transform.parent;
                spidyController.transform.parent = entity.mouthCenter;
                spidyController.transform.position = entity.mouthCenter.position;
            }
			// The listener is added on every Enter and removed in Exit, so every plant in this
			// state receives each MessageSpitOut broadcast, and SpitOut filters by sender.
			MessageDispatcher<MessageArgs>.AddListener(CarnivorePlant.MessageSpitOut, SpitOut);
        }
        public void Execute ( CarnivorePlant entity)
        {
            // This keeps the player pinned to mouthCenter every frame while chewing.
            spidyController.transform.position = entity.mouthCenter.position;
        }
        public void Exit ( CarnivorePlant entity)
        {
            // Release order: control and the old parent are restored, gravity comes back and the
            // plant is flagged justAttacked. The player is then placed at mouthCenter with z
            // forced to 0 and put into FreeFly_BhvSpidy, and its velocity is reset before the spit
            // velocity is added.
            if( spidyController != null)
            {
                spidyController.SetCanControl(true);
                spidyController.transform.parent = spidyOldParent;
                spidyController.rigidbody.useGravity = true;
                entity.justAttacked = true;
                spidyOldParent = null;
                spidyController.transform.position = entity.mouthCenter.position;
                spidyController.transform.position = new Vector3( spidyController.transform.position.x, spidyController.transform.position.y, 0 );
                spidyController.collider.isTrigger = false;
                spidyController.stateMachine.ChangeState(new FreeFly_BhvSpidy());
                spidyController.ResetVelocity();
                if (entity.targetedThrow)
                {
                    // The launch velocity is GetSpittingDirection times trowingSpeed; for example,
                    // a speed of 20 and a direction of (-1,0,0) gives (-20,0,0).
                    spidyController.AddVelocity(GetSpittingDirection(entity)*entity.trowingSpeed);
                }
                else
                {
					spidyController.AddVelocity(GetSpittingDirection(entity)*entity.trowingSpeed);
                }

                targetPlant = null;
                spidyController.SetCaught(false);
            }
			MessageDispatcher<MessageArgs>.RemoveListener(CarnivorePlant.MessageSpitOut, SpitOut);
        }
        
		public void OnEvent(CarnivorePlant entity, ESpidyEvent e, object param)
		{
			
		}

        /// <summary>
        /// Without targetedThrow, the direction lies on x only and is the sign of the negated
        /// transform.right.x, so a plant whose right vector points to +x spits toward -x, and a
        /// right.x of 0 yields +1 because Mathf.Sign returns 1 for zero. With targetedThrow, target
        /// is normalized and used as the direction.
        /// </summary>
        Vector3 GetSpittingDirection(CarnivorePlant entity)
        {
            if (!entity.targetedThrow)
				return new Vector3(Mathf.Sign(-entity.transform.right.x), 0, 0).normalized;
			else
				return entity.target.normalized;
        }

        /// <summary>
        /// The handler acts only when the sender's parent transform is this plant's transform, and
        /// then switches that plant to Attack.
        /// </summary>
        private void SpitOut(string eventType, MessageArgs ma)
        {
            
            if(ma.sender.transform.parent == targetPlant.transform)
            {
                targetPlant.ChangeState( CarnivorePlant.State.Attack );
            }
        }
	}
}
