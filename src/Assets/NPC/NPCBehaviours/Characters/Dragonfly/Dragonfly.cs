/*
 * Dragonfly NPC with Idle, Jump and Walk states, kept in a dictionary and ticked by a
 * FiniteStateMachine in Update. Touching the player's hierarchy triggers JumpState, which returns
 * to the state it came from through oldState. Both ChangeState overloads ignore a request for the
 * current state; otherwise they move currentState into oldState before switching. OnRespawn
 * flattens z and sets respawned, which IdleState consumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("- Enigma -/NPC/Characters/Dragonfly")]
public class Dragonfly : NPCBase
{
	public enum State
    {
		IdleState,
		JumpState,
        WalkState            
    }
    [HideInInspector]
    public List<object> statesList;
	
	internal FiniteStateMachine<Dragonfly> stateMachine = new FiniteStateMachine<Dragonfly> ();
	internal Dictionary<State, FSMState<Dragonfly>> states = new Dictionary<State, FSMState<Dragonfly>>();
    
	internal State oldState;
	/// <summary>
	/// currentState starts at the enum default, IdleState, which matches the state the machine is
	/// configured with.
	/// </summary>
	internal State currentState;
    public bool respawned;
    public string m_idleAnimName = "Idle";
	public string m_jumpAnimName = "Jump";
    private IEnumerator updateRoutine;
    private Quaternion initialOrientation;
    private readonly int updateRate = 2;

//**** MONOBEHAVIOUR METHODS

    void Awake()
    {
        OnNPCBaseAwake();
		// focus is the transform of the object tagged Player.
		focus = GameObject.FindGameObjectWithTag("Player").transform;
		InitStates();
		stateMachine.Configure(this, states[State.IdleState]);		
        updateRoutine = UpdateBehaviour();
        initialOrientation = transform.rotation;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    void FixedUpdate()
    {
    }

    void Update()
    {
		OnNPCBaseUpdate();
		stateMachine.Update();		
    }
	//**** PRIVATE METHODS
	void InitStates()
    {
        states.Add(State.IdleState, new Behaviours.DragonflyStates.IdleState());
        states.Add(State.JumpState, new Behaviours.DragonflyStates.JumpState());
        states.Add(State.WalkState, new Behaviours.DragonflyStates.WalkState());
    }

	public void ChangeState( State nextState )
	{
        if(currentState == nextState)
		{
			return;
		}
        oldState = currentState;
	    currentState = nextState;
	    stateMachine.ChangeState( states[currentState] );
	}
    //** INTERFACE METHODS
	public override void ChangeState( int idState )
	{
        // This overload compares and casts by the enum's underlying value, so 0 is IdleState, 1 is
        // JumpState and 2 is WalkState.
        if((int)currentState == idState)
		{
			return;
		}
        oldState = currentState;
        currentState =  (Dragonfly.State)idState;
	    stateMachine.ChangeState( states[currentState] );

    }
    public void OnTriggerEnter(Collider other)
	{
        // The root object's tag is checked, so any child collider of the player counts, and a jump
        // already under way is not restarted.
        if(other.transform.root.gameObject.tag == "Player" && currentState != State.JumpState)
        {
        	ChangeState(State.JumpState);
        }
	}
    IEnumerator UpdateBehaviour()
    {
        // With updateRate 2, UpdateBehaviour waits 0.5 s between updates.
        float timeToNextUpdate = 1.0f / updateRate;

        while(true) {
            stateMachine.Update();
            yield return new WaitForSeconds(timeToNextUpdate);
        }
    }
	public override void AwakeNPC()
	{
    }
    public override void OnRespawn()
	{
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        respawned = true;
        ChangeState(State.IdleState);
    }
}
