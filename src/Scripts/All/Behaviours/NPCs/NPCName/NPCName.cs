/*
 * Skeleton NPC wired to a generic state machine, which starts in State01 and is ticked every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("- Enigma -/NPC/Characters/NPCName")]
public class NPCName : NPCBase
{
    public enum State
    {
        State01,
        State02,
    }

    internal FiniteStateMachine<NPCName> fsm = new FiniteStateMachine<NPCName>();
    /// <summary>
    /// ChangeState looks states up here, so a State value must be added in InitStates before it is
    /// passed in.
    /// </summary>
    internal Dictionary<State, FSMState<NPCName>> states = new Dictionary<State, FSMState<NPCName>>();

    void Awake()
    {
        OnNPCBaseAwake();
        InitStates();

        fsm.Configure(this, this.states[State.State01]);
    }
	
	void Update ()
	{
        OnNPCBaseUpdate();
        fsm.Update();
    }

    void InitStates()
    {
        states.Add(State.State01, new Behaviours.NPCNameStates.State01State());
    }

    public void ChangeState(State nextState)
    {
        this.fsm.ChangeState(this.states[nextState]);
    }
}
