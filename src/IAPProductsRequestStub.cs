/*
 * Provides test doubles for a product request and a product. The request holds fixed products
 * keyed by identifier and reports done once a delay has passed since construction, while each
 * product is a plain value holder whose ptr is always zero.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

public class IAPProductsRequestStub : IIAPProductsRequest
{
	public IAPProductsRequestStub(IAPProductStub[] products, TimeSpan delay)
	{
		// ToDictionary throws if two products share an identifier or an identifier is null.
		_products = products.ToDictionary(p => p.productIdentifier);
		_createdAt = DateTime.UtcNow;
		_delay = delay;
	}

	#region IIAPProductsRequest
	
	public bool isDone
	{
		// Compares against the UTC clock; for example, a two-second delay keeps isDone false until
		// two seconds after construction. GetProduct does not wait for this.
		get { return DateTime.UtcNow >= _createdAt + _delay; }
	}

	public IIAPProduct GetProduct(string productIdentifier)
	{
		IAPProductStub product;
		if (_products.TryGetValue(productIdentifier, out product))
			return product;
		return null;
	}
	
	#endregion
	
	private Dictionary<string, IAPProductStub> _products;
	private DateTime _createdAt;
	private TimeSpan _delay;
}

public class IAPProductStub : IIAPProduct
{
	public IAPProductStub(string productIdentifier, string localizedTitle, string localizedDescription, string formattedPrice)
	{
		_productIdentifier = productIdentifier;
		_localizedTitle = localizedTitle;
		_localizedDescription = localizedDescription;
		_formattedPrice = formattedPrice;
	}
	
	public IntPtr ptr
	{
		get { return IntPtr.Zero; }
	}
	
	public string productIdentifier
	{
		get { return _productIdentifier; }
	}
	
	public string localizedTitle
	{
		get { return _localizedTitle; }
	}
	
	public string localizedDescription
	{
		get { return _localizedDescription; }
	}
	
	public string formattedPrice
	{
		get { return _formattedPrice; }
	}

	private string _productIdentifier;
	private string _localizedTitle;
	private string _localizedDescription;
	private string _formattedPrice;
}
