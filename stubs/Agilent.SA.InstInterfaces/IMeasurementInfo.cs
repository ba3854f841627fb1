// Stand-in for the instrument's description of a measurement: its name, its views, the one shown
// (active) and the one a preset shows; user views are added and removed.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public interface IMeasurementInfo
    {
        string Name { get; }

        List<IViewInfo> ViewInfos { get; }

        IViewInfo ActiveViewInfo { get; set; }

        IViewInfo PresetViewInfo { get; }

        bool TryGetViewInfo(string name, out IViewInfo viewInfo);

        void AddUserViewInfo(IViewInfo viewInfo);

        void RemoveUserViewInfo(IViewInfo viewInfo);
    }
}
