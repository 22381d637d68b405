/*
 * Wraps a native product pointer and exposes its identifier, title, description and price through
 * the implementation from CreateImpl. CreateImpl always returns the editor variant, which ignores
 * the pointer and returns null for every string, so only ptr carries the value passed to the
 * constructor.
 */
using System;

public class IAPProduct : IIAPProduct
{
	public IntPtr ptr
	{
		get { return _me; }
	}

	public string productIdentifier
	{
		get { return _impl.productIdentifier; }
	}
	
	public string localizedTitle
	{
		get { return _impl.localizedTitle; }
	}
	
	public string localizedDescription
	{
		get { return _impl.localizedDescription; }
	}
	
	public string formattedPrice
	{
		get { return _impl.formattedPrice; }
	}
	
	public IAPProduct(IntPtr ptr)
	{
		_me	= ptr;
		_impl = CreateImpl(_me);
	}
	
	private static IImpl CreateImpl(IntPtr ptr)
	{
		return new EditorImpl();
	}
	
	private IntPtr _me;
	private IImpl _impl;

	private interface IImpl
	{
		string productIdentifier { get; }
		string localizedTitle { get; }
		string localizedDescription { get; }
		string formattedPrice { get; }
	}
	
	private class EditorImpl : IImpl
	{
		public string productIdentifier
		{
			get { return null; }
		}

		public string localizedTitle
		{
			get { return null; }
		}

		public string localizedDescription
		{
			get { return null; }
		}

		public string formattedPrice
		{
			get { return null; }
		}
	}
}
