using UnityEngine;
using UniRx;

public class ScreenshotDialog : MonoBehaviour
{
    public UITexture screenshot;

    /// <summary>
    /// Saves the shown screenshot to the device's camera roll and closes the dialog once it is
    /// saved; a failed save leaves the dialog open.
    /// </summary>
    public void OnSaveClick()
    {
        CameraRoll.current.SaveImage(((Texture2D)screenshot.mainTexture).EncodeToPNG())
            .Subscribe(_ => DialogUtils.CloseDialog(), e => Debug.LogError("Saving the screenshot failed: " + e, this));
    }
}
