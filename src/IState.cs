using System.Collections.Generic;

/// <summary>
/// A state of StateMachine.
/// </summary>
public interface IState {
	void OnEnter(IDictionary<string, object> parameters);
	void OnExit();
}
