/*
 * Alternates an item between a harmless phase of showHideEveryTime_State1 seconds and a harmful
 * phase of State2 seconds, after an initial delayTime. In the harmful phase the collider is solid
 * and damage is on. In the harmless phase the collider is a trigger and damage is off. With no
 * clips set, the meshes are hidden while harmful; otherwise the show or hide clip plays. OnRestore
 * only sets a flag, and the next Update uses it to return to the harmless start.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Harmful item")]
[RequireComponent(typeof(ItemCollectable))]
[RequireComponent(typeof(InflilctDamageOnContact))]
public class HarmfulItem : MonoBehaviour
{
	
	public float delayTime;
	public AnimationClip showItemAnimation;
	public AnimationClip hideItemAnimation;
	
	private float accumElapsedTime = 0;
	private float lastAccumElapsedTime;
	private bool isHarmfulActivated = false;
	private bool isRestored = false;
	private InflilctDamageOnContact inflictDamageComponent;
	private float showHideEveryTime;
	
	public float showHideEveryTime_State1 = 1f;
	public float showHideEveryTime_State2 = 1f;
	
	public void Awake()
	{
		
	}

	void Start ()
	{
		// Starting below zero delays the first toggle. With delayTime 0.5 and State1 1, the item
		// turns harmful after 1.5 s.
		accumElapsedTime = -delayTime;
		inflictDamageComponent = gameObject.GetComponent<InflilctDamageOnContact>();
	}
	
	public void OnRestore()
	{
		isRestored = true;
	}
	
	void Update() 
	{
		accumElapsedTime += Time.deltaTime;
		
		if(isRestored)
		{
			accumElapsedTime = -delayTime;
			ApplyAnimation(hideItemAnimation);
			isHarmfulActivated = false;
			isRestored = false;
			if(showItemAnimation == null && hideItemAnimation == null)
				foreach(MeshRenderer mesh in gameObject.GetComponentsInChildren<MeshRenderer>())
					mesh.enabled = true;
			collider.isTrigger = true;
			inflictDamageComponent.enabled = false;
		}
				
		if(isHarmfulActivated)
		{
			showHideEveryTime = showHideEveryTime_State2;
		}
		else
		{
			showHideEveryTime = showHideEveryTime_State1; 
		}
		
		if(accumElapsedTime > showHideEveryTime)
		{
			// Subtracting keeps the overshoot instead of discarding it, so phase lengths do not
			// drift with frame time.
			accumElapsedTime -= showHideEveryTime; 
			isHarmfulActivated = !isHarmfulActivated;
			
			if(showItemAnimation == null && hideItemAnimation == null)
			{
				MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach(MeshRenderer mesh in meshes)
				{
					mesh.enabled = !isHarmfulActivated;
				}
			}
			
			collider.isTrigger = !isHarmfulActivated;
			inflictDamageComponent.enabled = isHarmfulActivated;
				
			if(isHarmfulActivated)
			{	
				ApplyAnimation(showItemAnimation);
			}
			else
			{
				ApplyAnimation(hideItemAnimation);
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
