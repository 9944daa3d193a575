/*
 * Runs a walking bug NPC as a Rest/Walk state machine. On Awake it places the bug at the first
 * node of its required iTweenPath on the z = 0 plane, disables ITweenUtility and starts in Rest.
 * OnRespawn repeats that placement, returns to Rest and clears the rotation.
 */
using System.Collections.Generic;
using UnityEngine;

using Behaviours.WalkingBugStates;

[AddComponentMenu("- Enigma -/NPC/Characters/WalkingBug")]
[RequireComponent(typeof(iTweenPath))]
[RequireComponent(typeof(ITweenUtility))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SoundCatalog))]
public class WalkingBug : NPCBase {
	
	#region SUPERSTATES
	public enum State
	{
		Rest,
		Walk
    }
	
	internal FiniteStateMachine<WalkingBug> stateMachine = new FiniteStateMachine<WalkingBug>();
	internal Dictionary<State, FSMState<WalkingBug>> states = new Dictionary<State, FSMState<WalkingBug>>();
	
	#endregion
	
	public float velocity;
	public bool playOnAwake = true;
	public bool reStart;
	public float delayTime;
	public bool stopAtTheEnd;
	
	/// <summary>
	/// Copy of playOnAwake taken in Awake so OnRespawn can undo AwakeNPC forcing it to true.
	/// </summary>
	private bool bk_playOnAwake;
	
	void Awake()
	{
		bk_playOnAwake = playOnAwake;
		
		OnNPCBaseAwake();
		
		InitStates();
		
		// Needs InitStates to have run, since it reads states[State.Rest].
		stateMachine.Configure(this, states[State.Rest]);
		
		// The RequireComponent attributes guarantee the path component, but the path must still
		// have at least one node.
		transform.position = GetComponent<iTweenPath>().nodes[0];
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);

		// Kept disabled so path movement does not start on its own.
		GetComponent<ITweenUtility>().enabled = false;
	}
	
	protected void Update()
	{
		OnNPCBaseUpdate();
		stateMachine.Update();
	}
	
	protected void InitStates()
	{		
		states.Add(State.Rest, new RestState());
		states.Add(State.Walk, new WalkState());
	}
	
	public void ChangeState(State nextState)
    {
        // Throws if nextState has no entry in states.
        stateMachine.ChangeState(states[nextState]);
    }
	
	#region NPCBase
	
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
		// Return the bug to its original position
		playOnAwake = bk_playOnAwake;
		
		transform.position = GetComponent<iTweenPath>().nodes[0];
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);

		GetComponent<ITweenUtility>().enabled = false;
		
		ChangeState(State.Rest);
		// The rotation is reset after the state change, so any turn applied along the walk is
		// cleared.
		transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
	}
	#endregion
}
