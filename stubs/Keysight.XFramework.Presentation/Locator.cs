// Stand-in for the framework's view locator: the path of names that leads from the root view model
// to a view model ("Root/Meas/Frequency"); two locators with the same path are equal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Presentation
{
    public sealed class Locator : IEquatable<Locator>
    {
        private readonly string[] _tokens;

        public Locator(params string[] tokens)
        {
            _tokens = tokens ?? new string[0];
        }

        /// <summary>The last name of the path ("" for the empty path).</summary>
        public string LeafTokenName
        {
            get { return _tokens.Length > 0 ? _tokens[_tokens.Length - 1] : string.Empty; }
        }

        public Locator CreateChild(string name)
        {
            return new Locator(_tokens.Concat(new[] { name }).ToArray());
        }

        /// <summary>A child of an indexed kind ("Trace" and 2 give "Trace2").</summary>
        public Locator CreateChild(string name, int index)
        {
            return CreateChild(name + index);
        }

        public static Locator Combine(Locator locator, string name)
        {
            return (locator ?? new Locator()).CreateChild(name);
        }

        public bool Equals(Locator other)
        {
            return other != null && _tokens.SequenceEqual(other._tokens);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Locator);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return string.Join("/", _tokens);
        }
    }
}
