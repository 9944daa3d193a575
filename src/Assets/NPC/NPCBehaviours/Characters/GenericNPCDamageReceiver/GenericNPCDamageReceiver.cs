/*
 * Counts hits from colliders tagged EnemyHitter and, when life reaches zero, marks the object dead
 * and launches it. A non-kinematic Rigidbody, added if missing, gets an upward force of 3000, the
 * layer switches to IgnoreCollisions and any SplineInterpolator is disabled.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Damage receiver")]
public class GenericNPCDamageReceiver : MonoBehaviour
{
	public int life = 1;
	internal bool alive = true;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	
	void OnCollisionEnter(Collision collision)
	{
		if(alive && (collision.collider.gameObject.tag == "EnemyHitter"))
		{
			life--;
			if(life <= 0)
			{
				alive = false;
				
				//Ragdoll
				Rigidbody body = GetComponent<Rigidbody>();
				if(body == null)
				{
					body = (Rigidbody)gameObject.AddComponent(typeof(Rigidbody));
				}
				body.isKinematic = false;
				body.AddForce(new Vector3(0, 3000, 0));
				gameObject.layer = Layers.IgnoreCollisions;
				SplineInterpolator interpolator = GetComponent<SplineInterpolator>();
				if(interpolator)
				{
					interpolator.enabled = false;
				}
			}
		}
	}
}
