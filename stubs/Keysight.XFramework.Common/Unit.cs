// Stand-in for the framework's unit helpers: SI prefixes and their multipliers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Keysight.XFramework.Common
{
    public static class Unit
    {
        private static readonly Dictionary<string, double> Prefixes = new Dictionary<string, double>
        {
            { "T", 1e12 }, { "G", 1e9 }, { "M", 1e6 }, { "k", 1e3 }, { "m", 1e-3 },
            { "u", 1e-6 }, { "\u00B5", 1e-6 }, { "\u03BC", 1e-6 }, { "n", 1e-9 }, { "p", 1e-12 }, { "f", 1e-15 }
        };

        /// <summary>
        /// The multiplier of an SI prefix ("G" gives 1e9). Anything else gives false and a multiplier of 1.
        /// With ignoreCase, letters match in either case and "M" is milli, as in SCPI.
        /// </summary>
        public static bool SIPrefixToMultiplier(string prefix, bool ignoreCase, out double multiplier)
        {
            multiplier = 1;
            if (string.IsNullOrEmpty(prefix))
                return false;
            if (ignoreCase)
                prefix = prefix.ToUpperInvariant() == "M" ? "m" : Prefixes.Keys.FirstOrDefault(p => string.Equals(p, prefix, StringComparison.OrdinalIgnoreCase)) ?? prefix;
            if (Prefixes.TryGetValue(prefix, out multiplier))
                return true;
            multiplier = 1;
            return false;
        }

        /// <summary>The multiplier of unit text against a base unit: "GHz" against "Hz" is 1e9, "" and "Hz" are 1.</summary>
        internal static double MultiplierOf(string unitText, string baseUnit)
        {
            if (string.IsNullOrEmpty(unitText))
                return 1;
            var prefix = !string.IsNullOrEmpty(baseUnit) && unitText.EndsWith(baseUnit, StringComparison.Ordinal)
                ? unitText.Substring(0, unitText.Length - baseUnit.Length)
                : unitText;
            double multiplier;
            if (prefix.Length == 0)
                return 1;
            if (SIPrefixToMultiplier(prefix, false, out multiplier))
                return multiplier;
            throw new FormatException("Unknown unit: " + unitText);
        }

        /// <summary>The unprefixed termination of a unit set ("Hz" of GHz, MHz, kHz, Hz), else its first one.</summary>
        internal static string BaseOf(Units units)
        {
            if (units == null || units.Terminations.Count == 0)
                return string.Empty;
            double multiplier;
            return units.Terminations.FirstOrDefault(t => units.Terminations.Any(o => o.Length == t.Length + 1 && o.EndsWith(t, StringComparison.Ordinal)
                       && SIPrefixToMultiplier(o.Substring(0, 1), false, out multiplier)))
                   ?? units.Terminations[0];
        }
    }
}
