/*
 * Fluent wrappers that build a state from callbacks through State.Create, register it under the
 * key, and return the same machine so that registrations can be chained.
 */
using System;
using System.Collections.Generic;
using UniRx;

public static class StateMachineExtensions {
	/// <summary>
	/// Errors from StateMachine.AddState pass through: a null key or a duplicate key throws before
	/// the machine is returned.
	/// </summary>
	public static StateMachine AddState (this StateMachine stateMachine, string key, Action<IDictionary<string, object>> onEnter) {
		stateMachine.AddState (key, State.Create (onEnter));
		return stateMachine;
	}

	public static StateMachine AddState (this StateMachine stateMachine, string key, Action<IDictionary<string, object>> onEnter, Action onExit) {
		stateMachine.AddState (key, State.Create (onEnter, onExit));
		return stateMachine;
	}

	public static StateMachine AddState (this StateMachine stateMachine, string key, Action<IDictionary<string, object>, CompositeDisposable> onEnter) {
		stateMachine.AddState (key, State.Create (onEnter));
		return stateMachine;
	}

	public static StateMachine AddState (this StateMachine stateMachine, string key, Action<IDictionary<string, object>, CompositeDisposable> onEnter, Action onExit) {
		stateMachine.AddState (key, State.Create (onEnter, onExit));
		return stateMachine;
	}
}
