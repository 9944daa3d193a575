using UnityEngine;

// The main camera follows its target (Spidy) at a distance; inside a ZoomArea it takes that area's offset and zoom.
[AddComponentMenu("- Enigma -/System/Camera Scrolling")]
public class CameraScrolling : MonoBehaviour
{
	public Transform target;
	public float distance = 100.0f;
	public float heightOffset = 25.0f;
	public float springiness = 4.0f;

	private ZoomArea zoomArea;

	void Start()
	{
		if (target == null)
		{
			GameObject player = GameObject.Find("Player Spidy");
			if (player != null)
				target = player.transform;
		}
		ResetCameraScrolling();
	}

	void LateUpdate()
	{
		if (target != null)
			transform.position = Vector3.Lerp(transform.position, GoalPosition(), Mathf.Clamp01(Time.deltaTime * springiness));
	}

	Vector3 GoalPosition()
	{
		if (zoomArea == null)
			return target.position + new Vector3(0, heightOffset, -distance);
		return target.position + new Vector3(zoomArea.withLevel, zoomArea.heigthLevel, -distance * zoomArea.zoomLevel);
	}

	public void SetTarget(Transform newTarget)
	{
		target = newTarget;
	}

	public void OnEnterZoomArea(ZoomArea area)
	{
		zoomArea = area;
	}

	public void OnExitZoomArea(ZoomArea area)
	{
		if (zoomArea == area)
			zoomArea = null;
	}

	// Back on the target at once, out of any zoom area (after a respawn).
	public void ResetCameraScrolling()
	{
		zoomArea = null;
		if (target != null)
			transform.position = GoalPosition();
	}

	// The part of the plane z = 0 that the camera sees.
	public Rect GetWorldViewPort()
	{
		float depth = Mathf.Abs(transform.position.z);
		float height = 2.0f * depth * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		float width = height * camera.aspect;
		return new Rect(transform.position.x - width / 2, transform.position.y - height / 2, width, height);
	}
}
