// Stand-in for the instrument's display theme parameter.
using System.Collections.Generic;
using Agilent.SA.Types;

namespace Keysight.SA.Data
{
    public interface IUiThemeParameter : IEnumParameter
    {
        new Themes Value { get; }

        /// <summary>The themes that can be chosen.</summary>
        IEnumerable<object> GetUiThemesAsObjects();
    }
}
