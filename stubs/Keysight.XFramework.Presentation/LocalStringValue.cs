// Stand-in for the framework's local text value: a text kept by the view layer, with a default shown
// until it is set; a GetFunction, when given, computes the text instead (a view model's name).
using System;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class LocalStringValue : LocalValue<string>, IViewValue
    {
        private string _default;
        private Func<string> _getFunction;

        public LocalStringValue(string name)
            : base(name)
        {
        }

        public string Default
        {
            get { return _default; }
            set
            {
                _default = value;
                OnChanged();
            }
        }

        public Func<string> GetFunction
        {
            get { return _getFunction; }
            set
            {
                _getFunction = value;
                OnChanged();
            }
        }

        public new string Value
        {
            get { return _getFunction != null ? _getFunction() : base.Value ?? _default; }
            set { base.Value = value; }
        }

        public string ValueAsString
        {
            get { return Value; }
            set { Value = value; }
        }

        object IViewValue.Value
        {
            get { return Value; }
            set { Value = (string)value; }
        }
    }
}
