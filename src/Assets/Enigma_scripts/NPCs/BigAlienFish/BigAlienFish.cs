/*
 * Drives a large fish enemy through a finite state machine whose four states are keyed by the
 * State enum and updated every physics step. Movement comes from a ConstantForce: StartPursuit and
 * StartShoot point it at a target, StopPursuit either zeroes it or switches to steering home, and
 * UpdatePursuit re-aims it. InZone and TargetInZone set flags that UpdateShoot uses to keep
 * chasing or to pin the fish at its last recorded limit point. TurnToTarget flips the fish 180
 * degrees around Y over m_turningTime, and animation events call Launch, which fires the child
 * launcher only in the Shoot state.
 */
using UnityEngine;
using System;
using Behaviours.BigAlienFishStates;
using System.Collections.Generic;

/// <summary>
/// A NPC that pursues its target and shoots projectiles at it.
/// </summary>
[AddComponentMenu("- Enigma -/NPC/Characters/BigAlienFish")]
[RequireComponent(typeof(SoundCatalog))]
[RequireComponent(typeof(AudioSource))]
public class BigAlienFish : NPCBase
{
    /// <summary>
    /// Values index the states dictionary; None is a sentinel that both ChangeState overloads
    /// ignore.
    /// </summary>
    public enum State
    { 
		Idle = 0,
		Walk,
		Shoot,
		AlternateShoot,
		None,

	}

	/// <summary>
	/// Force magnitude while pursuing or returning: the direction is normalized, so speed 10 gives
	/// a force of length 10 at any distance.
	/// </summary>
	public float speed = 10.0f;

	/// <summary>
	/// m_swPursuing steers toward m_Target and m_swReturning steers toward m_Initial_Position in
	/// UpdatePursuit.
	/// </summary>
	protected bool m_swPursuing;
	protected bool m_swShooting;
	protected bool m_swReturning;
	protected Vector3 m_Initial_Position;
	protected GameObject m_Target;
	
	/// <summary>
	/// Starts true, so UpdateShoot keeps pursuing until InZone(false) is received.
	/// </summary>
	protected bool m_swInZone = true;
	private float m_CurrentTime;
	/// <summary>
	/// Yaw in whole degrees already applied by TurnToTarget, 0 for the original facing and 180 for
	/// flipped, so each step rotates only by the difference.
	/// </summary>
	private int m_CurrentRotation;
	private bool m_swTurning;
	/// <summary>
	/// Seconds a full 180-degree turn takes.
	/// </summary>
	public float m_turningTime = 0.5f;
	protected bool flightDirectionLeft = true;
	private bool m_swTargetInZone;
	
	// launcher comps	
	private LauncherProjectile launcherObj;
	private float attackDistance;
	
	/// <summary>
	/// Position recorded on the latest InZone call; UpdateShoot snaps the fish back here while
	/// neither fish nor target is in zone.
	/// </summary>
	private Vector3 m_limitPoint;

	/// <summary>
	/// Starts as None although the FSM is configured with Idle, so the first
	/// ChangeState(State.Idle) still reaches fsm.ChangeState.
	/// </summary>
	protected State m_currentState = State.None; 
	
	internal FiniteStateMachine<BigAlienFish> fsm = new FiniteStateMachine<BigAlienFish>();
	internal Dictionary<State, FSMState<BigAlienFish>> states = new Dictionary<State, FSMState<BigAlienFish>>();
	
	/// <summary>
	/// InitStates must run before Configure, which reads states[State.Idle]; a missing launcher
	/// logs an error and returns, leaving attackDistance at 0 and launcherObj null, so
	/// CallLaunchProjectile then never launches.
	/// </summary>
	public void Awake()
	{
		OnNPCBaseAwake();
		InitStates();

		fsm.Configure(this, states[State.Idle]);

		m_Initial_Position = transform.position;
		
		launcherObj = gameObject.GetComponentInChildren<LauncherProjectile>();
		
		if( launcherObj == null)
		{
			Debug.LogError(" Launcher no asignado a Big Alien Fish ");
			return;
		}
		
		attackDistance = launcherObj.GetColiderRad();
		
		
	}
	
	
	void FixedUpdate ()
	{
		OnNPCBaseUpdate();

		// FSM machine update
		fsm.Update();
	}
	
	
	/// <summary>
	/// Inits FSM states
	/// </summary>
	void InitStates()
	{
		states.Add(State.Idle, new Behaviours.BigAlienFishStates.IdleState());
		states.Add(State.Walk, new Behaviours.BigAlienFishStates.WalkState());
		states.Add(State.Shoot, new Behaviours.BigAlienFishStates.ShootState());
		states.Add(State.AlternateShoot, new Behaviours.BigAlienFishStates.AlternateShootState());
	}
	
	/// <summary>
	/// FSM change state method
	/// </summary>
	/// <param name="nextState">Next state</param>
	public void ChangeState(State nextState)
	{
		// Requests for None or for the current state are dropped, so a running state is not
		// re-entered.
		if (nextState == State.None)
			return;
		
		if (nextState == m_currentState)
			return;
		
		// Change to next state
		fsm.ChangeState(states[nextState]);
		
		m_currentState = nextState;
	}

	/// <summary>
	/// FSM change state method
	/// </summary>
	/// <param name="nextState">Next state</param>
	public override void ChangeState(int nextState)
	{
		// The int must map to a key in states; None (4) is ignored, and any other unknown value
		// throws KeyNotFoundException from the dictionary.
		if (nextState == (int)State.None)
			return;
		
		if (nextState == (int)m_currentState)
			return;
		
		// Change to next state
		m_currentState = (State)nextState;
		fsm.ChangeState(states[m_currentState]);
	}
	
	
	// IRespawnable INTERFACE
	// ===================================================================================
	override public void	OnRespawn()
	{
		// Resets the facing and the turn bookkeeping together, so TurnToTarget starts again from
		// yaw 0 facing left.
		ChangeState(State.Idle);
		transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
		
		flightDirectionLeft = true;
		m_CurrentTime =0.0f;
		m_CurrentRotation = 0;
		m_swTurning = false;
		m_swInZone = true;
		
		
	}//OnRespawn

	/// <summary>
	/// Recomputes the force on each call; if both flags are set, the return branch writes last and
	/// wins. Returning ends once the fish is closer than 5 units, for example at 4.9, where the
	/// force is zeroed.
	/// </summary>
	public void UpdatePursuit()
	{
		if( m_swPursuing)
		{
			constantForce.force = (m_Target.transform.position - transform.position).normalized * speed;
		}

		if( m_swReturning)
		{
			constantForce.force = (m_Initial_Position - transform.position).normalized * speed;

			if( (m_Initial_Position - transform.position).magnitude < 5)
			{
				m_swReturning = false;
				constantForce.force = new Vector3(0,0,0);
			}
		}
		
		
	}//Update Pursuit
	
	/// <summary>
	/// Ignored while shooting; a ConstantForce is added if absent before its force is written.
	/// </summary>
	public void 	StartPursuit(GameObject target)
	{
		if( m_currentState != State.Shoot)
		{
			m_swPursuing = true;
			m_swReturning = false;
			m_Target = target;

			if( constantForce == null)
			{
				gameObject.AddComponent(typeof(ConstantForce));
			}

			constantForce.force = (m_Target.transform.position - transform.position).normalized * speed;
			
			ChangeState(State.Walk);
		}
	}

	
	/// <summary>
	/// Needs a ConstantForce already present from StartPursuit or StartShoot. With returnMode true
	/// the force is left for UpdatePursuit to steer home.
	/// </summary>
	public void 	StopPursuit(bool returnMode)
	{
		if( m_currentState != State.Shoot)
		{
			m_swPursuing = false;
			
			if (returnMode)
			{
				m_swReturning = true;
			}
			else{
				constantForce.force = new Vector3(0,0,0);
				ChangeState(State.Idle);
			}
		}

	}
	
	
	/// <summary>
	/// Launch Interface, Called from Animation Events
	/// </summary>
	override public void	Launch()
	{
		if( m_currentState == State.Shoot)		
		{
			CallLaunchProjectile();
		}
	}
	
	/// <summary>
	/// Launchs shoot method
	/// </summary>
	public void 	CallLaunchProjectile()
	{
		animationCatalog.CrossFade("BigAlienFish_Attack");		
		if( m_currentState == State.Shoot && launcherObj != null)
		{
			launcherObj.Launch();
			PlaySound("Sound_NPC_BigAlienFish_Shoot", false);
		}		
	}
	
	
	public void 	StartShoot(GameObject target)
	{
		// Compares the current FSM state's type name as a string, so renaming that class changes
		// this check.
		if( fsm.GetCurrentStateType().Name.Equals("AlternateShootState"))
		{
			return;
		}
		

		m_swPursuing = true;
		m_swReturning = false;
		m_Target = target;

		if( constantForce == null)
		{
			gameObject.AddComponent(typeof(ConstantForce));
		}
		constantForce.force = (m_Target.transform.position - transform.position).normalized * speed;

		ChangeState(State.Shoot);
	}
	
	public void 	StopShoot()
	{
		if( m_currentState == State.Shoot)
		{
		}
	}		


	/// <summary>
	/// Acts only in Shoot; outside both zones the fish is held at m_limitPoint each call while it
	/// still turns to face the target.
	/// </summary>
	public void UpdateShoot()
	{
		if( m_currentState == State.Shoot)
		{
			if( m_swTargetInZone || m_swInZone)
			{
				UpdatePursuit();				
			}
			else if( !m_swInZone)
			{
				transform.position = m_limitPoint;
			}
			
			TurnToTarget();
		}
	}
	
	
	public void 	InZone(bool swInZone)
	{
		m_swInZone = swInZone;
		m_limitPoint = transform.position;
	}
	
	public void 	TargetInZone(bool swInZone)
	{
		m_swTargetInZone = swInZone;
	}
	
	/// <summary>
	/// Turn the GameObject to look at the target.
	/// </summary>
	public void TurnToTarget()
	{
		Vector3 targetPos;

		if( m_swReturning)
		{
			targetPos = m_Initial_Position;
		}
		else
		{
			targetPos = m_Target != null ? m_Target.transform.position : transform.position;
		}

		// During a turn the yaw is 180 × elapsed / m_turningTime, truncated to int. With
		// m_turningTime 0.5 and 0.2 s elapsed that gives 72; if 36 was already applied, it rotates
		// 36 more.
		if (m_Target != null)
		{
			Vector3 dir = (targetPos - transform.position).normalized;
		
			if (m_swTurning)
				m_CurrentTime +=Time.deltaTime; 
		
			if (dir.x > 0) 
			{ 
				if (flightDirectionLeft)
				{
					flightDirectionLeft = false;

					if (!m_swTurning)
					{
						m_swTurning = true;						
						animationCatalog.CrossFade("BigAlienFish_Turn");
						m_CurrentTime = 0.0f;
					}
					else
					{
						// A reversal mid-turn mirrors the elapsed time so the new turn resumes
						// from the current angle: 0.2 of 0.5 becomes 0.3, and the leftward formula
						// 180 − 180 × 0.3/0.5 gives 72 again.
						m_CurrentTime = m_turningTime - m_CurrentTime;
					}
				}
				else if (m_swTurning)
				{
					if (m_CurrentTime >= m_turningTime)
					{
						int val = 180 - m_CurrentRotation;
						
						transform.Rotate(0,val,0);
	
						m_CurrentRotation = 180;
						m_swTurning = false;
						animationCatalog.CrossFade("Idle");
					}
					else
					{
						int ang = (int)(180 * (m_CurrentTime/m_turningTime));
						int val = ang - m_CurrentRotation;
						transform.Rotate(0,val,0);
						m_CurrentRotation = m_CurrentRotation + val;
					}
				}
			}
			else
			{
				if (!flightDirectionLeft)
				{
					flightDirectionLeft = true;
					if (!m_swTurning)
					{
						m_swTurning = true;
						m_CurrentTime = 0.0f;
						animationCatalog.CrossFade("BigAlienFish_Turn");
					}
					else
					{
						m_CurrentTime = m_turningTime - m_CurrentTime;
					}
				}
				else if (m_swTurning)
				{
					if(m_CurrentTime >= m_turningTime)
					{
						int val = -m_CurrentRotation;
						
						transform.Rotate(0,val,0);
						
						m_CurrentRotation = 0;
						m_swTurning = false;
						animationCatalog.CrossFade("Idle");
					}
					else
					{
						int ang = 180 - (int)(180 * (m_CurrentTime/m_turningTime));
						int val = ang - m_CurrentRotation;
						transform.Rotate(0,val,0);
						m_CurrentRotation = m_CurrentRotation + val;
						
					}
				}
			}			
		}
	}
}
