// Stand-in for the instrument's display theme parameter: the themes that can be chosen are its enabled members.
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.Types;

namespace Keysight.SA.Data
{
    public class UiThemeParameter : EnumParameter<Themes>, IUiThemeParameter
    {
        public UiThemeParameter(string key)
            : base(key)
        {
        }

        public IEnumerable<object> GetUiThemesAsObjects()
        {
            return Members.GetEnumMemberInfo().Where(m => m.Enabled).Select(m => m.EnumValue).ToList();
        }
    }
}
