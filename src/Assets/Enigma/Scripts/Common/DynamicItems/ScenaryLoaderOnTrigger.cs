/*
 * Loads a scene after a fade to black, started either when an object named "Player Spidy" enters
 * this trigger or, in the other mode, once the watched object compares equal to null. Start makes
 * the collider a trigger and finds the CameraTransitionOverlay under the main camera. Update polls
 * the overlay and, once the fade finishes, loads the scene, optionally through a platform-specific
 * name.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Scenary Loader On Trigger")]
public class ScenaryLoaderOnTrigger : MonoBehaviour {
    public enum LoaderType {
        LoadOnTriggerEnter,
        LoadOnObjectDestroyed
    }

    public LoaderType loadType = LoaderType.LoadOnTriggerEnter;
    public string sceneNameToLoad;
    public bool PlatformSpecific = false;
    public GameObject whenObjectDestroyed;

    private CameraTransitionOverlay cameraTransitionOverlay;

    /// <summary>
    /// Set by either trigger path. Update loads the scene only while this is true and the overlay
    /// reports the fade finished.
    /// </summary>
    private bool fadingStarted = false;

    void Start() {
        Collider collider = GetComponent<Collider>();
        if (collider == null) {
            Debug.LogError("Error: el objeto " + name + " no tiene collider asociado!");
            return;
        }
        collider.isTrigger = true;

        cameraTransitionOverlay = Camera.main.gameObject.GetComponentInChildren<CameraTransitionOverlay>();
        if (cameraTransitionOverlay == null) {
            Debug.LogError("The 'CameraTransitionOverlay' not exist");
            return;
        }
    }

    void Update() {

        if (fadingStarted && cameraTransitionOverlay.FadingHasFinished()) {
            if (PlatformSpecific) {
                Application.LoadLevel(PlatformDependent.GetSpecificResourceName(sceneNameToLoad));
            } else {
                Application.LoadLevel(sceneNameToLoad);
            }
            // Cleared after the load request so the same fade does not request the load again.
            fadingStarted = false;
        }

        if (loadType == LoaderType.LoadOnObjectDestroyed) {
            if (whenObjectDestroyed == null) {
                // Checking IsFading keeps the per-frame check from restarting a fade that is
                // already running.
                if (cameraTransitionOverlay != null && !cameraTransitionOverlay.IsFading()) {
                    cameraTransitionOverlay.EnableFadeToBlack();
                }
                fadingStarted = true;
            }
        }
    }

    void OnTriggerEnter(Collider other) {

        if (loadType == LoaderType.LoadOnTriggerEnter) {
            // Only an exact GameObject name match starts the load.
            if (other.gameObject.name == "Player Spidy") {
                if (cameraTransitionOverlay != null && !cameraTransitionOverlay.IsFading()) {
                    cameraTransitionOverlay.EnableFadeToBlack();
                }
                fadingStarted = true;
            }
        }
    }


    public void OnDrawGizmos() {
        Color color = new Color(0.5f, 0.5f, 1.0f, 0.5f);
        
        Gizmos.DrawIcon(transform.position, "fileload.png");
        Gizmos.color = color;

        Vector3 center = collider.bounds.center;
        Vector3 size = collider.bounds.size;

        // The bounds are converted to edges, so center x 2 with size 4 gives minX 0 and maxX 4; z
        // is fixed at 0.
        float minX = center.x - size.x / 2.0f;
        float maxX = center.x + size.x / 2.0f;
        float minY = center.y - size.y / 2.0f;
        float maxY = center.y + size.y / 2.0f;

        Vector3 A = new Vector3(minX, maxY, 0.0f);
        Vector3 B = new Vector3(minX, minY, 0.0f);
        Vector3 C = new Vector3(maxX, maxY, 0.0f);
        Vector3 D = new Vector3(maxX, minY, 0.0f);

        Gizmos.DrawLine(A, B);
        Gizmos.DrawLine(B, D);
        Gizmos.DrawLine(D, C);
        Gizmos.DrawLine(C, A);
    }
}
