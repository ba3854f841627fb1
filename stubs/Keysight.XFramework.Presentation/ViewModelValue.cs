// Stand-in for the framework's view model value: a view value whose value is a view model shown in its place.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ViewModelValue<T> : LocalValue<T>
    {
        public ViewModelValue(string name)
            : base(name)
        {
        }
    }
}
