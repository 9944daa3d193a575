/*
 * Moves a fish enemy along an iTweenPath through a finite state machine updated every frame. Awake
 * and OnRespawn place it on the first path node with z forced to 0, disable ITweenUtility and
 * start in Idle. When freezed, Awake faces it along the first segment. AwakeNPC sets playOnAwake,
 * which OnRespawn restores from the inspector copy, and animation events fire the projectile
 * through a named child launcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Behaviours.BigAlienFish_PathStates;

[AddComponentMenu("- Enigma -/NPC/Characters/BigAlienFish_Path")]
public class BigAlienFish_Path : NPCBase
{
	public float velocity;
	public bool reStart;
	public bool freezed;
	public float delayTime;
	public bool stopAtTheEnd;
	public bool playOnAwake = true;

	/// <summary>
	/// Inspector value saved in Awake so OnRespawn can undo the true that AwakeNPC writes.
	/// </summary>
	bool bk_playOnAwake;
	
	/// <summary>
	/// NonSerialized keeps these runtime values out of scene data, so each run starts at their
	/// defaults.
	/// </summary>
	[System.NonSerialized]
	public bool swShooting;
	
	[System.NonSerialized]
	public float fTimeFromShoot;

	
	public enum State {
		Idle = 0,
		Walking,
		Running,
		Launch
	}
	
	internal FiniteStateMachine<BigAlienFish_Path> fsm = new FiniteStateMachine<BigAlienFish_Path>();
	internal Dictionary<State, FSMState<BigAlienFish_Path>> states = new Dictionary<State, FSMState<BigAlienFish_Path>>();
	
	void Awake()
	{
		bk_playOnAwake = playOnAwake;

		OnNPCBaseAwake();

		// Requires an iTweenPath with at least one node; the next line zeroes z so the fish sits
		// on the z = 0 plane.
		transform.position = GetComponent<iTweenPath>().nodes[0];
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		
		// Needs at least two nodes; a first segment heading toward −x turns the fish 180 degrees
		// around Y.
		if (freezed)
		{
			Vector3 initPos = GetComponent<iTweenPath>().nodes[0];
			Vector3 destPos = GetComponent<iTweenPath>().nodes[1];
			
			if (initPos.x > destPos.x)
			{
				transform.Rotate(new Vector3(0,180,0));
			}
		}
		
		InitStates();
		
		fsm.Configure(this, states[State.Idle]);

		GetComponent<ITweenUtility>().enabled = false;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		OnNPCBaseUpdate();

		fsm.Update();
	}
	
	
	/// <summary>
	/// Inits FSM states
	/// </summary>
	void InitStates()
	{
		states.Add(State.Idle, new Behaviours.BigAlienFish_PathStates.IdleState());
		states.Add(State.Walking, new Behaviours.BigAlienFish_PathStates.WalkingState());
		states.Add(State.Running, new Behaviours.BigAlienFish_PathStates.RunningState());
		states.Add(State.Launch, new Behaviours.BigAlienFish_PathStates.LaunchState());
	}
	
	/// <summary>
	/// Has no same-state guard, so asking for the current state re-enters it.
	/// </summary>
	public void ChangeState(State nextState)
	{
		fsm.ChangeState(states[nextState]);
	}
	
	/// <summary>
	/// Prepares the npc to work, must be overridden by all NPCs.
	/// </summary>
	override public void AwakeNPC()
	{
		playOnAwake = true;
	}
	
	// IRespawnable INTERFACE
	// ===================================================================================
	override public void	OnRespawn()
	{
		playOnAwake = bk_playOnAwake;
		transform.position = GetComponent<iTweenPath>().nodes[0];
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		
		GetComponent<ITweenUtility>().enabled = false;
		ChangeState(State.Idle);
	}
	
	
	/// <summary>
	/// Launch Interface, Called from Animation Events
	/// </summary>
	override public void	Launch()
	{
		CallLaunchProjectile();
	}
	
	/// <summary>
	/// Launchs shoot method
	/// </summary>
	public void 	CallLaunchProjectile()
	{
		// The child is looked up by name on each shot; if it is absent nothing fires and no sound
		// plays, and if it is present it must carry a LauncherProjectile.
		Transform child = transform.Find("AlienFish_Trigger_Shoot");
		if (child != null)
		{
			child.gameObject.GetComponent<LauncherProjectile>().Launch();
			
			PlaySound("Sound_NPC_BigAlienFish_Shoot", false);
		}
		
	}
}
