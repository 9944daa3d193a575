using UnityEngine;

// use: Sources of respawnable objects

public class RespawnSource : MonoBehaviour {
	public Transform sourcePrefab;         // The Transform available to respawn
	public float respawnTime;
	public float respawnCooldown;
	public float objectsLifeSpan = 0;
	public float delayTimeToStart;
	public bool destroyOnRespawn;
	public bool eventDrivenCreation = false;
	public bool eventDrivenDestruction = false;
	public AudioClip respawnAudioClip;
	
	[HideInInspector]
	public Transform sampleObject;                      // A sample object that represents the respawning objects
	                                       //   Added by editor script
	float elapsedTime = 0;
	bool respawning = false;
	Respawnable lastRespawnGameobject;
	
	bool isCoolignDown = false;
	float coolDownTime = 0;
	
	GameObject gameObjectToRespawn;
	Respawnable respawnable;
	
	public string creationMessageName = "RespawnSource.Respawn";
	
	public static readonly string respawnMessage = "RespawnSource.Respawn";
	public static readonly string destroyMessage = "RespawnSource.Destroy";

	// recals Start on instance
	public void Start()
	{
		if(sampleObject != null)
		{
			DestroyImmediate(sampleObject.gameObject, false);
		}
		
		// Initialization waits in Update until m_iniTime passes delayTimeToStart, and timers do
		// not run meanwhile.
		if(delayTimeToStart > 0)
		{
			m_iniTime = 0.0f;
			m_StartingUp = true;
		}
		else
		{
			Initialize();
		}
	}
	
	bool m_StartingUp = false;
	float m_iniTime = 0.0f;
	
	void Initialize()
	{
		if(eventDrivenCreation)
		{
			// Listens only in message mode, and OnRespawnMessage ignores messages during cooldown.
			MessageDispatcher<MessageArgs>.AddListener(creationMessageName, OnRespawnMessage);
		}
		
		Respawn();
	}
	
	public void StartRespawn(float time)
	{
		// Overwrites respawnTime for all later cycles.
		respawnTime = time;
		respawning = true;
	}
	
	public void StartRespawn()
	{
		respawning = true;
	}
	
	public void Respawn()
	{
  		gameObjectToRespawn = (GameObject) Instantiate(sourcePrefab.gameObject, this.transform.position, sourcePrefab.rotation);
			
		// Check to see if object has Respawnable component, and add if needed
		respawnable = gameObjectToRespawn.GetComponent<Respawnable>();
		if (respawnable == null) 
 			respawnable = gameObjectToRespawn.AddComponent<Respawnable>();
		
		
		gameObjectToRespawn.transform.parent = transform;
		
		lastRespawnGameobject = respawnable;
		
		// Interface between Respawnable and RespawnSource
 		lastRespawnGameobject.RespawnSource = this;
		respawning = false;
		// The next timed spawn comes after respawnTime + respawnCooldown, e.g. 3 + 2 = 5 seconds.
		elapsedTime = 0;
		
		// if not event driven we start life span
		if(!eventDrivenDestruction)
		{
			// The lifespan runs unless destruction is message-driven.
			lastRespawnGameobject.StartLifeSpan(objectsLifeSpan);
		}
		
		// if not event driven we start respawn
		if(!eventDrivenCreation )
		{	
			// In timer mode every spawn schedules the next one.
			StartRespawn();		
		}
		else
		{
			// In message mode a cooldown starts, and messages before it ends are dropped.
			isCoolignDown = true;
		}
		
		if(audio != null && respawnAudioClip != null)
		{
			audio.clip = respawnAudioClip;
			audio.loop = false;
			audio.Play();
		}
	}
	
	
	// Update is called once per frame
	public void Update () 
	{
		if(m_StartingUp)
		{
			m_iniTime += Time.deltaTime;
			if(m_iniTime > delayTimeToStart)
			{
				Initialize();
				
				m_StartingUp = false;
			}
			else
			{
				return;
			}
		}
		
		if(respawning)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= respawnTime + respawnCooldown)
				Respawn ();
		}
		if(isCoolignDown)
		{
			coolDownTime += Time.deltaTime;
			if(coolDownTime > respawnCooldown)
			{
				isCoolignDown = false;
				coolDownTime = 0;
			}
		}
	}
	
	public void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "star");
	}

	private void OnRespawnMessage(string messageType, MessageArgs messageArgs)
	{
		if(!isCoolignDown)
		{
			Respawn();
		}
	}
}
