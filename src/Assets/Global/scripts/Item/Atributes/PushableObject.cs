/*
 * Lets a rigidbody be pushed by Spidy and plays a push sound while it moves. Start on the original
 * component adds a child box trigger about 10% larger than the object's collider. A second
 * PushableObject on that child sets SpidyController.pushingObj on enter and clears it on exit.
 * Update on the original scales and plays the push clip from the rigidbody's speed.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/PushableObject")]
public class PushableObject : MonoBehaviour
{
	public AudioClip pushObjAudioClip;
	[NonSerialized]
	public bool IsParentObj = true;
	
	void Start()
	{
		bool isPushable = true;
		// A parent without this component leaves isPushable true. Only a parent that has it, as
		// the generated child does, blocks a further child.
		if (this.transform.parent == null) 
		{
			isPushable = true;
		}
		else if (this.transform.parent.GetComponent<PushableObject>() != null) 
		{
			isPushable = false;
		}
		
		if (isPushable) 
		{
			GameObject newPushableObject = new GameObject();
			newPushableObject.name = "PushableObjectTrigger";
			
			newPushableObject.transform.parent = this.transform;
			newPushableObject.transform.position = this.transform.position; 
			newPushableObject.transform.localScale = new Vector3(1, 1, 1);
			
			newPushableObject.gameObject.AddComponent<BoxCollider>();
			BoxCollider newPushableObjectCollider = (BoxCollider)newPushableObject.collider;
			// bounds.size is in world units, so each axis is divided by this object's scale to get
			// local units. For example, bounds 4 wide at scale 2 gives 2, then ×1.1 gives 2.2
			// local, or 4.4 in world space.
			newPushableObjectCollider.size = this.collider.bounds.size;
            newPushableObjectCollider.size = new Vector3(
                newPushableObjectCollider.size.x / this.transform.localScale.x,
                newPushableObjectCollider.size.y / this.transform.localScale.y,
                newPushableObjectCollider.size.z / this.transform.localScale.z);
			newPushableObjectCollider.size *= 1.1f;
			// Centred on the child, which sits at this object's position.
			newPushableObjectCollider.center = new Vector3(0, 0, 0);
			newPushableObjectCollider.isTrigger = true;
			
			newPushableObject.AddComponent<PushableObject>();
			PushableObject pushableTrigger = newPushableObject.GetComponent<PushableObject>();
			// The original keeps true, so only the child trigger handles enter and exit.
			pushableTrigger.IsParentObj = false;
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (this.IsParentObj) 
		{
			return;
		}

		SpidyController spidyController = collider.gameObject.GetComponent<SpidyController>();
		if (spidyController != null) 
		{
			spidyController.pushingObj = this.gameObject;
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (this.IsParentObj) 
		{
			return;
		}
		
		SpidyController spidyController = collider.gameObject.GetComponent<SpidyController>();
		if (spidyController != null) 
		{
			spidyController.pushingObj = null;
		}
	}

	void Update()
	{
		// Moving above 0.001 counts as being pushed.
		if (this.rigidbody != null && this.rigidbody.velocity.magnitude > 0.001f) 
		{
			if (this.audio != null) 
			{
                // Volume is speed divided by 10, so a speed of 5 gives 0.5.
                this.audio.volume = 1.0f*this.rigidbody.velocity.magnitude/10.0f;
				if (this.audio.clip != pushObjAudioClip) 
				{
					this.audio.clip = pushObjAudioClip;
				}
				if (!this.audio.isPlaying) 
				{
					this.audio.Play();
				}
			}
		}
		else if (this.audio != null && this.audio.clip == pushObjAudioClip)
		{
			this.audio.Stop();
		}
	}	
}
