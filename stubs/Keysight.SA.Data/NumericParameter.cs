// Stand-in for the instrument's numeric parameter: the value is a double held inside [MinValue, MaxValue];
// its text form is engineering notation with the parameter's unit ("26.5 GHz"), and text is parsed back
// with SI prefixes. Steps and the knob use the step providers. NaN (an empty value) is refused unless allowed.
using System;
using System.Globalization;
using Keysight.Ccl.Api.UI;
using Keysight.XFramework.Common;

namespace Keysight.SA.Data
{
    public class NumericParameter : Parameter, INumericParameter
    {
        private double _min = double.MinValue;
        private double _max = double.MaxValue;
        private string _formatString;

        public NumericParameter(string key = null, double value = 0, string unit = "")
            : base(key, value)
        {
            Unit = unit ?? string.Empty;
            RpgTicksPerRevolution = 240;
        }

        /// <summary>The base unit that the text form carries ("Hz", "dBm", "s").</summary>
        public string Unit { get; set; }

        public double MinValue
        {
            get { return _min; }
            set { _min = value; Value = Value; }
        }

        public double MaxValue
        {
            get { return _max; }
            set { _max = value; Value = Value; }
        }

        public string DisplayName
        {
            get { return Key; }
        }

        public string FormatString
        {
            get { return _formatString ?? "{0:I4}" + Unit; }
            set { _formatString = value; }
        }

        public bool NanAllowed { get; set; }

        public IStepProvider StepProvider { get; set; }
        public IStepProvider RpgProvider { get; set; }
        public int RpgTicksPerRevolution { get; set; }

        public string FormatValue(string format)
        {
            return string.Format(NumericFormat.Instance, format, Value);
        }

        public void StepUp()
        {
            if (StepProvider != null)
                Value = StepProvider.Step(Convert.ToDouble(Value), 1);
        }

        public void StepDown()
        {
            if (StepProvider != null)
                Value = StepProvider.Step(Convert.ToDouble(Value), -1);
        }

        public void RpgStep(int steps)
        {
            var provider = RpgProvider ?? StepProvider;
            if (provider != null)
                Value = provider.Step(Convert.ToDouble(Value), steps);
        }

        protected override object Coerce(object value)
        {
            var v = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (double.IsNaN(v) && !NanAllowed)
                throw new ConstraintException(string.Format("{0}: a number is required", Key));
            if (v < _min)
                v = _min;
            if (v > _max)
                v = _max;
            return v;
        }

        protected override string Format(object value)
        {
            return FormatValue(FormatString);
        }

        protected override object Parse(string text)
        {
            double value;
            string unit;
            if (!NumericParser.Parse(text, ValueConverterCulture.InvariantCulture, out value, out unit))
                throw new FormatException("Not a number: " + text);
            return value * Keysight.XFramework.Common.Unit.MultiplierOf(unit, Unit);
        }
    }
}
