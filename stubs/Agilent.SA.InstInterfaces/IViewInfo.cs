// Stand-in for the instrument's description of a view (a result set): its name, label and results.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public interface IViewInfo
    {
        string Name { get; }
        string Label { get; }
        List<IResultInfo> Results { get; }

        void AddResult(IResultInfo result);

        /// <summary>Removes the result of that name, if the view has it.</summary>
        void RemoveResult(string name);
    }
}
