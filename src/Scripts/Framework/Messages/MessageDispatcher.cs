using System;
using System.Collections.Generic;
using UnityEngine;
using Enigma;

// Named messages sent to one object: a listener that is a script hears those sent to its own object;
// a listener that belongs to no object (a state) hears every message of that name.
// A message sent with a delay waits in the MessageManager.
public static class MessageDispatcher<T> where T : MessageArgs
{
	/// <summary>
	/// One table per closed type T, so a listener added under one args type never hears messages
	/// sent with another.
	/// </summary>
	private static readonly Dictionary<string, List<Action<string, T>>> listeners = new Dictionary<string, List<Action<string, T>>>();

	public static void AddListener(string message, Action<string, T> listener)
	{
		List<Action<string, T>> list;
		if (!listeners.TryGetValue(message, out list))
			listeners[message] = list = new List<Action<string, T>>();
		// Adding the same listener twice makes it run twice per message.
		list.Add(listener);
	}

	public static void RemoveListener(string message, Action<string, T> listener)
	{
		List<Action<string, T>> list;
		if (listeners.TryGetValue(message, out list))
			list.Remove(listener);
	}

	public static void DispatchTo(string message, GameObject target, T args)
	{
		// A delay of zero or less delivers at once, within this call.
		if (args.delay > 0f)
			MessageManager.Instance.Post(args.delay, () => Deliver(message, target, args));
		else
			Deliver(message, target, args);
	}

	private static void Deliver(string message, GameObject target, T args)
	{
		List<Action<string, T>> list;
		if (!listeners.TryGetValue(message, out list))
			return;
		// Iterates a copy, so a listener may add or remove listeners during delivery.
		foreach (Action<string, T> listener in list.ToArray())
		{
			Component owner = listener.Target as Component;
			// The object cast tells a listener with no Component apart from a destroyed script,
			// which Unity's == calls null and which is skipped.
			if ((object)owner == null || (owner != null && owner.gameObject == target))
				listener(message, args);
		}
	}
}
