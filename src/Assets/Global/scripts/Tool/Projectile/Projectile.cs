/*
 * Moves a fired projectile toward a target point and destroys it once its lifetime has passed.
 * SetParameters, called by the launcher, chooses between two kinds of motion. One moves the
 * transform along a line as a trigger. The other applies a single physics velocity change on the
 * first FixedUpdate.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Projectile (Cualquier proyectil debe tenerlo)")]
public class Projectile : MonoBehaviour 
{
		public int lifeTime;
		private float timeCreated;
		private Vector3 startPosition;
		private Vector3 targetPosition;
		private int velocity;
		private float distance;
		private bool hasKinematic;
		private float dt;
		private bool launched;
		
		void Awake()
		{
			timeCreated = Time.timeSinceLevelLoad;
			hasKinematic = false;
			dt = 0;
			launched = false;
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
		}
	
		void FixedUpdate()
		{
			float time = Time.timeSinceLevelLoad;
	
			// Age is cut to whole seconds, so with a lifeTime of 3, an age of 2.9 survives and 3.0
			// is destroyed.
			if ((int)(time - timeCreated) >= lifeTime)
			{
				Destroy(this.gameObject);
			}
			else if (hasKinematic)
			{
			        transform.position = Vector3.Lerp(startPosition, targetPosition, dt);
                // dt is the fraction of the path covered. With a velocity of 10 and a distance of
                // 20, each 0.02 step adds 0.01, so the path takes 2 seconds.
                dt += velocity * Time.deltaTime / distance;
            }
       else if (!launched) {
				// A one-time velocity change toward the target, after which physics moves the
				// projectile.
				rigidbody.AddForce ((targetPosition - startPosition).normalized * (float)velocity, ForceMode.VelocityChange);
				launched = true;
			}
		}
	
		public void SetParameters(int velocity, Vector3 startPosition, Vector3 targetPosition, bool hasKinematic)
		{
			this.velocity = velocity;
			this.startPosition = startPosition;
			this.targetPosition = targetPosition;
			this.distance = Vector3.Distance(this.startPosition, this.targetPosition);
			if (hasKinematic) 
			{
				// Kinematic projectiles become triggers so they pass through colliders instead of
				// bouncing.
				collider.isTrigger = true;		
			}
			else 
			{
				collider.isTrigger = false;				
			}
			this.hasKinematic = hasKinematic;
			
		}
		
}
