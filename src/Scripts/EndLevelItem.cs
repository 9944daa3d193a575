/*
 * Makes its collider a trigger. When an object named "Player Spidy" enters, it tells that object's
 * SpidyController the level is finished at this item's position.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/End level item")]
public class EndLevelItem : MonoBehaviour 
{
	Transform levelCompletedObject;
	bool levelFinished = false;
	LevelCompletedLoad levelCompletedLoad;
	
	void Start () 
	{
		collider.isTrigger = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player Spidy")
		{
			other.gameObject.GetComponent<SpidyController>().LevelFinished(this.transform.position);
		}	
	}
}
