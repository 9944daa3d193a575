using UnityEngine;

// What kind of restorable object this is, so that a respawn resets it the right way.
public enum ObjectClassType
{
	Prop,
	NPC,
	Trigger
}

public class ObjectClass : MonoBehaviour
{
	public ObjectClassType classType = ObjectClassType.Prop;
}

public static class ObjectUtils
{
	// A web thread can hook anything solid but Spidy himself.
	public static bool CanHook(GameObject obj)
	{
		return obj.tag != "Player" && (obj.collider == null || !obj.collider.isTrigger);
	}
}
