// Stand-in for the framework's view attribute: names the view class that shows a view model.
using System;

namespace Keysight.XFramework.Presentation
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ViewAttribute : Attribute
    {
        public ViewAttribute(Type viewType)
        {
            ViewType = viewType;
        }

        public Type ViewType { get; private set; }
    }
}
