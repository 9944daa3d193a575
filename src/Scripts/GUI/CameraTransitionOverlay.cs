using UnityEngine;

// A black overlay in front of the camera that fades in (to black) and out (from black) over fadeTime seconds.
[AddComponentMenu("- Enigma -/System/Camera Transition Overlay")]
public class CameraTransitionOverlay : MonoBehaviour
{
	public float fadeTime = 0.5f;

	[HideInInspector]
	public bool fadingEnabled = false;

	internal float alpha = 0f;
	private float targetAlpha = 0f;

	public void EnableFadeToBlack()
	{
		targetAlpha = 1f;
		fadingEnabled = true;
	}

	public void EnableFadeFromBlack()
	{
		targetAlpha = 0f;
		fadingEnabled = true;
	}

	public bool IsFading()
	{
		return fadingEnabled;
	}

	public bool FadingHasFinished()
	{
		return !fadingEnabled;
	}

	void Update()
	{
		if (!fadingEnabled)
			return;
		alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime / fadeTime);
		if (alpha == targetAlpha)
			fadingEnabled = false;
		if (renderer != null)
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
}
