/*
 * Holds an item name and a label-producing function, both set once in the constructor and
 * read-only afterwards.
 */
using System;

namespace Xsa.Presentation
{
    public class GestureUndoRedoInfo
    {
        public string ItemName
        {
            get;
            private set;
        }

        public Func<string> LabelFunc
        {
            get;
            private set;
        }

        public GestureUndoRedoInfo(string itemName, Func<string> labelFunc)
        {
            ItemName = itemName;
            LabelFunc = labelFunc;
        }
    }
}
