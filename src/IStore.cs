using System;
using UniRx;

/// <summary>
/// A platform store of in-app products (EditorStore, AndroidStore, the iOS stores, RuntimePlatformStore).
/// </summary>
public interface IStore
{
	IObservable<Unit> onPurchasing { get; }

	IObservable<Tuple<IStoreProduct, StorePurchaseResult>> onPurchased { get; }

	bool isReadyToGetProducts { get; }

	void FetchProducts();

	void ClearProducts();

	/// <summary>
	/// Null when the product is unknown or products are not fetched yet.
	/// </summary>
	IStoreProduct GetProduct(string id);
}

public interface IStoreProduct
{
	string id { get; }
	string title { get; }
	string description { get; }
	string price { get; }

	void Buy();
}

public enum StorePurchaseResult
{
	Succeeded,
	Failed,
}
