/*
 * Keeps a map from service type to one service object and hands it out through
 * IServiceProvider.GetService. Adding a type that is already present keeps the first object;
 * removing an absent type does nothing, and asking for one returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.FenleVel;

[EditorBrowsable(EditorBrowsableState.Never)]
public class ServiceBag : IServiceProvider
{
    private Dictionary<Type, object> _services = new Dictionary<Type, object>();

    public void AddService(Type serviceType, object service)
    {
        if (!_services.ContainsKey(serviceType))
        {
            _services.Add(serviceType, service);
        }
    }

    public void RemoveService(Type serviceType)
    {
        if (_services.ContainsKey(serviceType))
        {
            _services.Remove(serviceType);
        }
    }

    public object GetService(Type serviceType)
    {
        if (_services.ContainsKey(serviceType))
        {
            return _services[serviceType];
        }
        return null;
    }
}
