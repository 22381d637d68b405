// The job tests: one a job of the plan, each through play/ as the program joins the game, in a
// process of its own with a script, asserting on what `look` prints, the log and the save file.
// Chance (reward box, lunch box) is met by repeating a cycle until missing the path is below 1e-4.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Each fact gives Play a script of commands, one per line: wait, tap, gui, look, pause and resume.
/// It then reads the text that comes back, and for some facts the save file in the data folder. The
/// same run shows both the echoed commands ("&gt; look") and the log lines, so ordering checks can
/// compare their positions with IndexOf.
/// </summary>
public class Jobs
{
	/// <summary>
	/// Ends in a newline so it can sit between other commands; it taps the guide popup's close
	/// button, which the tutorial shows as "次へ" and later "完了".
	/// </summary>
	const string Guide = "tap Guide/Frame/Popup/TextButtonAnchor/CloseButton\n";
	/// <summary>
	/// 16 taps 1.2 s apart take 19.2 s of game time, then the guide is closed and 10 s pass. J01
	/// relies on this count: the saved total is then 16.
	/// </summary>
	static readonly string TapTeppanStep = Repeat("tap Teppan\nwait 1.2\n", 16) + Guide + "wait 10\n";
	// The whole tutorial: 16 taps, "次へ", buy rice, close the dialog, "完了".
	static readonly string Tutorial = TapTeppanStep + "tap AddButton\ntap BuyButton\ntap CloseButton\nwait 10\n" + Guide + "wait 1\n";
	// One rice (income 1 a second) from 11 taps, bought after the first second.
	static readonly string Rice = "wait 2\n" + Repeat("tap Teppan\n", 11) + "tap AddButton\ntap BuyButton\ntap CloseButton\n";

	/// <summary>
	/// Joins count copies with no separator; a count of 0 gives an empty script part.
	/// </summary>
	static string Repeat(string text, int count) { return string.Concat(Enumerable.Repeat(text, count)); }

	/// <summary>
	/// The part is escaped so that "Text(Clone)" or "+1個/秒" match literally; unescaped, "(Clone)"
	/// would be a group and the parentheses would not be matched. Matches do not overlap.
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	/// <summary>What each `look` printed.</summary>
	static string[] Looks(string output)
	{
		// Splits after each echoed "> look" line, drops the text before the first one, and cuts
		// each block at the next echoed command. Example: "> wait 1\n> look\nA\nB\n> tap X\n"
		// gives one block, "A\nB".
		return output.Split("> look\n").Skip(1).Select(block => block.Split("\n> ")[0]).ToArray();
	}

	/// <summary>The gyoza count in full, from the debug window's first label (editor only).</summary>
	static long Gyoza(string look)
	{
		// Takes the digits and commas before 個 in the label shown as "gui 2", e.g. "1,234個" gives
		// 1234. A look without that label gives an empty group, and long.Parse then throws, which
		// fails the test.
		return long.Parse(Regex.Match(look, @"gui 2 \[Label\] ([\d,]+)個").Groups[1].Value.Replace(",", ""));
	}

	/// <summary>
	/// The save is read after the run has written it; callers pass the same Data folder that Play
	/// was given.
	/// </summary>
	static JsonNode Save(string data) { return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "save.json"))); }

	[Fact]
	public void J01_StartLoadsTheSave()
	{
		// The first run ends and the second reuses its folder, so the 16 taps can only reach the
		// second run's header through the save.
		using (var first = new Play()) {
			first.Finish(TapTeppanStep + "wait 2");
			var look = Looks(Play.Run("wait 3\nlook", data: first.Data))[0];
			Assert.Contains("Header/Kcal: \"16個\"", look);
			Assert.Contains("Tutorial: <BuySetsubi>", look);
			Assert.Contains("Guide/Frame/Popup/Message: \"次は、", look);
		}
	}

	[Fact]
	public void J02_TapTheTeppan()
	{
		// Each tap must show its own "1" production text and its own gyoza sprite, three of each.
		var look = Looks(Play.Run("wait 1\ntap Teppan\ntap Teppan\ntap Teppan\nwait 0.1\nlook"))[0];
		Assert.Contains("Header/Kcal: \"3個\"", look);
		Assert.Equal(3, Count(look, "ProductionText/Text(Clone): \"1\""));
		Assert.Equal(3, Count(look, "GyozaPanel/Gyoza(Clone)/Sprite"));
	}

	[Fact]
	public void J03_IncomePerSecondAutoGyozaAndHeader()
	{
		// Rice spends the 11 tapped gyoza on the first rice, whose cost is 11 (J04 sees ": 11"),
		// so the header reads 0 at first. Ten seconds at +1 a second then give 10.
		var looks = Looks(Play.Run(Rice + "wait 0.1\nlook\nwait 10\nlook"));
		Assert.Contains("Header/Kps: \"+1個/秒\"", looks[0]);
		Assert.Contains("Header/Kcal: \"0個\"", looks[0]);
		Assert.Contains("Header/Kcal: \"10個\"", looks[1]);
		Assert.True(Count(looks[1], "GyozaPanel/Gyoza(Clone)/Sprite") > Count(looks[0], "GyozaPanel/Gyoza(Clone)/Sprite"));
	}

	[Fact]
	public void J04_BuySetsubi()
	{
		// The effect shows at once, not only after the next autosave.
		var looks = Looks(Play.Run("wait 2\ngui +1万\ntap AddButton\nlook\ntap BuyButton\ntap BuyButton\nlook"));
		// The cost goes 11 → 15 after two buys, and two rice at 1 a second each make +2/s.
		Assert.Contains("SetsubiDialog(Clone)/Count: \"所持数: 0\"", looks[0]);
		Assert.Contains("SetsubiDialog(Clone)/Cost: \": 11\"", looks[0]);
		Assert.Contains("RoomUI(Clone)/Title: \"ごはん\"", looks[1]);
		Assert.Contains("RoomUI(Clone)/Count: \"2\"", looks[1]);
		Assert.Contains("SetsubiDialog(Clone)/Count: \"所持数: 2\"", looks[1]);
		Assert.Contains("SetsubiDialog(Clone)/Cost: \": 15\"", looks[1]);
		Assert.Contains("Header/Kps: \"+2個/秒\"", looks[1]);
	}

	[Fact]
	public void J05_BuyUpgradesWithGyoza()
	{
		// Two upgrades back to back, their effects seen at once, not only after the next autosave.
		var looks = Looks(Play.Run(Tutorial + "look\ngui +1万\ngui タップ 10000回\ntap Tabs/Upgrades\nwait 1\ntap setsubi/UpgradeUI\nlook\n"
			+ "tap BuyButton\nwait 0.3\ntap teppan/UpgradeUI#2\ntap BuyButton\nwait 0.3\nlook\ntap Tabs/Home\ntap Teppan\nlook"));
		// The looks in order: after the tutorial (one rice), the rice upgrade's dialog (cost 100),
		// after buying both upgrades, and Home after one more tap. That tap yields 5, the per-tap
		// count of the second teppan level.
		Assert.Contains("Header/Kps: \"+1個/秒\"", looks[0]);
		Assert.Contains("UpgradeDialog(Clone)/Title: \"新米\"", looks[1]);
		Assert.Contains("UpgradeDialog(Clone)/Cost: \": 100\"", looks[1]);
		Assert.Contains("setsubi/UpgradeUI(Clone): <Owned>", looks[2]);
		Assert.Contains("teppan/UpgradeUI(Clone): <Owned>\nScreens/Upgrades/teppan/UpgradeUI(Clone)/Icon: [teppan_2]", looks[2]);
		Assert.DoesNotContain("UpgradeDialog", looks[2]);
		Assert.Contains("Header/Kps: \"+2個/秒\"", looks[3]);
		Assert.Contains("Home/Teppan: [teppan_2]", looks[3]);
		Assert.Contains("ProductionText/Text(Clone): \"5\"", looks[3]);
	}

	[Fact]
	public void J06_PaidUpgradesThroughTheStore()
	{
		var script = Tutorial + "tap Tabs/Shop\nwait 2\ntap kakin/UpgradeUI\nlook\ntap BuyButton\nlook\nwait 1.5\nlook\ntap MessageDialog/OKButton\ntap Tabs/Home\nwait 0.1\nlook";
		// Every store here answers unpaid: the editor's reports a failure, Android's nothing.
		var editor = Looks(Play.Run(script));
		// The paid upgrade shows a yen price instead of a gyoza cost.
		Assert.Contains("UpgradeDialog(Clone)/Cost: \": ¥120\"", editor[0]);
		Assert.Contains("BlackScreen: [black]", editor[1]);
		Assert.Contains("MessageDialog(Clone)/Message: \"購入に失敗しました。\"", editor[2]);
		Assert.Contains("kakin/UpgradeUI(Clone): <Unlocked>", editor[2]);
		Assert.DoesNotContain("BlackScreen", editor[2]);
		Assert.Contains("Home/Teppan: [teppan_1]", editor[3]);

		// On Android the purchase request for teppan_gold is logged, and the upgrade still ends
		// unowned.
		var output = Play.Run(script, "Android");
		Assert.Contains("purchase teppan_gold", output);
		var android = Looks(output);
		Assert.Contains("kakin/UpgradeUI(Clone): <Unlocked>", android[2]);
		Assert.Contains("Home/Teppan: [teppan_1]", android[3]);
	}

	[Fact]
	public void J07_Enemies()
	{
		// Starting from the added 10000, the enemy's bite of 100 leaves 9900. After the tap the
		// enemy is gone and the main music is back.
		var looks = Looks(Play.Run("gui +1万\nwait 91\nlook\nwait 3\nlook\ntap EnemyAnimator\nwait 3\nlook\n"
			+ "tap Tabs/Collection\nwait 1\nlook\ntap EnemyUI\nlook"));
		Assert.Contains("GyozaPanel/EnemyAnimator(Clone)/Body", looks[0]);
		Assert.Contains("Bgm: <Enemy>", looks[0]);
		Assert.Contains("ProductionText/Text(Clone): \"-100\"", looks[1]);
		Assert.Contains("Header/Kcal: \"9900個\"", looks[1]);
		Assert.DoesNotContain("EnemyAnimator", looks[2]);
		Assert.Contains("Bgm: <Main>", looks[2]);
		Assert.Contains("EnemyList/EnemyUI(Clone): <Unlocked>\nScreens/Collection/EnemyList/EnemyUI(Clone)/Sprite: [enemy_cat]", looks[3]);
		Assert.Contains("EnemyDialog(Clone)/Title: \"ねこ\"", looks[4]);

		// An enemy called while one is waiting to attack attacks all the same.
		var look = Looks(Play.Run("gui +1万\nwait 1\ngui その他\ngui 敵出現\nwait 1\ngui 敵出現\nwait 4\nlook"))[0];
		Assert.Contains("Header/Kcal: \"9900個\"", look);
	}

	[Fact]
	public void J08_RewardBox()
	{
		// A killed cat drops a box 30% of the time, a box asks for a video 25% of the time.
		var cycle = "gui 敵出現\nwait 0.1\ntap EnemyAnimator\nwait 1.1\ntap RewardBox\nwait 1.1\nlook\n"
			+ "tap VideoRewardDialog/Buttons/BeforeWatching/OKButton\nwait 3.2\nlook\n"
			+ "tap VideoRewardDialog/Buttons/AfterWatching/CloseButton\nwait 0.1\nlook\n";
		// A cycle gives a video box with chance 0.3 × 0.25 = 0.075. Missing it in all 120 cycles
		// has chance 0.925^120 ≈ 8.7e-5, which is below 1e-4.
		var output = Play.Run(Rice + "gui その他\n" + Repeat(cycle, 120));
		// Plain: income x 30 gyoza, or income doubled for 30 s; video: x 120, or tripled for 60 s.
		Assert.True(output.Contains("Text(Clone): \"30\"") || output.Contains("餃子の生産量2倍"), "no plain reward");
		Assert.Contains("VideoRewardDialog(Clone)/Buttons: <AfterWatching>", output);
		Assert.True(output.Contains("Text(Clone): \"120\"") || output.Contains("餃子の生産量3倍"), "no video reward");
		// After the video rounds, the last look must show the volume back at 1.
		Assert.Contains("volume: 1", Looks(output).Last());
	}

	[Fact]
	public void J09_BackgroundIncomeIntoTheGyozaBox()
	{
		// The first run leaves one rice (1 a second) in the save before the logout time is edited.
		using (var first = new Play()) {
			first.Finish(Rice + "wait 2");
			var save = Save(first.Data);
			// The logout time is stored as DateTime.ToBinary of a UTC time one hour ago, so the
			// next start sees an hour in the background.
			save["logout"] = DateTime.UtcNow.AddHours(-1).ToBinary();
			File.WriteAllText(Path.Combine(first.Data, "save.json"), save.ToJsonString());

			var output = Play.Run("wait 0.5\nlook\ntap GyozaBox\nwait 3\nlook", data: first.Data);
			Assert.Contains("Background income: 120 (", output);
			var looks = Looks(output);
			Assert.Contains("GyozaBox/States: <Closed>", looks[0]);
			Assert.Contains("GyozaBox/States: <Hidden>", looks[1]);
			// The box adds 120. The upper bound of 125 leaves room for the rice income that
			// accrues during the 3 s wait, about 3 gyoza at 1 a second.
			Assert.InRange(Gyoza(looks[1]) - Gyoza(looks[0]), 120, 125);
		}
	}

	[Fact]
	public void J10_Lunchbox()
	{
		// A lunch box shows 20% of the time, every 30 s, for 25 s; the debug toggle makes it ask for a video.
		var cycle = "tap Lunchbox\ntap WatchButton\nwait 1\nlook\ntap ReceiveButton\nlook\nwait 29\n";
		var looks = Looks(Play.Run(Rice + "gui 動画広告を常に表示する\nwait 28\n" + Repeat(cycle, 45)));
		// Each cycle makes two looks: index 2i after watching and 2i+1 after receiving. -1 means
		// no cycle reached the Watched state.
		var watched = Enumerable.Range(0, looks.Length / 2).Select(i => i * 2).FirstOrDefault(i => looks[i].Contains("LunchboxDialog(Clone)/Buttons: <Watched>"), -1);
		Assert.True(watched >= 0, "no lunch box video watched");
		var bonus = long.Parse(Regex.Match(looks[watched], @"KcalBonus/Kcal: ""(\d+)kcal""").Groups[1].Value);
		// A cat's bite (1%) may fall on the same frame.
		var before = Gyoza(looks[watched]);
		// The gain must lie within 1 of the bonus, or fall below it by up to before/50. Example:
		// with 1000 gyoza before and a bonus of 300, the gain must be 279 to 301.
		Assert.InRange(Gyoza(looks[watched + 1]) - before, bonus - before / 50 - 1, bonus + 1);
		Assert.DoesNotContain("LunchboxDialog", looks[watched + 1]);
	}

	[Fact]
	public void J11_TemporaryBoosterAndSubHeader()
	{
		// The time in the background neither counts nor ends the boost.
		var looks = Looks(Play.Run(Rice + "gui その他\nwait 1\nlook\ngui 30秒インカム2倍\nwait 0.1\nlook\nwait 12\npause\nwait 20\nresume\nlook\nwait 18.5\nlook"));
		Assert.DoesNotContain("SubHeader", looks[0]);
		Assert.Contains("SubHeader/Bar/Text: \"餃子の生産量2倍 (あと30秒)\"", looks[1]);
		Assert.Contains("Header/Kps: \"+2個/秒\"", looks[1]);
		Assert.Contains("SubHeader/Bar/Text: \"餃子の生産量2倍 (あと18秒)\"", looks[2]);
		Assert.Contains("Header/Kps: \"+2個/秒\"", looks[2]);
		Assert.DoesNotContain("SubHeader", looks[3]);
		Assert.Contains("Header/Kps: \"+1個/秒\"", looks[3]);
	}

	[Fact]
	public void J12_Autosave()
	{
		using (var play = new Play()) {
			play.Send("wait 2\ntap Teppan\ntap Teppan\ntap Teppan\nwait 0.5");
			// Half a second after the taps the save must not yet hold 3. The ?. turns a missing
			// key into null, which also passes.
			Assert.NotEqual("3", Save(play.Data)["gyoza_count"]?.ToString());
			play.Send("wait 1");
			var save = Save(play.Data);
			// One second later the autosave has written both the gyoza and the tap count.
			Assert.Equal("3", save["gyoza_count"]?.ToString());
			Assert.Equal("3", save["tap_count"]?.ToString());
			play.Finish();
		}
	}

	[Fact]
	public void J13_StatsScreen()
	{
		// The three taps account for the gyoza, highest and tap counts; the enemy called from the
		// debug window and tapped gives the one kill.
		var look = Looks(Play.Run("wait 1\ntap Teppan\ntap Teppan\ntap Teppan\ngui その他\ngui 敵出現\nwait 0.1\ntap EnemyAnimator\nwait 1.5\n"
			+ "tap Tabs/Stats\nwait 0.5\nlook"))[0];
		Assert.Contains("StatsUI/AccumulativeGyozaCount/Value: \"3個\"", look);
		Assert.Contains("StatsUI/HighestGyozaCount/Value: \"3個\"", look);
		Assert.Contains("StatsUI/ElapsedDays/Value: \"0日\"", look);
		Assert.Contains("StatsUI/TapCount/Value: \"3回\"", look);
		Assert.Contains("StatsUI/KillCount/Value: \"1回\"", look);
		Assert.Contains("StatsUI/AccumulativeDamage/Value: \"0個\"", look);
	}

	[Fact]
	public void J14_Tutorial()
	{
		// Fifteen taps as a player makes them, a fifth of a second apart.
		var looks = Looks(Play.Run("wait 1\nlook\n" + Repeat("tap Teppan\nwait 0.2\n", 15) + "wait 5\nlook\n" + Guide
			+ "wait 10\nlook\ntap AddButton\ntap BuyButton\ntap CloseButton\nwait 10\nlook\n" + Guide + "wait 1\nlook"));
		Assert.Contains("Tutorial: <TapTeppan>", looks[0]);
		Assert.Contains("Guide/Frame/Popup/Message: \"まず", looks[0]);
		Assert.Contains("Tabs/Upgrades: <Locked>\nTabs/Shop: <Locked>", looks[0]);
		Assert.Contains("CloseButton/Text: \"次へ\"", looks[1]);
		Assert.Contains("Tutorial: <BuySetsubi>", looks[2]);
		Assert.Contains("Arrow/Sprite: [arrow]", looks[2]);
		Assert.Contains("CloseButton/Text: \"完了\"", looks[3]);
		Assert.Contains("Tutorial: <Complete>", looks[4]);
		Assert.Contains("Tabs/Upgrades: <Deselected>\nTabs/Shop: <Deselected>", looks[4]);
		Assert.DoesNotContain("Guide/Frame", looks[4]);
	}

	[Fact]
	public void J15_ViewTabs()
	{
		// The first tap hits the still-locked Upgrades tab and is logged as nothing to tap. The 8
		// rounds of two switches then make 16 tab switches, and each logs one appview.
		var output = Play.Run("wait 1\nlook\ntap Tabs/Upgrades\nwait 0.5\n"
			+ Repeat("tap Tabs/Stats\nwait 0.5\ntap Tabs/Collection\nwait 0.5\n", 8) + "look");
		var looks = Looks(output);
		Assert.Contains("Tabs/Upgrades: <Locked>", looks[0]);
		Assert.Contains("nothing to tap: Tabs/Upgrades", output);
		Assert.Equal(16, Count(output, "GoogleAnalyticsForApps: appview "));
		// An interstitial on the 1st and the 16th switch.
		Assert.Equal(2, Count(output, "interstitial  Show"));
		// The first interstitial must come before the first switch to Collection is reported.
		Assert.True(output.IndexOf("interstitial  Show") < output.IndexOf("appview Collection"));
		Assert.Contains("Screens: <Collection>", looks[1]);
		Assert.Contains("Tabs/Collection: <Selected>", looks[1]);
	}

	[Fact]
	public void J16_ScreenshotDialogAndCameraRoll()
	{
		// The looks in order: the dialog opened, after Save, and after Close.
		var output = Play.Run("wait 1\ntap CameraButton\nwait 0.5\nlook\ntap SaveButton\nwait 0.5\nlook\ntap ScreenshotDialog/CloseButton\nwait 0.5\nlook");
		var looks = Looks(output);
		Assert.Contains("ScreenshotDialog(Clone)/Screenshot: [texture ", looks[0]);
		// The editor has no camera roll: the save fails, is logged, and the dialog stays.
		Assert.Contains("[Error] Saving the screenshot failed", output);
		Assert.Contains("ScreenshotDialog(Clone)/Screenshot", looks[1]);
		Assert.DoesNotContain("ScreenshotDialog", looks[2]);
	}

	[Fact]
	public void J17_ModalsOnResume()
	{
		// The first look is before any pause; the review popup must appear only after the resume,
		// and 断る (decline) must remove it.
		var looks = Looks(Play.Run(Tutorial + "gui +1万\ntap AddButton#2\ntap BuyButton\ntap BuyButton\ntap CloseButton\nwait 1\nlook\n"
			+ "pause\nwait 1\nresume\nwait 0.5\nlook\ngui 断る\nwait 0.5\nlook"));
		Assert.DoesNotContain("レビューを書く", looks[0]);
		Assert.Contains("[Button] レビューを書く", looks[1]);
		Assert.Contains("[Button] もう表示しない", looks[1]);
		Assert.DoesNotContain("レビューを書く", looks[2]);

		var output = Play.Run(Tutorial + "pause\nwait 1\nresume\nwait 0.5\nlook", "IPhonePlayer");
		var resume = output.IndexOf("> resume");
		// IndexOf gives -1 for missing text, so resume > 0 also checks that the resume command was
		// echoed.
		Assert.True(resume > 0 && output.IndexOf("Aid: showDialog") > resume, "no LiveAid popup on resume");
		Assert.Contains("[Label] LiveAid", Looks(output)[0]);
	}

	[Fact]
	public void J18_Audio()
	{
		// The looks in order: after a tap (throw sound and main music), after mute, and after
		// unmute.
		var looks = Looks(Play.Run("wait 1\ntap Teppan\nlook\ngui その他\ngui ミュート/アンミュート\nwait 0.1\nlook\ngui ミュート/アンミュート\nwait 0.1\nlook"));
		Assert.Contains("volume: 1\n", looks[0]);
		Assert.Contains("Bgm: <Main>\nBgm/Main: (playing bgm_main)", looks[0]);
		Assert.Contains("ThrowSound(Clone): (playing throw)", looks[0]);
		Assert.Contains("volume: 0\n", looks[1]);
		Assert.Contains("volume: 1\n", looks[2]);
	}

	[Fact]
	public void J19_DebugWindowAndFpsCounter()
	{
		// With frames of 1/30 s the counter reads 29 or 30. "gui x" closes the debug window, and
		// tapping DebugToggle brings it back.
		var looks = Looks(Play.Run("wait 1.5\nlook\ngui 餃子を作る (+1個)\nwait 0.1\nlook\ngui x\nwait 0.1\nlook\ntap DebugToggle\nwait 0.1\nlook"));
		Assert.Contains("gui 0 [Window] DebuClicker", looks[0]);
		Assert.Matches(@"\[Label\] FPS: (29|30)(\n|$)", looks[0]);
		Assert.Contains("Header/Kcal: \"1個\"", looks[1]);
		Assert.Contains("[Label] 1個 (+0個/秒)", looks[1]);
		Assert.DoesNotContain("DebuClicker", looks[2]);
		Assert.Contains("[Window] DebuClicker", looks[3]);
	}

	[Fact]
	public void J20_Ads()
	{
		const string openUrl = "Application.OpenURL: http://apps.example/ad/gyoza?lang=ja";
		// The home icon shows on Home alone.
		var android = Play.Run(Tutorial + "tap OtherAppsButton\nwait 0.5\ntap Tabs/Collection\nwait 0.5\ntap Tabs/Home\nwait 0.5", "Android");
		Assert.Contains(openUrl, android);
		// The icon must be shown before leaving Home, hidden after the switch to Collection, and
		// shown again after the return. Each IndexOf starts at the matching command, and -1 falls
		// outside every range.
		int away = android.IndexOf("> tap Tabs/Collection"), back = android.IndexOf("> tap Tabs/Home");
		Assert.InRange(android.IndexOf("Nend: icon shown"), 0, away);
		Assert.InRange(android.IndexOf("Nend: icon hidden", away), away, back);
		Assert.InRange(android.IndexOf("Nend: icon shown", back), back, android.Length);

		var iphone = Play.Run("wait 1\ntap OtherAppsButton\nwait 0.5", "IPhonePlayer");
		Assert.Contains("CARUnityPlugin: notifyAppLaunch(", iphone);
		Assert.Contains(openUrl, iphone);

		// The editor's video ad simulator through the debug window.
		var editor = Play.Run("gui その他\nwait 3\ngui 動画広告\nwait 4");
		Assert.DoesNotContain("[Error]", editor);
	}

	[Fact]
	public async Task J21_VersionTableFetch()
	{
		// Binding port 0 makes the system choose a free port; the listener is stopped at once so
		// HttpListener can take that port.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		var port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		using (var listener = new HttpListener()) {
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// Serves exactly one request with a JSON body and returns its method and path for the
			// assertion.
			var served = Task.Run(async () => {
				var context = await listener.GetContextAsync();
				var body = System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1.0\",\"show_options\":true}");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
				return context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery;
			});
			// The game keeps running until the server has answered, so the answer finds it there.
			using (var play = new Play("IPhonePlayer", web: "http://127.0.0.1:" + port)) {
				play.Send("wait 2");
				// WaitAsync throws a TimeoutException if no request arrives within 10 s, which
				// fails the test.
				Assert.StartsWith("GET /version_table/row?version=", await served.WaitAsync(TimeSpan.FromSeconds(10)));
				Assert.DoesNotContain("WWW Error", play.Finish("wait 1"));
			}
		}
	}
}
