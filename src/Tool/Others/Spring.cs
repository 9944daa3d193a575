/*
 * When a non-kinematic rigidbody enters the trigger, its velocity is replaced with one along the
 * spring's up axis. A player also gets a pad vibration. A float message carrying the velocity then
 * goes to the spring itself, to the entering object and to each configured third receiver.
 */
using System;
using UnityEngine;

[AddComponentMenu("- Enigma -/Item/Atributes/Spring jumper")]
public class Spring : MonoBehaviour {

    public float velocity = 100;

    public string eventNameToSendToThisObject = "SpringJumperActivated";
    public string eventNameToSendToOtherObject = "SpringJumperActivated";

    [Serializable]
    public class ThirdReceiver
    {
        public GameObject component;
        public string eventName = "SpringJumperActivated";
    }
    public ThirdReceiver[] thirdReceivers;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnTriggerEnter(Collider other)
    {
        Rigidbody otherRigidbody = other.GetComponent<Rigidbody>();


		
        if (otherRigidbody != null && !otherRigidbody.isKinematic)
        {
            // Assigned rather than added, so any earlier motion is discarded and every launch has
            // the same speed.
            otherRigidbody.velocity = this.transform.up * velocity;


			if(other.tag.Equals("Player"))
			{
				// Strength is 0.5 × velocity capped at 1, so any velocity of 2 or more, such as
				// the default 100, vibrates at full strength.
				Globals.game.GetPad().SetVibration(Mathf.Min(1.0f, 0.5f*velocity), 0.2f);
			}

            MessageArgs<float> notifyArgs = 
                new MessageArgs<float>(this, 0.0f, velocity);
            
            //--Send events
            MessageDispatcher<MessageArgs>.DispatchTo(
                eventNameToSendToThisObject, this.gameObject, notifyArgs);
            MessageDispatcher<MessageArgs>.DispatchTo(
                eventNameToSendToOtherObject, other.gameObject, notifyArgs);

            // Receivers with no target object or an empty event name are skipped.
            foreach(ThirdReceiver receiver in thirdReceivers)
                if( receiver.component != null && receiver.eventName.Length > 0 )
                    MessageDispatcher<MessageArgs>.DispatchTo(
                        receiver.eventName, receiver.component, notifyArgs);
        }
    }
}
