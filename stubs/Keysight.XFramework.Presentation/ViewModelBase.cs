// Stand-in for the framework's view model base: keeps its view values by name.
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation.Generic;

namespace Keysight.XFramework.Presentation
{
    public class ViewModelBase : IViewModel
    {
        private readonly ViewValueCollection _values = new ViewValueCollection();

        public IViewValueCollection Values
        {
            get { return _values; }
        }

        public void AddValue(IViewValue value)
        {
            _values.Add(value.Name, value);
        }

        public void AddValue(string key, IViewValue value)
        {
            _values.Add(key, value);
        }
    }
}
