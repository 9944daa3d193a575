/*
 * Grabs the object the bat's trigger stored as its fruit, parenting it to the FruitNode child, and
 * settles the result when the pickup clip ends. The player, or any fruit when fastFruitCaugth is
 * set, uses the Attack clip and is attached from a quarter of its length; other fruit is attached
 * from the first frame. At the clip's end a held player is released, sent an instant-kill message
 * and the bat sleeps; other fruit is destroyed and the bat eats.
 */
using UnityEngine;

namespace Behaviours.BatStates
{
	public class PickUpFruitState : FSMState<Bat>
	{
		float time;

		public PickUpFruitState ()
		{
		}
		
		public void Enter (Bat entity)
		{


			// play pickup animation
			if (entity.GetFruit().name == "Player Spidy" || entity.fastFruitCaugth)
			{
				entity.animationCatalog.CrossFade("Attack");

				// The player loses control while held; control is handed back when the clip ends.
				if (entity.GetFruit().tag == "Player")
					entity.GetFruit().GetComponent<SpidyController>().SetCanControl(false);

				// play sound
				entity.PlaySound ("Sound_NPC_Batjocker_PickUpFruit", false);
			}
			else
			{
				entity.animationCatalog.CrossFade("BatPickUp");
			}


			time = 0;
		}
		
		public void Execute (Bat entity)
		{
			AnimationState anim;
			if (entity.GetFruit() != null && entity.GetFruit().name == "Player Spidy" || entity.fastFruitCaugth) 
			{
				anim = entity.animationCatalog["Attack"];	    
			}
			else
			{
				anim = entity.animationCatalog["BatPickUp"];
			}



			if (entity.GetFruit().tag == "Player" || entity.fastFruitCaugth)
			{
				// Example: a 2s Attack clip attaches the target once time reaches 0.5s, and again
				// on every later frame.
				if (time >= anim.length /4)
				{
					PickUpFruit(entity);
				}
			}
			else
			{
				PickUpFruit(entity);
			}



			time += Time.deltaTime;

			// wait until the animation is completed
			if (time >= anim.length)
			{
				GameObject fruit = entity.GetFruit();
				if (fruit != null)
				{
				    if (fruit.tag == "Player") 
					{
						entity.PlaySound ("Sound_NPC_Batjoker_EatFruit", false);

                        // Unparents and unfreezes the player before the kill message; spidyKilled
                        // then keeps Sleep from waking the bat again.
                        fruit.rigidbody.isKinematic = false;
                        fruit.transform.parent = null;
                        fruit.GetComponent<SpidyController>().SetDeathType(DeathTypes.IMPACTUP);

                        MessageArgs message = new MessageArgs(entity, 0);
                        MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent", fruit.gameObject, message);

						entity.GetFruit().GetComponent<SpidyController> ().SetCanControl (true);
						entity.SetFruit(null);  
                        entity.ChangeState(Bat.State.Sleep);
						entity.spidyKilled = true;                      
				    }
				    else 
					{
						GameObject.Destroy (fruit);
						entity.ChangeState(Bat.State.EatFruit);
					}
				}
				else
				{
					entity.ChangeState(Bat.State.EatFruit);
				}
			}
		}
		
		public void Exit (Bat entity)
		{
		}

		public void OnEvent (Bat entity, ESpidyEvent e, object param)
		{
		}

		void PickUpFruit(Bat entity)
		{
			GameObject fruit = entity.GetFruit();
			Transform node = entity.transform.Find ("NPC_Bat/FruitNode");
			
			if (node)
			{
				if (fruit.rigidbody)
				{
					fruit.rigidbody.isKinematic = true;
					fruit.rigidbody.WakeUp();
				}					
				
				fruit.transform.parent = node.transform;
				fruit.transform.position = node.transform.position;

                if (fruit.tag != "Player") 
					fruit.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                fruit.transform.rotation = node.transform.rotation;
			}
		}
        
    }
}
