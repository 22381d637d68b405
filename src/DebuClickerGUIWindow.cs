/*
 * Builds the debug window's controls once in Start. It adds a header label with the displayed
 * gyoza count and income, followed by five tab pages for home actions, rooms, upgrades, statistics
 * and other tools. Most captions and actions are lambdas that look up services when drawn or
 * clicked, so they show current values. The room and upgrade lists are read only once at Start,
 * giving one control for each entry present then. The services field must be set before Start
 * runs.
 */
using UnityEngine;
using ScottGarland;
using GUIControls;
using Space = GUIControls.Space;

public class DebuClickerGUIWindow : MonoBehaviour
{
    public Services services;
    Window _window;

    void Start()
    {
        // Expects a Window component on the same GameObject.
        _window = GetComponent<Window>();

        _window.controls.Add(new Label(() => {
            var income = services.GetService<Income>();
            return string.Format("{0}個 (+{1}個/秒)", BigIntegerFormatter.FormatToString(income.displayGyozaCount), income.income);
        }));

        _window.controls.Add(new TabControl(new TabPage[] {
                new TabPage("ホーム", CreateHomePanel()),
                new TabPage("人々", CreatePeoplesPanel()),
                new TabPage("強化", CreateUpgradesPanel()),
                new TabPage("統計", CreateStatsPanel()),
                new TabPage("その他", CreateOtherPanel()),
            }));
    }

    Panel CreateHomePanel()
    {
        var panel = new Panel();

        panel.controls.Add(new Button(() => {
            // The caption is re-evaluated on each draw, so it follows the current per-tap gain of
            // TapGyozaMaker.current.
            return string.Format("餃子を作る (+{0}個)", TapGyozaMaker.current.GyozaCountPerTap());
        }, () => {
            TapGyozaMaker.current.OnTap();
        }));

        panel.controls.Add(new Space());

        // Resolves the enemy service once here, and the control keeps that reference.
        panel.controls.Add(new EnemyControl(services.GetService<Enemy>()));

        panel.controls.Add(new Space());

        panel.controls.Add(new Space());

        // All four list boxes share this handler. A null option value clears the gyoza data, and
        // any other value is cast to BigInteger and gained, so the "+1000" option adds 1000.
        System.Action<ListBoxOption> onInputWealth = option => {
            if (option.value == null) {
                services.GetService<GyozaData>().Clear();
            } else {
                services.GetService<GyozaData>().Gain((BigInteger)option.value);
            }
        };
        panel.controls.Add(new Label("Kcal"));
        panel.controls.Add(new ListBox(new ListBoxOption[] {
                new ListBoxOption("リセット", null),
                new ListBoxOption("+1", new BigInteger(1L)),
                new ListBoxOption("+100", new BigInteger(100L)),
                new ListBoxOption("+1000", new BigInteger(1000L)),
            },
            onInputWealth));
        panel.controls.Add(new ListBox(new ListBoxOption[] {
                new ListBoxOption("+1万", new BigInteger(10000L)),
                new ListBoxOption("+10万",  new BigInteger(100000L)),
                new ListBoxOption("+100万", new BigInteger(1000000L)),
                new ListBoxOption("+1000万", new BigInteger(10000000L)),
            },
            onInputWealth));
        // Amounts of 100000000 and above are built from decimal strings.
        panel.controls.Add(new ListBox(new ListBoxOption[] {
                new ListBoxOption("+1億", new BigInteger("100000000")),
                new ListBoxOption("+10億", new BigInteger("1000000000")),
                new ListBoxOption("+100億", new BigInteger("10000000000")),
                new ListBoxOption("+1000億", new BigInteger("100000000000")),
            },
            onInputWealth));
        panel.controls.Add(new ListBox(new ListBoxOption[] {
                new ListBoxOption("+1兆", new BigInteger("1000000000000")),
                new ListBoxOption("+10兆", new BigInteger("10000000000000")),
                new ListBoxOption("+100兆", new BigInteger("100000000000000")),
                new ListBoxOption("+1000兆", new BigInteger("1000000000000000")),
            },
            onInputWealth));
        panel.controls.Add(new Space());
        // Reads and writes the static Lunchbox flag directly.
        panel.controls.Add(new Toggle("動画広告を常に表示する", () => Lunchbox.showVideoAlways, value => Lunchbox.showVideoAlways = value));
        // Only raises the tap statistic and gains no gyoza.
        panel.controls.Add(new Button("タップ 10000回", () => {
            services.GetService<StatsData>().tapCount += 10000;
        }));

        return panel;
    }

    Panel CreatePeoplesPanel()
    {
        var panel = new Panel();

        foreach (var room in services.GetService<Rooms>().all)
            panel.controls.Add(new PeopleControl(room, services));

        return panel;
    }

    Panel CreateUpgradesPanel()
    {
        var panel = new Panel();

        // Calls BuyForFree on each upgrade in list order without checking whether it is already
        // owned.
        panel.controls.Add(new Button("すべて無料で購入", () => {
            foreach (var upgrade in services.GetService<Upgrades>().all)
                upgrade.BuyForFree();
        }));

        foreach (var upgrade in services.GetService<Upgrades>().all)
            panel.controls.Add(new UpgradeControl(upgrade, services));

        return panel;
    }

    Panel CreateStatsPanel()
    {
        var panel = new Panel();

        // Each field's text is computed on draw from the current GyozaData and StatsData.
        panel.controls.Add(new LabelField("総生産カロリー", () => string.Format("{0} kcal", BigIntegerFormatter.FormatToString(services.GetService<GyozaData>().accumulativeGyozaCount))));
        panel.controls.Add(new LabelField("最高到達カロリー", () => string.Format("{0} kcal", BigIntegerFormatter.FormatToString(services.GetService<GyozaData>().highestGyozaCount))));
        panel.controls.Add(new LabelField("タップ回数", () => services.GetService<StatsData>().tapCount.ToString()));
        panel.controls.Add(new LabelField("食事の総生産カロリー", () => BigIntegerFormatter.FormatToString(services.GetService<StatsData>().totalEatingProduction)));

        return panel;
    }

    Panel CreateOtherPanel()
    {
        var panel = new Panel();

        panel.controls.Add(new Button("ミュート/アンミュート", () => {
            // Guarded because no AudioVolumeManager may exist, and the Unity object test also
            // treats a destroyed one as missing.
            if (AudioVolumeManager.current)
                AudioVolumeManager.current.mute = !AudioVolumeManager.current.mute;
        }));
        panel.controls.Add(new Space());
        panel.controls.Add(new LabelField("ログアウト日時", () => {
            var logout = services.GetService<StatsData>().logout;
            // Logout is nullable, and the field shows "--" when no logout has been recorded.
            if (logout != null)
                return logout.Value.ToLocalTime().ToString();
            return "--";
        }));
        panel.controls.Add(new Space());
        panel.controls.Add(new Button("30秒インカム2倍", () => {
            var booster = services.GetService<TemporaryIncomeBooster>();
            // Passes 2 and 30f to the booster.
            booster.Activate(2, 30f);
        }));
        panel.controls.Add(new LabelField("残り時間", () => {
            var booster = services.GetService<TemporaryIncomeBooster>();
            // Rounds up, so 12.3 seconds remaining shows as 13.
            return Mathf.CeilToInt(booster.remainingTime) + "秒";
        }));
        panel.controls.Add(new Button("動画広告", () => {
            // Looks up the ad manager by tag on every click, then loads the trigger before
            // simulating a click on it.
            var instance = GameObject.FindWithTag("VideoAdManager").GetComponent<VideoAdManager>();
            instance.LoadTrigger();
            instance.OnTriggerClick();
        }));
        panel.controls.Add(new Button("敵出現", () => {
            // Uses the static Enemy.current rather than a services lookup.
            Enemy.current.ForceRespawn();
        }));

        return panel;
    }
}
