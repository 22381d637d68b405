using System.Collections.Generic;

/// <summary>
/// Told by StateManager when the state object it sits on is entered or left.
/// </summary>
public interface IStateListener {
	void OnEnter();
	void OnExit();
}

/// <summary>
/// Like IStateListener, but the enter gets the parameters passed to ChangeState (may be null).
/// </summary>
public interface IParameterizedStateListener {
	void OnEnter(Dictionary<string, object> parameters);
	void OnExit();
}

/// <summary>
/// A guard of StateManager.ChangeState; from is null when no state is active.
/// </summary>
public delegate bool CanTransition(string from, string to);
