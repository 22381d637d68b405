using UniRx;

/// <summary>
/// A saved data service: the JSON file it lives in and whether it changed since the last save.
/// </summary>
public interface IData
{
    JSONFile json { get; }

    IReadOnlyReactiveProperty<bool> changed { get; }

    void MarkAsUnchanged();
}
