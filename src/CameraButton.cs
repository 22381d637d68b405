/*
 * Captures part of the screen on click and shows the image in a screenshot dialog. The
 * SerialDisposable also serves as a busy flag, so a click is ignored while an earlier capture is
 * still pending.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class CameraButton : MonoBehaviour
{
    public GameObject screenshotDialog;
    SerialDisposable _takeScreenshot = new SerialDisposable();

    void OnClick()
    {
        // A non-null subscription means a capture has not finished yet.
        if (_takeScreenshot.Disposable != null)
            return;

        _takeScreenshot.Disposable = Screenshot.Take(0, 100, Screen.width, Screen.height - 100)
            .Subscribe(texture => {
                var screenshotDialogInstance = DialogUtils.OpenDialog(screenshotDialog);
                var screenshotDialogBehaviour = screenshotDialogInstance.GetComponent<ScreenshotDialog>();
                screenshotDialogBehaviour.screenshot.mainTexture = texture;
                screenshotDialogBehaviour.screenshot.MakePixelPerfect();

                // Scales the pixel-perfect image to 400 units tall, so an 800-pixel-high texture
                // gets scale 0.5.
                var scale = 400f / screenshotDialogBehaviour.screenshot.height;
                screenshotDialogBehaviour.screenshot.transform.localScale = new Vector3(scale, scale, 1f);

                // Destroys the captured texture when the dialog that shows it is destroyed.
                screenshotDialogBehaviour.OnDestroyAsObservable().Subscribe(_ => Destroy(texture));
                // Assigning null disposes this subscription and clears the busy flag for the next
                // click.
                _takeScreenshot.Disposable = null;
            });
    }

    void OnDestroy()
    {
        // Disposes any capture still pending when the button goes away.
        _takeScreenshot.Disposable = null;
    }
}
