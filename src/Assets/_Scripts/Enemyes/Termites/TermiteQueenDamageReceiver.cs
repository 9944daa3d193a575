/*
 * Counts projectile hits on a termite queen. A sensor passes each qualifying collider to
 * OnSensorActivation, and each hit lowers life unless the queen reports she is already damaged.
 * The hit that brings life to zero launches her death and spawns her stalactite-hit effect.
 * Earlier hits launch her damage reaction, make the projectile a non-kinematic body, disable any
 * spline mover on this object and spawn the projectile's own explosion. In both cases the effect
 * is parented under the game's instances transform and the projectile is destroyed 0.1 seconds
 * later.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Termite Queen Damage receiver")]
public class TermiteQueenDamageReceiver : GenericNPCDamageReceiver {

	private int m_originalLife;
	
	private TermiteQueen tqueen;
	
	// Use this for initialization
	void Awake ()
	{
		// Captured once in Awake, so restoreLife can return life to its starting value.
		m_originalLife = life;
	}
	
	public void restoreLife()
	{	
		life = m_originalLife;
		alive = true;
	}

	void Start ()
	{
		tqueen = transform.GetComponent<TermiteQueen>();
	}
	
	public bool IsAlive()
	{
		return alive;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Call when the sensor has detect a projectile in their area
	/// </summary>
	public void OnSensorActivation(Collider other) {
		
		// Hits that arrive while the queen is in her damaged phase cost no life.
		if (tqueen.IsDamaged()) return;
		
		life--;
		
		if( life <= 0 )
		{
			alive = false;
			tqueen.LaunchDeath();
			
			//  activate FX_OnStalactiteHit
			
			ExplodeOnContact eoc = other.GetComponent<ExplodeOnContact>();
			
			if( tqueen.FX_OnStalactiteHit != null )
			{
				GameObject explosion = (GameObject)GameObject.Instantiate(tqueen.FX_OnStalactiteHit,
			    			                                          other.transform.position,
			        		                                      other.transform.rotation);
				explosion.transform.parent = Globals.game.instancesTransform;
			}
			
			// Destroy the projectile
			UnityEngine.Object.Destroy(other.gameObject, 0.1f);
		}
		else
		{	
			tqueen.LaunchDamage();
			
			Rigidbody rb = other.GetComponent<Rigidbody>();
			
			// A body is added when one is missing, because the next line needs a Rigidbody to make
			// non-kinematic.
			if (other.gameObject.rigidbody == null) {
				rb = (Rigidbody) other.gameObject.AddComponent(typeof(Rigidbody));
			}
			
			rb.isKinematic = false;
			
			SplineInterpolator splineInterpolator = GetComponent<SplineInterpolator>();
			
			if(splineInterpolator)
				splineInterpolator.enabled = false;

  			ExplodeOnContact eoc = other.GetComponent<ExplodeOnContact>();
			if (eoc.explosion != null)
			{
				GameObject explosion = (GameObject)GameObject.Instantiate(eoc.explosion,
			    			                                          other.transform.position,
			        		                                      other.transform.rotation);
				explosion.transform.parent = Globals.game.instancesTransform;
			}
			
			// Destroy the projectile
			UnityEngine.Object.Destroy(other.gameObject, 0.1f);
		}
	}
}
