// Stand-in for the instrument's description of a view (a result set): its name, label and results,
// whether the user made it, whether it can be selected, and whether it is being edited as a clone.
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public interface IViewInfo
    {
        string Name { get; }
        string Label { get; }
        List<IResultInfo> Results { get; }
        bool IsUserGen { get; }
        bool IsSelectable { get; }
        bool IsClonedForEdit { get; set; }

        void AddResult(IResultInfo result);

        /// <summary>Removes the result of that name, if the view has it.</summary>
        void RemoveResult(string name);
    }
}
