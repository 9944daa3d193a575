/*
 * Keeps a list of the GameObjects currently inside its collider, adding on enter and removing on
 * exit, and logs an error at start if parentObject is unassigned.
 */
using UnityEngine;
using System.Collections.Generic;


/*

Una zona en la que se detectan efectos. Adopta la información (GameObject) del objeto padre

*/

[RequireComponent(typeof(Collider))]
[AddComponentMenu("- Enigma -/Item/Zone detector")]
public class ZoneTriggerDetector : MonoBehaviour {

	public GameObject parentObject;
	public List<GameObject> objectsInside;
	
	// Use this for initialization
	void Start () {
		if(parentObject == null) Debug.LogError("parentObject no inicializado.");
	}
	
	public void OnTriggerEnter(Collider other) {
		// Duplicates are allowed. An object with several colliders is added once per collider, and
		// each exit removes one entry.
		objectsInside.Add(other.gameObject);
	}
	
	public void OnTriggerExit(Collider other) {
		objectsInside.Remove(other.gameObject);
	}

	/// <summary>
	/// Orders positions nearest-first by squared distance, which skips the square root and gives
	/// the same order, and returns 0 for ties.
	/// </summary>
	private int CompareByDistance(Vector3 object0,Vector3 object1){
		float distance0Squared = (transform.position - object0).sqrMagnitude;
		float distance1Squared = (transform.position - object1).sqrMagnitude;
		
		if (distance0Squared == distance1Squared) {
			return 0;
		}
		else if (distance0Squared > distance1Squared) {
			return +1;
		}
		else {
			return -1;
		}
	}
	
}
