/*
 * A box trigger that pulls rigidbodies toward a child transform named "Vortex", optionally
 * alternating between blowing and resting. Awake makes the collider a trigger and finds the child.
 * When m_timerActive is set, FixedUpdate flips m_blowingState after m_blowTime or m_restTime
 * seconds. While blowing, OnTriggerEnter and OnTriggerStay write a force of size WindMagnitude,
 * aimed from the object at the vortex, into the object's ConstantForce, adding the component if
 * needed. While resting, OnTriggerStay zeroes that force.
 */
using UnityEngine;
	
[RequireComponent(typeof(DrawGizmoIcon))]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("- Enigma -/Item/Wind Vortex Triggered ( Viento en un Dropbox )")]
public class WindVortexTriggered : MonoBehaviour {

    public float WindMagnitude;
    public bool m_timerActive = false;
    public float m_blowTime;		// seconds
    public float m_restTime;		// seconds

    private bool m_blowingState;
    private float m_deltaTime;
    private Transform m_Vortex;

    private Vector3 windDir;

    void Awake() {
        BoxCollider boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
        if (boxCollider) {
            boxCollider.isTrigger = true;
        }
        // With the timer on, m_blowingState keeps its default of false, so a timed vortex starts
        // in its rest phase.
        if (m_timerActive) {
            m_deltaTime = 0f;
        }
        else {
            m_blowingState = true;
        }
        m_Vortex = transform.FindChild("Vortex");
    }

    void FixedUpdate() {
        if (m_timerActive) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The comparisons below
            // are strict and the timer resets to zero, so each phase lasts at least its set time
            // and any overshoot is dropped.
            m_deltaTime += Time.deltaTime;

            if (m_blowingState) {
                //Blow
                if (m_deltaTime > m_blowTime) {
                    m_blowingState = false;
                    m_deltaTime = 0f;
                }
            }
            else {
                //Rest
                if (m_deltaTime > m_restTime) {
                    m_blowingState = true;
                    m_deltaTime = 0f;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();
        if (otherRigidbody != null && m_blowingState) {
            // windDir is reused for every object and recomputed from that object's position. With
            // the object at (0,0,0), the vortex at (3,4,0) and WindMagnitude 2, the force is
            // (0.6,0.8,0)·2 = (1.2,1.6,0). At the vortex itself, normalized yields zero, so there
            // is no force.
            windDir = m_Vortex.position - other.transform.position;
            windDir = windDir.normalized * WindMagnitude;
            if (otherRigidbody.gameObject.constantForce == null) {
                otherRigidbody.gameObject.AddComponent(typeof(ConstantForce));
            }
            otherRigidbody.gameObject.constantForce.force = windDir;
        }
    }

    void OnTriggerStay(Collider other) {
        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();
        if (otherRigidbody != null) {
            // The direction is recomputed every physics step, so the pull keeps aiming at the
            // vortex as the object moves.
            if (m_blowingState) {
                windDir = m_Vortex.position - other.transform.position;
                windDir = windDir.normalized * WindMagnitude;
                if (otherRigidbody.gameObject.constantForce == null) {
                    otherRigidbody.gameObject.AddComponent(typeof(ConstantForce));
                    otherRigidbody.gameObject.constantForce.force = windDir;
                }
                else
                {
                    otherRigidbody.gameObject.constantForce.force = windDir;
                }
            }
            else {
                // The component is still added during rest, so a ConstantForce exists on the
                // object whichever phase it was first seen in.
                if (otherRigidbody.gameObject.constantForce == null) {
                    otherRigidbody.gameObject.AddComponent(typeof(ConstantForce));
                    otherRigidbody.gameObject.constantForce.force = new Vector3(0,0,0);
                }
                else {
                    otherRigidbody.gameObject.constantForce.force = new Vector3(0, 0, 0);
                }
            }
        }
    }

    void OnTriggerExit(Collider other) {
        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();
        // During rest the force has already been zeroed by OnTriggerStay, so it is cleared here
        // only while blowing.
        if (otherRigidbody != null && m_blowingState) {
            otherRigidbody.gameObject.constantForce.force = new Vector3(0, 0, 0);
        }
    }
}
