/*
 * Exercises FiniteStateMachine with small logging states, recording each Enter, Execute, Exit and
 * event call in the owner's list so the order of calls can be compared exactly.
 */
using System.Collections.Generic;
using Xunit;

public class StateMachineTests
{
	class Owner
	{
		public List<string> log = new List<string>();
		public FiniteStateMachine<Owner> fsm = new FiniteStateMachine<Owner>();
	}

	class State : FSMState<Owner>
	{
		readonly string name;
		public FSMState<Owner> next;
		public State(string name) { this.name = name; }
		/// <summary>
		/// Concatenating a null name gives an empty string, so the first state logs just prev=.
		/// </summary>
		public void Enter(Owner o) { o.log.Add("enter " + name + " prev=" + o.fsm.GetPreviousStateType()?.Name); }
		public void Execute(Owner o)
		{
			o.log.Add("execute " + name);
			// A change made inside Execute runs Exit and Enter before Update returns, as the log
			// order shows.
			if (next != null)
				o.fsm.ChangeState(next);
		}
		public void Exit(Owner o) { o.log.Add("exit " + name); }
		public void OnEvent(Owner o, ESpidyEvent e, object param) { o.log.Add(name + " got " + e + " " + param); }
	}

	/// <summary>
	/// As a State subclass Other logs like one, but the machine reports its own runtime type.
	/// </summary>
	class Other : State { public Other() : base("other") { } }

	// A state that does nothing with events.
	class Silent : FSMState<Owner>
	{
		public void Enter(Owner o) { }
		public void Execute(Owner o) { }
		public void Exit(Owner o) { }
		public void OnEvent(Owner o, ESpidyEvent e, object param) { }
	}

	[Fact]
	public void ConfigureEntersTheFirstStateWithNoPrevious()
	{
		var o = new Owner();
		o.fsm.Configure(o, new State("a"));
		Assert.Equal(new[] { "enter a prev=" }, o.log);
		Assert.Equal(typeof(State), o.fsm.GetCurrentStateType());
		Assert.Null(o.fsm.GetPreviousStateType());
	}

	[Fact]
	public void ChangeFromInsideExecuteExitsThenEntersWithPreviousSet()
	{
		var o = new Owner();
		var a = new State("a") { next = new Other() };
		o.fsm.Configure(o, a);
		o.fsm.Update();
		o.fsm.Update();
		// The first Update executes a and switches; only the second executes other.
		Assert.Equal(new[] { "enter a prev=", "execute a", "exit a", "enter other prev=State", "execute other" }, o.log);
		Assert.Equal(typeof(Other), o.fsm.GetCurrentStateType());
		Assert.Equal(typeof(State), o.fsm.GetPreviousStateType());
	}

	[Fact]
	public void ChangeToTheCurrentStateRunsExitAndEnterAgain()
	{
		var o = new Owner();
		var a = new State("a");
		o.fsm.Configure(o, a);
		o.fsm.ChangeState(a);
		// Re-entering the same state still exits and enters it, and the previous type is then its
		// own.
		Assert.Equal(new[] { "enter a prev=", "exit a", "enter a prev=State" }, o.log);
	}

	[Fact]
	public void EventsReachTheCurrentStateOnlyAndOldStatesIgnoreThem()
	{
		var o = new Owner();
		o.fsm.Configure(o, new State("a"));
		o.fsm.OnEvent(ESpidyEvent.DidLand, 3f);
		o.fsm.ChangeState(new Silent());
		o.fsm.OnEvent(ESpidyEvent.MustUnlikFromWeb, null);
		// After the switch to Silent nothing more is logged: the old state gets no further events.
		Assert.Equal(new[] { "enter a prev=", "a got DidLand 3", "exit a" }, o.log);
	}
}
