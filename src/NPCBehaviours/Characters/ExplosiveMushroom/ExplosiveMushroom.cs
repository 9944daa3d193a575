/*
 * Mushroom that reacts to any trigger contact except on the terrain layer: it starts its animation
 * and audio if they are not already playing, spawns ExplosionFX parented to itself, and dispatches
 * InstantKillEvent to the touching object.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Characters/ExplosiveMushroom")]
[RequireComponent(typeof(AudioSource))]
public class ExplosiveMushroom : NPCBase
{
	public GameObject ExplosionFX;
	
	//**** MONOBEHAVIOUR METHODS

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == Layers.Terrain)
			return;
		
		if(!animation.isPlaying)
			animation.Play();
		if(!audio.isPlaying)
            audio.Play();
		// A new effect is spawned on every qualifying contact, even while an earlier one is still
		// present.
		GameObject explosion = (GameObject)Instantiate(ExplosionFX, transform.position, transform.rotation);
		if(explosion != null)
		{
			explosion.transform.parent = transform;
		}
		
		MessageArgs ma = new MessageArgs(this, 0f);
		MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent", other.gameObject, ma);

	}
    
}
