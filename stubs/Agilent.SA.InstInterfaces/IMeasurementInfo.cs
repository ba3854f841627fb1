// Stand-in for the instrument's description of a measurement: its name and its views.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public interface IMeasurementInfo
    {
        string Name { get; }

        List<IViewInfo> ViewInfos { get; }
    }
}
