/*
 * A box trigger that pushes rigidbodies passing through it along this object's local X axis. Awake
 * makes the collider a trigger, turns that axis into a world-space force, and starts looping the
 * wind clip if an AudioSource is present. When an object enters, it gets a ConstantForce component
 * (added if missing) set to that force, and on exit the force is set to zero. Objects listed in
 * NotAffectedList are skipped both ways. PlayUnderWaterSound swaps the looping clip.
 */
using UnityEngine;

/**
 * Una zona de trigger para mover en una direccion los objetos que la traspasan
 * Se suma una nueva fuerza constanta al objeto
 * En cada objeto no ha de haber mas de un viento
 */
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(DrawGizmoIcon))]
[AddComponentMenu("- Enigma -/Item/Wind Triggered ( Viento en un Dropbox )")]
public class WindTriggered : MonoBehaviour {

    public float WindMagnitude;
    public bool m_timerActive = false;
    public float m_blowTime;       		// seconds
    public float m_restTime;       		// seconds

    public GameObject[] NotAffectedList = new GameObject[0];

    private bool m_blowingState;
    private float m_deltaTime;
    public AudioClip WindSound;
    public AudioClip WindSoundUnderwater;

    private Vector3 windDir;

    void Awake() {

        BoxCollider boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
        if (boxCollider) {
            boxCollider.isTrigger = true;
        }

        Vector3 initPoint = new Vector3(1, 0, 0);
        // MultiplyVector applies the transform's rotation and scale but not its position, so a
        // scaled zone also scales the force. With unit scale and WindMagnitude 9, the force has
        // magnitude 9 / 1.8 = 5.
        windDir = transform.localToWorldMatrix.MultiplyVector(initPoint);
        windDir = windDir * WindMagnitude / 1.8f;

        if (m_timerActive) {
            m_deltaTime = 0f;
        }
        else {
            m_blowingState = true;
        }
        m_blowingState = true;

        if (audio != null) {
            audio.clip = WindSound;
            audio.loop = true;
            audio.Play();
        }
    }

    void OnTriggerEnter(Collider other) {

        foreach (GameObject notAffected in NotAffectedList) {
            // The match is against the exact GameObject that owns the entering collider, so
            // listing a parent does not exempt its children.
            if (object.Equals(notAffected, other.gameObject)) return;
        }

        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();
        if (otherRigidbody != null && m_blowingState) {
            if (otherRigidbody.gameObject.constantForce == null) {
                otherRigidbody.gameObject.AddComponent(typeof(ConstantForce));
            }
            // The force is overwritten, not added to. An object entering a second wind zone takes
            // that zone's force instead, which is why each object should have at most one wind.
            otherRigidbody.gameObject.constantForce.force = windDir;
        }
    }


    void OnTriggerExit(Collider other) {
        foreach (GameObject notAffected in NotAffectedList) {
            if (object.Equals(notAffected, other.gameObject)) return;
        }

        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();

        if (otherRigidbody != null && m_blowingState) {
            // This zeroes the whole ConstantForce, including any force another zone set on the
            // same object.
            otherRigidbody.gameObject.constantForce.force = new Vector3(0, 0, 0);
        }
    }

  
    /// <summary>
    /// Playback restarts from the beginning with the underwater clip. Nothing in this class
    /// switches back to WindSound.
    /// </summary>
    public void PlayUnderWaterSound() {

        if (audio != null) {
            audio.clip = WindSoundUnderwater;
            audio.loop = true;
            audio.Play();
        }
    }

}
