/*
 * Offers a bonus for watching a video ad. The watch button moves buttons through Unwatched,
 * Watching and Watched, while closing is locked until the ad finishes, fails or is dismissed. Ad
 * callbacks mute and restore the BGM state. The receive button raises received at most once and
 * then closes the dialog.
 */
using System;
using ScottGarland;
using UnityEngine;

public class LunchboxDialog : MonoBehaviour, ITapjoyEvent
{
    public event EventHandler received;

    public GameObject closeButton;

    public StateManager bonusUIs;

    public StateManager buttons;

    /// <summary>
    /// Set by the completion callback; ContentDidDisappear checks it to tell a finished ad from a
    /// dismissed one.
    /// </summary>
    private bool _videoAdCompleted = false;
    /// <summary>
    /// Stops repeated taps from granting the bonus more than once.
    /// </summary>
    private bool _received = false;

    void ITapjoyEvent.SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable)
    {
        // No available content also moves the dialog to Watched.
        if(contentIsAvailable == false)
        {
            OnWatched();
        }
    }

    void ITapjoyEvent.SendEventFailed(TapjoyEvent tapjoyEvent, string error)
    {
        // A failed request moves the dialog to Watched as well.
        OnWatched();
    }

    void ITapjoyEvent.ContentIsReady(TapjoyEvent tapjoyEvent, int status)
    {
        // The ad is shown as soon as it is ready.
        tapjoyEvent.Show();
    }

    void ITapjoyEvent.ContentDidAppear(TapjoyEvent tapjoyEvent)
    {
        var bgm = GameObject.FindWithTag("Bgm");
        bgm.GetComponent<StateManager>().ChangeState("Mute");
    }

    void ITapjoyEvent.ContentDidDisappear(TapjoyEvent tapjoyEvent)
    {
        var bgm = GameObject.FindWithTag("Bgm");
        bgm.GetComponent<StateManager>().ChangeState("Main");

        // Closing the ad without finishing detaches the handler, brings back the watch button and
        // lets the dialog be closed again.
        if (_videoAdCompleted == false)
        {
            TapjoyPlugin.videoAdCompleted -= OnVideoAdCompleted;
            buttons.ChangeState("Unwatched");
            closeButton.SetActive(true);
            GameObject.FindWithTag("TouchBlockerBehindDialog").GetComponent<CloseDialogOnClick>().enabled = true;
        }
    }

    void ITapjoyEvent.DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest)
    {
    }

    public void SetKcalBonus(BigInteger kcal)
    {
        // The state must change first, because Find searches under bonusUIs.current.
        bonusUIs.ChangeState("KcalBonus");
        var kcalBonus = bonusUIs.current.transform.Find("Kcal");
        kcalBonus.GetComponent<UILabel>().text = string.Format("{0}kcal", JapaneseNumberFormatter.FormatToJapaneseString(kcal, 2));
    }

    public void SetMultiplierBonus(string text)
    {
        bonusUIs.ChangeState("MultiplierBonus");
        var labelText = bonusUIs.current.transform.Find("Text");
        labelText.GetComponent<UILabel>().text = text;
    }

    public void OnCloseClick()
    {
        DialogUtils.CloseDialog();
    }

    public void OnWatchClick()
    {
        // Ignores repeated taps while a request is in progress.
        if (buttons.currentStateName == "Watching")
        {
            return;
        }
        buttons.ChangeState("Watching");
        closeButton.SetActive(false);
        // Turns off close-on-touch behind the dialog so it cannot close mid-ad.
        GameObject.FindWithTag("TouchBlockerBehindDialog").GetComponent<CloseDialogOnClick>().enabled = false;

        // Subscribed before Send so a completion callback is not missed.
        TapjoyPlugin.videoAdCompleted += OnVideoAdCompleted;
        var tapjoyEvent = new TapjoyEvent("video_unit", "1", this);
        tapjoyEvent.EnablePreload(true);
        tapjoyEvent.Send();
    }

    public void OnCancelClick()
    {
        DialogUtils.CloseDialog();
    }

    public void OnReceiveClick()
    {
        if (_received == false)
        {
            // The event is raised before the dialog closes, so handlers still run while it exists.
            OnReceived(EventArgs.Empty);
            DialogUtils.CloseDialog();
            _received = true;
        }
    }

    protected virtual void OnReceived(EventArgs e)
    {
        if (received != null)
        {
            received(this, e);
        }
    }

    private void OnWatched()
    {
        // The handler is on a static event, so it is detached here to keep it from firing for
        // later ads.
        TapjoyPlugin.videoAdCompleted -= OnVideoAdCompleted;
        buttons.ChangeState("Watched");
        closeButton.SetActive(true);
        GameObject.FindWithTag("TouchBlockerBehindDialog").GetComponent<CloseDialogOnClick>().enabled = true;
    }

    private void OnVideoAdCompleted()
    {
        OnWatched();
        // Set after OnWatched, so the later ContentDidDisappear skips the Unwatched reset.
        _videoAdCompleted = true;
    }
}
