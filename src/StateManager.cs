using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UniRx;

/// <summary>
/// Manage multiple game states. Each game state needs to be children of StateManager object setting as IStateListener.
/// The StateManager will show only the selected state and disable all other states.
/// It also will be invoked the IStateListener methods.
/// </summary>
public class StateManager : MonoBehaviour {
	public string defaultState;
	public List<GameObject> states = new List<GameObject>();
	private GameObject _last, _current;
	private bool _isStateChanging;
	private Queue<Action> _transitionQueue;
	private List<CanTransition> _canTransition;
	private Subject<string> _onStateChanged;

	public Subject<string> onStateChanged { get { return _onStateChanged ?? (_onStateChanged = new Subject<string> ()); } }

	/// <summary> Returns the last active state. </summary>
	public GameObject last { get { return _last; } }
	/// <summary> Returns the current active state. </summary>
	public GameObject current { get { return _current; } }
	/// <summary> Returns the last state name. </summary>
	public string lastStateName { get { return _last ? _last.name : null; } }
	/// <summary> Returns the current state name. </summary>
	public string currentStateName { get { return _current ? _current.name : null; } }
	/// <summary> Is it can not transit from "from" state to "to" state, used by "ChangeState()". </summary>
	public List<CanTransition> canTransition { get { return _canTransition ?? (_canTransition = new List<CanTransition>()); } }

	/// <summary> Returns the state with the passed name or null if not exists. </summary>
	public GameObject GetState(string stateName) {
		// Null or destroyed entries are skipped. With duplicate names, the first entry in the list
		// wins.
		return states.Where (s => s).FirstOrDefault (s => s.name == stateName);
	}

	/// <summary>
	/// Change the current state.
	/// Disable the current state and all siblings states and enable the state with the passed name.
	/// If it is already in transition then queue this call.
	/// If can not transit from current state to the passed state name then do nothing.
	/// </summary>
	public IObservable<Unit> ChangeState(string stateName, Dictionary<string, object> parameters = null) {
		// A change requested from an enter or exit hook or a subscriber is deferred until the
		// running change finishes. The queued call's own return value is dropped.
		if (_isStateChanging) {
			if (_transitionQueue == null) {
				_transitionQueue = new Queue<Action> ();
			}
			_transitionQueue.Enqueue (() => {
				ChangeState (stateName, parameters);
			});
			// Skips as many state-change events as there are queued changes, counting this one,
			// then completes on the next one.
			return onStateChanged.Skip (_transitionQueue.Count).First ().AsUnitObservable();
		}
		var nextState = GetState (stateName);
		if (nextState == null) {
			return Observable.Never<Unit> ();
		}
		// Every guard must return true. The from name is null when no state is active. A rejected
		// or unknown name never completes.
		if (_canTransition != null && _canTransition.Any (f => !f (currentStateName, nextState.name))) {
			return Observable.Never<Unit>();
		}
		try {
			_isStateChanging = true;
			if (_current) {
				InvokeOnExit (_current);
			}
			_last = _current;
			// Reads as null while other states are deactivated, so their disable handlers see no
			// current state.
			_current = null;
			// Null or destroyed entries are skipped, as in GetState.
			foreach (GameObject state in states) {
				if (state && state != nextState) {
					state.SetActive (false);
				}
			}
			_current = nextState;
			_current.SetActive (true);
			// Runs after SetActive so listeners run on an active object.
			InvokeOnEnter(_current, parameters);

			if (_onStateChanged != null) { // publish
				_onStateChanged.OnNext (currentStateName);
			}
			return Observable.Return (Unit.Default);
		} finally {
			_isStateChanging = false;
			if (_transitionQueue != null) {
				while (_transitionQueue.Count >= 1) {
					_transitionQueue.Dequeue ().Invoke ();
				}
			}
		}
	}

	private static void InvokeOnEnter(GameObject go, Dictionary<string, object> parameters) {
		// Parameterized listeners are notified before plain ones, on both enter and exit.
		// parameters may be null.
		foreach (IParameterizedStateListener enter in go.GetComponents(typeof(IParameterizedStateListener))) {
			enter.OnEnter (parameters);
		}
		foreach (IStateListener enter in go.GetComponents(typeof(IStateListener))) {
			enter.OnEnter ();
		}
	}

	private static void InvokeOnExit(GameObject go) {
		foreach (IParameterizedStateListener exit in go.GetComponents(typeof(IParameterizedStateListener))) {
			exit.OnExit ();
		}
		foreach (IStateListener exit in go.GetComponents(typeof(IStateListener))) {
			exit.OnExit ();
		}
	}

	void Start () {
		// Skipped if a change already happened before Start, for example one made from another
		// object's Awake.
		if (!_current && !string.IsNullOrEmpty (defaultState)) {
			ChangeState(defaultState, null);
		}
	}

	void OnDestroy() {
		// Runs the exit hooks only. No state-change event is published.
		if (_current) {
			InvokeOnExit(_current);
			_current = null;
		}
	}
}
