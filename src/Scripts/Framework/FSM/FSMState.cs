// A state of a FiniteStateMachine<T>; states implement it with plain public methods.
public interface FSMState<T>
{
	void Enter(T entity);
	void Execute(T entity);
	void Exit(T entity);
	/// <summary>
	/// param is boxed, and its type depends on e, so each state casts it itself.
	/// </summary>
	void OnEvent(T entity, ESpidyEvent e, object param);
}
