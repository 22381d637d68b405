// The scene, built in code as loading it would build it: every object, component, tag, reference
// and prefab the game's scripts look up, and the data files of src/Data as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the whole scene in code through a few helpers: Obj makes, parents and tags an object, Add
/// attaches a component, States turns child objects into the states of a StateManager, and Prefab
/// hands a finished object to EngineHost.MakePrefab. Program passes Build to EngineHost.LoadScene
/// before it runs the first frame.
/// </summary>
static class Scene
{
	/// <summary>
	/// These are RuntimePlatform member names, the same strings Program parses from --platform.
	/// PlatformStates makes one child per name in this order, and BuildGlobals relies on it:
	/// states[0] gets the editor store, states[1] the Android store and states[2] the iOS store.
	/// </summary>
	static readonly string[] Platforms = { "LinuxEditor", "Android", "IPhonePlayer" };

	/// <summary>
	/// Order matters: services come first because BuildGlobals hands them on; the dialog prefabs
	/// must exist before the store listener, enemy, home and screens take them; and the overlay
	/// maker is made before BuildHome gives it to the gyoza box.
	/// </summary>
	public static void Build()
	{
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		var services = BuildServices();
		var effects = Obj("Effects");

		var screensObject = Obj("Screens");
		// The five screens become children of Screens in this order, so Home is states[0],
		// Upgrades 1, Shop 2, Collection 3 and Stats 4, and Home is the default state. BuildHome
		// and BuildGlobals index the screens by these positions.
		var screens = States(screensObject, "Home", "Home", "Upgrades", "Shop", "Collection", "Stats");
		// Each screen object gets a NoSelfTransition that points back at the same screens manager.
		foreach (var screen in screens.states) Add<NoSelfTransition>(screen).stateManager = screens;

		var dialogs = BuildDialogs();
		BuildGlobals(services, screens, dialogs);
		var overlay = Add<OverlayGyozaMaker>(Obj("OverlayGyozaMaker", effects));
		// Sprite with a null parent leaves OverlayGyoza unparented before it becomes the prefab.
		overlay.gyozaPrefab = Prefab(Sprite(null, "OverlayGyoza", "gyoza_yaki").gameObject);
		var production = Add<ProductionTextGenerator>(Obj("ProductionText", effects));
		production.textPrefab = Prefab(Label(null, "Text").gameObject);
		Add<AddToServices>(production.gameObject);
		BuildHome(screens, dialogs, overlay);
		BuildScreens(screens, dialogs);
		BuildTutorial(screens);
	}

	static Services BuildServices()
	{
		// The data and game service components all sit on this one object, which is tagged
		// MainServices.
		var go = Obj("Services", null, "MainServices");
		var services = Add<Services>(go);
		// One JSONFile is shared: the seven data components below all get this same instance, so
		// they live in the single save.json.
		var json = Add<JSONFile>(go);
		json.fileName = "save.json";
		Add<GyozaData>(go)._json = json;
		Add<UpgradesData>(go)._json = json;
		Add<SetsubisData>(go)._json = json;
		Add<StatsData>(go)._json = json;
		Add<TutorialData>(go)._json = json;
		Add<EnemyCollectionData>(go)._json = json;
		Add<EnemyHistoryData>(go)._json = json;
		var rooms = Add<Rooms>(go);
		rooms.json = Text("setsubis.json");
		rooms.services = services;
		var upgrades = Add<Upgrades>(go);
		upgrades.json = Text("upgrades.json");
		upgrades.services = services;
		Add<EnemyTypes>(go).json = Text("enemy_types.json");
		Add<Income>(go).services = services;
		Add<TapGyozaMaker>(go).services = services;
		Add<BGSimulator>(go).services = services;
		Add<GA>(go);
		// The child is deactivated after its component is added, so it stays inactive in the built
		// scene while DebuClickerRemoteController holds a reference to that component.
		var fetchRow = Obj("FetchRowFromVersionTable", go);
		Add<FetchRowFromVersionTable>(fetchRow);
		fetchRow.SetActive(false);
		Add<DebuClickerRemoteController>(go).fetchRow = fetchRow.GetComponent<FetchRowFromVersionTable>();
		Add<AddToServices>(go).services = services;
		Add<Autosave>(go).services = services;
		Add<FirstLoginRecorder>(go).services = services;
		return services;
	}

	static Dictionary<string, GameObject> BuildDialogs()
	{
		var d = new Dictionary<string, GameObject>();

		// Each dialog is built as a top-level object tagged Dialog, turned into a prefab and
		// stored under a short key. The seven keys are message, videoReward, setsubi, upgrade,
		// enemy, lunchbox and screenshot.
		var message = DialogObject("MessageDialog");
		var messageDialog = Add<MessageDialog>(message);
		messageDialog._message = Label(message, "Message");
		Button(Obj("OKButton", message), messageDialog, "OnOKClick");
		CloseButton(message, messageDialog, "OnCloseClick");
		d["message"] = Prefab(message);

		var video = DialogObject("VideoRewardDialog");
		var confirm = Add<ConfirmDialog>(video);
		confirm._message = Label(video, "Message");
		// There is no default state here. BeforeWatching (states[0]) holds the OK and Cancel
		// buttons and AfterWatching (states[1]) holds the close button; all three call
		// ConfirmDialog, not VideoRewardDialog.
		var videoButtons = States(Obj("Buttons", video), null, "BeforeWatching", "AfterWatching");
		Add<VideoRewardDialog>(video).buttons = videoButtons;
		Button(Obj("OKButton", videoButtons.states[0]), confirm, "OnOKButtonClick");
		Button(Obj("CancelButton", videoButtons.states[0]), confirm, "OnCancelButtonClick");
		Button(Obj("CloseButton", videoButtons.states[1]), confirm, "OnCloseButtonClick");
		d["videoReward"] = Prefab(video);

		var setsubi = DialogObject("SetsubiDialog");
		var setsubiDialog = Add<SetsubiDialog>(setsubi);
		setsubiDialog.buySound = Clip("buy", 0.5f);
		setsubiDialog.errorSound = Clip("error", 0.5f);
		setsubiDialog.thumbnail = Sprite(setsubi, "Thumbnail", null);
		setsubiDialog.title = Label(setsubi, "Title");
		setsubiDialog.description = Label(setsubi, "Description");
		setsubiDialog.count = Label(setsubi, "Count");
		setsubiDialog.cost = Label(setsubi, "Cost");
		// Only the Unlocked child is a button, and Locked has no collider. A Program tap on
		// "SetsubiDialog/BuyButton" therefore lands on the Unlocked child when that child is
		// active, and finds nothing to tap otherwise.
		setsubiDialog.buyButton = States(Obj("BuyButton", setsubi), null, "Unlocked", "Locked");
		Button(setsubiDialog.buyButton.states[0], setsubiDialog, "OnBuyClick");
		CloseButton(setsubi, setsubiDialog, "OnCloseClick");
		d["setsubi"] = Prefab(setsubi);

		var upgrade = DialogObject("UpgradeDialog");
		var upgradeDialog = Add<UpgradeDialog>(upgrade);
		upgradeDialog.buySound = Clip("buy", 0.5f);
		upgradeDialog.errorSound = Clip("error", 0.5f);
		upgradeDialog.icon = Sprite(upgrade, "Icon", null);
		upgradeDialog.title = Label(upgrade, "Title");
		upgradeDialog.description = Label(upgrade, "Description");
		upgradeDialog.cost = Label(upgrade, "Cost");
		upgradeDialog.costIcon = States(Obj("CostIcon", upgrade), null, "Gyoza", "Kakin");
		// Here the button is states[1], Unlocked; Owned and Locked carry no collider.
		upgradeDialog.buy = States(Obj("BuyButton", upgrade), null, "Owned", "Unlocked", "Locked");
		Button(upgradeDialog.buy.states[1], upgradeDialog, "OnBuyClick");
		CloseButton(upgrade, upgradeDialog, "OnCloseClick");
		d["upgrade"] = Prefab(upgrade);

		var enemy = DialogObject("EnemyDialog");
		var enemyDialog = Add<EnemyDialog>(enemy);
		enemyDialog.title = Label(enemy, "Title");
		enemyDialog.damage = Label(enemy, "Damage");
		enemyDialog.description = Label(enemy, "Description");
		enemyDialog.icon = Sprite(enemy, "Icon", null);
		Add<SpriteAnimator>(enemyDialog.icon.gameObject);
		CloseButton(enemy, enemyDialog, "OnCloseButtonClick");
		d["enemy"] = Prefab(enemy);

		var lunchbox = DialogObject("LunchboxDialog");
		var lunchboxDialog = Add<LunchboxDialog>(lunchbox);
		lunchboxDialog.closeButton = Obj("CloseButton", lunchbox);
		Button(lunchboxDialog.closeButton, lunchboxDialog, "OnCloseClick");
		lunchboxDialog.bonusUIs = States(Obj("Bonus", lunchbox), null, "KcalBonus", "MultiplierBonus");
		Label(lunchboxDialog.bonusUIs.states[0], "Kcal");
		Label(lunchboxDialog.bonusUIs.states[1], "Text");
		// Unwatched is the default. Watch and Cancel sit in states[0], Receive sits in states[2]
		// (Watched), and Watching (states[1]) has no button at all.
		lunchboxDialog.buttons = States(Obj("Buttons", lunchbox), "Unwatched", "Unwatched", "Watching", "Watched");
		Button(Obj("WatchButton", lunchboxDialog.buttons.states[0]), lunchboxDialog, "OnWatchClick");
		Button(Obj("CancelButton", lunchboxDialog.buttons.states[0]), lunchboxDialog, "OnCancelClick");
		Button(Obj("ReceiveButton", lunchboxDialog.buttons.states[2]), lunchboxDialog, "OnReceiveClick");
		d["lunchbox"] = Prefab(lunchbox);

		var screenshot = DialogObject("ScreenshotDialog");
		var screenshotDialog = Add<ScreenshotDialog>(screenshot);
		screenshotDialog.screenshot = Add<UITexture>(Obj("Screenshot", screenshot));
		Button(Obj("SaveButton", screenshot), screenshotDialog, "OnSaveClick");
		var close = Obj("CloseButton", screenshot);
		// This close button is no UIButton: it gets a collider so that it can be tapped, and
		// CloseDialogOnClick in place of a bound handler.
		Add<Collider>(close);
		Add<CloseDialogOnClick>(close);
		d["screenshot"] = Prefab(screenshot);
		return d;
	}

	static void BuildGlobals(Services services, StateManager screens, Dictionary<string, GameObject> dialogs)
	{
		var boosters = Obj("Boosters");
		Add<TemporaryIncomeBooster>(boosters);
		Add<TemporaryTapProductionBooster>(boosters);

		Obj("DialogPanel", null, "DialogPanel");
		var blocker = Obj("TouchBlockerBehindDialog", null, "TouchBlockerBehindDialog");
		// The blocker's collider starts disabled. Program.Tap redirects a touch to the blocker
		// only while that collider is enabled, so until it is enabled taps reach their own
		// targets.
		Add<Collider>(blocker).enabled = false;
		Add<CloseDialogOnClick>(blocker);
		var black = Sprite(null, "BlackScreen", "black");
		black.gameObject.tag = "BlackScreen";
		// The black screen starts disabled, so Program.Look does not list it.
		black.enabled = false;

		var iap = Add<IAPManager>(Obj("IAPManager"));
		var store = Obj("Store", null, "Store");
		var stores = PlatformStates(store);
		// The editor's store answers unpaid, as every store of this host does.
		var editorProduct = new EditorStoreProduct("teppan_gold", "金の鉄板", "課金で手に入る最高の鉄板。", "¥120");
		editorProduct.result = StorePurchaseResult.Failed;
		// The three store components follow the order of Platforms. Each one knows the single
		// product teppan_gold, and only the iOS store gets the IAPManager.
		Add<EditorStore>(stores.states[0]).products = new[] { editorProduct };
		Add<AndroidStore>(stores.states[1]).productIdentifiers = new[] { "teppan_gold" };
		var iosStore = Add<IOSStore>(stores.states[2]);
		iosStore.productIdentifiers = new[] { "teppan_gold" };
		iosStore.iapManager = iap;
		// RuntimePlatformStore sits on the Store parent next to the StoreListener, above the three
		// inactive platform states.
		Add<RuntimePlatformStore>(store);
		var listener = Add<StoreListener>(store);
		listener.messageDialogPrefab = dialogs["message"];
		listener.iapManager = iap;

		var bgm = Obj("Bgm", null, "Bgm");
		var bgmStates = States(bgm, "Main", "Main", "Enemy", "Mute");
		// The loop covers only the first two states. Main gets a looping source playing bgm_main
		// and Enemy one playing bgm_enemy, each clip 60 seconds long; Mute (states[2]) has no
		// AudioSource.
		for (var i = 0; i < 2; i++) {
			var source = Add<AudioSource>(bgmStates.states[i]);
			source.clip = Clip(bgmStates.states[i].name == "Main" ? "bgm_main" : "bgm_enemy", 60f);
			source.loop = true;
			Add<BGMState>(bgmStates.states[i]);
		}
		Add<AudioVolumeManager>(Obj("AudioVolumeManager"));

		var modal = Add<ShowModalOnReboot>(Obj("ShowModalOnReboot", null, "ShowModalOnReboot"));
		modal.reviewRequest = Add<ReviewRequestWithReward>(Obj("ReviewRequest"));
		modal.reviewRequest.messages = Text("review_request_messages.txt");
		// LiveAid is added to the object that Prefab returns, not to the object before it was made
		// a prefab.
		modal.liveAidPrefab = Add<LiveAid>(Prefab(new GameObject("LiveAid")));
		var interstitial = Obj("InterstitialAd", null, "InterstitialAd");
		modal.insterstitialAd = Add<Miveno.GoogleAds.GoogleAdsInterstitialAd>(interstitial);
		modal.insterstitialAd.enabled = false;

		var videoAd = Obj("VideoAd");
		var videoStates = PlatformStates(videoAd);
		// Each platform state is tagged VideoAdManager and carries a VideoAdManager, and all of
		// them start inactive. RuntimePlatformVideoAd is given the same StateManager explicitly.
		foreach (var state in videoStates.states) {
			state.tag = "VideoAdManager";
			Add<VideoAdManager>(state);
		}
		Add<RuntimePlatformVideoAd>(videoAd).states = videoStates;

		Add<CameraRoll>(Obj("CameraRoll"));
		Add<InitializeObservableLogger>(Obj("ObservableLogger"));
		Add<CAReward>(Obj("CAReward")).carPrefab = Prefab(new GameObject("CARUnityPlugin", typeof(UnityPlugin)));

		var debug = Obj("DebugWindow");
		var window = Add<GUIControls.Window>(debug);
		window.title = "DebuClicker";
		// The window shares the services. The toggle child below it is a bare collider with a
		// toggle component, not a bound UIButton.
		Add<DebuClickerGUIWindow>(debug).services = services;
		Add<DeactivateExceptInEditor>(debug);
		var toggle = Obj("DebugToggle", debug);
		Add<Collider>(toggle);
		Add<DebuClickerGUIWindowToggle>(toggle).window = window;
		Add<FPSCounter>(Obj("FPSCounter"));

		var enemyObject = Obj("Enemy");
		// Enemy and EnemyPresenter share one object. The presenter gets the screens manager, the
		// enemy animator prefab and the reward box prefab, and the reward box prefab in turn holds
		// the videoReward dialog prefab.
		var enemy = Add<Enemy>(enemyObject);
		enemy.services = services;
		var presenter = Add<EnemyPresenter>(enemyObject);
		presenter.enemy = enemy;
		presenter.screens = screens;
		presenter.enemyPrefab = EnemyPrefab();
		presenter.rewardBoxPrefab = RewardBoxPrefab(dialogs["videoReward"]);

		var tabs = Obj("Tabs");
		var viewTabs = Add<ViewTabs>(tabs);
		viewTabs.screens = screens;
		// Makes one tab per screen, in the same order, each named after its screen and holding
		// Selected, Deselected and Locked states; only Home starts Selected. Only the Deselected
		// child is a button, and it passes its own tab manager to OnTabClicked. Because Find
		// matches "Shop" under both Screens and Tabs, a Program tap on the tab needs the path
		// "Tabs/Shop", which lands on the tab's Deselected child when that child is active.
		viewTabs.tabs = screens.states.Select(s => {
			var tab = States(Obj(s.name, tabs), s.name == "Home" ? "Selected" : "Deselected", "Selected", "Deselected", "Locked");
			Button(tab.states[1], viewTabs, "OnTabClicked", tab);
			return tab;
		}).ToArray();
		// By the screen order, tabs[3] is the Collection tab. The badge's EnemyBadge watches the
		// enemy built above.
		var badge = Obj("EnemyBadge", viewTabs.tabs[3].gameObject);
		Sprite(badge, "Icon", "badge");
		Add<EnemyBadge>(badge).enemy = enemy;
	}

	static void BuildHome(StateManager screens, Dictionary<string, GameObject> dialogs, OverlayGyozaMaker overlay)
	{
		var home = screens.states[0];
		var header = Add<Header>(Obj("Header", home));
		header.kcalLabel = Label(header.gameObject, "Kcal");
		header.kpsLabel = Label(header.gameObject, "Kps");
		var subHeader = Add<SubHeader>(Obj("SubHeader", home));
		subHeader.root = Obj("Bar", subHeader.gameObject);
		subHeader.label = Label(subHeader.root, "Text");

		// The teppan is tagged Teppan. Binding OnTap through Button gives it the collider that
		// makes it tappable.
		var teppan = Sprite(home, "Teppan", null).gameObject;
		teppan.tag = "Teppan";
		Add<TeppanIllustration>(teppan);
		Add<UIDragScrollView>(teppan);
		var tapHandler = Add<TeppanTapHandler>(teppan);
		var throwSound = new GameObject("ThrowSound");
		Add<AudioSource>(throwSound).clip = Clip("throw", 0.5f);
		tapHandler.throwSound = Prefab(throwSound);
		Button(teppan, tapHandler, "OnTap");

		// Three tagged panels live under Home. Only GyozaPanel is kept, as the parent the maker
		// places gyoza under.
		var gyozaPanel = Obj("GyozaPanel", home, "GyozaPanel");
		Obj("GyozaShadowPanel", home, "GyozaShadowPanel");
		Obj("GyozaBoxPanel", home, "GyozaBoxPanel");
		var smoke = Add<SmokeEffect>(Obj("SmokeEffect", home));
		smoke.smokePrefab = Prefab(Sprite(null, "Smoke", "smoke").gameObject);

		var maker = Add<GyozaMakerUI>(Obj("GyozaMaker", home));
		maker.gyozaParent = gyozaPanel.transform;
		// The gyoza prefab reuses the smoke prefab that SmokeEffect holds.
		maker.gyozaPrefab = GyozaPrefab(smoke.smokePrefab).GetComponent<Gyoza>();
		// The tap handler and the AutoGyozaMaker both use this one GyozaMakerUI.
		tapHandler.gyozaMaker = maker;
		Add<AutoGyozaMaker>(maker.gameObject).gyozaMaker = maker;

		var box = Obj("GyozaBox", home);
		var gyozaBox = Add<GyozaBox>(box);
		// The box gets the overlay maker from Build, not the Home maker.
		gyozaBox.gyozaMaker = overlay;
		gyozaBox.sprite = Sprite(box, "Sprite", "gyoza_box");
		Add<AudioSource>(box).clip = Clip("gyoza_box", 1f);
		// Hidden is the default. Only Closed (states[1]) is a button, and Open (states[2]) carries
		// GyozaBoxOpenState.
		gyozaBox.states = States(Obj("States", box), "Hidden", "Hidden", "Closed", "Open");
		Button(gyozaBox.states.states[1], gyozaBox, "OnTap");
		Add<GyozaBoxOpenState>(gyozaBox.states.states[2]);

		var scroll = Add<UIScrollView>(Obj("RoomScroll", home));
		var roomList = Obj("RoomList", home, "RoomListUI");
		Add<FollowScrollView>(roomList).scrollView = scroll;
		// The room row is built unparented and then made a prefab; each row has a title, a count
		// and an AddButton bound to OnAddClick, and it holds the setsubi dialog prefab.
		var roomUI = new GameObject("RoomUI");
		var room = Add<RoomUI>(roomUI);
		room.dialogPrefab = dialogs["setsubi"];
		room.title = Label(roomUI, "Title");
		room.count = Label(roomUI, "Count");
		room.addButton = Obj("AddButton", roomUI);
		Button(room.addButton, room, "OnAddClick");
		Add<RoomListUI>(roomList).roomUIPrefab = Prefab(roomUI).GetComponent<RoomUI>();
		var silhouette = Obj("SetsubiSilhouetteAtlas", null, "SetsubiSilhouetteAtlas");
		// Both atlases are children of the tagged silhouette object: Silhouettes is set as atlas,
		// Setsubis as sourceAtlas.
		var reskinned = Add<ReskinnedAtlas>(silhouette);
		reskinned.atlas = Add<UIAtlas>(Obj("Silhouettes", silhouette));
		reskinned.sourceAtlas = Add<UIAtlas>(Obj("Setsubis", silhouette));

		var lunchbox = Obj("Lunchbox", home);
		var lunch = Add<Lunchbox>(lunchbox);
		lunch.bombSound = Clip("bomb", 1f);
		lunch.lunchboxDialog = dialogs["lunchbox"];
		Add<LunchboxAnimator>(lunchbox);
		// The lunchbox has a collider but no UIButton. LunchboxScheduler holds the lunchbox
		// GameObject itself, not its component.
		Add<Collider>(lunchbox);
		Sprite(lunchbox, "Sprite", "lunchbox");
		Add<LunchboxScheduler>(Obj("LunchboxScheduler", home)).lunchbox = lunchbox;

		// Outside Home, so that it hides the icon on the other screens.
		var adIcon = Add<HomeAdIconController>(Obj("HomeAdIcon"));
		adIcon.screens = screens;
		adIcon.icon = Add<NendAdIcon>(Obj("NendAdIcon", adIcon.gameObject));
		adIcon.dummy = Sprite(adIcon.gameObject, "Dummy", "ad_icon_dummy").gameObject;
		// The other-apps and camera buttons are colliders with their own components rather than
		// bound UIButtons; the camera one gets the screenshot dialog prefab.
		var otherApps = Obj("OtherAppsButton", home);
		Add<Collider>(otherApps);
		Add<OtherAppsButton>(otherApps);
		var camera = Obj("CameraButton", home);
		Add<Collider>(camera);
		Add<CameraButton>(camera).screenshotDialog = dialogs["screenshot"];
	}

	static void BuildScreens(StateManager screens, Dictionary<string, GameObject> dialogs)
	{
		// The upgrade row's root is itself the button. It has four states and no default, and its
		// icons array holds one sprite.
		var upgradeUI = new GameObject("UpgradeUI");
		var ui = Add<UpgradeUI>(upgradeUI);
		ui.dialogPrefab = dialogs["upgrade"];
		ui.icons = new[] { Sprite(upgradeUI, "Icon", null) };
		States(upgradeUI, null, "Owned", "Unlocked", "Locked", "Hidden");
		Button(upgradeUI, ui, "OnButtonClick");
		var upgradeUIPrefab = Prefab(upgradeUI).GetComponent<UpgradeUI>();
		// Each entry is "screen:category". For example, "Shop:kakin" makes an object named kakin
		// under the Shop screen whose list category is kakin. All three lists share one row
		// prefab.
		var lists = new[] { "Upgrades:teppan", "Upgrades:setsubi", "Shop:kakin" };
		foreach (var entry in lists) {
			var parts = entry.Split(':');
			var list = Add<UpgradeListUI>(Obj(parts[1], screens.GetState(parts[0])));
			list.category = parts[1];
			list.upgradeUIPrefab = upgradeUIPrefab;
		}

		var enemyUI = new GameObject("EnemyUI");
		var eui = Add<EnemyUI>(enemyUI);
		eui.dialogPrefab = dialogs["enemy"];
		eui.sprite = Sprite(enemyUI, "Sprite", null);
		States(enemyUI, null, "Locked", "Unlocked");
		// Enemy rows get a collider but no UIButton.
		Add<Collider>(enemyUI);
		Add<EnemyListUI>(Obj("EnemyList", screens.GetState("Collection"))).enemyUIPrefab = Prefab(enemyUI).GetComponent<EnemyUI>();

		var stats = Add<StatsUI>(Obj("StatsUI", screens.GetState("Stats")));
		// Makes six items. Each title goes into its Name label now; the Value label is left empty.
		stats.accumulativeGyozaCount = StatsItem(stats, "AccumulativeGyozaCount", "総生産数");
		stats.highestGyozaCount = StatsItem(stats, "HighestGyozaCount", "最高到達数");
		stats.elapsedDays = StatsItem(stats, "ElapsedDays", "経過日数");
		stats.tapCount = StatsItem(stats, "TapCount", "タップ回数");
		stats.killCount = StatsItem(stats, "KillCount", "撃退回数");
		stats.accumulativeDamage = StatsItem(stats, "AccumulativeDamage", "被害総数");
	}

	static void BuildTutorial(StateManager screens)
	{
		var guideObject = Obj("Guide");
		var guide = Add<TutorialGuide>(guideObject);
		guide.frame = Obj("Frame", guideObject);
		var popup = Obj("Popup", guide.frame);
		// The popup scales from (0,0,1) to one over 0.3 seconds with BackOut, and does not play on
		// start.
		var tween = Add<Vector3TweenComponent>(popup);
		tween.typeName = "ScaleTweens";
		tween.methodName = "Scale";
		tween.from = new Vector3(0f, 0f, 1f);
		tween.to = Vector3.one;
		tween.duration = 0.3f;
		tween.easingCurve = Curve(EasingCurveType.BackOut);
		tween.playOnStart = false;
		guide.popupTween = tween;
		var typeWriter = Add<TypeWriter>(popup);
		typeWriter.label = Label(popup, "Message");
		guide.typeWriter = typeWriter;
		guide.textButtonAnchor = Obj("TextButtonAnchor", popup);
		guide.closeButton = Obj("CloseButton", guide.textButtonAnchor);
		Label(guide.closeButton, "Text");
		Button(guide.closeButton, guide, "OnCloseButtonClick");

		var arrow = Obj("Arrow");
		Add<TutorialArrow>(arrow).sprite = Sprite(arrow, "Sprite", "arrow");
		arrow.GetComponent<TutorialArrow>().sprite.enabled = false;
		Add<AddToServices>(arrow);

		// Start is the default. The state components follow the same order: TapTeppan and
		// BuySetsubi get both the tutorial manager and the screens manager, and Complete gets only
		// the screens.
		var tutorial = States(Obj("Tutorial", null, "Tutorial"), "Start", "Start", "TapTeppan", "BuySetsubi", "Complete");
		Add<StartTutorial>(tutorial.states[0]);
		var tapTeppan = Add<TutorialTapTeppan>(tutorial.states[1]);
		tapTeppan.tutorial = tutorial;
		tapTeppan.views = screens;
		var buySetsubi = Add<TutorialBuySetsubi>(tutorial.states[2]);
		buySetsubi.tutorial = tutorial;
		buySetsubi.views = screens;
		Add<TutorialComplete>(tutorial.states[3]).views = screens;
	}

	/// <summary>
	/// The gyoza prefab starts with onTeppan set, and its shadow is a separate prefab. Its sprite
	/// carries a looping shake tween that rotates z from -10 to 10 over 0.1 seconds, grouped as
	/// "shake" and not played on start.
	/// </summary>
	static GameObject GyozaPrefab(GameObject smokePrefab)
	{
		var go = new GameObject("Gyoza");
		var gyoza = Add<Gyoza>(go);
		gyoza.onTeppan = true;
		gyoza.smokePrefab = smokePrefab;
		var shadow = new GameObject("Shadow");
		Sprite(shadow, "Sprite", "gyoza_shadow");
		gyoza.shadowPrefab = Prefab(shadow);
		Add<AudioSource>(go).clip = Clip("yaketa", 0.5f);
		gyoza.sprite = Sprite(go, "Sprite", "gyoza_nama");
		var shake = Add<Vector3TweenComponent>(gyoza.sprite.gameObject);
		shake.typeName = "RotateTweens";
		shake.methodName = "RotateInLocalSpace";
		shake.from = new Vector3(0f, 0f, -10f);
		shake.to = new Vector3(0f, 0f, 10f);
		shake.duration = 0.1f;
		shake.easingCurve = Curve(EasingCurveType.Linear);
		shake.loop = true;
		shake.playOnStart = false;
		shake.group = "shake";
		return Prefab(go);
	}

	static GameObject EnemyPrefab()
	{
		var go = new GameObject("EnemyAnimator");
		var animator = Add<EnemyAnimator>(go);
		animator.eatSound = Clip("eat", 1f);
		animator.mogumoguSound = Clip("mogumogu", 1f);
		animator.dieSound = Clip("die", 1f);
		// The AudioSource has no clip; the three sounds are fields of the animator. The whole root
		// is bound as a button.
		Add<AudioSource>(go);
		var body = Sprite(go, "Body", null).gameObject;
		animator.spriteAnimator = Add<SpriteAnimator>(body);
		Button(go, animator, "OnTap");
		return Prefab(go);
	}

	static GameObject RewardBoxPrefab(GameObject videoRewardDialog)
	{
		var go = new GameObject("RewardBox");
		var box = Add<RewardBox>(go);
		box.json = Text("reward_box.json");
		box.tapSound = Clip("reward_box", 1f);
		box.videoRewardDialogPrefab = videoRewardDialog;
		// Closed is the default. The button sits on the root, so its collider does not depend on
		// which state is shown.
		box.states = States(go, "Closed", "Closed", "Open");
		Button(go, box, "OnTap");
		return Prefab(go);
	}

	static StatsUIItem StatsItem(StatsUI stats, string name, string title)
	{
		var go = Obj(name, stats.gameObject);
		var item = Add<StatsUIItem>(go);
		item.nameLabel = Label(go, "Name");
		item.nameLabel.text = title;
		item.valueLabel = Label(go, "Value");
		return item;
	}

	static GameObject DialogObject(string name)
	{
		// The Dialog tag is what Program.Tap checks to tell a touch inside a dialog from one
		// outside it.
		return Obj(name, null, "Dialog");
	}

	static void CloseButton(GameObject dialog, MonoBehaviour target, string method)
	{
		var close = Obj("Close", dialog);
		// The control nests as Close/RightTop/CloseButton. A tap on "Close" finds the Close
		// object, which has no collider, so Program descends to CloseButton. CloseButtonSelector
		// holds the one-state manager.
		var states = States(close, null, "RightTop");
		Add<CloseButtonSelector>(close).states = states;
		Button(Obj("CloseButton", states.states[0]), target, method);
	}

	/// <summary>A StateManager on go with one child object a state.</summary>
	static StateManager States(GameObject go, string defaultState, params string[] names)
	{
		var states = Add<StateManager>(go);
		states.defaultState = defaultState;
		// The states are the children in the order of names, so callers' indexes follow argument
		// order. A null defaultState is stored as given.
		states.states = names.Select(n => Obj(n, go)).ToList();
		return states;
	}

	/// <summary>
	/// One state a platform, saved inactive: only the one the platform selects (in its Awake) is
	/// awoken.
	/// </summary>
	static StateManager PlatformStates(GameObject go)
	{
		var states = States(go, null, Platforms);
		// All three children exist before any of them is deactivated.
		foreach (var state in states.states) state.SetActive(false);
		return states;
	}

	/// <summary>An NGUI button: a collider and a UIButton bound to the handler.</summary>
	static void Button(GameObject go, MonoBehaviour target, string method, params object[] args)
	{
		// The collider matters because Program.Tap touches only objects with an enabled collider.
		// Any extra args go into the handler's EventDelegate.
		Add<Collider>(go);
		Add<UIButton>(go).onClick.Add(new EventDelegate(target, method, args));
	}

	static UILabel Label(GameObject parent, string name)
	{
		return Add<UILabel>(Obj(name, parent));
	}

	static UISprite Sprite(GameObject parent, string name, string spriteName)
	{
		var sprite = Add<UISprite>(Obj(name, parent));
		sprite.spriteName = spriteName;
		return sprite;
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		// Passing false keeps the local position, rotation and scale instead of the world ones.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static GameObject Prefab(GameObject go)
	{
		return EngineHost.MakePrefab(go);
	}

	static TextAsset Text(string file)
	{
		// Paths resolve under a Data folder next to the executable, not the working directory or
		// the --data folder. A missing file throws and stops the whole Build.
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	static EasingCurveAsset Curve(EasingCurveType type)
	{
		var curve = new EasingCurveAsset();
		curve.type = type;
		return curve;
	}

	static AudioClip Clip(string name, float length)
	{
		// Clips carry only a name and a length; Program.Look prints the name of a playing clip.
		return new AudioClip { name = name, length = length };
	}
}
