using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

public class StateMachine : IDisposable, IObservable<string> {
	/// <summary>
	/// An empty dictionary. This same instance is passed to every enter made through
	/// ChangeState(key).
	/// </summary>
	private static readonly IDictionary<string, object> _emptyParameters = Enumerable.Empty<object> ().ToDictionary (_ => default(string));

	private Dictionary<string, IState> _states = new Dictionary<string, IState> ();
	private string _current;
	private bool _isInTransition;
	private Queue<Action> _transitionQueue;
	private Subject<string> _publisher;

	#region public fields

	/// <summary>
	/// Read only access to the states, { state name -> state } pairs.
	/// </summary>
	public Dictionary<string, IState> states {
		get {
			return _states;
		}
	}

	/// <summary>
	/// Read only access to the current state name.
	/// </summary>
	public string current {
		get {
			return _current;
		}
	}

	/// <summary>
	/// Read only access to the current state; null before the first change and after Dispose.
	/// </summary>
	public IState currentState {
		get {
			return _current != null ? GetState (_current) : null;
		}
	}

	#endregion

	/// <summary>
	/// Subscribes the specified observer to observe changes of the states.
	/// </summary>
	/// <param name="observer">observer</param>
	/// <returns>The result of the subscription.</returns>
	public IDisposable Subscribe (IObserver<string> observer) {
		// The new observer gets the current name right away, which is null before any change, and
		// then each later change.
		var subscription = GetOrCreatePublisher ().Subscribe (observer);
		observer.OnNext (_current);
		return subscription;
	}

	/// <summary>
	/// Registers the specified key-state pair to the state machine.
	/// </summary>
	/// <param name="key">key or name of the specified state</param>
	/// <param name="state">existing state</param>
	/// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="state"/> is NULL</exception>
	/// <exception cref="ArgumentException">The key is a duplicate of existing key.</exception>
	public void AddState(string key, IState state) {
		if (key == null) throw new ArgumentNullException ("key");
		if (state == null) throw new ArgumentNullException ("state");
		// Dictionary.Add throws ArgumentException for a key that is already registered.
		_states.Add (key, state);
	}

	/// <summary>
	/// Gets the state associated with the specified key.
	/// If the specified key is not found, then return null.
	/// </summary>
	/// <param name="key">key of the state to get</param>
	/// <returns>state</returns>
	/// <exception cref="ArgumentNullException"><paramref name="key"/> is NULL.</exception>
	public IState GetState(string key) {
		if (key == null) throw new ArgumentNullException ("key");
		IState state;
		if (_states.TryGetValue (key, out state)) {
			return state;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Changes the current state to the state with the specified key without parameters.
	/// </summary>
	/// <param name="key">key or name of the state to change to</param>
	/// <exception cref="ArgumentNullException"><paramref name="key"/> is NULL</exception>
	public void ChangeState(string key) {
		if (key == null) throw new ArgumentNullException ("key");
		ChangeState (key, _emptyParameters);
	}

	/// <summary>
	/// Changes the current state to the state with the specified key with parameters.
	/// </summary>
	/// <param name="next">the next state</param>
	/// <param name="parameters">state parameters</param>
	/// <exception cref="ArgumentNullException"><paramref name="next"/> or <paramref name="parameters"/> is NULL</exception>
	/// <returns>observable that emits when the message has been completed state change</returns>
	/// <remarks>
	/// <para>If the current state is in transition (or change) when this method is called,
	/// then the change is queued and performed after the current transition.</para>
	/// </remarks>
	public IObservable<Unit> ChangeState (string next, IDictionary<string, object> parameters) {
		if (next == null) throw new ArgumentNullException ("next");
		if (parameters == null) throw new ArgumentNullException ("parameters");

		// A change requested from OnEnter, OnExit or a subscriber is queued and runs once this one
		// finishes.
		if (_isInTransition) {
			if (_transitionQueue == null) {
				_transitionQueue = new Queue<Action> ();
			}
			_transitionQueue.Enqueue (() => ChangeState (next, parameters));
			// Skips one event per queued change, counting this one, and completes on the next.
			return GetOrCreatePublisher ().Skip (_transitionQueue.Count).First ().AsUnitObservable ();
		}

		// find next state
		var state = GetState (next);
		// An unknown key leaves the current state untouched and returns an observable that never
		// completes.
		if (state == null) {
			return Observable.Never<Unit> ();
		}

		// change state
		try {
			_isInTransition = true;

			// The old state exits before the name changes. Changing to the current key exits that
			// state and enters it again.
			EndCurrentState ();
			_current = next;
			currentState.OnEnter (parameters);

			if (_publisher != null) {
				_publisher.OnNext (_current);
			}

			return Observable.Return(Unit.Default);
		} finally {
			_isInTransition = false;
			if (_transitionQueue != null) {
				while (_transitionQueue.Count >= 1) {
					_transitionQueue.Dequeue ().Invoke ();
				}
			}
		}
	}


	/// <summary>
	/// Ends the current state if it has been started and turn into empty state.
	/// </summary>
	/// <remarks>
	/// <para>This method is useful for releasing references to states on exiting that use this state machine.</para>
	/// </remarks>
	public void Dispose() {
		// Only exits the current state. Subscribers stay attached and get no completion.
		EndCurrentState ();
	}

	private Subject<string> GetOrCreatePublisher () {
		return _publisher ?? (_publisher = new Subject<string> ());
	}

	private void EndCurrentState() {
		if (_current == null) {
			return;
		}

		// If the name no longer maps to a registered state, nothing exits and current keeps its
		// value.
		var current = GetState(_current);
		if (current != null) {
			current.OnExit();
			_current = null;
		}
	}
}
