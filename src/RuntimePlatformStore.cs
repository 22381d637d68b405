/*
 * Selects a platform store in Awake by switching its StateManager to the state named after
 * Application.platform, then forwards every IStore member to the IStore component on the current
 * state's object. current is looked up on each access, so the target follows any later state
 * change.
 */
using UnityEngine;
using System;
using UniRx;

[RequireComponent(typeof(StateManager))]
public class RuntimePlatformStore : MonoBehaviour, IStore
{
	public IStore current
	{
		get { return (IStore)GetComponent<StateManager>().current.GetComponent(typeof(IStore)); }
	}
	
	#region IStore

	public IObservable<Unit> onPurchasing
	{
		get { return current.onPurchasing; }
	}

	public IObservable<Tuple<IStoreProduct, StorePurchaseResult>> onPurchased
	{
		get { return current.onPurchased; }
	}

	public bool isReadyToGetProducts
	{
		get { return current.isReadyToGetProducts; }
	}
	
	public void FetchProducts()
	{
		current.FetchProducts();
	}

	public void ClearProducts()
	{
		current.ClearProducts();
	}

	public IStoreProduct GetProduct(string id)
	{
		return current.GetProduct(id);
	}
	
	#endregion
	
	private void Awake()
	{
		GetComponent<StateManager>().ChangeState(Application.platform.ToString());
	}
}
