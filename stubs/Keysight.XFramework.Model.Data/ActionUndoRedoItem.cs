// Stand-in for the framework's undo/redo record of an action run on a measurement: a named record (the undo
// manager is handed the action with it).
using System;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;

namespace Keysight.XFramework.Model.Data
{
    public class ActionUndoRedoItem : UndoRedoItem
    {
        public ActionUndoRedoItem(IMeasurement measurement, string label, Func<string> labelFunc, Action action)
            : base(label, labelFunc)
        {
        }
    }
}
