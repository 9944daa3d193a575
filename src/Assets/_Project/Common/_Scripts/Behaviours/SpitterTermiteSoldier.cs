/*
 * Drives a path-bound shooting NPC through a finite state machine. Awake snaps it onto the first
 * iTweenPath node, registers one state object per State value and starts in Idle. Update runs the
 * base NPC update before the current state's Execute. Launch starts the shooting animation and
 * sets swShooting and fTimeFromShoot, which the Idle state reads to return to the idle animation
 * once the clip has played. OnRespawn restores the saved playOnAwake flag, repositions the NPC and
 * forces Idle again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Comportamiento de un NPC SpitterTermiteSoldier.
/// </summary>
/// <remarks>
/// Este NPC Tiene 4 estados, cada uno con sus respectivas clases para que el código sea mas manejable.
/// </remarks>
[AddComponentMenu("- Enigma -/NPC/Characters/SpitterTermiteSoldier")]
public class SpitterTermiteSoldier : NPCBase {
	
	#region public variables	
	public float velocity;
	public bool reStart;
	public bool freezed;
	public float delayTime;

	public bool stopAtTheEnd;

	/// <summary>
	/// Copy of playOnAwake taken in Awake, so OnRespawn can undo the true value set by AwakeNPC.
	/// </summary>
	private bool bk_playOnAwake;
	public bool playOnAwake = true;
	
	/// <summary>
	/// Set by Launch and cleared by IdleState once the Shooting clip length has elapsed; while it
	/// is true, Launch does nothing.
	/// </summary>
	[NonSerialized]
	public bool swShooting;
	[NonSerialized]
	public float fTimeFromShoot;
	#endregion
	
	#region internal variables	
	internal FiniteStateMachine<SpitterTermiteSoldier> fsm = new FiniteStateMachine<SpitterTermiteSoldier>();
	internal Dictionary<State, FSMState<SpitterTermiteSoldier>> states = new Dictionary<State, FSMState<SpitterTermiteSoldier>>();
	#endregion
	
	Transform m_killZone;
	
	#region NonPublic Variables
	#endregion
	
	#region private variables
	#endregion
	
	#region Constants
	/// <summary>
	/// Los posibles Estados del Objeto [Idle, Walking, Running, Launch].
	/// </summary>
	public enum State
	{
		Idle,
		Walking,
		Running,
		Launch
	}
	#endregion
	
    void Awake () 
	{
		m_killZone = transform.Find("KillZone");
		
		bk_playOnAwake = playOnAwake;
		
		OnNPCBaseAwake();
		
		if(!freezed)
		{
			transform.position = GetComponent<iTweenPath>().nodes[0];
			// Z is forced to zero so the NPC sits on the z = 0 plane whatever depth the path node
			// has.
			transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		}
		
		// States must be registered before Configure and ChangeState, because the dictionary
		// lookup throws for a missing key; calling InitStates twice would throw on the duplicate
		// Add.
		InitStates();
		fsm.Configure(this, states[ State.Idle ]);
		
		GetComponent<ITweenUtility>().enabled = false;
	}
	
    void Update () 
	{
		OnNPCBaseUpdate();
		fsm.Update();
	}
	
	// State Owner
	void InitStates()
	{
		states.Add(State.Idle, new Behaviours.SpitterTermiteSoldierStates.IdleState());
		states.Add(State.Walking, new Behaviours.SpitterTermiteSoldierStates.WalkingState());
		states.Add(State.Running, new Behaviours.SpitterTermiteSoldierStates.RunningState());
		states.Add(State.Launch, new Behaviours.SpitterTermiteSoldierStates.LaunchState());
	}
	
	public void ChangeState(State nextState)
	{
		fsm.ChangeState(states[nextState]);
	}
	
	public override void AwakeNPC()
	{
		playOnAwake = true;
	}
	
	public override void OnRespawn()
	{
		playOnAwake = bk_playOnAwake;
		
		if(!freezed)
		{
			transform.position = GetComponent<iTweenPath>().nodes[0];
			transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		}
	
		GetComponent<ITweenUtility>().enabled = false;
		ChangeState( State.Idle );
	}	
	
	public override void Launch()
	{

		if(!swShooting)
		{
			animationCatalog.CrossFade("Shooting");
			PlaySound("Sound_NPC_SpitterTermite_Attack", false);
		
	        swShooting = true;
			fTimeFromShoot = 0.0f;
	    }
	}
	
	public void CallLaunchProjectile()
	{
		if(m_killZone != null)
		{
	     	m_killZone.gameObject.GetComponent<AnimatedCapsuleCollider>().Launch();
			PlaySound("Sound_NPC_SpitterTermite_Launch", false);
		}
	}
}
