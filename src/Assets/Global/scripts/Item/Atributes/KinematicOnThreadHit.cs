/*
 * When a thread hit arrives, the object is marked as hit and an EnableComponent message goes out;
 * if there is a delay and gravity is on, the rigidbody is held kinematic and the hit time is
 * recorded. Update tracks the time since that hit and plays the warning animation from 0.2 s
 * before the delay ends. Once the delay passes, FixedUpdate stops the animation, spawns the detach
 * effect, plays the sound, vibrates the pad and hands the body back to physics. hitted gates the
 * timers, and initFall stops any later hit or release.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Kinematic On Thread Hit (Activate physics on thread hit)")]
public class KinematicOnThreadHit : MonoBehaviour {

    public bool spidyDrag;
    public float spidyDragForceFactor = 1.0f;
    public float activationTime;
    // Prefab effects
    public GameObject fxDettach;
    // animation to execute on "KinematicOnThreadHit.activationTime"
    public String activationTimeAnimation;

    // Used to prevent more than one hit
    private bool hitted;
    private bool initFall;
    private float time;
    private float initime;
    private Vector3 m_inipos;

    // Prefab effect instance
    private GameObject fxDettachInstance;



	///
	/// Audio clip (music, stream)
	///
	public AudioClip unlockSND;
	

    private void Awake()
    {
        time = 0.0f;
    }

    // Use this for initialization
    void Start() {
    }

    public void HittedByThread()
    {
        // If has gravity and is hitted for the first time
        if (rigidbody && !hitted && !initFall)
        {
            hitted = true;
            this.SendMessage("EnableComponent", SendMessageOptions.DontRequireReceiver);

            // The body is frozen only for a delayed release under gravity. Otherwise initime is
            // not reset, so FixedUpdate's timer can already be past the delay and the release can
            // follow at once.
            if (activationTime > 0 && rigidbody.useGravity) {
                rigidbody.isKinematic = true;
                initime = Time.time;
                if (transform.parent && transform.parent.GetComponent<RestorableTransformRespawn>()) {
                    // The start position is kept only under a RestorableTransformRespawn parent,
                    // because only that case later turns the carried distance into a release
                    // velocity.
                    m_inipos = transform.position;
                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // Before any hit, this is still the time since initime, but nothing uses it until hitted
        // is set.
        time = Time.time - initime;

        if (hitted && time > (activationTime - 0.2f) && rigidbody.useGravity && activationTimeAnimation != string.Empty)
        {
            animation.Play(activationTimeAnimation);
        }
    }

    void FixedUpdate()
    {
        if (hitted && time > activationTime && rigidbody.useGravity && !initFall)
        {
            Vector3 newVelocity = new Vector3(0, 0, 0);


			// Stop current animation
			if(activationTimeAnimation != string.Empty) {
				animation.Stop();
			}


            if (fxDettach != null)
            {
                fxDettachInstance = (GameObject)Instantiate(fxDettach, transform.position, transform.rotation);
            }


			if(audio != null && unlockSND != null) {
				audio.clip = unlockSND;
				audio.Play();
			}





			Globals.game.GetPad().SetVibration(0.5f, 0.1f);


            hitted = false;
            rigidbody.isKinematic = false;
            rigidbody.WakeUp();

            if (transform.parent && transform.parent.GetComponent<RestorableTransformRespawn>()) {
                if (activationTime > 0) {
                    // Average speed while the parent carried the object. For example, 3 units in
                    // 1.5 s gives 2, applied along that displacement so the body keeps the
                    // parent's motion.
                    float speed = (transform.position - m_inipos).magnitude / time;       

                    Vector3 playerpos = GameObject.Find("Player Spidy").transform.position;
                    rigidbody.velocity = (transform.position - m_inipos).normalized * speed;
                }
                // Moving the object under the shared instances transform stops it following the
                // respawning parent once free.
                transform.parent = Globals.game.instancesTransform;
            }
            
            if(spidyDrag) {
                // moving spidy
                Vector3 dir = (GameObject.Find("Player Spidy").transform.position - transform.position).normalized;
                // Scaling by mass makes the pull toward the player give the same acceleration
                // whatever the body weighs.
                Vector3 movForce = dir * rigidbody.mass * 800 * spidyDragForceFactor;

                rigidbody.AddForce(movForce * 50 * Time.deltaTime);
            }

			// Set last so this release block, and HittedByThread, never run again for this object.
			initFall = true;



        }
    }
}
