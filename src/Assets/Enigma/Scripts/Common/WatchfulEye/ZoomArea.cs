/*
 * A trigger area that reports the player entering or leaving to the main camera's CameraScrolling,
 * passing itself so the camera can read withLevel, zoomLevel and heigthLevel. Start caches that
 * component from Camera.main and sets the area's z position to zero. An exit is not reported once
 * the player's SpidyController says the level is finished. In the editor, a gizmo shows the
 * collider area and the current viewport scaled by zoomLevel.
 */
using UnityEngine;

/**
 * Define la altura y posición de la camara en un momento dado
 * Puede Actuar en la altura del nivel para situar los collider y delimitar la region visible
 * */
[AddComponentMenu("- Enigma -/Item/ZoomArea (Modifica zoom y posicion de spidy en funcion de la camara)")]
public class ZoomArea : MonoBehaviour {

	[SerializeField]
	public float withLevel = 0.0f;

	[SerializeField]
	public float zoomLevel= 1.0f;

	[SerializeField]
	public float heigthLevel = 25.0f;

	CameraScrolling cameraScrolling;

	void Start() {
		cameraScrolling = Camera.main.gameObject.GetComponent<CameraScrolling>(); 
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}

	void OnTriggerEnter( Collider other ) {
		if(cameraScrolling && other.tag == "Player") {
			cameraScrolling.OnEnterZoomArea(this);
		}
	}

	void OnTriggerExit( Collider other ) {
		if(cameraScrolling && other.tag == "Player") {
			SpidyController sc = other.GetComponent<SpidyController>();
			if(!sc.isLevelFinished){
				cameraScrolling.OnExitZoomArea(this);
			}
		}
	}


	void OnDrawGizmos () {
		if( GetComponent<BoxCollider>() == null ) {
			return;
		}



		Gizmos.DrawIcon(transform.position, "camera-icon.png" );

		BoxCollider c = GetComponent<BoxCollider>();
        // cameraScrolling is set only in Start, so outside play mode it is null and only the icon
        // is drawn.
        if (cameraScrolling != null)
        {

            Rect currentViewport = cameraScrolling.GetWorldViewPort();

            Gizmos.color = new Color(0.2f, 0.6f, 1, 0.25f);
            Gizmos.DrawCube(c.bounds.center, new Vector3(c.bounds.size.x, c.bounds.size.y, 1));


            Gizmos.color = new Color(0.9f, 0.9f, 1, 0.9f);
            // For a 20×12 world viewport and zoomLevel 1.5, the wire box is 30×18, centred on the
            // collider.
            Gizmos.DrawWireCube(c.bounds.center, new Vector3(currentViewport.width * zoomLevel, currentViewport.height * zoomLevel, 1));
        }
	}
}
