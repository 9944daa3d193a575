/*
 * Runs a carnivorous plant enemy that turns in place toward its focus and switches behaviour
 * through a finite state machine. Awake builds the eight states, starts in Idle and creates an
 * enumerator that Update advances each frame, each advance running one stateMachine.Update. Update
 * also eases angleOffset toward the horizontal angle of the focus, or of target during a targeted
 * throw, and applies it on top of the placed orientation. Collision and trigger handlers mark head
 * hits from falling fruit and move from Attack to ChewingAndSpitting on player contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CarnivorousPlant NPC manager.
/// </summary>
[AddComponentMenu("- Enigma -/NPC/Characters/Carnivorous plant")]
public class CarnivorePlant : NPCBase 
{
	#region Public inspector members
	public float attackRange;
	public float alertRange;
	public float hidingTime;
	
	public Transform mouth;
	public Transform mouthCenter;

	public bool targetedThrow;

	public float attackAgainDelay = 1.0f;
	public float angularSpeed = 40.0f;
	public float trowingSpeed = 1000.0f;
    public Vector3 target = Vector3.zero;
    
    [HideInInspector]
    public List<object> statesList;  // FSM states enum setup list
    #endregion

    #region Internal members
    internal bool wasHitOnHead;
	internal bool justAttacked;
	internal State currentState;
	
	internal float targetAngle;
	internal float angleOffset;
	
	public static readonly string MessageSpitOut = "CarnivorePlant.SpitOut";

	internal FiniteStateMachine<CarnivorePlant> stateMachine = new FiniteStateMachine<CarnivorePlant>();
	#endregion
	#region Private members
	/// <summary>
	/// Captured in Awake; every rotation is built on it, so angleOffset is relative to the placed
	/// facing.
	/// </summary>
	private Quaternion initialOrientation;
	private System.Collections.IEnumerator updateRoutine;
	private readonly int updateRate = 5; // Updates per second
	#endregion
	
	public enum State
	{
		// Behaviours
		Idle=0,
		IdleToAlert,
		Alert,
		AlertToIdle,
		Attack,
		AnyToHiding,
		Hiding,
		ChewingAndSpitting,
		
		// Others
		Default
	}
	
	internal Dictionary<State, FSMState<CarnivorePlant>> states = new Dictionary<State, FSMState<CarnivorePlant>>();
	#region Initialization
	void Awake()
	{
        OnNPCBaseAwake();

		// Initialize FSMStates
		InitStates();
		// Configure FSM to start with idle state
		stateMachine.Configure(this, states[State.Idle]);
		
		// Update behaviour
		updateRoutine = UpdateBehaviour();
		
		// Stored after the FSM is configured and before the first Update applies any offset.
		initialOrientation = transform.rotation;
	}
	#endregion
	#region Unity related
	void Update()
	{
        OnNPCBaseUpdate();

        // Each MoveNext resumes the loop in UpdateBehaviour: one stateMachine.Update, then a
        // yield.
        if (updateRoutine != null)
			updateRoutine.MoveNext();

		// Vector3.Angle is unsigned (0 to 180) and the y components are dropped, so a focus at +z
		// and one at −z with the same x give the same angle. focus must be set whenever Update
		// runs.
		if (targetedThrow && currentState == State.ChewingAndSpitting)
			targetAngle = Vector3.Angle(Vector3.left, new Vector3(target.x, 0, target.z));
		else
			targetAngle = Vector3.Angle(Vector3.left, new Vector3(focus.position.x - transform.position.x, 0, focus.position.z - transform.position.z));
		
		// angleOffset moves toward targetAngle at 2 × angularSpeed degrees per second, or
		// angularSpeed during a targeted throw, without overshooting. With angularSpeed 40 and a
		// 0.02 s frame the step is 1.6, so moving from 10 toward 11 clamps at 11.
		if (targetAngle > angleOffset)
		{
			float angleAux = angleOffset + ((targetedThrow && currentState == State.ChewingAndSpitting)?angularSpeed:2*angularSpeed)*Time.deltaTime;
			angleOffset = (angleAux > targetAngle) ? targetAngle:angleAux;
		}
		else
		{
            float angleAux = angleOffset - ((targetedThrow && currentState == State.ChewingAndSpitting) ? angularSpeed : 2 * angularSpeed) * Time.deltaTime;
			angleOffset = (angleAux < targetAngle) ? targetAngle:angleAux;
		}
		
		// During an untargeted chew the offset still updates but the rotation is left where it is.
		if (!targetedThrow && currentState == State.ChewingAndSpitting)
		{}
		else
		{
			transform.rotation = initialOrientation * Quaternion.AngleAxis(-angleOffset, Vector3.up);
		}
	}
	#endregion
	#region FSM methods
	private void InitStates()
	{
		states.Add(State.Idle, new Behaviours.CarnivorousPlant.Idle());
		states.Add(State.Alert, new Behaviours.CarnivorousPlant.Alert());
		states.Add(State.Attack, new Behaviours.CarnivorousPlant.Attack());
		states.Add(State.IdleToAlert, new Behaviours.CarnivorousPlant.IdleToAlert());
		states.Add(State.AlertToIdle, new Behaviours.CarnivorousPlant.AlertToIdle());
		states.Add(State.AnyToHiding, new Behaviours.CarnivorousPlant.AnyToHiding());
		states.Add(State.Hiding, new Behaviours.CarnivorousPlant.Hiding());
		states.Add(State.ChewingAndSpitting, new Behaviours.CarnivorousPlant.ChewingAndSpitting());
	}
	
	/// <summary>
	/// FSM change state method
	/// </summary>
	/// <param name="nextState">Next state</param>
	public void ChangeState(State nextState)
	{		
		// currentState is set first because Update and both collision handlers test it; no
		// same-state guard exists.
		currentState = nextState;
		stateMachine.ChangeState(states[currentState]);
	}
	#endregion
	
	#region Debug
	/// <summary>
	/// Draws the attack radius in blue, the alert radius in cyan and, with a focus, a fan of rays
	/// at 22-degree steps.
	/// </summary>
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, attackRange);
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, alertRange);
		
		if (focus != null)
		{
			Gizmos.DrawRay(Vector3.zero, new Vector3(focus.position.x-transform.position.x, 0, focus.position.z-transform.position.z)*100);
			Gizmos.DrawRay(Vector3.zero, Vector3.left*100);
			
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(22, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(44, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(66, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(88, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(110, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(132, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(154, Vector3.back) * Vector3.left*100);
			Gizmos.DrawRay(transform.position, Quaternion.AngleAxis(176, Vector3.back) * Vector3.left*100);
		}
	}
	#endregion
	
	public void OnCollisionEnter(Collision collision) 
	{
		// Head hitting
		bool isFruit = false;
		if (collision.gameObject.GetComponent<Fruit>())
			isFruit = true;
		
		if (collision.gameObject.tag == "EnemyHitter" && isFruit)
		{
			// Only fruit tagged EnemyHitter moving down faster than 20 relative to the plant
			// counts as a head hit.
			if (collision.relativeVelocity.y < -20.0f)
			{
				wasHitOnHead = true;
			}
		}
		else if (collision.gameObject.tag == "Player" && currentState == State.Attack)
		{
			ChangeState(State.ChewingAndSpitting);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Checks the tag of the root object, so any child collider of the player triggers the
		// bite.
		if (other.transform.root.gameObject.tag == "Player" && currentState == State.Attack)
		{
			ChangeState(State.ChewingAndSpitting);
		}
	}

	/// <summary>
	/// timeToNextUpdate is 1/5 = 0.2 seconds for updateRate 5.
	/// </summary>
	System.Collections.IEnumerator UpdateBehaviour()
	{
		float timeToNextUpdate = 1.0f/updateRate;
		while (true)
		{
			stateMachine.Update ();	
			yield return new WaitForSeconds (timeToNextUpdate);
		}
	}
}
