/*
 * Subscribes to a named dispatcher message on Start and unsubscribes on OnDestroy. When the
 * message arrives, it spawns an optional effect with sound if the position is visible to the
 * camera, then destroys this object.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Event behaviour/Destroy event")]
public class DestroyEvent : MonoBehaviour
{
    public GameObject destroyEffect;
    public AudioClip destroySFX;

    public string eventName = "InstantKillEvent";
    /// <summary>
    /// Set only once Start has registered, so OnDestroy skips removal for an object destroyed
    /// before Start ran.
    /// </summary>
    private bool swListener = false;

	void Start ()
	{
        MessageDispatcher<MessageArgs>.AddListener(eventName, OnInstantKillEvent);
        swListener = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnDestroy()
    {
        if (swListener)
        {
            MessageDispatcher<MessageArgs>.RemoveListener(eventName, OnInstantKillEvent);
        }
    }

    void OnInstantKillEvent(string eventName, MessageArgs args)
    {
        bool sw = false;
        GameObject goEffect = null;

        // The effect is skipped when no prefab is set or the camera cannot see this position.
        if(destroyEffect != null && Globals.game.IsVisibleByCamera(this.transform.position))
        {
            goEffect = Instantiate(destroyEffect, this.transform.position, this.transform.rotation) as GameObject;

            goEffect.transform.parent = Globals.game.instancesTransform;
            sw = true;
        }
        
        // The sound plays on the effect's AudioSource rather than this object's, so it is not cut
        // off by the Destroy below.
        if (sw && goEffect.audio != null && destroySFX != null)
        {
            goEffect.audio.clip = destroySFX;
            goEffect.audio.Play();
        }

        Destroy(this.gameObject);
    }
}
