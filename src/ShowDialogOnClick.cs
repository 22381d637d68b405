/*
 * On click, opens dialogPrefab through DialogUtils and raises dialogShown with the opened object,
 * so listeners can configure the new dialog.
 */
using UnityEngine;
using System;

public class ShowDialogOnClick : MonoBehaviour {
	public GameObject dialogPrefab;

	public event EventHandler<DialogShownEventArgs> dialogShown;
	protected virtual void OnDialogShown(DialogShownEventArgs e) {
		// The null check skips raising the event when no handler is attached.
		if (dialogShown != null) dialogShown(this, e);
	}

	void OnClick() {
		var dialog = DialogUtils.OpenDialog(dialogPrefab);
		OnDialogShown(new DialogShownEventArgs(dialog));
	}
}

public class DialogShownEventArgs : EventArgs {
	GameObject _dialog;

	public DialogShownEventArgs(GameObject dialog) {
		_dialog = dialog;
	}

	public GameObject dialog { get { return _dialog; } }
}
