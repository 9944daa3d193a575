/*
 * Freezes a Player-tagged collider that enters the trigger within 0.8 s of its last kill, so a
 * player respawned inside it cannot move until it leaves. The flag set on entry decides whether
 * OnTriggerStay keeps sending DenyControl every physics step. Exiting clears the flag and sends
 * AllowControl.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/On Respawn Blocked Control Triggered")]
[RequireComponent(typeof (BoxCollider))]
[RequireComponent(typeof (DrawGizmoIcon))]
public class OnRespawnBlockedControlOnTrigger : MonoBehaviour {
	
	private bool swSpidyNotInsideAtStart = true;
	
	void Awake () 
	{
		swSpidyNotInsideAtStart = true;
	}
	
	void Start () 
	{
		swSpidyNotInsideAtStart = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Player"))
		{
			float timeSinceLastKill = other.gameObject.GetComponent<SpidyController>().timeSinceLastKill;
			// Below 0.8 s the player counts as just respawned here and is stopped; otherwise it
			// walked in and is left free.
			if(timeSinceLastKill < 0.8f)
			{
				swSpidyNotInsideAtStart = true;
		     	MessageDispatcher<MessageArgs>.DispatchTo(
							"SpidyController.DenyControl",other.gameObject,
							 new MessageArgs(this,0.0f));
				other.rigidbody.Sleep();
				other.rigidbody.velocity = Vector3.zero;
			}else {
				swSpidyNotInsideAtStart = false;
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag.Equals("Player"))
		{
			if(swSpidyNotInsideAtStart){
			     	MessageDispatcher<MessageArgs>.DispatchTo(
								"SpidyController.DenyControl",other.gameObject,
								 new MessageArgs(this,0.0f));
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag.Equals("Player"))
		{
			swSpidyNotInsideAtStart = false;
	     	// Sent on every Player exit, whether or not control was denied.
	     	MessageDispatcher<MessageArgs>.DispatchTo(
					"SpidyController.AllowControl",other.gameObject,
					 new MessageArgs(this,0.0f));
			
		}
	}
}
