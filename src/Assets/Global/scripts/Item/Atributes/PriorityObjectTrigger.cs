/*
 * Gives an object a child sphere trigger of radius 40 that tells the Spidy controller which object
 * to prioritise while it is inside. Start on the original component builds the child and adds a
 * second PriorityObjectTrigger to it, with IsParentObj cleared. Only that child instance reacts to
 * trigger events. It sets priorityShotObj on enter and clears it on exit.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/PriorityObjectTrigger")]
public class PriorityObjectTrigger : MonoBehaviour
{
	[NonSerialized]
	public bool IsParentObj = true;
	
	void Start()
	{
		bool isPriority = true;
		// A parent without this component also leaves isPriority true. Only a parent that carries
		// it, which is the generated child's case, stops another child from being made, so there
		// is no endless nesting.
		if (this.transform.parent == null) 
		{
			isPriority = true;
		}
		else if (this.transform.parent.GetComponent<PriorityObjectTrigger>() != null) 
		{
			isPriority = false;
		}
		
		if (isPriority) 
		{
			GameObject newPriorityObject = new GameObject();
			newPriorityObject.name = "PriorityObject";
			
			newPriorityObject.transform.parent = this.transform;
			newPriorityObject.transform.position = this.transform.position; 
			
			newPriorityObject.gameObject.AddComponent<SphereCollider>();
			SphereCollider newPriorityObjectCollider = (SphereCollider)newPriorityObject.collider;
			newPriorityObjectCollider.isTrigger = true;
			newPriorityObjectCollider.radius = 40;
			
			newPriorityObject.AddComponent<PriorityObjectTrigger>();
			PriorityObjectTrigger priorityTrigger = newPriorityObject.GetComponent<PriorityObjectTrigger>();
			// Cleared after AddComponent. The original keeps the default true and ignores its own
			// trigger events.
			priorityTrigger.IsParentObj = false;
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
			// Stores the child trigger object, not its parent.
			spidyController.priorityShotObj = this.gameObject;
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
			spidyController.priorityShotObj = null;
		}
	}
}
