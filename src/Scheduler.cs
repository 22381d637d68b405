/*
 * Runs each queued action once the replaceable time function reaches the task's due time, checking
 * in every Update; the returned handles let callers cancel a task before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Scheduler : MonoBehaviour {
	public Func<float> time {
		get {
			return _time;
		}
		set {
			_time = value;
		}
	}

	private Func<float> _time = () => Time.time;
	private Action _update;
	private List<Task> _tasks = new List<Task> ();

	public IScheduledTask EnterWithAbsoluteTime(float time, Action action) {
		var task = new Task (this, time, action);
		_tasks.Add (task);
		return task;
	}

	public IScheduledTask EnterWithDelay(float delay, Action action) {
		// The due time is relative to the current clock: with now at 10.0 and a delay of 2.5, the
		// due time is 12.5.
		return EnterWithAbsoluteTime (_time () + delay, action);
	}

	public void CancelAll() {
		_tasks.Clear ();
	}

	void Awake () {
		_update = new Func<Action>(() => {
			var buffer = new List<Task>();
			return () => {
				float now = _time();

				// The tasks are copied into a reused buffer so that actions can add or cancel
				// tasks without breaking the loop; a task added during the loop waits for a later
				// frame.
				buffer.AddRange(_tasks);
				foreach(var task in buffer) {
					if (now >= task.time) {
						task.Execute();
						_tasks.Remove(task);
					}
				}
				buffer.Clear();
			};
		})();
	}

	void Update () {
		_update();
	}

	private class Task : IScheduledTask {
		private Scheduler _sched;
		private float _time;
		private Action _action;

		public Task(Scheduler sched, float time, Action action) {
			_sched = sched;
			_action = action;
			_time = time;
		}

		public float time { get { return _time; } }

		public void Execute() {
			_action ();
		}

		public void Cancel() {
			_sched._tasks.Remove (this);
		}
	}
}
