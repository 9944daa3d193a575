/*
 * Turns a child trigger volume into the activation zone of its parent SpawnPoint. Start flattens
 * it to z = 0, makes sure it has a trigger collider and sets its layer. When the player enters, it
 * plays the activation sound and effect only if the spawn point is not already current. It then
 * always plays the spawn point's animation and makes it current through the player's spawn point
 * manager.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("- Enigma -/Scenary/Spawn points/Spawn point trigger")]
public class SpawnPointTrigger : MonoBehaviour
{
    public AudioClip onSPActivation;
    public GameObject onSPActivationFX;

    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(transform.position.x,
                                         transform.position.y, 0);
        Collider collider = GetComponent<Collider>();
        if (collider == null)
        {
            var box = gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(20, 40, 10);
            // Fallback box used only when no collider is found.
            collider = box;
        }
        collider.isTrigger = true;

        gameObject.layer = Layers.ZoneTrigger;
    }



    // Update is called once per frame
    void Update()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player Spidy")
        {
            // Needs a SpawnPoint on the parent, and a SpidyController on the entering player.
            SpawnPoint sp = transform.parent.GetComponent<SpawnPoint>();
            SpidyController spidy = other.transform.GetComponent<SpidyController>();

            if (spidy.spawnPointsManager.GetCurrent() != null)
            {
                // Compares by GameObject, so re-entering the zone of the spawn point that is
                // already current plays no sound or effect.
                if (!sp.gameObject.Equals(spidy.spawnPointsManager.GetCurrent().gameObject))
                {

                    if (onSPActivation != null)
                    {
                        audio.clip = onSPActivation;
                        audio.Play();
                    }
                    if (onSPActivationFX != null)
                    {
                        // The effect is spawned at the spawn point's position and rotation. No
                        // reference to it is kept.
                        GameObject newFX =
                            ((GameObject)Instantiate(onSPActivationFX,
                                                     sp.transform.position,
                                                     sp.transform.rotation));
                    }
                }
            }

            // Runs on every player entry. SetCurrent itself ignores a spawn point that is already
            // current.
            sp.ActivateAnim();
            spidy.spawnPointsManager.SetCurrent(sp);
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "spidy-Icon_inv.png");
    }
}
