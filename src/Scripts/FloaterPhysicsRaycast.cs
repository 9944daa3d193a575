/*
 * Floats a rigidbody by pushing up at each buoyancy point while it is in water. Outside code calls
 * OnEnterInWater, OnStayInWater and OnExitFromWater, and FixedUpdate applies force only between an
 * enter call and an exit call. Selected objects show an icon at each point.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Float on water")]
public class FloaterPhysicsRaycast : MonoBehaviour 
{
	public Transform[] bPoints;
	private float waterLevelSurface;
	private bool inWater;
	public float bounceDamp = 0.05f;	
	
	// Use this for initialization
	void Start () 
	{
	    if(bPoints.Length == 0)
	    {
			Debug.LogError("Objeto " + gameObject.name + " no tiene ningun punto de flotacion!");
			return;
	    }
	}

	// Update is called once per frame
	void FixedUpdate() 
	{
		if(inWater) ApplyFloatForce();
	}
	  
	void ApplyFloatForce()
	{
		for(int i = 0; i < bPoints.Length;i++)
		{  
			Vector3 currentPoint = bPoints[i].transform.position;   
			// Depth is measured from one unit above the surface. A point 0.5 below the water gives
			// 1.5, and a point 1.5 above gives -0.5 and no push. Dividing by the point count
			// shares the lift, so four points at depth 1.5 each get 0.375 times gravity, less
			// damping.
			float depth = 1f - (currentPoint.y - waterLevelSurface);
			float force = depth / bPoints.Length;
			 
			if(force > 0)
			{   
				Vector3 floatForce   = -Physics.gravity * (force - rigidbody.velocity.y * (bounceDamp/bPoints.Length) * Time.fixedDeltaTime);
				floatForce.y = Mathf.Clamp(floatForce.y,-20f,20f);
				rigidbody.AddForceAtPosition(floatForce, currentPoint); 
			}
		}
	}
	
	public void OnEnterInWater(float waterLevel)
	{
		waterLevelSurface = waterLevel;
		inWater = true;
	}

	public void OnStayInWater(float waterLevel)
	{
		waterLevelSurface = waterLevel;
	}
	
	public void OnExitFromWater()
	{
		inWater = false;
	}
	 
	public void OnDrawGizmosSelected()
	{
	    foreach(Transform tPoint in bPoints)
		{
			Gizmos.DrawIcon(tPoint.position, "asterisk_orange.png" );
		}
	}
}
