// Stand-in for the Android native plugin's in-app billing (AndroidInAppPurchaseManager and its
// events, inventory, settings and templates). No Google Play: setup and product retrieval answer a
// frame later with the events the store listens for, the products being the ids in
// AndroidNativeSettings with no details but their SKU; a purchase answers unpaid (not successful).
// A product counts as bought only after a test's own AndroidInventory.MarkPurchased.
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public static class Singletone<T> where T : new()
{
    public static readonly T instance = new T();
}

public class AndroidNativeSettings
{
    public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();

    public List<string> InAppProducts = new List<string>();
}

public delegate void EventHandlerFunction();

public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
    public object data;
}

public class BillingResult
{
    public bool isSuccess;
    public GooglePurchaseTemplate purchase;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string title;
    public string description;
    public string price;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class AndroidInventory
{
    readonly Dictionary<string, GoogleProductTemplate> _products = new Dictionary<string, GoogleProductTemplate>();
    readonly HashSet<string> _purchased = new HashSet<string>();

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return _products.GetValueOrDefault(SKU);
    }

    public bool IsProductPurchased(string SKU)
    {
        return _purchased.Contains(SKU);
    }

    internal void AddProduct(GoogleProductTemplate product)
    {
        _products[product.SKU] = product;
    }

    /// <summary>For tests only: marks a product bought.</summary>
    public void MarkPurchased(string SKU)
    {
        Debug.Log("AndroidInventory: " + SKU + " marked purchased by a test");
        _purchased.Add(SKU);
    }
}

public class AndroidInAppPurchaseManager
{
    public readonly AndroidInventory inventory = new AndroidInventory();

    readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

    public void addEventListener(string eventName, EventHandlerFunction handler)
    {
        _listeners[eventName] = Delegate.Combine(_listeners.GetValueOrDefault(eventName), handler);
    }

    public void addEventListener(string eventName, DataEventHandlerFunction handler)
    {
        _listeners[eventName] = Delegate.Combine(_listeners.GetValueOrDefault(eventName), handler);
    }

    public void removeEventListener(string eventName, EventHandlerFunction handler)
    {
        _listeners[eventName] = Delegate.Remove(_listeners.GetValueOrDefault(eventName), handler);
    }

    public void removeEventListener(string eventName, DataEventHandlerFunction handler)
    {
        _listeners[eventName] = Delegate.Remove(_listeners.GetValueOrDefault(eventName), handler);
    }

    public void loadStore()
    {
        Debug.Log("AndroidInAppPurchaseManager: loadStore");
        DispatchLater("on_billing_setup_finished", new BillingResult { isSuccess = true });
    }

    public void retrieveProducDetails()
    {
        Debug.Log("AndroidInAppPurchaseManager: retrieveProducDetails " + string.Join(", ", AndroidNativeSettings.Instance.InAppProducts));
        foreach (var sku in AndroidNativeSettings.Instance.InAppProducts)
            inventory.AddProduct(new GoogleProductTemplate { SKU = sku });
        DispatchLater("on_retrieve_produc_finished", new BillingResult { isSuccess = true });
    }

    public void purchase(string SKU)
    {
        Debug.Log("AndroidInAppPurchaseManager: purchase " + SKU + " (answers unpaid)");
        DispatchLater("on_product_purchased", new BillingResult { isSuccess = false });
    }

    void DispatchLater(string eventName, object data)
    {
        Observable.NextFrame().Subscribe(_ =>
        {
            switch (_listeners.GetValueOrDefault(eventName))
            {
                case EventHandlerFunction handler:
                    handler();
                    break;
                case DataEventHandlerFunction handler:
                    handler(new CEvent { data = data });
                    break;
            }
        });
    }
}
