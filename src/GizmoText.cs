/*
 * While gizmos are drawn, moves this object to the target's viewport position, slightly offset,
 * and shows intValue in its GUIText as a label.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Scenary/GizmoText")]
public class GizmoText : MonoBehaviour {
	
	/*******************  
	PUBLIC
	********************/
	public Transform targetObj;
	public int intValue;
	
	/*******************  
	PRIVATE
	********************/
	void Awake (){}

	void Start (){}

	void Update (){}
	/*********************  
	DRAW
	**********************/
	public void OnDrawGizmos(){
		if (targetObj != null){
			// Viewport coordinates run from 0 to 1, the space a GUIText positions itself in; the
			// 0.02 and 0.06 offsets nudge the label left and down.
			Vector3 spot = Camera.current.WorldToViewportPoint(targetObj.position);
			spot.x-= 0.02f;
			spot.y-= 0.06f;
			spot.z = 0;
			transform.position = spot;
			guiText.text = intValue.ToString();
		}
	}
}
