// Stand-in for the framework's undo/redo record of an action run on a measurement.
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
            Measurement = measurement;
            Action = action;
        }

        public IMeasurement Measurement { get; private set; }
        public Action Action { get; private set; }
    }
}
