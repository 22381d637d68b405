/*
 * Type-keyed registry of service objects; components register themselves and others look them up
 * through main, the instance on the object tagged MainServices.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class Services : MonoBehaviour
{
    Dictionary<Type, object> _dict = new Dictionary<Type, object>();
    
    public static Services main
    {
        // The tagged object is searched again on every access.
        get { return GameObject.FindWithTag("MainServices").GetComponent<Services>(); }
    }
    
    public IEnumerable<object> all
    {
        get { return _dict.Values; }
    }
    
    public T GetService<T>()
        where T : class
    {
        return (T)GetService(typeof(T));
    }
    
    public object GetService(Type type)
    {
        object service;
        
        if (_dict.TryGetValue(type, out service))
        {
            return service;
        }
        else
        {
            // A missing service is logged and null is returned instead of throwing.
            Debug.LogError(string.Format("Service of type `{0}' not found.", type), this);
            
            return null;
        }
    }
    
    public void AddService(object service)
    {
        // Keyed by the runtime type; use the overload to register under a base type or interface.
        // Adding the same type twice throws, as Dictionary.Add does.
        AddService(service, service.GetType());
    }
    
    public void AddService(object service, Type type)
    {
        _dict.Add(type, service);
    }
    
    public void RemoveService(Type type)
    {
        _dict.Remove(type);
    }    
}
