// Stand-in for the instrument's description of a view, kept in memory.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class ViewInfo : IViewInfo
    {
        public ViewInfo(string name, string label)
            : this(name, label, true, null)
        {
        }

        public ViewInfo(string name, string label, bool isSelectable, object tag)
        {
            Name = name;
            Label = label;
            IsSelectable = isSelectable;
            Results = new List<IResultInfo>();
        }

        public string Name { get; private set; }
        public string Label { get; private set; }
        public List<IResultInfo> Results { get; private set; }
        public bool IsUserGen { get; set; }
        public bool IsSelectable { get; private set; }
        public bool IsClonedForEdit { get; set; }

        public void AddResult(IResultInfo result)
        {
            Results.Add(result);
        }

        public void RemoveResult(string name)
        {
            Results.RemoveAll(r => r.Name == name);
        }
    }
}
