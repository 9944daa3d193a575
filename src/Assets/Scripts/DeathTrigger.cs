using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Death Trigger (Death zone)")]
[RequireComponent(typeof(Collider))]
public class DeathTrigger : MonoBehaviour {
	
	public DeathTrigger() {
	}

	public void Awake () 
	{
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Detect collision with Spidy
	// Version:
	//	1.0
	//--------------------------------------------------------------------
	public void OnTriggerEnter(Collider other) 
	{
		other.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);  
	}
	
	//--------------------------------------------------------------------
	// Description:
	//	Define how Death Zone is draw in the scene
	// Version:
	//	1.0
	//--------------------------------------------------------------------
	public void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "rip-icon.png");
	}
}
