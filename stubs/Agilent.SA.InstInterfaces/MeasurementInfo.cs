// Stand-in for the instrument's description of a measurement, kept in memory. The first view is the
// preset view, and active until another is made active; only user views can be removed.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class MeasurementInfo : IMeasurementInfo
    {
        public MeasurementInfo(string name, params IViewInfo[] viewInfos)
        {
            Name = name;
            ViewInfos = new List<IViewInfo>(viewInfos);
            PresetViewInfo = viewInfos.Length > 0 ? viewInfos[0] : null;
            ActiveViewInfo = PresetViewInfo;
        }

        public string Name { get; private set; }
        public List<IViewInfo> ViewInfos { get; private set; }
        public IViewInfo ActiveViewInfo { get; set; }
        public IViewInfo PresetViewInfo { get; private set; }

        public bool TryGetViewInfo(string name, out IViewInfo viewInfo)
        {
            viewInfo = ViewInfos.Find(v => v.Name == name);
            return viewInfo != null;
        }

        public void AddUserViewInfo(IViewInfo viewInfo)
        {
            ViewInfos.Add(viewInfo);
        }

        public void RemoveUserViewInfo(IViewInfo viewInfo)
        {
            if (viewInfo != null && viewInfo.IsUserGen)
                ViewInfos.Remove(viewInfo);
        }
    }
}
