/*
 * Collects every IData among the injected services, merges their change streams, and saves each
 * distinct JSON file once changes have been quiet for a second or at once when the app quits or
 * pauses. After every save pass each data source is marked unchanged. The subscription is made in
 * Awake and disposed in OnDestroy, so services must be set before Awake runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using UniRx.Diagnostics;

public class Autosave : MonoBehaviour
{
    private static Logger _logger = new Logger("Autosave");

    // inject
    public Services services;

    // private
    private Subject<Unit> _onQuitOrPause = new Subject<Unit>();
    private CompositeDisposable _disposeOnDestroy = new CompositeDisposable();
    private IData[] _datas;

    private IObservable<Unit> anyDataChanged {
        get {
            // Builds a new merged stream on each read, which emits whenever any source's OnChanged
            // emits.
            return _datas.Select(d => d.OnChanged()).Merge();
        }
    }

    private void Awake()
    {
        _datas = services.all.OfType<IData>().ToArray();
        // With no IData found, no subscription is made, so nothing in this component ever saves.
        if (_datas.Length <= 0) {
            Debug.LogError("IData not found!", this);
            return;
        }

        // Throttle waits for one quiet second, so bursts of changes become one save. A quit or
        // pause saves at once.
        anyDataChanged.Throttle(TimeSpan.FromSeconds(1))
            .Merge(_onQuitOrPause)
            .Subscribe(_ => SaveChanges())
            .AddTo(_disposeOnDestroy);
    }

    private void OnDestroy()
    {
        _disposeOnDestroy.Dispose();
    }

    private void OnApplicationQuit()
    {
        _onQuitOrPause.OnNext(Unit.Default);
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause) {
            _onQuitOrPause.OnNext(Unit.Default);
        }
    }

    private void SaveChanges()
    {
        // Several data objects may share one JSONFile, and Distinct saves each file only once;
        // three data objects on two files give two saves.
        foreach (var json in _datas.Select(d => d.json).Distinct()) {
            json.Save();
            _logger.Debug(string.Format("JSON file `{0}' autosaved at frame count {1}.", json.fileName, Time.frameCount), this);
        }
        // Flags are cleared only after every file has been written.
        foreach (var d in _datas) {
            d.MarkAsUnchanged();
        }
    }
}
