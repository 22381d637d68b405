/*
 * Holds the iOS store's inspector settings and its IStore defaults: both events never emit, the
 * store never reports ready, fetching and clearing do nothing, and GetProduct returns null.
 */
using UnityEngine;
using System;
using UniRx;

public abstract class IOSStoreBase : MonoBehaviour, IStore
{
	public string[] productIdentifiers;
	public IAPManager iapManager;
	public string finishedTransactionsTextFileName = "finished_transactions.txt";

	#region IStore
	
	public virtual IObservable<Unit> onPurchasing
	{
		get { return Observable.Never<Unit>(); }
	}

	public virtual IObservable<Tuple<IStoreProduct, StorePurchaseResult>> onPurchased
	{
		get { return Observable.Never<Tuple<IStoreProduct, StorePurchaseResult>>(); }
	}

	public virtual bool isReadyToGetProducts
	{
		get { return false; }
	}

	public virtual void FetchProducts()
	{ }
	
	public virtual void ClearProducts()
	{ }

	public virtual IStoreProduct GetProduct(string id)
	{
		return null;
	}
	
	#endregion
}
