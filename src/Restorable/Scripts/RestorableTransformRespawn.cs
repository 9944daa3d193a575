using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Restorable Transform Respawn (Restaura los objetos generados en el Respawn) ")]
public class RestorableTransformRespawn : MonoBehaviour {
	
	public Transform sourcePrefab;         // The Transform used to respawn
	
	[HideInInspector]
	public Transform sampleObject;                      // A sample object that represents the respawning objects
	//   Added by editor script
	
	bool respawning = false;
	float respawnAt = 0;
	RespawnableRestorable lastRespawnGameobject;
	
	GameObject gameObjectToRespawn;
	RespawnableRestorable respawnablerestorable;
	
	public static readonly string respawnMessage = "RestorableTransformRespawn.Respawn";
	public static readonly string destroyMessage = "RestorableTransformRespawn.Destroy";

	public void Start()
	{
		if (sourcePrefab == null)
		{
			Debug.LogError("sourcePrefab no asignado de objeto " + gameObject.name);
		}
		
		if(sampleObject != null)
		{
			// The editor sample is removed at runtime so only the spawned copy exists.
			DestroyImmediate(sampleObject.gameObject);
			this.sampleObject = null;
		}

		Respawn();
	}
	
	public void StartRespawn(float time)
	{
		// Update respawns once Time.time reaches respawnAt.
		respawnAt = Time.time + time;
		respawning = true;
	}
	
	public void StartRespawn()
	{
		// A zero time respawns on the next Update.
		respawnAt = 0;
		respawning = true;
	}
	
	public void Respawn()
	{
		if(sourcePrefab != null)
		{
			// Destruimos el mencionado para evitar dobles instancias de objeto.
			if(gameObjectToRespawn)
				Object.Destroy(gameObjectToRespawn,0f);
			
			// Destroy takes effect at the end of the frame, so the old and new instances coexist
			// for that frame.
			gameObjectToRespawn = (GameObject) Instantiate(sourcePrefab.gameObject, this.transform.position, sourcePrefab.rotation);

			// Check to see if object has Respawnable component, and add if needed
			respawnablerestorable = gameObjectToRespawn.GetComponent<RespawnableRestorable>();
			if (respawnablerestorable == null) 
				respawnablerestorable = gameObjectToRespawn.AddComponent<RespawnableRestorable>();

			gameObjectToRespawn.transform.parent = transform;

		    lastRespawnGameobject = respawnablerestorable;
			
			// Interface between Respawnable and RespawnSource
			lastRespawnGameobject.RestorableTransformRespawn = this;
			
			// Cancels any pending timed respawn.
			respawning = false;

			// Al recargar el nivel la posicion de todos los items se reposiciona automaticamente (no da tiempo por lo visto y la última posición es donde se resetea en la escena)
			// solo tenemos que posicionarlos en el transform que tenga este componente
			gameObjectToRespawn.transform.position = this.transform.position;
		}
	}
	
	public void Update()
	{
		if (respawning && Time.time >= respawnAt)
			Respawn ();
	}
	
	public void OnDrawGizmos() {
			Gizmos.DrawIcon (transform.position, "star");
	}

	private void OnRespawnMessage(string messageType, MessageArgs messageArgs)
	{
		Respawn();
	}
}
