/*
 * Makes its box collider a water volume that changes the physics of whatever enters it. For the
 * player object named "Player Spidy", entry applies water mass and drag, then either lets it dive
 * without gravity, pushes it upward, or kills it. The choice depends on the power-up it holds and
 * on the two allow flags. While the player stays inside, Update re-applies that choice every
 * frame, and exit restores the rigidbody and capsule values saved in Start. Other rigidbodies get
 * a splash and heavier physics, and splash effects share a static pool of five slots across all
 * instances.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("- Enigma -/Item/Gravity Triggered ( Gravedad en un Dropbox )")]
[RequireComponent(typeof (BoxCollider))]
[RequireComponent(typeof (DrawGizmoIcon))]
public class GravityTriggered : MonoBehaviour {
	
	/// <summary>
	/// If neither flag is set and the player has no Bubble or Buoyancy power-up, entering this
	/// volume sends an instant kill.
	/// </summary>
	public bool allowDiving = false;
	public bool allowBuoyancy = false;
	
	public GameObject WaterEffect;
	private const int MAXWATERIMPACTS = 5;
	/// <summary>
	/// A ring of splash instances shared by every GravityTriggered; idClone is the next slot to
	/// fill. On the sixth splash idClone has wrapped to 0, so the first splash is destroyed and its
	/// slot reused.
	/// </summary>
	static GameObject[] WaterObjCloneList = new GameObject[MAXWATERIMPACTS];
	static int idClone = 0;
	
	public GameObject Props_Rocks_02_Square_Effect;
	
	public AudioClip WaterEffectAudioClip;
	public AudioClip UnderWaterAudioClip;
		
	PowerUpController puc;
	SpiderWebController swcObj;
	SpidyController scObj;
    
    /// <summary>
    /// Player values read once in Start and written back in OnTriggerExit.
    /// </summary>
    float m_spidyMass_bk;
	float m_spidyDrag_bk;
	float m_spidyAngularDrag_bk;

    float m_capsuleColRadius_bk;
	float m_capsuleColHeight_bk;
	float m_capsuleColCenterY_bk;
    
   	/// <summary>
   	/// Applied on every player entry by SetDefaultParameters and to any other rigidbody that
   	/// enters, except NPCs.
   	/// </summary>
   	public float d_waterMass = 8.0f;
	public float d_waterDrag = 0.4f;
	public float d_waterAngularDrag = 0.2f;

#region GravityParams
	/// <summary>
	/// Used by SetGravityParameters, the diving case reached with the Bubble power-up or
	/// allowDiving.
	/// </summary>
	public float m_waterMass = 2.0f;
	public float m_waterDrag = 0.2f;
	public float m_waterAngularDrag = 0.2f;
	
	public float m_waterImpulse = 1.0f; 
	
	public float m_capsuleColRadius = 2.0f;
	public float m_capsuleColHeight = 5.0f;
	public float m_capsuleColCenterY = 3.0f;
#endregion

#region BuoyancyParams
	/// <summary>
	/// Used by SetBuoyancyParameters, the floating case reached with the Buoyancy power-up or
	/// allowBuoyancy.
	/// </summary>
	public float b_waterMass = 8.0f;
	public float b_waterDrag = 0.4f;
	public float b_waterAngularDrag = 0.2f;
	
	/// <summary>
	/// Start scales y by 1.7, so the default 80 becomes 136. Each push is m_velocity * 30 *
	/// deltaTime; at a deltaTime of 0.02 that is 136 * 30 * 0.02 = 81.6 upward.
	/// </summary>
	public Vector3 m_velocity = new Vector3(0, 80, 0);
	public ForceMode m_forceMode = ForceMode.Impulse;
	
	public float b_capsuleColRadius = 2.0f;
	public float b_capsuleColHeight = 5.0f;
	public float b_capsuleColCenterY = 3.0f;
#endregion
	
	public float minSpeedToSplash = 1.0f;
	
	ArrayList InitialObjectsInTrigger = new ArrayList();
		
    void Awake()
	{
		
		BoxCollider boxCatcher = (BoxCollider) GetComponent( typeof(BoxCollider) );
		
		if(boxCatcher)
		{
			// Needed so the engine reports OnTriggerEnter and OnTriggerExit instead of solid
			// collisions.
			boxCatcher.isTrigger = true;
		}
	}
		
	void Start () {
		// The backups reflect the player's rigidbody and capsule as they are when this component
		// starts.
		GameObject go = GameObject.Find("Player Spidy");
		m_spidyMass_bk = go.rigidbody.mass;
		m_spidyDrag_bk = go.rigidbody.drag;
		m_spidyAngularDrag_bk = go.rigidbody.angularDrag;
        
        CapsuleCollider capCol = go.GetComponent<CapsuleCollider>();
        m_capsuleColRadius_bk = capCol.radius;
		m_capsuleColHeight_bk = capCol.height;
        m_capsuleColCenterY_bk = capCol.center.y;
        
		m_velocity.y *= 1.7f ;
	}
	
	/// <summary>
	/// Tracked per volume; it gates the per-frame logic in Update.
	/// </summary>
	bool isSpidyTriggered = false;
	void OnTriggerEnter(Collider other)
	{

		if(other.name == "Player Spidy")
		{
            isSpidyTriggered = true;
          
			// Defaults are set first so the gravity or buoyancy setters below can override them.
			SetDefaultParameters(other);
			
			puc = other.gameObject.GetComponent<PowerUpController>();
			swcObj = other.gameObject.GetComponent<SpiderWebController>();
			scObj = other.gameObject.GetComponent<SpidyController>();               

			// isUnderWater counts the water volumes the player overlaps. Only the step from 0 to 1
			// runs the sound, splash and mode choice, so moving into a second overlapping volume
			// does not repeat them.
			scObj.isUnderWater++;

			if(scObj.isUnderWater == 1)
			{
				if(scObj.bubbleAudioSource != null)
					if(scObj.bubbleAudioSource.gameObject.active)
						scObj.bubbleAudioSource.Play();
				
				// A Partir de un m√≠nimo de velocidad se ve la splash
				if(other.rigidbody != null)
				{
						if(other.rigidbody.velocity.magnitude > minSpeedToSplash)
						{
		                    if(WaterObjCloneList[idClone] != null)
		                            Object.Destroy(WaterObjCloneList[idClone]);
		                    
		                    // The splash sits 2.27 units below the top of this volume, at the
		                    // entrant's x and z.
		                    float heightPosition = this.collider.bounds.max.y - 2.27f;
		         			Vector3 newPosition = new Vector3(other.transform.position.x,
																heightPosition,
			                                                    other.transform.position.z);

			                    WaterObjCloneList[idClone] = (GameObject) Instantiate(WaterEffect, newPosition, transform.rotation);
								WaterObjCloneList[idClone].transform.parent = Globals.game.instancesTransform;
								idClone++;
			                    if(idClone >= MAXWATERIMPACTS)
			                            idClone = 0;
								
								if(audio != null && WaterEffectAudioClip != null)
									audio.PlayOneShot(WaterEffectAudioClip);
						}
				}
				
				// Modes are checked in priority order: Bubble power-up, Buoyancy power-up,
				// allowDiving, allowBuoyancy, and otherwise death.
				if(puc.GetCurrentPowerUpType() == PowerUpType.Bubble)
				{ 
					SetGravityParameters(other);
					
					scObj.OnEnterWater();
				}
				else
				{
					if(puc.GetCurrentPowerUpType() == PowerUpType.Buoyancy)
					{ 
						SetBuoyancyParameters(other);
						
						// Impulse applied once on entry; Update keeps adding it while the player
						// is inside.
						Vector3 vel = m_velocity * 30.0f * Time.deltaTime;
						other.rigidbody.AddForce(vel, m_forceMode);
					}
					else
					{
						if(allowDiving)
						{ 
							SetGravityParameters(other);
						}
						else
						{
							if(allowBuoyancy)
							{ 
								SetBuoyancyParameters(other);
								
								Vector3 vel = m_velocity * 30.0f * Time.deltaTime;
								other.rigidbody.AddForce(vel, m_forceMode);
							}
							else
							{
								if(puc.GetCurrentPowerUpType() != PowerUpType.Bubble && 
								   puc.GetCurrentPowerUpType() != PowerUpType.Buoyancy &&
								   !allowDiving && !allowBuoyancy)
								{
									// Entry deaths are tagged WATERCONTACT; deaths found later in
									// Update use UNDERWATER.
									scObj.SetDeathType(DeathTypes.WATERCONTACT);
									 MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent",
			                     		other.gameObject,new MessageArgs(this,0.0f));
								}
							}
						}
					}
				}
			}
		}
		else
		{
			// Non-player objects whose names match the checks below return early and get no splash
			// or physics change.
			if(other.name.Contains("Trigger_WindZone"))
			{
				WindTriggered wt = 	other.transform.GetComponent<WindTriggered>();
				if(wt != null)
					wt.PlayUnderWaterSound();
				
				return;
			}			
			
			if(other.name.Contains("SpiderwebNode"))
			{
				return;
			}

			if(other.name.Contains("Proyectile_BigAlienFish_Ray"))
			{
				return;
			}
			
			if(other.name.Contains("Props_Rocks_02_Square"))
			{
				// Parented to the rock so the effect follows it.
				GameObject effectClone = (GameObject) Instantiate(Props_Rocks_02_Square_Effect, 
				                                                other.transform.position, 
				                                                transform.rotation);
				if(effectClone)
					effectClone.transform.parent = other.transform;
				
				return;
			}

			if(other.name.Contains("Projectile_Archer_WaterDrop"))
			{
				return;
			}			
			
			// Only rigidbodies splash or get the water physics.
			if(other.rigidbody != null)
			{
				if(other.rigidbody.velocity.magnitude > minSpeedToSplash)
				{
            		if(WaterObjCloneList[idClone] != null)
                        Object.Destroy(WaterObjCloneList[idClone]);
                    
                    float heightPosition = this.collider.bounds.max.y - 2.27f;
         			Vector3 newPosition = new Vector3(other.transform.position.x,
															heightPosition,
		                                                    other.transform.position.z);

	                    WaterObjCloneList[idClone] = (GameObject) Instantiate(WaterEffect, newPosition, transform.rotation);
						WaterObjCloneList[idClone].transform.parent = Globals.game.instancesTransform;
	                    idClone++;
	                    if(idClone >= MAXWATERIMPACTS)
	                            idClone = 0;
						
						if(audio != null && WaterEffectAudioClip != null)
							audio.PlayOneShot(WaterEffectAudioClip);
				}
				
				// This exact projectile name is destroyed on contact instead of being slowed.
				if( string.Equals(other.name,"Proyectile_WaterDrop(Clone)") )
				{
					 MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent",
			                     		other.gameObject,new MessageArgs(this,0.0f));
				}
				else
				{
					// NPCs keep their own physics.
					if(other.gameObject.GetComponent<NPCBase>()){return;}
					
					other.rigidbody.mass 			= d_waterMass; 	
					other.rigidbody.drag 			= d_waterDrag; 	
					other.rigidbody.angularDrag 	= d_waterAngularDrag;
				
					// frameCount grows only in Update, so this holds only for triggers reported
					// before this component's first Update, such as objects already overlapping at
					// load. Their RestorableTransform gets the water mass with drag and angular
					// drag multiplied by 10.
					if(frameCount < 1)
					{
						RestorableTransform rt = other.gameObject.GetComponent<RestorableTransform>();
						if(rt != null)
							rt.SetWaterParams(d_waterMass, d_waterDrag * 10, d_waterAngularDrag * 10 );
					}
				}
			}
		}
		
	}

    long frameCount = 0;	
	
	/// <summary>
	/// While the player is inside, this repeats the entry choice every frame. Buoyancy keeps
	/// gravity on and adds the upward push each frame, diving keeps gravity off, and the remaining
	/// case kills.
	/// </summary>
	void Update()
	{
		frameCount++;	
		
		if(isSpidyTriggered)
		{
			// Stops once the player has left every volume or the level has ended.
			if(scObj.isUnderWater == 0) { return; }
			if(scObj.isLevelFinished) {return;}
          
			if(puc.GetCurrentPowerUpType() == PowerUpType.Buoyancy)
			{ 
				scObj.rigidbody.useGravity = true;
				
				Vector3 vel = m_velocity * 30.0f * Time.deltaTime;
				scObj.rigidbody.AddForce(vel, m_forceMode);
			}
			else
			{
				if(puc.GetCurrentPowerUpType() == PowerUpType.Bubble)
				{ 
					scObj.rigidbody.useGravity = false;
				}
				else
				{
					if(allowDiving)
					{ 
						scObj.rigidbody.useGravity = false;
					}
					else
					{
						if(allowBuoyancy)
						{ 
							scObj.rigidbody.useGravity = true;
							
							Vector3 vel = m_velocity * 30.0f * Time.deltaTime;
							scObj.rigidbody.AddForce(vel, m_forceMode);
						}
						else
						{
							if(puc.GetCurrentPowerUpType() != PowerUpType.Bubble && 
							   puc.GetCurrentPowerUpType() != PowerUpType.Buoyancy &&
							   !allowDiving && !allowBuoyancy)
							{
								scObj.SetDeathType(DeathTypes.UNDERWATER);
                 				 MessageDispatcher<MessageArgs>.DispatchTo("InstantKillEvent",
			                     		scObj.gameObject,new MessageArgs(this,0.0f));
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The counter is lowered without going below zero, and only the exit that brings it to zero
	/// restores the player.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if(other.name == "Player Spidy")
		{
            isSpidyTriggered = false;	
			
			scObj = other.gameObject.GetComponent<SpidyController>();
			if(scObj.isUnderWater > 0)
				scObj.isUnderWater--;

			if(scObj.isUnderWater <= 0)
			{
				if(scObj.bubbleAudioSource != null)
					scObj.bubbleAudioSource.Stop();				
				
				if(other.rigidbody)
				{
					other.rigidbody.useGravity = true;	
				}

				// A last upward push as a buoyant player leaves the water.
				if(puc.GetCurrentPowerUpType() == PowerUpType.Buoyancy || allowBuoyancy)
				{
					Vector3 vel = m_velocity * 30.0f * Time.deltaTime;
					other.rigidbody.AddForce(vel, m_forceMode);
				}
				
				if(puc.GetCurrentPowerUpType() == PowerUpType.Bubble)
				{ 
					scObj.OnExitWater();
				}
				
					
                // These are the values captured in Start. swcObj and puc must already be set by an
                // earlier OnTriggerEnter.
                other.rigidbody.drag = m_spidyDrag_bk;
                other.rigidbody.angularDrag = m_spidyAngularDrag_bk;
                other.rigidbody.mass = m_spidyMass_bk;
                
                //Cuidado con este valor (El de la recarga del chicle) 
                swcObj.SpidyDrag = m_spidyDrag_bk;
                
                CapsuleCollider capCol = other.GetComponent<CapsuleCollider>();
                capCol.radius = m_capsuleColRadius_bk;
				capCol.height = m_capsuleColHeight_bk;
                capCol.center = new Vector3(capCol.center.x, m_capsuleColCenterY_bk, capCol.center.z);
			}
		}
	}

    /// <summary>
    /// Turns off gravity, applies the diving drag, mass and waterImpulse, and reshapes the capsule.
    /// It relies on swcObj and scObj having been fetched in OnTriggerEnter.
    /// </summary>
    void SetGravityParameters(Collider other)
	{
		if(other.name == "Player Spidy")
		{
            other.rigidbody.useGravity 		= false;
            other.rigidbody.drag 		   	= m_waterDrag; 	
            other.rigidbody.angularDrag 	= m_waterAngularDrag; 
            other.rigidbody.mass 			= m_waterMass; 	
            
            //Cuidado con este valor
            swcObj.SpidyDrag = m_waterDrag;
            scObj.waterImpulse = m_waterImpulse;
            
            CapsuleCollider capCol = other.GetComponent<CapsuleCollider>();
            capCol.radius = m_capsuleColRadius;
			capCol.height = m_capsuleColHeight;
            capCol.center = new Vector3(capCol.center.x, m_capsuleColCenterY, capCol.center.z);
		}
		
	}

	/// <summary>
	/// Like the diving setup but with gravity left on and the buoyancy values, so the repeated
	/// upward force keeps the player afloat.
	/// </summary>
	void SetBuoyancyParameters(Collider other)
	{	
		if(other.name == "Player Spidy")
		{
			other.rigidbody.useGravity 		= true;
            other.rigidbody.drag 		   	= b_waterDrag;
            other.rigidbody.angularDrag 	= b_waterAngularDrag;
            other.rigidbody.mass 			= b_waterMass;
            
            //Cuidado con este valor (El de la recarga del chicle) 
            swcObj.SpidyDrag = b_waterDrag;
            
            CapsuleCollider capCol = other.GetComponent<CapsuleCollider>();
            capCol.radius = b_capsuleColRadius;
			capCol.height = b_capsuleColHeight;
            capCol.center = new Vector3(capCol.center.x, b_capsuleColCenterY, capCol.center.z);
		}
	}
	
	/// <summary>
	/// Touches only the rigidbody; the capsule and SpiderWebController drag are left as they are
	/// until a mode setter runs.
	/// </summary>
	void SetDefaultParameters(Collider other)
	{
		if(other.name == "Player Spidy")
		{
			other.rigidbody.useGravity 		= true;
			other.rigidbody.drag 			= d_waterDrag;
			other.rigidbody.angularDrag 	= d_waterAngularDrag;
			other.rigidbody.mass 			= d_waterMass;
		}
	}
	
	public void OnRespawn()
	{
				
	}  
}
