/*
 * Sends dispatcher messages to this object, to the collider that entered the trigger and to each
 * configured third receiver. The messages go out at once or after delay seconds, which Update
 * counts. OnTriggerEnter and Update share currentTime, col and swStart to hold a pending send. If
 * the entering object carries a DestroyEvent or is tagged Player, an effect and a sound also play
 * here.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Triggers/Trigger enter event")]
public class TriggerEnterEvent : MonoBehaviour
{
    [System.Serializable]
    public class ThirdReceiver
    {
        public string eventName = "OnThirdTriggerEnterEvent";
        public GameObject component;
    }

    public ThirdReceiver[] thirdReceivers;

    public string eventNameToLauchToThisObject = "OnThisTriggerEnterEvent";
    public string eventNameToLauchToOtherObject = "OnOtherTriggerEnterEvent";

    /// <summary>
    /// Zero or less sends the messages inside OnTriggerEnter itself; otherwise Update sends them
    /// later.
    /// </summary>
    public float delay = 0;
    private float currentTime;
    private Collider col;
    private bool swStart = false;

    public GameObject FXOnDestroy;
    public AudioClip SndOnDestroy;

    void Start()
    {
	
    }

    void Update()
    {
        if(swStart)
        {
            currentTime += Time.deltaTime;

            // The test is strictly greater, so with delay 0.5 the send happens on the first frame
            // where the summed deltaTime exceeds 0.5.
            if (currentTime > delay)
            {
                currentTime = 0;
                swStart = false;

                GenerateMessages(col);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // A second entry while a send is pending restarts the countdown and replaces col, so only
        // the latest collider receives the delayed messages.
        currentTime = 0;
        if (delay <= 0)
        {
            GenerateMessages(other);
        }
        else
        {
            col = other;
            swStart = true;
        }
    }

    private void GenerateMessages(Collider other)
    {
        MessageArgs args = new MessageArgs(this, 0.0f);

        //Event feedback
        if (eventNameToLauchToThisObject.Length > 0)
        {
            MessageDispatcher<MessageArgs>.DispatchTo(eventNameToLauchToThisObject, this.gameObject, args);
        }
        // The stored collider may be gone by the time a delayed send runs, so it is checked before
        // use.
        if (eventNameToLauchToOtherObject.Length > 0 && other != null)
        {
            MessageDispatcher<MessageArgs>.DispatchTo(eventNameToLauchToOtherObject, other.gameObject, args);
        }
        // Entries without a target object or with an empty event name are skipped.
        foreach (ThirdReceiver item in  thirdReceivers)
        {
            if (item.component != null && item.eventName.Length > 0)
            {
                MessageDispatcher<MessageArgs>.DispatchTo(item.eventName, item.component, args);
            }
        }

        if(other != null && (other.gameObject.GetComponent<DestroyEvent>() || other.tag == "Player"))
        {
            if (FXOnDestroy != null)
            {
                GameObject Temp = Instantiate(FXOnDestroy, this.transform.position, this.transform.rotation) as GameObject;
                if (Temp != null)
                {
                    // The effect is parented here, so it moves with this object and is destroyed
                    // along with it.
                    Temp.transform.parent = this.transform;
                }
            }

            if (this.audio != null && SndOnDestroy != null)
            {
                this.audio.PlayOneShot(SndOnDestroy);
            }
        }
    }
}
