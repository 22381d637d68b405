/*
 * Adapts an Android billing plugin to IStore and keeps, in a text file under the persistent data
 * path, the ids of purchased products still waiting to be consumed. Awake loads that file, and
 * Start begins a setup chain in which billing setup, then product detail retrieval, then the
 * purchase and consume listeners follow one another. Once ready, purchases from the inventory or
 * from purchase events add the id to the pending list and emit on onPurchased. A consume event
 * removes the id again, and Buy does nothing for ids that are still pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UniRx;

public class AndroidStore : AndroidStoreBase
{ 
	#region IStore
	
	public override bool isReadyToGetProducts
	{
		get { return _ready; }
	}

	public override IObservable<Tuple<IStoreProduct, StorePurchaseResult>> onPurchased
	{
		// Created lazily, so ApplyPurchasedProduct emits only after some caller has read this
		// property.
		get { return _onPurchased ?? (_onPurchased = new Subject<Tuple<IStoreProduct, StorePurchaseResult>>()); }
	}

	/// <summary>
	/// 購入はしたが未消費の product のリスト
	/// </summary>
	private ReactiveCollection<string> _unpurchasableProducts = new ReactiveCollection<string>();

	public override IStoreProduct GetProduct(string id)
	{
		GoogleProductTemplate product = iapManager.inventory.GetProductDetails(id);
		if (product == null)
		{
			Debug.Log(string.Format("Product `{0}' not found!", id), this);
			return null;
		}

		// The list is read at Buy time, so the product becomes buyable again once a consume event
		// removes its id.
		Func<bool> buyable = () =>
		{
			return !_unpurchasableProducts.Contains(id);
		};
		return new Product(product, buyable);
	}

	public override void FetchProducts()
	{ }
	
	#endregion

	private string unpurchasableProductsTextFullPath
	{
		get { return Path.Combine(Application.persistentDataPath, unpurchasableProductsTextFileName); }
	}

	private static AndroidInAppPurchaseManager iapManager
	{
		get { return Singletone<AndroidInAppPurchaseManager>.instance; }
	}

	private void Awake()
	{
		FileInfo info = new FileInfo(unpurchasableProductsTextFullPath);
		if (info.Exists)
		{
			using (StreamReader reader = info.OpenText())
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					_unpurchasableProducts.Add(line);
			}
		}
		else
		{
			using (info.CreateText())
			{ }
		}

		// Subscribed after the load so the lines just read are not written back; each later Add
		// appends one line.
		_unpurchasableProducts.ObserveAdd().Subscribe(e =>
		{
			using (StreamWriter writer = File.AppendText(unpurchasableProductsTextFullPath))
				writer.WriteLine(e.Value);
		});
	}

	private void Start()
	{
		AndroidNativeSettings settings = AndroidNativeSettings.Instance;
		settings.InAppProducts.AddRange(productIdentifiers);

		iapManager.addEventListener("on_billing_setup_finished", new EventHandlerFunction(OnBillingSetupFinished));
		iapManager.loadStore();
	}

	/// <summary>
	/// Resuming after setup re-scans the inventory; pauses, and resumes before setup has finished,
	/// are ignored.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused || !_ready)
			return;

		ApplyAllPurchasedProducts();
	}

	/// <summary>
	/// Each handler unregisters itself before registering the next step, so every setup event is
	/// handled once and in order.
	/// </summary>
	private void OnBillingSetupFinished()
	{
		iapManager.removeEventListener("on_billing_setup_finished", new EventHandlerFunction(OnBillingSetupFinished));
		iapManager.addEventListener("on_retrieve_produc_finished", new DataEventHandlerFunction(OnRetriveProductsFinished));
		iapManager.retrieveProducDetails();
	}

	private void OnRetriveProductsFinished(CEvent e)
	{
		iapManager.removeEventListener("on_retrieve_produc_finished", new DataEventHandlerFunction(OnRetriveProductsFinished));
		iapManager.addEventListener("on_product_purchased", new DataEventHandlerFunction(OnProductPurchased));
		iapManager.addEventListener("on_product_consumed", new DataEventHandlerFunction(OnProductConsumed));
		// Set only after the purchase and consume listeners exist; the scan below then picks up
		// purchases already in the inventory.
		_ready = true;

		ApplyAllPurchasedProducts();
	}

	private void OnProductPurchased(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		if (!result.isSuccess)
			return;

		GooglePurchaseTemplate data = result.purchase;
		ApplyPurchasedProduct(data.SKU);
	}

	private void OnProductConsumed(CEvent e)
	{
		BillingResult result = e.data as BillingResult;
		if (!result.isSuccess)
			return;

		GooglePurchaseTemplate data = result.purchase;
		_unpurchasableProducts.Remove(data.SKU);
	}

	private void ApplyAllPurchasedProducts()
	{
		foreach (string id in productIdentifiers)
		{
			if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(id))
				ApplyPurchasedProduct(id);
		}
	}

	/// <summary>
	/// A pending id is skipped, so repeated scans, such as one per resume, emit a purchase only
	/// once until it is consumed. GetProduct yields null here if the inventory lacks the product's
	/// details.
	/// </summary>
	private void ApplyPurchasedProduct(string id)
	{
		bool consumed = _unpurchasableProducts.Contains(id);
		if (!consumed)
		{
			_unpurchasableProducts.Add(id);
			if (_onPurchased != null)
				_onPurchased.OnNext(Tuple.Create(GetProduct(id), StorePurchaseResult.Succeeded));
		}
	}

	private bool _ready;
	private Subject<Tuple<IStoreProduct, StorePurchaseResult>> _onPurchased;

	private class Product : IStoreProduct
	{
		public Product(GoogleProductTemplate baseProduct, Func<bool> buyable)
		{
			_baseProduct = baseProduct;
			_buyable = buyable;
		}
		
		public string id { get { return _baseProduct.SKU; } }
		public string title { get { return _baseProduct.title; } }
		public string description { get { return _baseProduct.description; } }
		public string price { get { return _baseProduct.price; } }
		
		public void Buy()
		{
			if (_buyable())
				Singletone<AndroidInAppPurchaseManager>.instance.purchase(id);
		}
		
		private GoogleProductTemplate _baseProduct;
		private Func<bool> _buyable;
	}
}
