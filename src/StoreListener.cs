/*
 * Ties store purchases to the UI: while any purchase is in progress a black screen covers the game
 * and reboot modals are blocked. When purchases finish the screen is cleared, a successful
 * purchase grants the matching upgrade for free and a failed one shows a message dialog. Resumes
 * from background that follow a purchase result unblock the modals again.
 */
using UniRx;
using UnityEngine;
using System.Linq;
using ScottGarland;

public class StoreListener : MonoBehaviour
{
    public GameObject messageDialogPrefab;

    public IAPManager iapManager;

    Subject<Bool> _onApplicationPause = new Subject<Bool>();

    void Start()
    {
        // 購入中のカウンタ
        CountNotifier counter = new CountNotifier(int.MaxValue);

        var store = GetComponent(typeof(IStore)) as IStore;
        
        // 画面黒くするやつ
        var blackScreen = GameObject.FindWithTag("BlackScreen").GetComponent<UISprite>();

        // モーダル関連
        var showModal = GameObject.FindWithTag("ShowModalOnReboot").GetComponent<ShowModalOnReboot>();

        // Each purchase start raises the count and blocks modals once; the matching unblock comes
        // on a later resume.
        store.onPurchasing.Subscribe(_ =>
                                     {
                                         counter.Increment(1);
                                         blackScreen.enabled = true;

                                         showModal.BlockModal();
                                     })
            .AddTo(this);
        
        store.onPurchased.Subscribe(tuple =>
                                    {
                                        counter.Decrement(1);

                                        // Result handling sits inside this check, so it runs only
                                        // for the completion that leaves no purchase pending.
                                        if (counter.Count <= 0)
                                        {
                                            blackScreen.enabled = false;
                            
                                            if (tuple.Item2 == StorePurchaseResult.Succeeded)
                                            {
                                                var upgrades = Services.main.GetService<Upgrades>();
                                                // The upgrade is found by matching its
                                                // productIdentifier with the product id; First
                                                // throws if none matches.
                                                var upgrade = upgrades.all.First(u => u.productIdentifier == tuple.Item1.id);
                                                upgrade.BuyForFree();
                                            }
                                            else if (tuple.Item2 == StorePurchaseResult.Failed)
                                            {
                                                var dialog = DialogUtils.OpenDialog(messageDialogPrefab, true).GetComponent<MessageDialog>();
                                                dialog.message = "購入に失敗しました。";
                                            }
                                        }
                                    })
            .AddTo(this);
        
        // モーダルをブロック解除する処理
        _onApplicationPause
            .DistinctUntilChanged()
            .Where(pause => !pause)
            .AsUnitObservable()
            .Following(store.onPurchased)
            .Subscribe(_ =>
                       {
                           // Resume events, gated on store.onPurchased through Following, release
                           // the block taken when purchasing started.
                           showModal.UnblockModal();
                       })
            .AddTo(this);
    }

    void OnApplicationPause(bool pause)
    {
        _onApplicationPause.OnNext(pause);
    }
}
