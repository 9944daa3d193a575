/*
 * Snaps any object carrying a RestorableTransform back to its stored transform when it enters this
 * trigger, and in the editor draws an icon plus the outline of the collider.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Restore transform on trigger")]
public class RestoreTransformOnTrigger : MonoBehaviour {
	
	public RestoreTransformOnTrigger()
	{
		
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
  	
	void OnTriggerEnter(Collider collider)
	{
		RestorableTransform rT = collider.gameObject.GetComponent<RestorableTransform>(); 
		if(rT != null) 	
			rT.RestoreTransform();
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position, "GreenArrow.png");
		Gizmos.color = new Color(0.8f,0.8f,1f,1);
		Vector3 center = collider.bounds.center;
		Vector3 size = collider.bounds.size;
		float left = center.x - size.x/2;
		float right = center.x + size.x/2;
		float bottom = center.y - size.y/2;
		float top = center.y + size.y/2;
		// The corners sit at z = 0, so the outline is the XY rectangle of the bounds on that
		// plane, not at the depth of the collider.
		Vector3 p00 = new Vector3(left, top,0);
		Vector3 p01 = new Vector3(left, bottom,0);
		Vector3 p10 = new Vector3(right, top,0);
		Vector3 p11 = new Vector3(right, bottom,0);
		Gizmos.DrawLine (p00, p01);
		Gizmos.DrawLine(p01, p11);
		Gizmos.DrawLine(p11, p10);
		Gizmos.DrawLine(p10, p00);
	}
}
