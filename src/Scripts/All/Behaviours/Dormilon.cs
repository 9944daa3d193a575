/*
 * Sloth NPC that drives its behaviour through a finite state machine, starting in the Sleeping
 * state in Start and forced back to it on respawn. Each frame it runs the base NPC update and then
 * the current state. A collision from an object tagged "EnemyHitter" that is fast enough and close
 * to the head sends a DidLand event to the machine. Gizmos show the head hit radius and the
 * awareness rectangle.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/NPC/Characters/Sloth")]
public class Dormilon : NPCBase
{
	public Transform head;
	/// <summary>
	/// Offset from this object's position; the Scratching state tests the focus position, taken
	/// relative to this transform, against it.
	/// </summary>
	public Rect awareOfSipdyBounds;

	/* Animations! */
	public string sleepingAnimation;
	public string wakeUpAnimation;
	public string scratchAnimation;
	public string goSleepAnimation;

	/// <summary>
	/// Minimum relative collision speed for a hit to count.
	/// </summary>
	public float speedThreesold = 30.0f;
	public float hitRange = 20.0f;
	public int loopsScratching = 1;
	/// <summary>
	/// Loop count the Scratching state waits for; it starts at loopsScratching and rises while the
	/// focus stays inside awareOfSipdyBounds.
	/// </summary>
	internal int loopsToExit;

	internal FiniteStateMachine<Dormilon> fsm = new FiniteStateMachine<Dormilon>();

	private void Start()
	{
		OnNPCBaseAwake();

		if (sleepingAnimation == null ||
			wakeUpAnimation == null   ||
				scratchAnimation == null  ||
				goSleepAnimation == null) {
			Debug.LogWarning("You have to initialize every animation name!", this.gameObject);
		}

		fsm.Configure(this, Behaviours.DormilonStates.Sleeping.Instance);
	}

	private void Update()
	{
		OnNPCBaseUpdate();
		fsm.Update();
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if (collision.relativeVelocity.magnitude > speedThreesold && 
			collision.gameObject.tag == "EnemyHitter" && 
			this.head != null) {

			// Collider centres are compared, so a hitter that is fast but far from the head raises
			// no event.
			if (Vector3.Distance(this.head.collider.bounds.center, collision.gameObject.collider.bounds.center) < this.hitRange) {
				this.fsm.OnEvent(ESpidyEvent.DidLand, null);
			}
		}
	}

	public void OnDrawGizmosSelected()
	{
		// Draw a wire sphere at the head's position
		if (this.head != null)
			Gizmos.DrawWireSphere(this.head.position, hitRange);

		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(new Vector3 (
			this.transform.position.x + awareOfSipdyBounds.x, 
			this.transform.position.y + awareOfSipdyBounds.y, 
			this.transform.position.z
		), new Vector3 (awareOfSipdyBounds.width, awareOfSipdyBounds.height, 10));
	}

	public override void OnRespawn() {
		
		//Respawn things
		this.fsm.ChangeState (Behaviours.DormilonStates.Sleeping.Instance);
	}
}
