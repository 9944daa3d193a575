/*
 * Holds the spawn source of a respawned object and can destroy the object after a set time. When
 * the object is destroyed, it leaves an optional effect under the game's instances transform.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Respawnable")]
public class Respawnable : MonoBehaviour
{
    public RespawnSource RespawnSource { get; set; }
    public GameObject destroyEffect;

    private GameObject go = null;

    public void StartLifeSpan(float lifeSpan)
    {
        // Destroys the object after lifeSpan seconds, which in turn runs OnDestroy.
        Destroy(this.gameObject, lifeSpan);
    }

    void OnDestroy()
    {
        if (destroyEffect != null)
        {
            go = (GameObject)Instantiate(destroyEffect, this.transform.position, this.transform.rotation);
            go.transform.parent = Globals.game.instancesTransform;
        }
    }
}
