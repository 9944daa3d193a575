/*
 * Runs the termite queen NPC as a two-state machine layered on the base NPC logic. Awake caches
 * its LookAtPlayer children and snaps the queen to the start of its iTweenPath with z set to 0. It
 * then builds the Idle and Walking states and starts the machine in Idle. Update runs the base NPC
 * update and then ticks the machine. Launch, LaunchDamage and LaunchDeath set the public shooting,
 * damage and death flags, reset their timers, and play animations and sounds. OnRespawn restores
 * speed, life, position, model and flags, then returns to Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Behaviours.TermiteQueenStates;

[AddComponentMenu("- Enigma -/NPC/Characters/TermiteQueen")]
public class TermiteQueen : NPCBase
{
	#region SUPERSTATES
	public enum State
	{
		Idle,
		Walking
    }
	
	/// <summary>
	/// Configured in Awake with the Idle entry of states, so it only ever switches between the
	/// instances stored in that dictionary.
	/// </summary>
	internal FiniteStateMachine<TermiteQueen> fsm = new FiniteStateMachine<TermiteQueen>();
	/// <summary>
	/// Must be filled by InitStates before fsm.Configure runs, because Configure reads
	/// states[State.Idle]; a second InitStates call would throw on the duplicate keys.
	/// </summary>
	internal Dictionary<State, FSMState<TermiteQueen>> states = new Dictionary<State, FSMState<TermiteQueen>>();
	#endregion
	
	/// <summary>
	/// Written only by ChangeState, after the machine has already switched.
	/// </summary>
	private State m_currentState;
	
	public float velocity;
	/// <summary>
	/// Divisor applied to initialVelocity on a non-shooting hit; for example 3 / 1.5 gives 2.
	/// </summary>
	public float velocityDelayOnHit = 1.5f;
	public bool playOnAwake = true;
	public bool reStart;
	public bool freezed;
	public float delayTime;
	public GameObject FX_OnStalactiteHit;
	public bool stopAtTheEnd;
	
	private bool m_swOnRespawn;
	/// <summary>
	/// Copy of playOnAwake taken in Awake so OnRespawn can undo AwakeNPC forcing it to true.
	/// </summary>
	private bool bk_playOnAwake;
	
	/// <summary>
	/// Captured at the end of Awake, after any inspector value is applied, and used as the reset
	/// and base value for velocity.
	/// </summary>
	[NonSerialized] public float initialVelocity;
	[NonSerialized] public bool swShooting;
	[NonSerialized] public float fTimeFromShoot;
	[NonSerialized] public GameObject termite;
	[NonSerialized] public bool swDamaged;
	[NonSerialized] public float fTimeFromHit;
	[NonSerialized] public bool swDeath;
	[NonSerialized] public float fTimeFromDeath;
	
	/// <summary>
	/// Gathered once in Awake; LaunchDeath disables every entry.
	/// </summary>
	[NonSerialized] public LookAtPlayer[] lookComponentList;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{	
		lookComponentList = transform.GetComponentsInChildren<LookAtPlayer>();
		bk_playOnAwake = playOnAwake;
		
		OnNPCBaseAwake();
		
		if (GetComponent<iTweenPath>() != null)
		{
			// Start at the first path node, flattened onto the z = 0 plane.
			transform.position = GetComponent<iTweenPath>().nodes[0];
			transform.position = new Vector3(transform.position.x, transform.position.y, 0);
			
			if(freezed)
			{
				Vector3 pos1 = GetComponent<iTweenPath>().nodes[0];
				Vector3 pos2 = GetComponent<iTweenPath>().nodes[1];
				
				// A path whose second node lies left of the first makes the frozen queen turn 180
				// degrees about Y to face along it; this needs at least two nodes.
				if(pos1.x > pos2.x){
					this.transform.Rotate(new Vector3(0,180,0));
				}
			}
		}
		InitStates();
		// create the finite state machine with the default starting state
		fsm.Configure(this, states[State.Idle]);
		
		// Kept disabled so path movement does not start on its own at load.
		if (GetComponent<ITweenUtility>() != null)
			GetComponent<ITweenUtility>().enabled = false;
		
		initialVelocity = velocity;
	}
	
	/// <summary>
	/// Updates this instance.
	/// </summary>
	protected void Update()
	{
		OnNPCBaseUpdate();
		
		fsm.Update();
	}
	
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void FixedUpdate()
	{
		// One-shot reset: on the next physics step the rigidbody is stopped and made kinematic
		// without gravity, then the flag clears so this runs once.
		if (m_swOnRespawn)
		{
			Rigidbody rb = GetComponent<Rigidbody>();
			
			rb.velocity = new Vector3(0.0f, 0.0f, 0.0f);
			rb.isKinematic = true;
			rb.useGravity = false;
			
			m_swOnRespawn = false;
		}
	}
	
	protected void InitStates()
	{		
		states.Add(State.Idle, new IdleState());
		states.Add(State.Walking, new WalkingState());
	}
	
	public void ChangeState(State nextState)   
	{
        // The machine switches first, so m_currentState never names a state the machine has not
        // entered.
        fsm.ChangeState(states[nextState]);
		m_currentState = nextState;
    }

	/// <summary>
	/// Awakes the NP.
	/// </summary>
	public override void AwakeNPC()
	{
		playOnAwake = true;
	}

	/// <summary>
	/// Raises the respawn event.
	/// </summary>
	public override void OnRespawn()
	{
		velocity = initialVelocity;
		
		// Return the queen to its original position
		gameObject.layer = Layers.NPC;
		playOnAwake = bk_playOnAwake;
		
		// Needs a TermiteQueenDamageReceiver on the same object, or this throws.
		GetComponent<TermiteQueenDamageReceiver>().restoreLife();
		
		if (GetComponent<iTweenPath>() != null)
		{
			transform.position = GetComponent<iTweenPath>().nodes[0];
		}
		
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		
		if (GetComponent<ITweenUtility>() != null)
			GetComponent<ITweenUtility>().enabled = false;
		
		// Activate the model
		gameObject.transform.Find( "TermiteQueenMargie" ).gameObject.SetActiveRecursively(true);
		
		swDeath = false;
		swDamaged = false;
		
		// Change to the corresponding animation and state
		string currentStateInSuperstate = fsm.GetCurrentStateType().Name;
		
		animationCatalog.Stop();
		
		// The respawn animation depends on the state class active before the reset to Idle below,
		// so it has to be read before ChangeState.
		if (currentStateInSuperstate == "IdleState") {
			animationCatalog.Play("OnAlert");
		} else {
			animationCatalog.Play("Run");
		}
		
		ChangeState(State.Idle);
	}

	public override void Launch()
	{
		// A new shot is refused while one is in progress, during damage, or after death.
		if ((!swShooting) && (!swDamaged) && (!swDeath))
		{
			animationCatalog.CrossFade("OnAlertShot");
			swShooting = true;
			fTimeFromShoot = 0.0f;
			
			CallLaunchProjectile();
			
			PlaySound("Sound_NPC_TermiteQueen_Attack", false);
		}
	}
	
	public void CallLaunchProjectile()
	{
		if( !swDeath )
		{			
			LauncherProjectile pLauncher = gameObject.GetComponentInChildren<LauncherProjectile>();
			
			if (pLauncher != null)
			{
				pLauncher.Launch();
				
				PlaySound("Sound_NPC_TermiteQueen_Launch", false);
			}
		}
	}
	
	public void LaunchDamage()
	{
		// Hits are ignored while already damaged or dead, so repeated hits do not restart
		// fTimeFromHit.
		if (!swDamaged && !swDeath)
		{			
			swDamaged = true;
			fTimeFromHit = 0.0f;
			
			// A hit during a shot cancels the shot; otherwise the queen keeps moving at reduced
			// speed.
			if (swShooting)
			{
				animationCatalog.CrossFade("OnAlertHitting");
				PlaySound("Sound_NPC_TermiteQueen_OnHit", false);
				
				swShooting = false;
				fTimeFromShoot = 0.0f; 
			}
			else
			{
				// With initialVelocity 3 and velocityDelayOnHit 1.5, velocity becomes 2.
				velocity = initialVelocity / velocityDelayOnHit;
				
				PlaySound("Sound_NPC_TermiteQueen_OnHit", false);
			}
		}
	}
	
	public void LaunchDeath()
	{
		// Set first so Launch and CallLaunchProjectile refuse any later shot.
		swDeath = true;
		
		// Change to the corresponding animation and state
		string currentStateInSuperstate = fsm.GetCurrentStateType().Name;
		
		// The death animation and sound are chosen by the runtime name of the current state class.
		if (currentStateInSuperstate == "IdleState") {
			animationCatalog.CrossFade("OnAlertFall");
			
			PlaySound("Sound_NPC_TermiteQueen_OnHit", false);
		}
		else {
			animationCatalog.CrossFade("Death");
			
			PlaySound("Sound_NPC_TermiteQueen_OnDeath", false);
		}
		
		fTimeFromDeath = 0.0f;
		
		// Turn all lookAtPlayer components off
		foreach( LookAtPlayer lapc in lookComponentList )
		{
			lapc.enabled = false;
		}
	}
	
	public bool IsDamaged()
	{
		return swDamaged;
	}
}
