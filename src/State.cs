/*
 * Builds IState objects from callbacks; the CompositeDisposable overloads give each entry a fresh
 * disposable, which is disposed after the exit callback runs.
 */
using System;
using System.Collections.Generic;
using UniRx;

public static class State {
	/// <summary>
	/// A shared no-op, used as the exit callback by the overloads given no onExit.
	/// </summary>
	private static readonly Action _emptyAction = () => {};

	public static IState Create(Action<IDictionary<string, object>> onEnter) {
		return new AnonymousState (onEnter, _emptyAction);
	}

	public static IState Create(Action<IDictionary<string, object>> onEnter, Action onExit) {
		return new AnonymousState (onEnter, onExit);
	}

	public static IState Create(Action<IDictionary<string, object>, CompositeDisposable> onEnter) {
		return Create (onEnter, _emptyAction);
	}

	public static IState Create(Action<IDictionary<string, object>, CompositeDisposable> onEnter, Action onExit) {
		// Both wrapper lambdas capture this, so exit disposes whatever the most recent enter
		// registered.
		CompositeDisposable disposeOnExit = null;
		return new AnonymousState ((parameters) => {
			disposeOnExit = new CompositeDisposable ();
			onEnter (parameters, disposeOnExit);
		}, () => {
			// The exit callback runs before disposal, so the subscriptions it owns are still live
			// while it runs.
			onExit ();
			disposeOnExit.Dispose ();
		});
	}

	private class AnonymousState : IState {
		private Action<IDictionary<string, object>> _onEnter;
		private Action _onExit;

		public AnonymousState(Action<IDictionary<string, object>> onEnter, Action onExit)  {
			_onEnter = onEnter;
			_onExit = onExit;
		}

		public void OnEnter(IDictionary<string, object> parameters) {
			_onEnter (parameters);
		}

		public void OnExit() {
			_onExit ();
		}

	}
}
