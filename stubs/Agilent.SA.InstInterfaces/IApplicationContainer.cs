// Stand-in for the instrument's application container: the catalog of applications and the current one.
using System.Collections;

namespace Agilent.SA.InstInterfaces
{
    public interface IApplicationContainer
    {
        object CurrentApplication { get; }
        IApplicationInfo CurrentApplicationInfo { get; }

        /// <summary>The applications by name; the values are their IApplicationInfo.</summary>
        IDictionary Catalog { get; }
    }
}
