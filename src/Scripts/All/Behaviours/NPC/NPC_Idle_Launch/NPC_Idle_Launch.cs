/*
 * Runs a stationary NPC that idles until Launch() switches it to a launch state, which returns to
 * idle once the attack clip's length has passed. IsReadyToLaunch reports false only while the
 * launch state is current. CallLaunchProjectile fires a child LauncherProjectile.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("- Enigma -/NPC/Characters/NPC_Idle_Launch")]
public class NPC_Idle_Launch : NPCBase
{
    public string m_idleAnimName = "Idle";
	public string m_attackAnimName = "Attack";

    public enum State
    {
        Idle,
        Launch,
    }

    internal FiniteStateMachine<NPC_Idle_Launch> fsm = new FiniteStateMachine<NPC_Idle_Launch>();
    internal Dictionary<State, FSMState<NPC_Idle_Launch>> states = new Dictionary<State, FSMState<NPC_Idle_Launch>>();

    void Awake()
    {
        OnNPCBaseAwake();
        InitStates();

        fsm.Configure(this, this.states[State.Idle]);
        // Flattens the NPC onto the z = 0 plane and keeps its x and y.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        
		ChangeState(State.Idle);
    }
	
	void Update ()
	{
        OnNPCBaseUpdate();
        fsm.Update();
    }

    void InitStates()
    {
        states.Add(State.Idle, new Behaviours.NPC_Idle_Launch_States.IdleState());
        states.Add(State.Launch, new Behaviours.NPC_Idle_Launch_States.LaunchState());
    }

    public void ChangeState(State nextState)
    {
        this.fsm.ChangeState(this.states[nextState]);
    }

    public override void Launch()
    {
        this.ChangeState(State.Launch);
    }
	
	public override bool IsReadyToLaunch()
	{
		// This compares the state's class name, so any state class named LaunchState counts,
		// whatever namespace it is in.
		string className = this.fsm.GetCurrentStateType().Name;
		if (className == "LaunchState") return false;
		return true;
	}
	
	public void CallLaunchProjectile()
	{
		LauncherProjectile launcher = this.gameObject.GetComponentInChildren<LauncherProjectile>();
		if(launcher != null)
		{
			launcher.Launch();

			// The spit sound plays only when a launcher was found.
			PlaySound("Sound_NPC_Generic_Spit", false);
		}
	}
}
