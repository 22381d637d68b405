/*
 * Simulates a store in the editor, using products configured in the inspector and fixed delays.
 * Start calls FetchProducts, which clears readiness and sets it again after fetchTime seconds;
 * until then GetProduct returns null. A product's Buy goes through SimulateBuyProduct, which emits
 * onPurchasing at once and then onPurchased with the product's configured result after
 * purchaseTime seconds. Timers are added to a CompositeDisposable that is released on destroy.
 */
using UnityEngine;
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;

public class EditorStore : MonoBehaviour, IStore
{
	public EditorStoreProduct[] products = new EditorStoreProduct[0];
	public float fetchTime = 1.0f;
	public float purchaseTime = 1.0f;
	
	#region IStore
	
	public IObservable<Unit> onPurchasing
	{
		get { return _onPurchasing; }
	}
	
	public IObservable<Tuple<IStoreProduct, StorePurchaseResult>> onPurchased
	{
		get { return _onPurchased; }
	}

	public bool isReadyToGetProducts
	{
		get { return _ready; }
	}

	public void FetchProducts()
	{
		ClearProducts();
		// ClearProducts disposes the previous timer, so calling FetchProducts twice within
		// fetchTime leaves only the second timer able to set _ready.
		_fetch = Observable.Timer(TimeSpan.FromSeconds(fetchTime)).Subscribe(_ => { _ready = true; })
			.AddTo(_disposeOnDestroy);
	}

	public void ClearProducts()
	{
		_ready = false;
		if (_fetch != null)
			_fetch.Dispose();
	}

	public IStoreProduct GetProduct(string id)
	{
		return _ready ? products.FirstOrDefault(p => p.id == id) : null;
	}
	
	#endregion
	
	#region OnValidate

	/// <summary>
	/// Runs on inspector edits and gives each inspector product the back-reference that its Buy
	/// uses.
	/// </summary>
	private void OnValidate()
	{
		if (products == null)
			return;
		
		foreach (var p in products)
		{
			p.store = this;
		}
	}

	#endregion
	
	#region MonoBehaviour
	
	private void OnDestroy()
	{
		ClearProducts();
		_disposeOnDestroy.Dispose();
	}
	
	private void Start()
	{
		FetchProducts();
	}
	
	#endregion
	
	public void SimulateBuyProduct(string id, StorePurchaseResult result)
	{ 
		_onPurchasing.OnNext(Unit.Default);
		Observable.Timer(TimeSpan.FromSeconds(purchaseTime)).Subscribe(_ =>
		{
			// GetProduct runs when the timer fires, so the emitted product is null if the store is
			// not ready at that moment or the id is unknown.
			_onPurchased.OnNext(Tuple.Create(GetProduct(id), result));
		}).AddTo(_disposeOnDestroy);
	}

	private bool _ready;
	private IDisposable _fetch;

	private CompositeDisposable _disposeOnDestroy = new CompositeDisposable();

	private Subject<Unit> _onPurchasing = new Subject<Unit>();
	private Subject<Tuple<IStoreProduct, StorePurchaseResult>> _onPurchased = new Subject<Tuple<IStoreProduct, StorePurchaseResult>>();
}

[Serializable]
public class EditorStoreProduct : IStoreProduct
{
	public string id;
	public string title;
	public string description;
	public string price;
	
	public StorePurchaseResult result = StorePurchaseResult.Succeeded;
	
	[HideInInspector]
	public EditorStore store;

	public EditorStoreProduct(string id, string title, string description, string price)
	{
		this.id = id;
		this.title = title;
		this.description = description;
		this.price = price;
	}
	
	string IStoreProduct.id { get { return id; } }
	string IStoreProduct.title { get { return title; } }
	string IStoreProduct.description { get { return description; } }
	string IStoreProduct.price { get { return price; } }
	
	public void Buy()
	{
		store.SimulateBuyProduct(id, result);
	}
}
