// Stand-in for the framework's result-set layout, parsed from its text: "[V [L 0.6] [L 0.4]]" is a
// vertical split of two windows, the first 0.6 high; a split node may carry a size after its letter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Keysight.XFramework.Presentation
{
    public class ResultSetLayout
    {
        private ResultSetLayout(LayoutNode root)
        {
            Root = root;
            int ordinal = 0;
            foreach (var leaf in root.Leaves)
                leaf.Ordinal = ++ordinal;
        }

        public LayoutNode Root { get; private set; }

        public static ResultSetLayout Parse(string text)
        {
            var tokens = new Queue<string>(Regex.Matches(text ?? string.Empty, @"\[|\]|[^\s\[\]]+").Cast<Match>().Select(m => m.Value));
            var root = ParseNode(tokens);
            if (tokens.Count > 0)
                throw new FormatException("Text after the layout: " + text);
            return new ResultSetLayout(root);
        }

        private static LayoutNode ParseNode(Queue<string> tokens)
        {
            if (tokens.Count == 0 || tokens.Dequeue() != "[" || tokens.Count == 0)
                throw new FormatException("A layout node starts with '[' and a kind.");
            var kind = tokens.Dequeue();
            if (kind != "H" && kind != "V" && kind != "L")
                throw new FormatException("Unknown layout node kind: " + kind);
            double size = 1;
            if (tokens.Count > 0 && tokens.Peek() != "[" && tokens.Peek() != "]")
                size = double.Parse(tokens.Dequeue(), CultureInfo.InvariantCulture);
            var node = new LayoutNode(kind[0], size);
            while (tokens.Count > 0 && tokens.Peek() == "[")
                node.Children.Add(ParseNode(tokens));
            if (tokens.Count == 0 || tokens.Dequeue() != "]")
                throw new FormatException("A layout node ends with ']'.");
            if (node.IsLeaf != (node.Children.Count == 0))
                throw new FormatException("Only a split (H or V) has children, and it must have some.");
            return node;
        }
    }
}
