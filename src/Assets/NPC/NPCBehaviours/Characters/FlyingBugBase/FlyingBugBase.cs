/*
 * Base for flying bug NPCs. A state machine with Idle, Walk and Shoot (plus None as the starting
 * marker) is ticked from FixedUpdate, and movement comes from a ConstantForce whose force is
 * recomputed toward a target or back to the starting position. StartPursuit and StopPursuit set
 * the pursuing and returning flags, UpdatePursuit (run by WalkState) steers by them, and
 * TurnToTarget spins the model 180 degrees about y over m_turningTime when the horizontal
 * direction flips. The shoot, zone and target callbacks are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SoundCatalog))]
public class FlyingBugBase : NPCBase
{
	public enum State
    {
        Idle,
        Walk,
        Shoot,
        None
    }


	internal FiniteStateMachine<FlyingBugBase> fsm = new FiniteStateMachine<FlyingBugBase> ();
	internal Dictionary<State, FSMState<FlyingBugBase>> states = new Dictionary<State, FSMState<FlyingBugBase>>();
 
	//**** ATTRIBUTES 
	public float 	speed = 10;
	public float 	m_turningTime = 0.5f;

	protected bool 	m_swPursuing;
	protected bool 	m_swShooting;
	protected bool 	m_swReturning;
	protected bool 	m_swInZone = true;
	protected bool 	flightDirectionLeft = true;
	protected Vector3 	m_Initial_Position;
	protected GameObject m_Target;
    /// <summary>
    /// None is the initial value, so the first real ChangeState goes through; ChangeState also
    /// rejects None as a target.
    /// </summary>
    protected State m_currentState = State.None;
    /// <summary>
    /// m_CurrentTime is the seconds into the current turn, m_CurrentRotation is the whole degrees
    /// already applied about y (0 when facing left, 180 when facing right), and m_swTurning marks a
    /// turn in progress.
    /// </summary>
    private float m_CurrentTime;
    private int m_CurrentRotation;
    private bool m_swTurning;


//**** MONOBEHAVIOUR METHODS

    public virtual void Awake()
	{
		OnNPCBaseAwake();
		InitStates();
		fsm.Configure (this, states[State.Idle]);		
		// This is the home position used by return mode, captured once in Awake.
		m_Initial_Position = transform.position;
	}
    void FixedUpdate()
    {
		OnNPCBaseUpdate();
		fsm.Update();
		
    }


	//**** PRIVATE METHODS
	void InitStates()
    {
        states.Add(State.Idle, new Behaviours.FlyingBugBaseStates.IdleState());
        states.Add(State.Walk, new Behaviours.FlyingBugBaseStates.WalkState());
        states.Add(State.Shoot, new Behaviours.FlyingBugBaseStates.ShootState());
    }

	public void ChangeState( State nextState )
	{
		if(nextState == State.None)
			return;
		if(nextState == m_currentState)
			return;
		fsm.ChangeState(states[nextState] );
		m_currentState = nextState;
	}
	
	//**** INTERFACE METHODS
	public override void OnRespawn()
	{
		ChangeState(State.Idle);
		// Respawn resets the facing to left with zero yaw and clears any half-finished turn.
		transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
		flightDirectionLeft = true;
        m_CurrentTime = 0;
        m_CurrentRotation = 0;
        m_swTurning = false;
		m_swInZone = true;
	}



    public virtual void UpdatePursuit()
	{
		if(m_swPursuing)
		{
			// The force points along the unit vector to the target, so its size does not grow with
			// distance: at 3 or 30 units away it is speed.
			constantForce.force = (m_Target.transform.position - transform.position).normalized * speed;
		}
		
		
		if(m_swReturning)
		{
			constantForce.force = (m_Initial_Position - transform.position).normalized * speed;
			// The return ends within 5 units of home: the flag is cleared, the force is zeroed and
			// the state is set to Idle.
			if((m_Initial_Position - transform.position).magnitude < 5)
			{
				m_swReturning = false;
				constantForce.force = new Vector3(0,0,0);
				ChangeState(State.Idle);
			}
		}
	}

    public virtual void StartPursuit(GameObject target)
	{
		if(m_currentState != State.Shoot) //Si estoy atacando no me dejes ir a otro estado
		{
			m_swPursuing = true;
			m_swReturning = false;
			m_Target = target;

			// ConstantForce is added on the first pursuit, before its force is written.
			if(constantForce == null)
		    {
		        gameObject.AddComponent(typeof(ConstantForce));
		    }

			constantForce.force = (m_Target.transform.position - transform.position).normalized * speed;
			ChangeState(State.Walk);
		}
	}
    public virtual void StopPursuit(bool returnMode)
	{
		if(m_currentState != State.Shoot) //Si estoy atacando no me dejes ir a otro estado
		{
			m_swPursuing = false;
			
			// In return mode, the bug stays in its current state and UpdatePursuit steers it home;
			// otherwise the force is zeroed and the bug goes Idle.
			if(returnMode)
			{
				m_swReturning = true;
			}
			else
			{
				constantForce.force = new Vector3(0,0,0);
				ChangeState(State.Idle);
			}
		}
	}

	public virtual void StartShoot(GameObject target)
	{
	}

	
	public virtual void UpdateShoot()
	{
	}
	
	public virtual void StopShoot()
	{

	}

    public virtual void InZone(bool swInZone)
    {
    }
    public virtual void TargetInZone(bool swInZone)
    {
    }

    public virtual void TurnToTarget()
	{
        // Comprobar dirección de la diana
        Vector3 target;
        // The bug aims at home while returning and at the target otherwise.
        if (m_swReturning)
        {
            target = m_Initial_Position;

        }
        else
        {
            target = m_Target.transform.position;
        }
        if (m_Target != null)
		{
			Vector3 directionVector = (target - transform.position).normalized;
            // m_CurrentTime advances only while a turn runs, and before the direction checks, so a
            // reversal in this frame includes this frame's time.
            if (m_swTurning)
            {
                m_CurrentTime += Time.deltaTime;
            }
			// Mirando hacia la derecha
            if (directionVector.x > 0)
			{
                // A flip to the right starts a turn from time 0, or reverses one already running.
                if (flightDirectionLeft) // Mirando hacia la izquierda
				{
                    flightDirectionLeft = false;
                    if (!m_swTurning) // iniciar giro si no había empezado
                    {
                        m_swTurning = true;
                        m_CurrentTime = 0;
                    }
                    else
                    {
                        // Reversing mid-turn mirrors the elapsed time, so the angle stays
                        // continuous: with m_turningTime 0.5 and a turn to the left 0.2 s along
                        // (angle 180 - 72 = 108), the time becomes 0.3 and the turn to the right
                        // computes int(180 * 0.3 / 0.5) = 108.
                        m_CurrentTime = m_turningTime - m_CurrentTime;
                    }
                    
				}
				else
                {
                    // While turning right, the target angle is 180 * t / m_turningTime, truncated
                    // to int, and only the difference from m_CurrentRotation is applied; for
                    // example, with 0.5 s and t = 0.25 the target is 90, so if 72 degrees were
                    // applied this frame rotates 18.
                    if (m_swTurning)
                    {
                        if (m_CurrentTime >= m_turningTime)
                        {
                            // At or past m_turningTime, the remaining degrees are applied so the
                            // yaw ends at exactly 180.
                            int r = 180 - m_CurrentRotation;
                            transform.Rotate(0, r, 0);
                            m_CurrentRotation = 180;
                            m_swTurning = false;
                        }
                        else
                        {
                            // calular el angulo en que debe estar en este tiempo
                            int rAngle = (int)(180 * (m_CurrentTime / m_turningTime));
                            // calcular cuanto tiene que rotar en este frame
                            int rRotation = rAngle - m_CurrentRotation;
                            // rotar
                            transform.Rotate(0, rRotation, 0);
                            m_CurrentRotation += rRotation;
                        }
                    }
                }
			}
            else if (!flightDirectionLeft)
            {

                flightDirectionLeft = true;
                if (!m_swTurning) // iniciar giro si no había empezado
                {
                    m_swTurning = true;
                    m_CurrentTime = 0;
                }
                else
                {
                    // The elapsed time is mirrored here as for a turn to the right.
                    m_CurrentTime = m_turningTime - m_CurrentTime;
                }

            }
            else
            {
                // Turning left counts the angle down from 180 to 0 by the same rule, so t = 0.25
                // of 0.5 gives 90, and the turn finishes by undoing whatever rotation is left.
                if (m_swTurning)
                {
                    if (m_CurrentTime >= m_turningTime)
                    {
                        int r = -m_CurrentRotation;
                        transform.Rotate(0, r, 0);
                        m_CurrentRotation = 0;
                        m_swTurning = false;
                    }
                    else
                    {
                        // calular el angulo en que debe estar en este tiempo
                        int rAngle = 180 - (int)(180 * (m_CurrentTime / m_turningTime));
                        // calcular cuanto tiene que rotar en este frame
                        int rRotation = rAngle - m_CurrentRotation;
                        // rotar
                        transform.Rotate(0, rRotation, 0);
                        m_CurrentRotation += rRotation;
                    }
                }
            }
		
		}
	}
}
