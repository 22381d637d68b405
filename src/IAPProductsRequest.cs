/*
 * Wraps a product-details request built from a list of ids and caches each IAPProduct by id after
 * the first lookup. The editor implementation, the only one CreateImpl returns, never finishes and
 * yields null products. The implementation is released once, through either Dispose or the
 * finalizer.
 */
using System;
using System.Collections.Generic;

public class IAPProductsRequest : IDisposable, IIAPProductsRequest
{
	public IAPProductsRequest(params string[] productIdentifiers)
	{
		_impl = CreateImpl();
		_impl.New(productIdentifiers);
	}

	~IAPProductsRequest()
	{
		Dispose(false);
	}

	#region IIAPProductsRequest


	public bool isDone
	{
		get
		{
			if (_disposed)
				throw new ObjectDisposedException(string.Empty);

			return _impl.isDone;
		}
	}

	public IIAPProduct GetProduct(string productId)
	{
		if (_disposed)
			throw new ObjectDisposedException(string.Empty);

		IAPProduct product;
		// A null result is cached as well, so a repeated lookup of the same id does not ask the
		// implementation again.
		if (!_products.TryGetValue(productId, out product))
		{
			product = _impl.GetProduct(productId);
			_products.Add(productId, product);
		}
		return product;
	}

	#endregion

	#region IDisposable

	public void Dispose()
	{
		// A second call to Dispose throws here, whereas Dispose(bool) simply returns early.
		if (_disposed)
			throw new ObjectDisposedException(string.Empty);

		Dispose(true);
		GC.SuppressFinalize(this); // ファイナライザを実行しない。
	}

	#endregion
	
	private static IImpl CreateImpl()
	{
		return new EditorImpl();
	}

	protected virtual void Dispose(bool disposing)
	{
		if (_disposed)
			return;
		
		_impl.Release();
		_disposed = true;
	}
	
	private IImpl _impl;
	private bool _disposed;
	private Dictionary<string, IAPProduct> _products = new Dictionary<string, IAPProduct>();

	private interface IImpl
	{
		bool isDone { get; }

		void New(string[] productIdentifiers);
		void Release();
		IAPProduct GetProduct(string productId);
	}
	
	private class EditorImpl : IImpl
	{
		public bool isDone
		{
			get { return false; }
		}

		public void New(string[] productIdentifiers)
		{ }
		
		public void Release()
		{
		}

		public IAPProduct GetProduct(string productId)
		{
			return null;
		}
	}
}
