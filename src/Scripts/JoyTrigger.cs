/*
 * Sends OnJoy to whatever enters its trigger; objects with no handler are skipped.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Spidy facial: Joy")]
public class JoyTrigger : MonoBehaviour
{
	public void Awake() 
	{
		
	}
	
	public void OnTriggerEnter(Collider other) 
	{
		other.gameObject.SendMessage("OnJoy", SendMessageOptions.DontRequireReceiver);
	}
}
