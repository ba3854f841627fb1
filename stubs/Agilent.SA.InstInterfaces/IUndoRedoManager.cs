// Stand-in for the instrument's undo/redo manager: a change is run through it, recorded, and can be undone and redone.
using System;
using Keysight.SA.Data;
using Keysight.XFramework.Model.Data;

namespace Agilent.SA.InstInterfaces
{
    public interface IUndoRedoManager
    {
        bool CanUndo { get; }
        bool CanRedo { get; }
        UndoRedoItem UndoItem { get; }
        UndoRedoItem RedoItem { get; }

        event EventHandler UndoRedoListsChanged;

        /// <summary>Runs a change of a parameter; ignoreDependents records that parameter only.</summary>
        void TransactChange(IParameter parameter, Func<string> labelFunc, Action change, bool ignoreDependents);

        /// <summary>Runs a named change (an action); ignoreDependents records no parameter.</summary>
        void TransactChange(string name, Func<string> labelFunc, Action change, bool ignoreDependents);

        /// <summary>Runs a change known by its label (a key press), recording every parameter it altered.</summary>
        void TransactChange(Func<string> labelFunc, Action change);

        /// <summary>Runs an action on a measurement, recorded under the item's label.</summary>
        void TransactChange(ActionUndoRedoItem item, Action change);

        /// <summary>The change Undo would take back, or null.</summary>
        object PeekUndo();

        /// <summary>The change Redo would run again, or null.</summary>
        object PeekRedo();

        void Undo();
        void Redo();
    }
}
