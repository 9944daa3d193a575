/*
 * Blinks a collectable after delayTime, staying shown for showHideEveryTime_Event1 seconds and
 * hidden for Event2 seconds in turn. While hidden the collider is off, so the item cannot be
 * collected, and either its meshes are hidden (when no clips are set) or the hide clip plays. Each
 * change plays changeStateAudioClip if an AudioSource exists. OnRestore returns the item to its
 * shown start immediately.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Intermitent item")]
[RequireComponent(typeof(ItemCollectable))]
public class IntermitentItem : MonoBehaviour
{
	public float delayTime;
	private float showHideEveryTime; 
	public AnimationClip showItemAnimation;
	public AnimationClip hideItemAnimation;
	public AudioClip changeStateAudioClip;
	
	private float accumElapsedTime = 0;
	private bool  isHidding = false;
	
	public float showHideEveryTime_Event1 = 1f;
	public float showHideEveryTime_Event2 = 1f;

	void Start ()
	{
		accumElapsedTime = -delayTime;
	}
	
	public void OnRestore()
	{
		accumElapsedTime = -delayTime;
		isHidding = false;
		if(showItemAnimation == null && hideItemAnimation == null)
			foreach(MeshRenderer mesh in gameObject.GetComponentsInChildren<MeshRenderer>())
				mesh.enabled = true;
		collider.enabled = true;
		ApplyAnimation(showItemAnimation); 
	}
	
	void Update() 
	{
		accumElapsedTime += Time.deltaTime;
		
		if(isHidding)
		{
			showHideEveryTime = showHideEveryTime_Event2;
		}
		else
		{
			showHideEveryTime = showHideEveryTime_Event1; 
		}
		
		if(accumElapsedTime > showHideEveryTime)
		{
			// The overshoot is kept. With Event1 at 1 and a frame landing at 1.03, the hidden
			// phase begins with 0.03 already counted.
			accumElapsedTime -= showHideEveryTime; 
			isHidding = !isHidding;
			
			if(showItemAnimation == null && hideItemAnimation == null)
			{
				MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach(MeshRenderer mesh in meshes)
				{
					mesh.enabled = !isHidding;
				}
			}
			
			collider.enabled = !isHidding;
			
			if(!isHidding)
			{	
				ApplyAnimation(showItemAnimation);
			}
			else
			{
				ApplyAnimation(hideItemAnimation);
			}
			
			if(audio != null)
			{
				audio.clip = changeStateAudioClip;
				audio.Play();
			}
		}
	}
	
	void OnDestroy()
	{
	}
	
	private void ApplyAnimation(AnimationClip anim)
	{
		if(anim != null)
		{
			animation.clip = anim;
			animation.Play();
		}
	}
}
