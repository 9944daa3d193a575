/*
 * Hanging sloth NPC with Idle and Attack states, kept in a dictionary and ticked by a
 * FiniteStateMachine in Update. Awake looks up the two killer objects by their bone path under the
 * model and stores them in deathtrigger, keeping the inspector-set entry when a path is not found,
 * then builds the states and configures Idle. Both ChangeState overloads skip a request for the
 * current state; otherwise they record the previous one in oldState.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("- Enigma -/NPC/Characters/HangingSloth")]
public class HangingSloth : NPCBase
{
    public enum State
    {
        IdleState,
        AttackState
    }
    [HideInInspector]
    public List<object> statesList;
    public GameObject[] deathtrigger = new GameObject[2];
    internal FiniteStateMachine<HangingSloth> stateMachine = new FiniteStateMachine<HangingSloth> ();
    internal Dictionary<State, FSMState<HangingSloth>> states = new Dictionary<State, FSMState<HangingSloth>>();
    
    internal State oldState;
    internal State currentState;
    public string m_IdleAnimName = "Idle";
	public string m_AttackAnimName = "Attack";


//**** MONOBEHAVIOUR METHODS

	void Awake()
	{
		// Locate GameObject with Exact path if exists.
		Transform sphereLOC = transform.Find("SlothHanging/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/TriggerKiller01");
		// These lookups run before base setup and state creation, so the array is filled before
		// any state uses it.
		if(sphereLOC)
		{
            deathtrigger[0] = sphereLOC.gameObject;
		}
        // Locate GameObject with Exact path if exists.
        sphereLOC = transform.Find("SlothHanging/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/TriggerKiller02");
        if (sphereLOC)
        {
            deathtrigger[1] = sphereLOC.gameObject;
        }
        OnNPCBaseAwake ();
		InitStates();
		stateMachine.Configure (this, states[State.IdleState]);		
		// currentState is set to match the configured state, so a later ChangeState(IdleState) is
		// skipped.
		currentState = State.IdleState;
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
        states.Add(State.IdleState, new Behaviours.HangingSlothStates.IdleState());
        states.Add(State.AttackState, new Behaviours.HangingSlothStates.AttackState());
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
        // The enum's underlying values are used here: 0 is IdleState and 1 is AttackState.
        if((int)currentState == idState)
		{
			return;
		}
        oldState = currentState;
        currentState =  (HangingSloth.State)idState;
        stateMachine.ChangeState( states[currentState] );

    }

    public override void OnRespawn()
	{
		ChangeState(State.IdleState );
    }
}
