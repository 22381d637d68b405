/*
 * Presents a confirmation message and exposes OK, Cancel and Close clicks as observables. Each
 * handler closes the dialog through DialogUtils before it notifies, so DialogUtils close observers
 * fire before the button's own subscribers.
 */
using System;
using UnityEngine;
using UniRx;

public class ConfirmDialog : MonoBehaviour
{
    public UILabel _message;
    Subject<Unit> _onOKButtonClick = new Subject<Unit>();
    Subject<Unit> _onCancelButtonClick = new Subject<Unit>();
    Subject<Unit> _onCloseButtonClick = new Subject<Unit>();

    /// <summary>
    /// Reads and writes the message label's text directly.
    /// </summary>
    public string message
    {
        get { return _message.text; }
        set { _message.text = value; }
    }

    public IObservable<Unit> onOKButtonClick
    {
        get { return _onOKButtonClick; }
    }

    public IObservable<Unit> onCancelButtonClick
    {
        get { return _onCancelButtonClick; }
    }

    public IObservable<Unit> onCloseButtonClick
    {
        get { return _onCloseButtonClick; }
    }

    public void OnOKButtonClick()
    {
        DialogUtils.CloseDialog();
        _onOKButtonClick.OnNext(Unit.Default);
    }

    public void OnCancelButtonClick()
    {
        DialogUtils.CloseDialog();
        _onCancelButtonClick.OnNext(Unit.Default);
    }

    public void OnCloseButtonClick()
    {
        DialogUtils.CloseDialog();
        _onCloseButtonClick.OnNext(Unit.Default);
    }
}
