using System;

/// <summary>
/// An iOS in-app product (IAPProduct, IAPProductStub).
/// </summary>
public interface IIAPProduct
{
	IntPtr ptr { get; }
	string productIdentifier { get; }
	string localizedTitle { get; }
	string localizedDescription { get; }
	string formattedPrice { get; }
}

/// <summary>
/// A request for iOS in-app products (IAPProductsRequest, IAPProductsRequestStub).
/// </summary>
public interface IIAPProductsRequest
{
	bool isDone { get; }

	IIAPProduct GetProduct(string productIdentifier);
}

/// <summary>
/// The state of an IAPPaymentTransaction.
/// </summary>
public enum SKPaymentTransactionState
{
	SKPaymentTransactionStateFailed,
}

/// <summary>
/// The error code of an IAPPaymentTransaction.
/// </summary>
public enum SKError
{
	SKErrorUnknown,
}
