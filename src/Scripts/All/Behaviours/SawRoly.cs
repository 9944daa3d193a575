/*
 * Saw enemy that moves along its iTweenPath's nodes through rest, roll and transition states.
 * Awake starts it in Rest and places it on the path's first node at z = 0.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("- Enigma -/NPC/Characters/SawRoly")]
public class SawRoly : NPCBase
{
    public enum State
    {
        Rest,
        Roll,
		RestToRoll,
        RollToRest,
    }
    
    /// <summary>
    /// Number of end-node arrivals before rolling stops. With 2 and a start at node 0, reaching the
    /// far end reverses the saw, and arriving back at node 0 switches it to RollToRest.
    /// </summary>
    public int cyclesRolling;
    public int loopsResting;
    /// <summary>
    /// Sets roll speed. With 5 and a 10-unit leg, each second advances progress by 5*2/10, so the
    /// leg takes one second. The roll clip's speed is velocity/40.
    /// </summary>
    public float velocity;
    public float velocityJump;
    public float distanceJump;

    private int currentCycle;
	
	//SOUND
	public AudioClip RollAudio;
	public AudioClip RestAudio;

    internal FiniteStateMachine<SawRoly> stateMachine = new FiniteStateMachine<SawRoly>();
    internal Dictionary<State, FSMState<SawRoly>> states = new Dictionary<State, FSMState<SawRoly>>();

    void Awake()
    {
        OnNPCBaseAwake();
        InitStates();

        stateMachine.Configure(this, this.states[State.Rest]);
        this.transform.position = this.GetComponent<iTweenPath>().nodes[0];
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        
        this.GetComponent<ITweenUtility>().enabled = false;
    }
	
	void Update ()
	{
        this.OnNPCBaseUpdate();
        this.stateMachine.Update();
    }

    void InitStates()
    {
        this.states.Add(State.Rest, new Behaviours.SawRolyStates.RestState());
        this.states.Add(State.Roll, new Behaviours.SawRolyStates.RollState());
        this.states.Add(State.RollToRest, new Behaviours.SawRolyStates.RollToRestState());
		this.states.Add(State.RestToRoll, new Behaviours.SawRolyStates.RestToRollState());
    }

    public void ChangeState(State nextState)
    {
        this.stateMachine.ChangeState(this.states[nextState]);
    }

	public void OnTriggerEnter(Collider other)
	{		
	}
}
