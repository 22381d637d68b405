/*
 * Closes the open dialog on click, but only while this component is enabled.
 */
using UnityEngine;

public class CloseDialogOnClick : MonoBehaviour
{
    void OnClick()
    {
        if (enabled)
            DialogUtils.CloseDialog();
    }
}
