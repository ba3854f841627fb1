namespace Xsa.Presentation
{
    using System;
    using System.Collections.Generic;
    using Keysight.XFramework.Common;

    /// <summary>
    /// Boolean IViewValue that allows changing true and false labels
    /// </summary>
    public class LocalBoolValueEx : LocalValueEx<bool>, IEnumViewValue
    {
        private Func<string> _falseLabel;
        private Func<string> _trueLabel;
        private Func<string> _falseLabelNote;
        private Func<string> _trueLabelNote;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the name for this object (used for logging)</param>
        public LocalBoolValueEx(string name)
            : base(name)
        {
            // Keeps a converter the base constructor may already have set; only falls back to a
            // default BoolConverter when none exists.
            Converter = Converter ?? new BoolConverter();
        }

        /// <summary>
        /// label to be shown when value is false - this will call OnMetadataChanged upon updating the ValueConverter
        /// </summary>
        public Func<string> FalseLabel
        {
            get
            {
                return _falseLabel;
            }
            set
            {
                _falseLabel = value;
                LabelsChanged();
            }
        }
        
        /// <summary>
        /// label to be shown when the value is true - this will call OnMetadataChanged upon updating the ValueConverter
        /// </summary>
        public Func<string> TrueLabel
        {
            get
            {
                return _trueLabel;
            }
            set
            {
                _trueLabel = value;
                LabelsChanged();
            }
        }

        /// <summary>
        /// label note to be shown when value is false - this will call OnMetadataChanged upon updating the ValueConverter
        /// </summary>
        public Func<string> FalseLabelNote
        {
            get
            {
                return _falseLabelNote;
            }
            set
            {
                _falseLabelNote = value;
                LabelsChanged();
            }
        }
        
        /// <summary>
        /// Label note to be shown when the value is true - this will call OnMetadataChanged upon updating the ValueConverter
        /// </summary>
        public Func<string> TrueLabelNote
        {
            get
            {
                return _trueLabelNote;
            }
            set
            {
                _trueLabelNote = value;
                LabelsChanged();
            }
        }

        /// <summary>
        /// Rebuilds the converter from all four delegates, so setting one label keeps the other
        /// three. A null delegate passes a null text.
        /// </summary>
        private void LabelsChanged()
        {
            // The delegates are invoked only here, so their results are captured when a label
            // property is assigned and not re-read on later conversions.
            string trueLabel = TrueLabel != null ? TrueLabel() : null;
            string trueNote = TrueLabelNote != null ? TrueLabelNote() : null;
            string falseLabel = FalseLabel != null ? FalseLabel() : null;
            string falseNote = FalseLabelNote != null ? FalseLabelNote() : null;

            this.Converter = new BoolConverter(falseLabel, trueLabel, falseNote, trueNote);
            OnMetadataChanged();
        }

        /// <summary>
        /// Always exactly two members, false then true, with empty text; the visible labels come
        /// from Converter.
        /// </summary>
        IEnumerable<EnumMemberInfo> IEnumViewValue.Values
        {
            get
            {
              return new EnumMemberInfo[] {
                new EnumMemberInfo(false, true, true, ""),
                new EnumMemberInfo(true, true, true, "")
              };
            }
        }
    }
}
