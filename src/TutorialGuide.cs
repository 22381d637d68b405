/*
 * Shows tutorial messages in a popup frame: the text is typed out and the frame pops in, and when
 * close button text is given the button appears after typing ends and its click completes the
 * message. current refers to the last guide to wake.
 */
using System;
using UniRx;
using UnityEngine;

public class TutorialGuide : MonoBehaviour
{
    public GameObject frame;

    public TypeWriter typeWriter;

    public GameObject closeButton;

    public TweenComponent popupTween;

    public GameObject textButtonAnchor;
    
    Subject<Unit> _onMessageClose;

    SerialDisposable _container = new SerialDisposable();
    
    public static TutorialGuide current { get; private set; }
    
    public IObservable<Unit> ShowMessage(string message, Vector3 position, string closeButtonText = null)
    {
        // Drops the typing watcher of a previous message before starting a new one.
        _container.Disposable = null;
    
        typeWriter.StartTyping(message);
        frame.transform.localPosition = position;

        popupTween.transform.localScale = new Vector3(0f, 0f, 1f);
        popupTween.Stop();
        popupTween.Play();
        textButtonAnchor.transform.localPosition = Vector3.zero;
        frame.SetActive(true);

        if (closeButtonText != null)
        {
            closeButton.transform.Find("Text").GetComponent<UILabel>().text = closeButtonText;
            closeButton.transform.Find("Text").GetComponent<UILabel>().MakePixelPerfect();
            closeButton.SetActive(false);

            _container.Disposable =
                typeWriter.ObserveEveryValueChanged(x => x.done)
                    .DistinctUntilChanged()
                    .Where(x => x)
                    .Subscribe(_ =>
                    {
                        // Once typing is done, the button anchor slides up 50 units over half a
                        // second and the button shows.
                        textButtonAnchor.transform.MoveTo(new Vector3(0, 50, 0), Space.Self).SetDuration(0.5f).SetEasingCurve(EasingCurveType.QuadraticInOut);
                        closeButton.SetActive(true);
                    });

            // A fresh subject per message; OnCloseButtonClick fires it once and clears it, so
            // later clicks do nothing.
            return _onMessageClose = new Subject<Unit>();
        }
        else
        {
            closeButton.SetActive(false);
            
            // Without a close button the returned observable never emits.
            return Observable.Never<Unit>();
        }
    }
    
    public void OnCloseButtonClick()
    {
        if (_onMessageClose != null)
        {
            frame.SetActive(false);
            _onMessageClose.OnNext(Unit.Default);
            _onMessageClose = null;
        }
    }
    
    void Awake()
    {
        current = this;
        frame.SetActive(false);
    }
}
