// Stand-in for the framework's service context: the services of a view, kept by type.
using System;
using System.Collections.Concurrent;

namespace Keysight.XFramework.Common
{
    public class ServiceContext : IUiServiceProvider
    {
        private readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

        public void Add<T>(T service) where T : class
        {
            _services[typeof(T)] = service;
        }

        public T Get<T>() where T : class
        {
            return (T)GetService(typeof(T));
        }

        public object GetService(Type serviceType)
        {
            object service;
            return serviceType != null && _services.TryGetValue(serviceType, out service) ? service : null;
        }
    }
}
