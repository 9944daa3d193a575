// Events forwarded to the current state of a FiniteStateMachine.
public enum ESpidyEvent
{
	/// <summary>
	/// Sent with the vertical fall speed (a float) or the Collision met while on the web.
	/// </summary>
	DidLand,
	MustUnlikFromWeb,
	ReceiveDamageFromContact
}
