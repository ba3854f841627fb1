// Stand-in for the instrument's service registry; the host (or a test) registers the services.
using System;
using System.Collections.Concurrent;

namespace Agilent.SA.InstInterfaces
{
    public static class InstrumentServiceProvider
    {
        private static readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

        /// <summary>The service registered as T, or null.</summary>
        public static T GetService<T>() where T : class
        {
            object service;
            return _services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }

        public static void Register<T>(T service) where T : class
        {
            _services[typeof(T)] = service;
        }

        public static void Unregister<T>() where T : class
        {
            object service;
            _services.TryRemove(typeof(T), out service);
        }
    }
}
