/*
 * NPC that places itself on the first node of its iTweenPath and drives a two-state machine (Rest,
 * Walk), built per instance in Awake and advanced on each Update after the NPC base update.
 * Respawning restores the inspector value of playOnAwake, resets the position and returns to Rest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Comportamiento de un NPC SuperJawsTermiteSoldier.
/// </summary>
/// <remarks>
/// Este NPC Tiene 2 estados, cada uno con sus respectivas clases para que el código sea mas manejable.
/// </remarks>
[RequireComponent(typeof(ITweenUtility))]
[RequireComponent(typeof(iTweenPath))]
[RequireComponent(typeof(SoundCatalog))]
[AddComponentMenu("- Enigma -/NPC/Characters/SuperJawsTermiteSoldier")]
[RequireComponent(typeof(AudioSource))]
public class SuperJawsTermiteSoldier : NPCBase {
	
	#region public variables	
	public float velocity;
	public bool reStart;	
	public float delayTime;	
	public bool stopAtTheEnd;
	/// <summary>
	/// Copy of the inspector value of playOnAwake taken in Awake, so OnRespawn can undo what
	/// AwakeNPC or the states set.
	/// </summary>
	private bool bk_playOnAwake;
	public bool playOnAwake = true;
	#endregion
	
	#region internal variables	
	internal FiniteStateMachine<SuperJawsTermiteSoldier> stateMachine = new FiniteStateMachine<SuperJawsTermiteSoldier>();
	internal Dictionary<State, FSMState<SuperJawsTermiteSoldier>> states = new Dictionary<State, FSMState<SuperJawsTermiteSoldier>>();
	#endregion
	
	#region Constants
	/// <summary>
	/// Los posibles Estados del Objeto [Rest, Walk].
	/// </summary>
	public enum State
	{
		Rest,
		Walk
	}
	#endregion
	
    void Awake () 
	{		
		bk_playOnAwake = playOnAwake;
		
		OnNPCBaseAwake();

		// States must be registered before Configure reads states[State.Rest]; InitStates uses
		// Dictionary.Add, so running it a second time would throw on the duplicate key.
		InitStates();
		stateMachine.Configure(this, states[ State.Rest ]);
		
		transform.position = GetComponent<iTweenPath>().nodes[0];
		// z is forced to 0, so only the node's x and y are kept.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
		
		GetComponent<ITweenUtility>().enabled = false;
	}
	
    void Update () 
	{
		OnNPCBaseUpdate();
		stateMachine.Update();
	}
	
	// State Owner
	void InitStates()
	{
		states.Add(State.Rest, new Behaviours.SuperJawsTermiteSoldierStates.RestState());
		states.Add(State.Walk, new Behaviours.SuperJawsTermiteSoldierStates.WalkState());
	}
	
	public void ChangeState(State nextState)
	{
		stateMachine.ChangeState(states[nextState]);
	}	
	
	public override void AwakeNPC()
	{
		playOnAwake = true;
	}
	
	public override void OnRespawn()
	{
		playOnAwake = bk_playOnAwake;
		
		transform.position = GetComponent<iTweenPath>().nodes[0];
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
	
		GetComponent<ITweenUtility>().enabled = false;
		ChangeState( State.Rest );
	}	
}
