// Stand-in for the framework's cascading menu node: a value with its label and child nodes.
using System;
using System.Collections.Generic;

namespace Keysight.XFramework.Controls
{
    public class XCascadingListNode
    {
        private readonly List<XCascadingListNode> _children = new List<XCascadingListNode>();

        public XCascadingListNode(object value, Func<string> labelFunc, IEnumerable<XCascadingListNode> children)
        {
            Value = value;
            LabelFunc = labelFunc;
            if (children != null)
                _children.AddRange(children);
        }

        public object Value { get; private set; }

        public Func<string> LabelFunc { get; private set; }

        public IReadOnlyList<XCascadingListNode> Children
        {
            get { return _children; }
        }

        public void Add(XCascadingListNode child)
        {
            _children.Add(child);
        }
    }
}
