/*
 * Cave plant NPC with two states, Idle and Launch, held in a dictionary and driven by a
 * FiniteStateMachine ticked from Update. Launch() switches to the Launch state.
 * CallLaunchProjectile fires the first LauncherProjectile found on this object or its children, if
 * there is one.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("- Enigma -/NPC/Characters/CarnivorousPlantCaves")]
public class CarnivorousPlantCaves : NPCBase
{
    public enum State
    {
        Idle,
        Launch
    }

	internal FiniteStateMachine<CarnivorousPlantCaves> fsm = new FiniteStateMachine<CarnivorousPlantCaves> ();
	internal Dictionary<State, FSMState<CarnivorousPlantCaves>> states = new Dictionary<State, FSMState<CarnivorousPlantCaves>>();

    public string m_idleAnimName = "Idle";
	public string m_attackAnimName = "Attack";

    //**** MONOBEHAVIOUR METHODS

	void Awake()
	{
		// Base setup runs before the states are built and the machine is configured with Idle, and
		// z is flattened to 0 before Idle is entered.
		OnNPCBaseAwake();
		InitStates();
        fsm.Configure (this, states[State.Idle]);
        transform.position = new Vector3(transform.position.x , transform.position.y, 0);
        ChangeState (State.Idle);
	}
    
    void Update()
    {
		OnNPCBaseUpdate();
		fsm.Update();					
   }

	void InitStates()
    {
        states.Add(State.Idle, new Behaviours.CarnivorousPlantCavesStates.IdleState());
        states.Add(State.Launch, new Behaviours.CarnivorousPlantCavesStates.LaunchState());
    }
	public void ChangeState( State nextState )
	{
		fsm.ChangeState( states[nextState] );
	}
    public override void Launch()
	{
		ChangeState( State.Launch );
	}
    public void CallLaunchProjectile()
	{
		LauncherProjectile launcher = gameObject.GetComponentInChildren<LauncherProjectile>();
		if(launcher != null)
		{
			launcher.Launch();
		}
	}
}
