// Stand-in for the framework's unit set: the unit terminations a value may be entered and shown with, the first being the base.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Common
{
    public class Units : IEquatable<Units>
    {
        private readonly string[] _terms;

        public static readonly Units NoUnits = new Units(new string[0]);

        private Units(string[] terms)
        {
            _terms = terms;
        }

        public IReadOnlyList<string> Terminations { get { return _terms; } }

        public static Units ParseWithoutSemantics(string[] terms)
        {
            return new Units((terms ?? new string[0]).ToArray());
        }

        public bool Equals(Units other)
        {
            return other != null && _terms.SequenceEqual(other._terms);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Units);
        }

        public override int GetHashCode()
        {
            return string.Join("|", _terms).GetHashCode();
        }

        public override string ToString()
        {
            return string.Join(",", _terms);
        }
    }
}
