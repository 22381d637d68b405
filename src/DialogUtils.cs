/*
 * Tracks one dialog at a time through the "Dialog" tag. Opening instantiates the prefab under the
 * object tagged DialogPanel and enables a touch blocker behind it. Closing destroys the tagged
 * dialog and disables the blocker again. Static subjects broadcast each opened instance and each
 * close.
 */
using UnityEngine;
using System;
using UniRx;

public static class DialogUtils
{
    static Subject<GameObject> _onOpen = new Subject<GameObject>();
    static Subject<Unit> _onClosed = new Subject<Unit>();

    public static GameObject FindDialog()
    {
        return GameObject.FindWithTag("Dialog");
    }

    public static GameObject OpenDialog(GameObject dialogPrefab, bool closeOnTouchOutsideDialog = true)
    {
        // Rejected because FindDialog and CloseDialog find the dialog only by this tag.
        if (dialogPrefab.tag != "Dialog") {
            Debug.LogError(string.Format("Dialog `{0}' can't be open because its tag is not \"Dialog\".", dialogPrefab.name));
            return null;
        }

        var panel = GameObject.FindWithTag("DialogPanel");
        var instance = (GameObject)GameObject.Instantiate(dialogPrefab);
        // Passing false keeps the prefab's local transform values relative to the panel.
        instance.transform.SetParent(panel.transform, false);

        var touchBlocker = TouchBlockerBehindDialog();
        touchBlocker.collider.enabled = true;
        // While disabled, CloseDialogOnClick ignores taps on the blocker, so touching outside does
        // not close the dialog.
        touchBlocker.GetComponent<CloseDialogOnClick>().enabled = closeOnTouchOutsideDialog;

        _onOpen.OnNext(instance);
        return instance;
    }

    public static void CloseDialog()
    {
        var dialog = GameObject.FindWithTag("Dialog");
        // Unity's Destroy is deferred to the end of the frame, so the dialog can still be found by
        // tag until then.
        if (dialog)
            GameObject.Destroy(dialog);
        TouchBlockerBehindDialog().collider.enabled = false;

        // The close notification is sent even when no dialog was found.
        _onClosed.OnNext(Unit.Default);
    }

    public static IObservable<GameObject> ObserveDialogOpen()
    {
        return _onOpen;
    }

    public static IObservable<Unit> ObserveDialogClose()
    {
        return _onClosed;
    }

    static GameObject TouchBlockerBehindDialog()
    {
        return GameObject.FindWithTag("TouchBlockerBehindDialog");
    }
}
