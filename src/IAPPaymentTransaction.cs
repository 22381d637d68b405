/*
 * Wraps a native transaction pointer and reads its fields through the implementation chosen by
 * CreateImpl, which always returns the editor variant. That variant ignores the pointer and
 * reports a failed transaction with an unknown error and null identifiers, so code reading a
 * transaction in the editor always sees a failure.
 */
using System;

public class IAPPaymentTransaction
{
	public IntPtr ptr
	{
		get { return _me; }
	}

	public string transactionId
	{
		get { return _impl.transactionId; }
	}
	
	public SKPaymentTransactionState transactionState
	{
		get { return _impl.transactionState; }
	}
	
	public string paymentProductIdentifier
	{
		get { return _impl.paymentProductIdentifier; }
	}
	
	public SKError errorCode
	{
		get { return _impl.errorCode; }
	}

	public IAPPaymentTransaction(IntPtr ptr)
	{
		_me = ptr;
		_impl = CreateImpl(_me);
	}
	
	private static IImpl CreateImpl(IntPtr ptr)
	{
		return new EditorImpl();
	}
	
	private IntPtr _me = IntPtr.Zero;
	private IImpl _impl;

	private interface IImpl
	{
		string transactionId { get; }
		SKPaymentTransactionState transactionState { get; }
		string paymentProductIdentifier { get; }
		SKError errorCode { get; }
	}
	
	private class EditorImpl : IImpl
	{
		public string transactionId
		{
			get { return null; }
		}

		public SKPaymentTransactionState transactionState
		{
			get { return SKPaymentTransactionState.SKPaymentTransactionStateFailed; }
		}

		public string paymentProductIdentifier
		{
			get { return null; }
		}

		public SKError errorCode
		{
			get { return SKError.SKErrorUnknown; }
		}
	}
}
