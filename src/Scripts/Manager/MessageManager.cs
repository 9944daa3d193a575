using System.Collections.Generic;
using UnityEngine;

namespace Enigma
{
	// Holds the MessageDispatcher messages sent with a delay until their time comes; the Game steps it each frame.
	public class MessageManager
	{
		public static readonly MessageManager Instance = new MessageManager();

		private readonly List<KeyValuePair<float, System.Action>> pending = new List<KeyValuePair<float, System.Action>>();

		public void Post(float delay, System.Action deliver)
		{
			pending.Add(new KeyValuePair<float, System.Action>(Time.time + delay, deliver));
		}

		public void Update()
		{
			foreach (var message in pending.ToArray())
			{
				if (message.Key <= Time.time)
				{
					pending.Remove(message);
					message.Value();
				}
			}
		}

		// The level ends: its messages are dropped.
		public void OnDestroy()
		{
			pending.Clear();
		}
	}
}
