/*
 * Pushes the object named "Player Spidy" with a set force while it is inside this box trigger. On
 * entry it also kills the player unless the current power-up is Buoyancy.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Buoyancy Triggered")]
[RequireComponent(typeof(DrawGizmoIcon))]
[RequireComponent(typeof(BoxCollider))]

public class BuoyancyTriggered : MonoBehaviour {
	public Vector3 m_velocity;
	public ForceMode m_forceMode;
	
	void Awake ()
	{
	}
	
	void OnTriggerEnter(Collider other)	{ 
		if (other.name == "Player Spidy") { 
			PowerUpController controller = other.gameObject.GetComponent<PowerUpController>();
			if (controller.GetCurrentPowerUpType() != PowerUpType.Buoyancy) {
				MessageArgs messageArg = new MessageArgs(this, 0);
				// InstantKillEvent is sent, but the entry force below is still applied.
				MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent",  other.gameObject, messageArg);		
			}
			other.rigidbody.AddForce(m_velocity, m_forceMode);
		}
	}
	
	void OnTriggerStay(Collider other)	{ 
		if (other.name == "Player Spidy") { 
			// Scaled by 30 and deltaTime; e.g. a 0.02 s step with m_velocity (0,10,0) adds
			// (0,6,0).
			other.rigidbody.AddForce(m_velocity * 30f * Time.deltaTime, m_forceMode);
		}
	}
	
	void OnTriggerExit(Collider other)	{
	}
}
