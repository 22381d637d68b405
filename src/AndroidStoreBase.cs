/*
 * Supplies the inspector fields and do-nothing IStore defaults that AndroidStore builds on: the
 * events never emit, the store never reports ready, and GetProduct returns null. The file name is
 * combined with the persistent data path for the pending list.
 */
using System;
using UnityEngine;
using UniRx;

public class AndroidStoreBase : MonoBehaviour, IStore
{
	public string[] productIdentifiers;
	public string unpurchasableProductsTextFileName = "unpurchasable_products.txt";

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
