/// <summary>
/// A task entered into a Scheduler.
/// </summary>
public interface IScheduledTask {
	void Cancel();
}
