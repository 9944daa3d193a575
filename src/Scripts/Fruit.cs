/*
 * Links a fruit to its respawn source. When thread hits the fruit, or a SpidyController touches it
 * while it still sits at its source, the source starts its respawn cooldown. If the source
 * destroys on respawn, the current spawn point is also handed this object as a dynamically
 * generated one. Update plays unlockAudioClip once, on the first frame the rigidbody is found
 * non-kinematic.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Fruit")]
public class Fruit: MonoBehaviour
{
	public AudioClip unlockAudioClip;
	private Respawnable respawnComponent;
	private bool physicsLaunched;
	
	public void Awake() 
	{
		
	}
	
	public void HittedByThread()
	{
		if(respawnComponent == null)
		{
			respawnComponent = GetComponent<Respawnable>();
		}
		
		if(rigidbody != null && respawnComponent != null && respawnComponent.RespawnSource != null)
		{
			respawnComponent.RespawnSource.StartRespawn(respawnComponent.RespawnSource.respawnCooldown);
			if(respawnComponent.RespawnSource.destroyOnRespawn)
			{
				SpawnPoint spawnPoint = Globals.game.spawnPointManager.GetCurrent();
				spawnPoint.OnDinamicGameObjectGenerated(gameObject);
			}
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		SpidyController spidyController = collision.gameObject.GetComponent<SpidyController>();
		if(spidyController != null)
		{
			if(respawnComponent == null)
			{
				respawnComponent = GetComponent<Respawnable>();
			}
			
			// The exact position match means only a fruit still resting at its source restarts the
			// respawn on touch; one that has fallen or been moved does not.
			if(rigidbody != null && respawnComponent != null && respawnComponent.RespawnSource != null && respawnComponent.RespawnSource.transform.position == transform.position)
			{
				respawnComponent.RespawnSource.StartRespawn(respawnComponent.RespawnSource.respawnCooldown);
				if(respawnComponent.RespawnSource.destroyOnRespawn)
				{
					SpawnPoint spawnPoint = Globals.game.spawnPointManager.GetCurrent();
					spawnPoint.OnDinamicGameObjectGenerated(gameObject);
				}
			}
		}
	}
	
	private void Update() 
	{
		if(!physicsLaunched && rigidbody != null && rigidbody.isKinematic == false)
		{
			physicsLaunched = true;
			if(audio != null && unlockAudioClip != null)
			{
				audio.clip = unlockAudioClip;
				audio.Play();
			}	
		}
	}
}
