/*
 * Forwards payment calls to an implementation object that is created in Awake and released in
 * OnDestroy; CreateImpl returns only the editor variant, whose methods all do nothing. All three
 * observables are created lazily. Within this class, nothing emits on onTransactionUpdated or
 * onCompletedTransactionsRestored.
 */
using UnityEngine;
using System;
using UniRx;	

public class IAPManager : MonoBehaviour
{
	public IObservable<IAPPaymentTransaction> onTransactionUpdated
	{
		get { return _onTransactionUpdated ?? (_onTransactionUpdated = new Subject<IAPPaymentTransaction>()); }
	}

	public IObservable<Unit> onRestoreCompletedTransactions
	{
		get { return _onRestoreCompletedTransactions ?? (_onRestoreCompletedTransactions = new Subject<Unit>()); }
	}

	public IObservable<Bool> onCompletedTransactionsRestored
	{
		get { return _onCompletedTransactionsRestored ?? (_onCompletedTransactionsRestored = new Subject<Bool>()); }
	}
	
	public void AddPayment(IIAPProduct product)
	{
		_impl.AddPayment(product);
	}

	public void RestoreCompletedTransactions()
	{		
		// A null subject means no caller has read onRestoreCompletedTransactions yet, so the
		// notification is skipped before the call is delegated.
		if (_onRestoreCompletedTransactions != null)
			_onRestoreCompletedTransactions.OnNext(Unit.Default);
		
		_impl.RestoreCompletedTransactions();
	}
	
	public void FinishTransaction(IAPPaymentTransaction transaction)
	{
		_impl.FinishTransaction(transaction);
	}
	
	private static IImpl CreateImpl()
	{
		return new EditorImpl();
	}

	private void Awake()
	{ 
		_impl = CreateImpl();
		_impl.New(gameObject);
	}
	
	private void OnDestroy()
	{
		_impl.Release();
	}
	
	private IImpl _impl;

	private Subject<IAPPaymentTransaction> _onTransactionUpdated;
	private Subject<Unit> _onRestoreCompletedTransactions;
	private Subject<Bool> _onCompletedTransactionsRestored;

	/// <summary>
	/// New receives the host GameObject in Awake, before any other call, and Release is called from
	/// OnDestroy.
	/// </summary>
	private interface IImpl
	{
		void New(GameObject gameObject);
		void Release();
		void AddPayment(IIAPProduct product);
		void RestoreCompletedTransactions();
		void FinishTransaction(IAPPaymentTransaction transaction);
	}
	
	private class EditorImpl : IImpl
	{
		public void New(GameObject gameObject)
		{ }
		
		public void Release()
		{ 
		}
		
		public void AddPayment(IIAPProduct product)
		{ }
		
		public void RestoreCompletedTransactions()
		{ }
		
		public void FinishTransaction(IAPPaymentTransaction transaction)
		{ }
	}
}
