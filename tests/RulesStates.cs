// Rules of StateMachine and StateManager: enter and exit order, queued changes, guards.
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using static EngineFixture;

/// <summary>
/// Shared by both listener interfaces: each call appends the object's name plus a marker to the
/// shared log ("+" and "-" for the plain hooks, "p" with the parameter count and "p-" for the
/// parameterized ones), and onEnter lets a test start another change from inside a plain enter.
/// </summary>
public class StateProbe : MonoBehaviour, IStateListener, IParameterizedStateListener
{
	public List<string> log;
	public Action onEnter;
	/// <summary>
	/// With null parameters p?.Count is null and concatenates as empty, so entering without
	/// parameters logs "Ap" and entering with one pair logs "Bp1".
	/// </summary>
	void IParameterizedStateListener.OnEnter(Dictionary<string, object> p) { log.Add(name + "p" + p?.Count); }
	void IParameterizedStateListener.OnExit() { log.Add(name + "p-"); }
	void IStateListener.OnEnter() { log.Add(name + "+"); onEnter?.Invoke(); }
	void IStateListener.OnExit() { log.Add(name + "-"); }
}

public class RulesStates
{
	[Fact]
	public void StateMachineQueuesChangesMadeDuringATransition()
	{
		var log = new List<string>();
		var sm = new StateMachine();
		sm.AddState("a", p => log.Add("a+"), () => log.Add("a-"))
			.AddState("b", (p, d) =>
			{
				log.Add("b+");
				d.Add(Disposable.Create(() => log.Add("b.disposed")));
				// This change is requested while b is still entering, and the expected log shows
				// it is queued: b's enter finishes, b's exit runs, then b's disposables are
				// disposed, and only then does a enter and the subscriber hear "queued done".
				sm.ChangeState("a", p).Subscribe(_ => log.Add("queued done"));
			}, () => log.Add("b-"));
		// A second state with a name that is already registered throws.
		Assert.Throws<ArgumentException>(() => sm.AddState("a", State.Create(p => { })));
		var seen = new List<string>();
		// The subscriber gets the current name at once (null before any change), which is why seen
		// starts with null.
		sm.Subscribe(seen.Add);
		Assert.Null(sm.currentState);

		sm.ChangeState("a");
		sm.ChangeState("b");
		Assert.Equal(new[] { "a+", "a-", "b+", "b-", "b.disposed", "a+", "queued done" }, log);
		Assert.Equal(new[] { null, "a", "b", "a" }, seen);

		log.Clear();
		var done = false;
		// Changing to an unknown name neither completes the returned observable nor leaves the
		// current state.
		sm.ChangeState("none", new Dictionary<string, object>()).Subscribe(_ => done = true);
		Assert.False(done);
		Assert.Equal("a", sm.current);
		// Changing to the state that is already current still runs its exit and then its enter.
		sm.ChangeState("a");
		Assert.Equal(new[] { "a-", "a+" }, log);
		sm.Dispose();
		Assert.Null(sm.current);
		Assert.Null(sm.currentState);
		Assert.Equal(new[] { "a-", "a+", "a-" }, log);
	}

	[Fact]
	public void StateManagerShowsOnlyTheCurrentStateGuardsAndQueues()
	{
		NewDataPath();
		var log = new List<string>();
		StateManager sm = null;
		var root = Load(() =>
		{
			var go = new GameObject("SM");
			sm = go.AddComponent<StateManager>();
			sm.defaultState = "A";
			foreach (var n in new[] { "A", "B", "C" })
			{
				var s = new GameObject(n);
				s.transform.SetParent(go.transform, false);
				s.AddComponent<StateProbe>().log = log;
				sm.states.Add(s);
			}
			// an unassigned entry is skipped
			sm.states.Add(null);
			return go;
		});
		// The guard gets both names and rejects every transition whose target is C.
		sm.canTransition.Add((from, to) => to != "C");
		var events = new List<string>();
		sm.onStateChanged.Subscribe(events.Add);

		// The first frame enters defaultState; on enter and on exit the parameterized listener
		// runs before the plain one, and states that are not current are inactive.
		EngineHost.RunFrame();
		Assert.Equal("A", sm.currentStateName);
		Assert.Equal(new[] { "Ap", "A+" }, log);
		Assert.False(sm.GetState("B").activeSelf);

		log.Clear();
		// As in the plain machine, this nested request waits until B has been fully entered; B is
		// then exited and A entered again before "queued done".
		sm.GetState("B").GetComponent<StateProbe>().onEnter = () => sm.ChangeState("A").Subscribe(_ => log.Add("queued done"));
		var done = false;
		sm.ChangeState("B", new Dictionary<string, object> { ["k"] = 1 }).Subscribe(_ => done = true);
		// The whole chain, including the queued change, completes synchronously within this call.
		Assert.True(done);
		Assert.Equal(new[] { "Ap-", "A-", "Bp1", "B+", "Bp-", "B-", "Ap", "A+", "queued done" }, log);
		Assert.True(sm.GetState("A").activeSelf);
		Assert.False(sm.GetState("B").activeSelf);

		log.Clear();
		done = false;
		// A guarded target and an unknown name both leave the returned observables incomplete, run
		// no hooks and leave C inactive.
		sm.ChangeState("C").Subscribe(_ => done = true);
		sm.ChangeState("none").Subscribe(_ => done = true);
		Assert.False(done);
		Assert.Empty(log);
		Assert.Equal("A", sm.currentStateName);
		Assert.False(sm.GetState("C").activeSelf);

		// destroying runs the exit hooks and publishes nothing
		Assert.Equal(new[] { "A", "B", "A" }, events);
		UnityEngine.Object.DestroyImmediate(root);
		Assert.Equal(new[] { "Ap-", "A-" }, log);
		Assert.Equal(3, events.Count);
	}
}
