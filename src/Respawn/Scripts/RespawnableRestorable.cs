using UnityEngine;

// use: gameobject instance of a respawnable object

public class RespawnableRestorable : MonoBehaviour {
	
	public RestorableTransformRespawn RestorableTransformRespawn { get; set; } // Enlace al objeto que lo ha instanciado.
	
	public GameObject destroyEffect;
	
	GameObject go;
	
	public void StartLifeSpan(float lifeSpan)
	{
		Object.Destroy(gameObject, lifeSpan);
	}
	
	// recals OnDestroy on instance	
	void OnDestroy () 
	{
		if(destroyEffect != null)
		{
			go = (GameObject) Instantiate(destroyEffect, transform.position, transform.rotation);
			go.transform.parent = Globals.game.instancesTransform;
		}
	}
}
