/*
 * Decides where a raycast hit may attach a hook. CanHook looks for a HookBehaviour on the hit
 * object, or on the owner of a SplineDetachedCollider, and returns the raw hit point if it finds
 * none. If one is found and the hit's 2D offset lies within minAngle..maxAngle, it returns the
 * object's position and parents a cube marker to it; other angles return Vector3.zero. A static
 * field keeps one marker across all instances.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Hook Behaviour")]

public class HookBehaviour : MonoBehaviour 
{
	public float minAngle = -90f;
	public float maxAngle = 90f;
	
	static GameObject lastHook = null;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public static Vector3 CanHook(RaycastHit hit)
	{
		SplineDetachedCollider splineDetachedCollider = hit.transform.gameObject.GetComponent<SplineDetachedCollider>();
		HookBehaviour hookBehaviour = null;
		
		if(splineDetachedCollider != null)
		{
			hookBehaviour = splineDetachedCollider.owner.transform.gameObject.GetComponent<HookBehaviour>();
		}
		else
		{
			hookBehaviour = hit.transform.gameObject.GetComponent<HookBehaviour>();
		}
		
		
		if(hookBehaviour != null)
		{
			
			Vector3 relativePos = hit.point - hit.transform.position;
			Vector2 relativePos2 = new Vector2(relativePos.x, relativePos.y);
			
			if(lastHook != null)
			{
				Destroy(lastHook);
			}
			
			float vectorAngle2D = GetAngle2D(relativePos2);  			
			
			if(vectorAngle2D >= hookBehaviour.minAngle && vectorAngle2D <= hookBehaviour.maxAngle)
			{
				Vector3 hookPoint = hit.transform.position + new Vector3(0, 0, 0);
				lastHook = GameObject.CreatePrimitive(PrimitiveType.Cube);
				lastHook.transform.position = hookPoint;
				lastHook.transform.parent = hit.transform;
				
				return hookPoint;
			}
			else
			{
				return Vector3.zero;
			}
		}
		
		return hit.point;
	}
	
	static float GetAngle2D(Vector2 dir2D)
	{
		// Angles are measured from straight down. An offset of (1, 0) gives 90, (-1, 0) gives -90,
		// and (0, 1) gives 180.
		Vector2 referenceVector = new Vector2(0, -1);
		
		float angle = Vector2.Angle(referenceVector, dir2D);  
		
		if(dir2D.x < 0)
		{
			angle *= -1;
		}
		
		return angle;
	}
}
