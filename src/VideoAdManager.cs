/*
 * Drives video ads through a client component chosen in Awake, a simulator in the editor or a real
 * client otherwise, and exposes the instance as current. Start initialises the client and then
 * prepares an ad, setting isPrepared. LoadTrigger waits for that flag before loading a trigger and
 * storing it, and OnTriggerClick waits for a stored trigger before listening for its clicks, so
 * the calls must happen in that order.
 */
using System;
using UnityEngine;
using FenreNex;
using UniRx.Diagnostics;
using UniRx;

public class VideoAdManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last instance to wake wins.
	/// </summary>
	public static VideoAdManager current{private set; get;}
	public string appKey;
	public string triggerKey;
	public string secretKey;

	private IVideoAdClient client;

	// 広告準備が整ったかどうか
	ReactiveProperty<bool> isPrepared = new ReactiveProperty<bool>(false);

	// 読み込んだトリガー
	ReactiveProperty<RequestLoadTrigger.Trigger> trigger= new ReactiveProperty<RequestLoadTrigger.Trigger>();

	/// <summary>
	/// TriggerがHitしたときのイベント
	/// </summary>
	public IObservable<RequestLoadTrigger.Trigger> LoadTrigger()
	{
		var publisher = new Subject<RequestLoadTrigger.Trigger>();

		// ReactiveProperty replays its current value, so if an ad is already prepared the load
		// starts at once; if preparation never succeeds, nothing is ever published.
		isPrepared.Where(x => x).First()
			.Subscribe(_ =>
			{
				client.LoadTrigger(triggerKey)
					.Subscribe(x => 
					{  
						// Storing the trigger is what lets OnTriggerClick proceed.
						trigger.Value = x; 
						publisher.OnNext(x); 
					}
					, exception => 
					{
						Debug.LogError("LoadTrigger failed: " + exception, this);
						publisher.OnError(exception);
					}
					, () => 
					{
						publisher.OnCompleted();
					});
			});

		return publisher;
	}

	/// <summary>
	/// トリガーがクリックされたときのイベント
	/// </summary>
	public IObservable<RequestOnTriggerClick.Event> OnTriggerClick()
	{
		var publisher = new Subject<RequestOnTriggerClick.Event>();

		// Waits for the first non-null trigger set by LoadTrigger, so without a loaded trigger
		// this stream stays silent.
		trigger.First(x => x != null)
			.Subscribe(x =>
			{
				client.OnTriggerClick(x.TriggerKey, x.CreativeId, secretKey)
					.Subscribe(e =>
					{
						publisher.OnNext(e);
					}
					,exception =>
					{
						Debug.LogError("OnTriggerClick failed: " + exception, this);
						publisher.OnError(exception);
					}
					,() =>
					{
						publisher.OnCompleted();
					});
			});
		
		return publisher;
	}

    void Awake()
    {
		current = this;

		if(Application.isEditor)
		{
			client = gameObject.AddComponent<VideoAdClientSimulator>();
		}
		else
		{
			client = gameObject.AddComponent<VideoAdClient>();
		}
    }

	void Start ()
	{
		InitVideoAd();
	}

	void InitVideoAd()
	{
		// Preparation runs only after initialisation reports a value; failures are only logged,
		// leaving isPrepared false.
		client.InitVideoAd(appKey)
			.Subscribe(_ =>
			{
			  // アプリ起動時に広告準備処理をしておく
			  this.PrepareAd();
			}
			, exception =>
			{
				Debug.LogError("InitVideoAd failed: " + exception, this);
			}
			, () =>
			{
			});
	}

	void PrepareAd()
	{
		client.PrepareAd()
			.Subscribe(_ =>
			{
				isPrepared.Value = true;
			}
			, exception =>
			{
				Debug.LogError("PrepareAd failed: " + exception, this);
			}
			, () =>
			{
			});
	}
}
