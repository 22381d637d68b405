// Jobs whose parts are library APIs that no flow of the scene calls: Miveno's AdFactory (job 20)
// and the iOS purchase wrapper (job 22). They run in process, on the engine stand-in.
using System;
using System.IO;
using System.Threading;
using Miveno.Ads;
using UniRx;
using UnityEngine;
using Xunit;

public class JobsLibraries
{
	[Fact]
	public void AdFactoryBannersAndInterstitialsShowAndHideThroughTheirSdks()
	{
		EngineFixture.NewDataPath(RuntimePlatform.Android);
		var log = new StringWriter();
		// The engine log is written to the console only while LogToConsole is true, so the console
		// is redirected into a buffer that the assertions read afterwards.
		var console = Console.Out;
		Console.SetOut(log);
		EngineHost.LogToConsole = true;
		try {
			// AdNetworks.None has no positive assertion, so its creation, Show and Hide are
			// checked only by the exception check at the end.
			foreach (var network in new[] { AdNetworks.GoogleAds, AdNetworks.Nend, AdNetworks.Adfurikun, AdNetworks.None }) {
				// The network name goes into AdId1 so that each log line can be traced to its
				// network, for example "banner id-GoogleAds Show".
				var def = new AdDef { NetworkType = network, AdId1 = "id-" + network };
				var banner = AdFactory.CreateBannerWithGravity(def, BannerSize.NewBanner, AdPosition.Bottom);
				banner.Show();
				banner.Hide();
				// The interstitial is only created here, but an assertion below expects the
				// GoogleAds one to log a Show, so creating it with these arguments must show it
				// within the frames run below.
				AdFactory.CreateInterstital(def, true, true);
			}
			// Work that the engine defers to later frames must log before the finally block
			// restores the console.
			EngineHost.RunFrames(3);
		} finally {
			// This is restored in finally so that a failing loop does not leave the console
			// captured for other tests.
			EngineHost.LogToConsole = false;
			Console.SetOut(console);
		}
		var text = log.ToString();
		Assert.DoesNotContain("[Exception]", text);
		Assert.Contains("banner id-GoogleAds Show", text);
		Assert.Contains("banner id-GoogleAds Hide", text);
		Assert.Contains("interstitial id-GoogleAds Show", text);
		Assert.Contains("Nend: banner Show", text);
		Assert.Contains("Nend: banner Hide", text);
		// Adfurikun's Android plugin hands the banner and the interstitial on to its Java side.
		Assert.Contains("jp.tjkapp.adfurikunsdk", text);
	}

	[Fact]
	public void IOSPurchaseWrapperRequestsProductsAndReleasesOnce()
	{
		// The stub is not done until its 200 ms delay passes, but its products can be read before
		// then; sleeping 300 ms leaves a margin of 100 ms.
		var stub = new IAPProductsRequestStub(new[] { new IAPProductStub("gold", "Gold", "A gold teppan", "¥120") }, TimeSpan.FromMilliseconds(200));
		Assert.False(stub.isDone);
		Assert.Equal("¥120", stub.GetProduct("gold").formattedPrice);
		Assert.Null(stub.GetProduct("silver"));
		Thread.Sleep(300);
		Assert.True(stub.isDone);

		// Run in process, a real request neither finishes nor yields products, and it can be
		// disposed only once: afterwards isDone and a second Dispose both throw.
		var request = new IAPProductsRequest("gold");
		Assert.False(request.isDone);
		Assert.Null(request.GetProduct("gold"));
		request.Dispose();
		Assert.Throws<ObjectDisposedException>(() => request.isDone);
		Assert.Throws<ObjectDisposedException>(() => request.Dispose());

		EngineFixture.NewDataPath(RuntimePlatform.IPhonePlayer);
		var manager = new GameObject("IAPManager").AddComponent<IAPManager>();
		var restores = 0;
		manager.onRestoreCompletedTransactions.Subscribe(_ => restores++);
		manager.RestoreCompletedTransactions();
		manager.AddPayment(stub.GetProduct("gold"));
		// The count is 1, not 2, so the restore event fires during RestoreCompletedTransactions
		// and AddPayment does not raise it.
		Assert.Equal(1, restores);
		UnityEngine.Object.Destroy(manager.gameObject);
		// Object.Destroy takes effect only when a frame runs, so the manager is gone before the
		// test returns.
		EngineHost.RunFrame();
	}
}
