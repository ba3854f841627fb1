// Stand-in for the instrument's description of a measurement, kept in memory.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class MeasurementInfo : IMeasurementInfo
    {
        public MeasurementInfo(string name, params IViewInfo[] viewInfos)
        {
            Name = name;
            ViewInfos = new List<IViewInfo>(viewInfos);
        }

        public string Name { get; private set; }
        public List<IViewInfo> ViewInfos { get; private set; }
    }
}
