/*
 * Treats each return from background as a reboot and shows a modal one frame later: the
 * reviewRequest dialog on every fifth eligible resume, otherwise a LiveAid dialog on iPhone. Other
 * code can hold modals off with BlockModal and UnblockModal, as StoreListener does around
 * purchases, or skip one resume with IgnoreNextUnpause. Nothing is shown during the tutorial.
 */
using ScottGarland;
using UniRx;
using UnityEngine;
using System;
using Unity.Linq;

public class ShowModalOnReboot : MonoBehaviour
{
    static int reviewRequestCounter
    {
        get { return PlayerPrefs.GetInt("reviewRequestCounter", 0); }
        set { PlayerPrefs.SetInt("reviewRequestCounter", value); }
    }

    public ReviewRequestWithReward reviewRequest;

    public Miveno.GoogleAds.GoogleAdsInterstitialAd insterstitialAd;

    public LiveAid liveAidPrefab;

    /// <summary>
    /// Modals are suppressed while this count is above zero.
    /// </summary>
    CountNotifier _blockCounter = new CountNotifier(int.MaxValue);

    Subject<Bool> _onApplicationPause = new Subject<Bool>();

    /// <summary>
    /// Number of upcoming resumes to skip; each skipped resume consumes one.
    /// </summary>
    int _ignoreNextUnpause;

    LiveAid _liveAid;

    SerialDisposable _textPopup = new SerialDisposable();
    
    public IDisposable BlockModal()
    {
        return _blockCounter.Increment();
    }

    public void UnblockModal()
    {
        _blockCounter.Decrement();
    }

    public void IgnoreNextUnpause()
    {
        ++_ignoreNextUnpause;
    }

    void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // LiveAid is created as a child only on iPhone; other platforms never get the text
            // popup.
            _liveAid = gameObject.Add(liveAidPrefab.gameObject).GetComponent<LiveAid>();
        }

        ShowModalsOnReboots();
    }

    void OnDestroy()
    {
        _textPopup.Disposable = null;
    }

    void OnApplicationPause(bool pause)
    {
        _onApplicationPause.OnNext(pause);

        if (_liveAid)
        {
            if (pause)
            {
                _liveAid.OnPause();
            }
            else
            {
                _liveAid.OnUnpause();
            }
        }
    }

    void ShowModalsOnReboots()
    {
        var reboots = new Subject<Unit>();

        // Repeated identical pause values are collapsed, and only the switch to unpaused counts as
        // a reboot.
        _onApplicationPause
            .DistinctUntilChanged()
            .Where(pause => !pause)
            .Subscribe(_ =>
                       {
                           if (_ignoreNextUnpause > 0)
                           {
                               --_ignoreNextUnpause;
                           }
                           else
                           {
                               reboots.OnNext(Unit.Default);
                           }
                       })
            .AddTo(this);

        reboots
            .DelayFrame(1)
            .Subscribe(_ =>
                       {
                           // Checked a frame after the resume, so block counts changed by other
                           // handlers in the resume frame are taken into account.
                           if (_blockCounter.Count > 0)
                               return;

                           ShowModal();
                       })
            .AddTo(this);
    }

    void ShowModal()
    {
        if (Services.main.GetService<TutorialData>().isInTutorial)
        {
            return;
        }

        if (!ShowReviewRequest())
        {
            ShowTextPopup();
        }
    }

    bool ShowReviewRequest()
    {
        if (!Services.main.GetService<DebuClickerRemoteController>().showOptions)
        {
            return false;
        }

        if (Services.main.GetService<SetsubisData>().GetSetsubi("oil").count <= 1)
        {
            return false;
        }

        // Advances on every eligible resume; the dialog is asked for when the value before the
        // increment is a multiple of five, so counts 0, 5 and 10 show it and 1 to 4 return false.
        var count = reviewRequestCounter;
        reviewRequestCounter = count + 1;

        if (count % 5 != 0)
        {
            return false;
        }

        // Returns true after this call, so the text popup is skipped for this resume.
        reviewRequest.ShowIfFirstTime(() => {});
            
        return true;
    }

    void ShowTextPopup()
    {
        if (_liveAid)
        {
            // Assigning disposes the previous popup's handle; OnDestroy clears it the same way.
            _textPopup.Disposable = _liveAid.ShowDialog();
        }
    }
}
