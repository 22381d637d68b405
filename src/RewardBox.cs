/*
 * Runs a tappable reward box. The first tap opens it, plays a sound and rolls whether a video
 * offer appears, using odds and reward dice from metadata parsed once from JSON. Without video, a
 * reward is applied after one second and the box destroys itself. With video, a dialog shows the
 * rolled reward; OK plays the ad with audio muted, and a second dialog grants the reward when it
 * closes.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using System.Collections;
using FenreNex;
using ScottGarland;

public class RewardBox : MonoBehaviour
{
    public TextAsset json;

    public StateManager states;

    public GameObject videoRewardDialogPrefab;

    public AudioClip tapSound;

    /// <summary>
    /// Shared by every box and filled by the first Awake, so the json of later instances is never
    /// read.
    /// </summary>
    static RewardBoxMetadata metadata;

    /// <summary>
    /// Set only after LoadTrigger succeeds; CatchIgnore swallows errors, so a failed load is tried
    /// again on a later video tap.
    /// </summary>
    bool isTriggerLoaded;

    /// <summary>
    /// True from the OK click until the video finishes or fails; the offer dialog's destroy handler
    /// reads it to decide whether the box goes away.
    /// </summary>
    ReactiveProperty<bool> isPlayingVideo = new ReactiveProperty<bool>();

    public void OnTap()
    {
        // Only a closed box reacts; switching to Open makes further taps do nothing.
        if (states.currentStateName == "Closed")
        {
            states.ChangeState("Open");

            // The sound plays on a temporary AudioSource that is destroyed once the clip's length
            // has passed.
            var audio = new GameObject().AddComponent<AudioSource>();
            audio.PlayOneShot(tapSound);
            Destroy(audio.gameObject, tapSound.length);
            
            // videoProbability is a percentage: a value of 25 becomes 0.25 for the boolean roll.
            if (DiceRoller.Default.RollBooleanDice(metadata.videoProbability / 100.0))
            {
                if (!isTriggerLoaded)
                {
                    VideoAdManager.current.LoadTrigger()
                        .CatchIgnore()
                        .Subscribe(_ =>
                                   {
                                       isTriggerLoaded = true;
                                   })
                        .AddTo(this);
                }

                // 動画見れば確実にもらえる
                var reward = DiceRoller.Default.RollDice(metadata.videoRewardDice);
                // Converted before the dialog opens so the text shown is the exact amount later
                // granted.
                reward = ProcessReward(reward);
                
                // 動画ダイアログ表示
                var dialog = OpenVideoRewardDialog();
                dialog.GetComponent<VideoRewardDialog>().buttons.ChangeState("BeforeWatching");
                dialog.message = string.Format("ボーナス:\n{0}", reward.Description);

                dialog.onOKButtonClick.Subscribe(_ => PlayVideo(reward));

                // Closing this dialog without starting the video destroys the box and no reward is
                // given.
                dialog.OnDestroyAsObservable().Subscribe(_ =>
                                                         {
                                                             if (!isPlayingVideo.Value)
                                                             {
                                                                 Destroy(gameObject);
                                                             }
                                                         });
            }
            else
            {
                Observable.Timer(System.TimeSpan.FromSeconds(1))
                    .Subscribe(_ =>
                               {
                                   var reward = DiceRoller.Default.RollDice(metadata.nonVideoRewardDice);
                                   reward = ProcessReward(reward);
                                   ApplyReward(reward);
                                   Destroy(gameObject);
                               })
                    .AddTo(this);
            }
        }
    }

    /// <summary>
    /// A gyoza reward whose count is fixed at roll time, so the amount shown and the amount granted
    /// match even if income changes meanwhile.
    /// </summary>
    class RewardGyozaSnapshot : RewardBoxMetadata.RewardBase
    {
        double probability;
        BigInteger gyozaCount;

        public RewardGyozaSnapshot(double probability, BigInteger gyozaCount)
        {
            this.probability = probability;
            this.gyozaCount = gyozaCount;
        }

        public override double Probability
        {
            get { return probability; }
        }

        public override string Description
        {
            get { return string.Format("餃子{0}個", JapaneseNumberFormatter.FormatToJapaneseString(this.gyozaCount, 1)); }
        }

        public BigInteger GyozaCount
        {
            get { return gyozaCount; }
        }
    }

    #region implementation

    void Awake()
    {
        // The JSON root is cast with as, so a root that is not an object passes null to the
        // constructor.
        if (metadata == null)
            metadata = new RewardBoxMetadata(MiniJSON.Json.Deserialize(json.text) as System.Collections.Generic.IDictionary<string, object>);
    }

    void PlayVideo(RewardBoxMetadata.IReward reward)
    {
        // Set before the ad starts, so if the offer dialog is destroyed while this is true its
        // handler keeps the box alive.
        isPlayingVideo.Value = true;

        // The earlier mute setting is restored in both the error and the completion handler.
        var previousMute = AudioVolumeManager.current.mute;
        AudioVolumeManager.current.mute = true;
        VideoAdManager.current.OnTriggerClick()
            .Subscribe(e =>
                       {
                           
                       },
                       exception =>
                       {
                           AudioVolumeManager.current.mute = previousMute;
                           Destroy(gameObject);
                           isPlayingVideo.Value = false;
                       },
                       () =>
                       {
                           AudioVolumeManager.current.mute = previousMute;

                           // On completion the reward waits in a second dialog and is granted only
                           // when that dialog is closed.
                           ShowRewardCollectDialog(reward);

                           isPlayingVideo.Value = false;
                       })
            .AddTo(this);
    }

    GameObject ShowRewardCollectDialog(RewardBoxMetadata.IReward reward)
    {
        var dialog = OpenVideoRewardDialog();
        dialog.GetComponent<VideoRewardDialog>().buttons.ChangeState("AfterWatching");
        dialog.message = string.Format("ボーナス:\n{0}", reward.Description);

        dialog.OnDestroyAsObservable()
            .Subscribe(_ =>
                       {
                           ApplyReward(reward);
                           Destroy(gameObject);
                       })
            .AddTo(this);

        return dialog.gameObject;
    }

    ConfirmDialog OpenVideoRewardDialog()
    {
        var dialog = DialogUtils.OpenDialog(videoRewardDialogPrefab, false);
        return dialog.GetComponent<ConfirmDialog>();
    }

    void ApplyReward(RewardBoxMetadata.IReward reward)
    {
        // Only snapshots and boosts are accepted; a raw RewardGyoza reaching here throws, so
        // rewards must pass through ProcessReward first.
        if (reward is RewardGyozaSnapshot)
        {
            var gyoza = (RewardGyozaSnapshot)reward;
            GainGyozas(gyoza.GyozaCount);
        }
        else if (reward is RewardBoxMetadata.RewardBoost)
        {
            var boost = (RewardBoxMetadata.RewardBoost)reward;
            
            ActivateBoosters(boost.Multiplier, boost.Duration);
        }
        else
            throw new System.NotSupportedException();
    }

    void GainGyozas(BigInteger amount)
    {
        var data = Services.main.GetService<GyozaData>();

        data.Gain(amount);

        ProductionTextGenerator.current.Create(amount, transform.position);

        OverlayGyozaMaker.current.CreateGyozas(10, transform.position);
    }

    void ActivateBoosters(int multiplier, float duration)
    {
        // A boost raises income and tap production with the same multiplier for the same duration.
        var incomeBooster = Services.main.GetService<TemporaryIncomeBooster>();
        incomeBooster.Activate(multiplier, duration);

        var tapBooster = Services.main.GetService<TemporaryTapProductionBooster>();
        tapBooster.Activate(multiplier, duration);
    }
    
    RewardBoxMetadata.IReward ProcessReward(RewardBoxMetadata.IReward reward)
    {
        if (reward is RewardBoxMetadata.RewardGyoza)
        {
            var income = Services.main.GetService<Income>();
            var gyoza = (RewardBoxMetadata.RewardGyoza)reward;
            
            // Income excluding temporary bonuses times GyozaBonusRate, so an active boost does not
            // inflate it: income 1,000 at rate 60 gives 60,000 gyozas.
            reward = new RewardGyozaSnapshot(
                gyoza.Probability,
                income.GetIncomeExceptTemporaryBonus().MultiplyWithDouble(gyoza.GyozaBonusRate));
        }
        
        return reward;
    }

    #endregion
}
