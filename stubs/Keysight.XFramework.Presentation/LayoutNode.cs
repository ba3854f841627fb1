// Stand-in for the framework's result-set layout node: a horizontal (H) or vertical (V) split of child
// nodes, or a leaf (L) window holding a result; each has a size relative to its siblings (1 when none
// is given). Leaves are numbered from 1 in the order of the layout text, which ToString gives back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public class LayoutNode
    {
        public LayoutNode(char kind, double size)
        {
            Kind = kind;
            Size = size;
            Children = new List<LayoutNode>();
        }

        /// <summary>'H', 'V' or 'L'.</summary>
        public char Kind { get; private set; }
        public double Size { get; set; }
        public List<LayoutNode> Children { get; private set; }
        public int Ordinal { get; internal set; }
        public object Content { get; set; }

        public bool IsLeaf
        {
            get { return Kind == 'L'; }
        }

        public IEnumerable<LayoutNode> Leaves
        {
            get { return IsLeaf ? new[] { this } : Children.SelectMany(c => c.Leaves); }
        }

        /// <summary>The node as layout text, with its size ("[V 1 [L 0.6] [L 0.4]]").</summary>
        public override string ToString()
        {
            return "[" + Kind + " " + Size.ToString("R", CultureInfo.InvariantCulture) + string.Concat(Children.Select(c => " " + c)) + "]";
        }

        public void ResizeChildren(params GridLength[] sizes)
        {
            if (sizes.Length != Children.Count)
                throw new ArgumentException(string.Format("{0} sizes for {1} children.", sizes.Length, Children.Count));
            for (int i = 0; i < sizes.Length; i++)
                Children[i].Size = sizes[i].Value;
        }
    }
}
