/*
 * Marks a trigger zone that sits as a child of a spawn point and passes colliders entering and
 * leaving it to the completion counter under that same spawn point. Start places the object at z =
 * 0, makes its collider a trigger and finds the counter. When the counter reports an update on
 * entry, the optional sound and effect play. Scene-view gizmos link the zone to its parent and
 * outline the collider's bounds.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point Completion Counter trigger")]
[RequireComponent(typeof(Collider))]
public class SpawnPointCompletionCounterTrigger : MonoBehaviour
{
    private SpawnPoint parentSpawnPoint;

    public AudioClip onSPCTActivation;
    public GameObject onSPCTActivationFX;

    private SpawnPointCompletionCounter spawnPointCompletionCounter = null;

    private Color sceneViewDisplayColor = new Color(1, 1, 0, 0.5f);

    // Use this for initialization
    void Start()
    {

        transform.position = new Vector3(transform.position.x,
                                         transform.position.y, 0);

        Collider collider = GetComponent<Collider>();
        if (collider == null)
        {
            var box = gameObject.AddComponent<BoxCollider>();
            // Fallback volume of 20 by 40 by 10 units, used only when no collider is found.
            box.size = new Vector3(20, 40, 10);
            collider = box;
        }
        collider.isTrigger = true;

        gameObject.layer = Layers.ZoneTrigger;

        // Needs a parent holding a SpawnPoint, and a child of that parent named
        // CheckPointCompletionCounter that holds the counter; otherwise these lookups fail.
        parentSpawnPoint = transform.parent.GetComponent<SpawnPoint>();
        Transform completionCounterTransform = parentSpawnPoint.transform.FindChild("CheckPointCompletionCounter");
        spawnPointCompletionCounter = completionCounterTransform.GetComponent<SpawnPointCompletionCounter>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (spawnPointCompletionCounter != null)
        {
            {
                // The counter decides if this entry changes the spawn point, and the feedback
                // below runs only when it returns true.
                bool spawnPointUpdated = spawnPointCompletionCounter.OnSpawnCompletionTriggerEnter(other);

                if (spawnPointUpdated)
                {
                    // Sound needs both a clip and an AudioSource on this object.
                    if (onSPCTActivation != null && audio != null)
                    {
                        audio.clip = onSPCTActivation;
                        audio.Play();
                    }
                    if (onSPCTActivationFX != null)
                    {
                        GameObject go =
                            ((GameObject)Instantiate(onSPCTActivationFX,
                                                     spawnPointCompletionCounter.transform.position,
                                                     spawnPointCompletionCounter.transform.rotation));
                    }
                }

            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (spawnPointCompletionCounter != null)
            spawnPointCompletionCounter.OnSpawnCompletionTriggerExit(other);
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "WingsBlack.png");

        Gizmos.color = sceneViewDisplayColor;

        // keep parentSpawnPoint updated
        if (transform.parent)
        {
            // Re-read on each draw so the editor view tracks reparenting, since Start only runs in
            // play mode.
            parentSpawnPoint = transform.parent.GetComponent<SpawnPoint>();
        }

        if (parentSpawnPoint != null)
            Gizmos.DrawLine(transform.position, parentSpawnPoint.transform.position);

        Vector3 center = collider.bounds.center;
        Vector3 size = collider.bounds.size;

        // calc points
        float minx = center.x - size.x / 2;
        float maxx = center.x + size.x / 2;
        float miny = center.y - size.y / 2;
        float maxy = center.y + size.y / 2;

        // Corners of the world-space bounds flattened onto z = 0; for center (0,0) and size 20x40
        // they are x from -10 to 10 and y from -20 to 20.
        Vector3 p1 = new Vector3(minx, maxy, 0);
        Vector3 p2 = new Vector3(minx, miny, 0);
        Vector3 p3 = new Vector3(maxx, maxy, 0);
        Vector3 p4 = new Vector3(maxx, miny, 0);

        // Order p1, p2, p4, p3 walks the edges and closes the rectangle.
        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p2, p4);
        Gizmos.DrawLine(p4, p3);
        Gizmos.DrawLine(p3, p1);
    }
}
