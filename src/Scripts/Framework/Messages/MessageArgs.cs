using UnityEngine;

// What a MessageDispatcher message carries: who sent it, and when (seconds of delay asked by the sender).
public class MessageArgs
{
	public Component sender;
	public float delay;

	public MessageArgs(Component sender, float delay)
	{
		this.sender = sender;
		this.delay = delay;
	}
}

/// <summary>
/// Dispatched through MessageDispatcher&lt;MessageArgs&lt;T&gt;&gt;, whose listeners are apart from
/// those of MessageDispatcher&lt;MessageArgs&gt;.
/// </summary>
public class MessageArgs<T> : MessageArgs
{
	public T value;

	public MessageArgs(Component sender, float delay, T value) : base(sender, delay)
	{
		this.value = value;
	}
}
