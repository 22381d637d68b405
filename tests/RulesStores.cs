// Rules of the store flows (EditorStore, AndroidStore with billing answering unpaid) and DialogUtils.
using System;
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;
using Xunit;
using static EngineFixture;

public class RulesStores
{
	[Fact]
	public void EditorStoreFetchesAfterADelayAndReportsTheProductsResult()
	{
		// NewDataPath returns a directory path; here it is given the editor platform.
		NewDataPath(RuntimePlatform.LinuxEditor);
		var store = Load(() =>
		{
			var s = new GameObject("EditorStore").AddComponent<EditorStore>();
			// The product's result field is what the simulated purchase reports later.
			s.products = new[] { new EditorStoreProduct("p", "P", "D", "¥1") { result = StorePurchaseResult.Failed } };
			return s;
		});
		EngineHost.RunFrame();
		// Products are not there after one frame but are after 1.2 seconds, so fetching completes
		// after a delay.
		Assert.Null(store.GetProduct("p"));
		EngineHost.RunSeconds(1.2f);
		var product = store.GetProduct("p");
		Assert.NotNull(product);

		var purchasing = 0;
		var purchased = new List<Tuple<IStoreProduct, StorePurchaseResult>>();
		store.onPurchasing.Subscribe(_ => purchasing++);
		store.onPurchased.Subscribe(purchased.Add);
		// Buy raises onPurchasing at once, while onPurchased comes only after a further delay and
		// carries the same product instance with its configured result.
		product.Buy();
		Assert.Equal(1, purchasing);
		Assert.Empty(purchased);
		EngineHost.RunSeconds(1.2f);
		Assert.Single(purchased);
		Assert.Same(product, purchased[0].Item1);
		Assert.Equal(StorePurchaseResult.Failed, purchased[0].Item2);
		// Starting a new fetch empties the products straight away, so GetProduct returns null
		// until that fetch finishes.
		store.FetchProducts();
		Assert.Null(store.GetProduct("p"));
		Destroy(store);
	}

	[Fact]
	public void AndroidStoreReportsABoughtProductOnceAndRemembersIt()
	{
		const string sku = "rules_sku";
		// The store records bought ids in this file under the data path.
		var file = Path.Combine(NewDataPath(RuntimePlatform.Android), "unpurchasable_products.txt");
		var bought = new List<Tuple<IStoreProduct, StorePurchaseResult>>();
		// Each call builds a new store on a new object with the same id and the same bought list,
		// then runs five frames until it reports being ready to get products.
		Func<AndroidStore> start = () =>
		{
			var s = Load(() => new GameObject("AndroidStore").AddComponent<AndroidStore>());
			s.productIdentifiers = new[] { sku };
			s.onPurchased.Subscribe(bought.Add);
			EngineHost.RunFrames(5);
			Assert.True(s.isReadyToGetProducts);
			return s;
		};
		var store = start();
		var product = store.GetProduct(sku);
		Assert.NotNull(product);
		Assert.Null(store.GetProduct("unknown"));
		// With billing answering unpaid, Buy reports nothing.
		product.Buy();
		EngineHost.RunFrames(3);
		Assert.Empty(bought);

		// Marking the id as purchased in the billing inventory is not reported by itself; the
		// report comes with the pause and resume, and the second Resume still leaves exactly one
		// report of Succeeded.
		Singletone<AndroidInAppPurchaseManager>.instance.inventory.MarkPurchased(sku);
		EngineHost.Pause();
		EngineHost.Resume();
		EngineHost.Resume();
		Assert.Single(bought);
		Assert.Equal(sku, bought[0].Item1.id);
		Assert.Equal(StorePurchaseResult.Succeeded, bought[0].Item2);
		// The file then holds exactly this one id.
		Assert.Equal(new[] { sku }, File.ReadAllLines(file));
		Destroy(store);

		// after a restart the recorded id is neither reported nor written again
		Destroy(start());
		Assert.Single(bought);
		Assert.Equal(new[] { sku }, File.ReadAllLines(file));
	}

	[Fact]
	public void StoreListenerGrantsTheUpgradeOfABoughtProduct()
	{
		var w = NewWorld();
		// The inventory already lists x2 before the store loads, so five frames after loading the
		// listener has set the matching upgrade in the world's Upgrades service to owned.
		Singletone<AndroidInAppPurchaseManager>.instance.inventory.MarkPurchased("x2");
		var store = Load(() =>
		{
			w.gameObject.tag = "MainServices";
			new GameObject("Black", typeof(UISprite)).tag = "BlackScreen";
			new GameObject("Modal", typeof(ShowModalOnReboot)).tag = "ShowModalOnReboot";
			var go = new GameObject("Store");
			go.AddComponent<AndroidStore>().productIdentifiers = new[] { "x2" };
			return go.AddComponent<StoreListener>();
		});
		EngineHost.RunFrames(5);
		Assert.True(w.GetService<Upgrades>().GetUpgrade("x2").owned);
		// The objects tagged BlackScreen and ShowModalOnReboot are removed here explicitly, apart
		// from the store and the world.
		foreach (var tag in new[] { "BlackScreen", "ShowModalOnReboot" })
			UnityEngine.Object.DestroyImmediate(GameObject.FindWithTag(tag));
		Destroy(store);
		Destroy(w);
	}

	[Fact]
	public void DialogUtilsOpensOnlyDialogsAndSwitchesTheBlocker()
	{
		NewDataPath();
		var panel = new GameObject("DialogPanel") { tag = "DialogPanel" };
		var blocker = new GameObject("Blocker") { tag = "TouchBlockerBehindDialog" };
		// The blocker's collider starts disabled and is only switched on while a dialog is open.
		blocker.AddComponent<Collider>().enabled = false;
		blocker.AddComponent<CloseDialogOnClick>();
		var prefab = EngineHost.MakePrefab(new GameObject("D") { tag = "Dialog" });
		var opened = new List<GameObject>();
		var closed = 0;
		using (DialogUtils.ObserveDialogOpen().Subscribe(opened.Add))
		using (DialogUtils.ObserveDialogClose().Subscribe(_ => closed++))
		{
			// A prefab without the Dialog tag is not opened: the call returns null and no open
			// event is published.
			Assert.Null(DialogUtils.OpenDialog(EngineHost.MakePrefab(new GameObject("U"))));
			// Opened with false, the instance is parented to the object tagged DialogPanel, its
			// collider turns on and CloseDialogOnClick ends up disabled.
			var dialog = DialogUtils.OpenDialog(prefab, false);
			Assert.Same(panel.transform, dialog.transform.parent);
			Assert.Equal(new[] { dialog }, opened);
			Assert.True(blocker.collider.enabled);
			Assert.False(blocker.GetComponent<CloseDialogOnClick>().enabled);

			// The dialog is gone by the next frame (Unity's == null check), the collider is off
			// again and one close event is published.
			DialogUtils.CloseDialog();
			EngineHost.RunFrame();
			Assert.True(dialog == null);
			Assert.False(blocker.collider.enabled);
			Assert.Equal(1, closed);
			// Closing with no dialog open still publishes a close event.
			DialogUtils.CloseDialog();
			Assert.Equal(2, closed);
		}
		UnityEngine.Object.DestroyImmediate(panel);
		UnityEngine.Object.DestroyImmediate(blocker);
	}
}
