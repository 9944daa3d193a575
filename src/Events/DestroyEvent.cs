using UnityEngine;

[AddComponentMenu("- Enigma -/Event behaviour/Destroy event")]
public class DestroyEvent : MonoBehaviour
{
    public GameObject destroyEffect;
    public AudioClip destroySFX;

    public string eventName = "InstantKillEvent";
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

        if(destroyEffect != null && Globals.game.IsVisibleByCamera(this.transform.position))
        {
            GameObject goBlt2;
            goBlt2 = Instantiate(destroyEffect, this.transform.position, this.transform.rotation) as GameObject;

            goBlt2.transform.parent = Globals.game.instancesTransform;
            sw = true;
        }
        
        if (this.audio != null && destroySFX != null && sw)
        {
            this.audio.clip = destroySFX;
            this.audio.Play();
        }

        Destroy(this.gameObject);
    }
}
