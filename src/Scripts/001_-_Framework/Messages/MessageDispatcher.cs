using System;
using System.Collections.Generic;
using UnityEngine;

// Named messages sent to one object: a listener that is a script hears those sent to its own object;
// a listener that belongs to no object (a state) hears every message of that name.
public static class MessageDispatcher<T>
{
	private static readonly Dictionary<string, List<Action<string, T>>> listeners = new Dictionary<string, List<Action<string, T>>>();

	public static void AddListener(string message, Action<string, T> listener)
	{
		List<Action<string, T>> list;
		if (!listeners.TryGetValue(message, out list))
			listeners[message] = list = new List<Action<string, T>>();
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
		List<Action<string, T>> list;
		if (!listeners.TryGetValue(message, out list))
			return;
		foreach (Action<string, T> listener in list.ToArray())
		{
			Component owner = listener.Target as Component;
			if ((object)owner == null || (owner != null && owner.gameObject == target))
				listener(message, args);
		}
	}
}
