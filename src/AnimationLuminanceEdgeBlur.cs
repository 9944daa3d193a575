using UnityEngine;

/**
 * Adds creepy edge blur to the image.
 *
 * Using shifting sinus frunction for creepy effect.
 */
[AddComponentMenu("Image Effects/Animation Luminance Edge Blur")]
[RequireComponent(typeof(LuminanceEdgeBlur))]
public class AnimationLuminanceEdgeBlur : MonoBehaviour
{
	/// <summary>
	/// offsetScale swings between -amplitude and +amplitude, so it is negative half the time; with
	/// frequency 1 one cycle takes 2π, about 6.3 seconds.
	/// </summary>
	private LuminanceEdgeBlur effect;
	private float sinus;

	/**
	 * The amplitude in bluriiness pixels.
	 */
	public float amplitude = 50;

	/**
	 * The frequency in seconds.
	 */
	public float frequency = 1;

	
		
	void Start ()
	{
		// Cache the luminance edge blur effect
		effect = GetComponent<LuminanceEdgeBlur>();
	}
		
	void Update () {
		
		// Calculate sinus function in range from -1 to 1
		sinus = Mathf.Sin(Time.time * frequency);
		
		// Update blur amplitude
		effect.offsetScale = sinus * amplitude;

	}

}
