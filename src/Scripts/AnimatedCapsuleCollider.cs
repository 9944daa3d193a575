/*
 * Grows the required capsule collider from almost nothing to its authored height and radius over
 * m_timeLenght seconds after Launch, then snaps it back to almost nothing. Start records the
 * authored size and moves the object back along local x by half the height. FixedUpdate then sets
 * x to that origin plus half the current height, so the centre always sits half a height past the
 * recorded origin. Launch only arms the growth, and calls made while it is running are ignored.
 */
using UnityEngine;


[AddComponentMenu("- Enigma -/Item/Atributes/Animated Capsule Controller (Anima una capsula, y hace que crezca en el tiempo)")]
[RequireComponent(typeof(CapsuleCollider))]

public class AnimatedCapsuleCollider : MonoBehaviour 
{
	public float m_timeLenght;
	
	private float m_iniTime;
	
	private float m_maxHeight;
	private float m_maxRadius;
	private float m_posX;
	
	private CapsuleCollider m_objTrigger;
	private bool m_swLaunched;
	
	void Start () 
	{
		m_objTrigger = GetComponent<CapsuleCollider>();
		if (m_objTrigger == null)
		{
			return;
		}
		
		m_maxHeight = m_objTrigger.height;
		m_maxRadius = m_objTrigger.radius;
		m_posX = m_objTrigger.transform.localPosition.x - m_objTrigger.height/2;
		
		m_objTrigger.height = 0.0001f;
		m_objTrigger.radius = 0.0001f;
		
		m_objTrigger.transform.localPosition = new Vector3(m_posX, 
			m_objTrigger.transform.localPosition.y, m_objTrigger.transform.localPosition.z);
	}
	
	void FixedUpdate() 
	{
		if (m_objTrigger && m_swLaunched)
		{
			m_iniTime += Time.deltaTime;
			
			// With m_timeLenght 2 and a 0.02 s physics step, the fraction reaches 0.5 after 50
			// steps, giving half the height and half the radius.
			float percentageTime = m_iniTime/m_timeLenght;
			
			if (percentageTime > 1)
			{
				m_swLaunched = false;
				m_iniTime = 0.0f;
				
				m_objTrigger.height = 0.0001f;
				m_objTrigger.radius = 0.0001f;
				
				m_objTrigger.transform.localPosition = new Vector3(m_posX,
					m_objTrigger.transform.localPosition.y, m_objTrigger.transform.localPosition.z);
			}
			else
			{
				m_objTrigger.height = percentageTime*m_maxHeight;
				m_objTrigger.radius = percentageTime*m_maxRadius;
				
				m_objTrigger.transform.localPosition = new Vector3(m_posX + m_objTrigger.height/2, 
					m_objTrigger.transform.localPosition.y, m_objTrigger.transform.localPosition.z);
			}
		}
	}
	
	public void Launch() 
	{
		if (m_objTrigger && !m_swLaunched)
		{
			m_swLaunched = true;
			m_iniTime = 0.0f;
		}
	}
	
}
