// Stand-in for the instrument's undo/redo manager. Each change is run and recorded as the values it
// altered: the changed parameter, plus (unless dependents are ignored) every parameter of the state
// dictionary. Undo puts the old values back, Redo the new ones. A change run inside another is part of it.
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.SA.Data;
using Keysight.XFramework.Model.Data;

namespace Agilent.SA.InstInterfaces
{
    public class UndoRedoManager : IUndoRedoManager
    {
        private readonly IDataDictionary _state;
        private readonly Stack<UndoRedoItem> _undo = new Stack<UndoRedoItem>();
        private readonly Stack<UndoRedoItem> _redo = new Stack<UndoRedoItem>();
        private int _depth;

        public UndoRedoManager(IDataDictionary state = null)
        {
            _state = state;
        }

        public bool CanUndo { get { return _undo.Count > 0; } }
        public bool CanRedo { get { return _redo.Count > 0; } }
        public UndoRedoItem UndoItem { get { return CanUndo ? _undo.Peek() : null; } }
        public UndoRedoItem RedoItem { get { return CanRedo ? _redo.Peek() : null; } }

        public event EventHandler UndoRedoListsChanged;

        public void TransactChange(IParameter parameter, Func<string> labelFunc, Action change, bool ignoreDependents)
        {
            Transact(parameter != null ? parameter.Key : null, labelFunc, change, Tracked(parameter, ignoreDependents));
        }

        public void TransactChange(string name, Func<string> labelFunc, Action change, bool ignoreDependents)
        {
            Transact(name, labelFunc, change, Tracked(null, ignoreDependents));
        }

        public void TransactChange(Func<string> labelFunc, Action change)
        {
            TransactChange(labelFunc(), labelFunc, change, false);
        }

        public void TransactChange(ActionUndoRedoItem item, Action change)
        {
            TransactChange(item.Name, item.LabelFunc, change, false);
        }

        public object PeekUndo()
        {
            return UndoItem;
        }

        public object PeekRedo()
        {
            return RedoItem;
        }

        public void Undo()
        {
            if (!CanUndo)
                return;
            var item = _undo.Pop();
            foreach (var c in Enumerable.Reverse(item.Changes))
                c.Item1.Value = c.Item2;
            _redo.Push(item);
            OnListsChanged();
        }

        public void Redo()
        {
            if (!CanRedo)
                return;
            var item = _redo.Pop();
            foreach (var c in item.Changes)
                c.Item1.Value = c.Item3;
            _undo.Push(item);
            OnListsChanged();
        }

        private List<IParameter> Tracked(IParameter parameter, bool ignoreDependents)
        {
            var tracked = new List<IParameter>();
            if (parameter != null)
                tracked.Add(parameter);
            if (!ignoreDependents && _state != null)
                tracked.AddRange(_state.Keys.Select(k => _state.SafeGet<IParameter>(k)).Where(p => p != null && p != parameter));
            return tracked;
        }

        private void Transact(string name, Func<string> labelFunc, Action change, List<IParameter> tracked)
        {
            if (_depth > 0)
            {
                change();
                return;
            }
            var before = tracked.Select(p => p.Value).ToList();
            _depth++;
            try
            {
                change();
            }
            finally
            {
                _depth--;
            }
            var item = new UndoRedoItem(name, labelFunc);
            for (int i = 0; i < tracked.Count; i++)
            {
                if (!Equals(before[i], tracked[i].Value))
                    item.Changes.Add(Tuple.Create(tracked[i], before[i], tracked[i].Value));
            }
            _undo.Push(item);
            _redo.Clear();
            OnListsChanged();
        }

        private void OnListsChanged()
        {
            UndoRedoListsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
