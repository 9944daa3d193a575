/*
 * When a collider leaves this trigger, sends named events to this object, to the object that left,
 * and to each configured extra receiver, all carrying the same MessageArgs.
 */
using UnityEngine;

[AddComponentMenu("- Enigma -/Triggers/Trigger exit event")]
public class TriggerExitEvent : MonoBehaviour
{
    [System.Serializable]
    public class ThirdReceiver
    {
        /// <summary>
        /// Default event name for this receiver; an empty name disables it.
        /// </summary>
        public string eventName = "OnThirdTriggerExitEvent";
        public GameObject component;
    }

    public ThirdReceiver[] thirdReceivers;

    public string eventNameToLauchToThisObject = "OnThisTriggerExitEvent";
    public string eventNameToLauchToOtherObject = "OnOtherTriggerExitEvent";

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void OnTriggerExit(Collider other)
    {
        // One argument object, built with this component and 0.0, is shared by every dispatch of
        // this exit; an empty event name skips the matching dispatch.
        MessageArgs args = new MessageArgs(this, 0.0f);
        //Event feedback
        if (eventNameToLauchToThisObject.Length > 0)
        {
            MessageDispatcher<MessageArgs>.DispatchTo(eventNameToLauchToThisObject, this.gameObject, args);
        }
        if (eventNameToLauchToOtherObject.Length > 0)
        {
            MessageDispatcher<MessageArgs>.DispatchTo(eventNameToLauchToOtherObject, other.gameObject, args);
        }

        foreach (ThirdReceiver item in  thirdReceivers)
        {
            // Entries with no target object or an empty event name are skipped, and the rest are
            // reached in array order.
            if (item.component != null && item.eventName.Length > 0)
            {
                MessageDispatcher<MessageArgs>.DispatchTo(item.eventName, item.component, args);
            }
        }
    }
}
