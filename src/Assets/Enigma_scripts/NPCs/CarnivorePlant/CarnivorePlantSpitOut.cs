// The carnivorous plant's animated model, a child of the plant: the event of its "SpitOut" clip tells the plant to spit out what it holds.
using UnityEngine;

public class CarnivorePlantSpitOut : MonoBehaviour
{
	void SpitOut()
	{
		MessageDispatcher<MessageArgs>.DispatchTo(CarnivorePlant.MessageSpitOut, transform.parent.gameObject, new MessageArgs(this, 0f));
	}
}
