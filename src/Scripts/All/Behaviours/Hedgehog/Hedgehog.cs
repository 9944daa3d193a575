/*
 * Drives a hedgehog NPC through an idle/launch state machine, and picks left- or right-facing clip
 * names from its orientation at Awake. Launch() switches it to the launch state.
 * CallLaunchProjectile plays the launch sound and fires any LauncherProjectile found in the
 * object's hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("- Enigma -/NPC/Characters/Hedgehog")]
public class Hedgehog : NPCBase
{
    public string m_idleAnimName = "IdleD";
    public string m_attackAnimName = "AttackD";

    public enum State
    {
        Idle,
        Launch,
    }

    internal FiniteStateMachine<Hedgehog> fsm = new FiniteStateMachine<Hedgehog>();
    internal Dictionary<State, FSMState<Hedgehog>> states = new Dictionary<State, FSMState<Hedgehog>>();

    void Awake()
    {
        OnNPCBaseAwake();
        InitStates();

        fsm.Configure(this, this.states[State.Idle]);
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);

        var refVector = new Vector3(1, 0, 0);
        var currentVector = this.transform.localToWorldMatrix.MultiplyVector(refVector);

        var angle = Vector3.Angle(refVector, currentVector);

        if (angle > 90)
        {
            this.m_idleAnimName = "IdleI";
            this.m_attackAnimName = "AttackI";
        }

        ChangeState(State.Idle);
    }
	
	void Update ()
	{
        OnNPCBaseUpdate();
        fsm.Update();
    }

    void InitStates()
    {
        states.Add(State.Idle, new Behaviours.HedgehogStates.IdleState());
        states.Add(State.Launch, new Behaviours.HedgehogStates.LaunchState());
    }

    public void ChangeState(State nextState)
    {
        this.fsm.ChangeState(this.states[nextState]);
    }

    public override void Launch()
    {
        this.ChangeState(State.Launch);
    }
	
	public void CallLaunchProjectile()
	{


		PlaySound ("Sound_NPC_Hedgehog_Launch", false);

		LauncherProjectile launcher = this.gameObject.GetComponentInChildren<LauncherProjectile>();
		if(launcher != null)
		{
			launcher.Launch();
		}
	}
}
