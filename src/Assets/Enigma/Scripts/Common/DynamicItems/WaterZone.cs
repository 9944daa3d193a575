using UnityEngine;

/**
 * Una zona de trigger para informar de que estamos en un nivel del agua
 * La idea es un sendmessage de los objetos que estan en su zona de influencia para informarles de que
 * "ahora estan en el agua" a partir de una altura
 */
[RequireComponent( typeof(BoxCollider) )]
[AddComponentMenu("- Enigma -/Item/Water zone")]
public class WaterZone : MonoBehaviour {
	
	private float waterLevel;
	
	// Use this for initialization
	void Start () {
		BoxCollider waterZone = GetComponent<BoxCollider>();
		waterZone.isTrigger = true;
		waterLevel = waterZone.bounds.max.y;	
	}
	
	void OnTriggerEnter(Collider other)
	{
		other.gameObject.SendMessage("OnEnterInWater", waterLevel,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerStay(Collider other)
	{
		other.gameObject.SendMessage("OnStayInWater", waterLevel,SendMessageOptions.DontRequireReceiver);	
	}
	
	void OnTriggerExit(Collider other)
	{
		other.gameObject.SendMessage("OnExitFromWater",SendMessageOptions.DontRequireReceiver);	
	}
}
