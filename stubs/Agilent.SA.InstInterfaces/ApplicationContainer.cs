// Stand-in for the instrument's application container, filled by the host.
using System.Collections;
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class ApplicationContainer : IApplicationContainer
    {
        private readonly Dictionary<string, IApplicationInfo> _catalog = new Dictionary<string, IApplicationInfo>();

        public object CurrentApplication { get; set; }

        public IApplicationInfo CurrentApplicationInfo
        {
            get { return CurrentApplication as IApplicationInfo; }
        }

        public IDictionary Catalog
        {
            get { return _catalog; }
        }

        public void Add(IApplicationInfo info)
        {
            _catalog[info.Name] = info;
        }
    }
}
