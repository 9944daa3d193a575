// Runs the current state of its owner; a change runs the old state's Exit, then the new state's Enter.
public class FiniteStateMachine<T>
{
	private T owner;
	private FSMState<T> currentState;
	private FSMState<T> previousState;

	/// <summary>
	/// Enter runs for the initial state, and nothing held before gets an Exit.
	/// </summary>
	public void Configure(T owner, FSMState<T> initialState)
	{
		this.owner = owner;
		this.currentState = initialState;
		this.previousState = null;
		initialState.Enter(owner);
	}

	public void Update()
	{
		// Before Configure, Update and OnEvent do nothing.
		if (currentState != null)
			currentState.Execute(owner);
	}

	// Also re-enters the current state when asked for it again.
	public void ChangeState(FSMState<T> newState)
	{
		if (currentState != null)
			currentState.Exit(owner);
		// Only one state back is kept; after a re-entry the previous and current states are the
		// same.
		previousState = currentState;
		currentState = newState;
		// newState must not be null, because its Enter is called without a check.
		currentState.Enter(owner);
	}

	public void OnEvent(ESpidyEvent e, object param)
	{
		if (currentState != null)
			currentState.OnEvent(owner, e, param);
	}

	public System.Type GetCurrentStateType()
	{
		return currentState == null ? null : currentState.GetType();
	}

	public System.Type GetPreviousStateType()
	{
		return previousState == null ? null : previousState.GetType();
	}
}
