/*
 * Moves this object each frame to the world x and y under a single touch or a held left mouse
 * button, with z set to zero, and draws a gizmo icon at its position.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/System/Input/Focus camera on touch")]
public class FocusTouch : MonoBehaviour {

	void Update() 
	{
	    float posX = 0;
		float posY = 0;
		
		// Movimiento por touch
		if( Input.touchCount == 1 )	
		{
			posX = Input.GetTouch(0).position.x;
			posY = Input.GetTouch(0).position.y;
			
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(posX,posY,0));
			transform.position = new Vector3(ray.origin.x,ray.origin.y,0);
		}
			
		// Movimiento por raton
		if(	Input.GetMouseButton(0) )	
		{
			posX = Input.mousePosition.x;
			posY = Input.mousePosition.y;
			
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(posX,posY,0));
			transform.position = new Vector3(ray.origin.x,ray.origin.y,0);
		}		
	}
	
	public void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "emoticon_smile.png");
	}
}
