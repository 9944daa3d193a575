/*
 * Marks an editor-placed trigger zone belonging to a spawn point and draws it in the scene view.
 * Start flattens it to z = 0, makes sure it has a trigger collider and puts it on the zone-trigger
 * layer. The gizmo draws the collider's XY rectangle and a line to the parent spawn point.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point item group")]
public class SpawnPointItemGroup : MonoBehaviour
{
    private SpawnPoint parentSpawnPoint;

    private Color sceneViewDisplayColor = new Color(1, 0, 0.27f, 0.5f);

    // Use this for initialization
    void Start()
    {

        transform.position = new Vector3(transform.position.x,
                                         transform.position.y, 0);

        Collider collider = GetComponent<Collider>();
        if (collider == null)
        {
            // Fallback 20 x 40 x 10 box used when no collider is found.
            var box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(20, 40, 10);
            collider = box;
        }
        collider.isTrigger = true;

        gameObject.layer = Layers.ZoneTrigger;

        // The parent must carry a SpawnPoint, or this stays null.
        parentSpawnPoint = transform.parent.GetComponent<SpawnPoint>();
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "balls.png");

        Gizmos.color = sceneViewDisplayColor;

        // keep parentSpawnPoint updated
        if (transform.parent)
        {
            // Refreshed on each gizmo pass because Start does not run in edit mode.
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

        Vector3 p1 = new Vector3(minx, maxy, 0);
        Vector3 p2 = new Vector3(minx, miny, 0);
        Vector3 p3 = new Vector3(maxx, maxy, 0);
        Vector3 p4 = new Vector3(maxx, miny, 0);

        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p2, p4);
        Gizmos.DrawLine(p4, p3);
        Gizmos.DrawLine(p3, p1);
    }

    public void OnDrawGizmosSelected()
    {
        if (transform.parent)
        {
            // Forwards selection to the parent, so the parent's selection gizmos show while this
            // child is selected.
            transform.parent.gameObject.SendMessage("OnDrawGizmosSelected");
        }
    }
}
