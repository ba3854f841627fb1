// Stand-in for the instrument's undo/redo record: the parameter values before and after one change.
using System;
using System.Collections.Generic;
using Keysight.SA.Data;

namespace Agilent.SA.InstInterfaces
{
    public class UndoRedoItem
    {
        internal readonly List<Tuple<IParameter, object, object>> Changes = new List<Tuple<IParameter, object, object>>();

        public UndoRedoItem(string name, Func<string> labelFunc)
        {
            Name = name;
            LabelFunc = labelFunc;
        }

        public string Name { get; private set; }

        public Func<string> LabelFunc { get; private set; }

        /// <summary>The parameters whose values the change altered.</summary>
        public IEnumerable<IParameter> Parameters
        {
            get { return Changes.ConvertAll(c => c.Item1); }
        }
    }
}
