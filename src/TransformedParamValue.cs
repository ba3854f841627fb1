/*
 * Provides a parameter value whose reads and writes go through caller-supplied delegates instead
 * of the base storage. GetValue and SetValue pass the underlying parameter to GetFunction and
 * SetFunction, and the typed Value casts to and from T around them. Both delegates must be
 * assigned before Value is read or written, or an InvalidOperationException is thrown. Clone
 * copies the delegates, so a copy reads and writes the same way. The string form is derived from
 * Value and cannot be set, and undo is always reported as off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// This class requires non-trivial Get and Set functions.
    /// When Value is accessed, the Get or Set function is involved. 
    /// FiniteState attribute has to be set manually.
    /// </summary>
    /// <typeparam name="T">The type of value.</typeparam>
    public class TransformedParamValue<T> : ParamValue
    {
        #region Constructors

        public TransformedParamValue(IParameter param, string bindingKey)
            : base(param, bindingKey)
        { }

        public TransformedParamValue(IDataDictionary data, string bindingKey,
                                     string key, IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            // The binding key becomes Name, while key goes to the base constructor together with
            // the data dictionary.
            Name = bindingKey;
        }

        public TransformedParamValue(IUiDataProvider<IDataDictionary> data, string key,
                                     IDictionary<string, string> map = null)
            : base(data, key, map)
        { }

        public TransformedParamValue(IUiDataProvider<IDataDictionary> data, string key, int index,
                                     IDictionary<string, string> map = null)
            : base(data, key, index, map)
        { }

        public TransformedParamValue(IUiDataProvider<IDataDictionary> data, string key,
                                     IUiDataProvider<int> indexer,
                                     IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        { }


        public TransformedParamValue(IUiDataProvider<IDataDictionary> data, string key,
                                     string defaultKey, IUiDataProvider<int> indexer,
                                     IDictionary<string, string> map = null)
            : base(data, key, defaultKey, indexer, map)
        { }

        public TransformedParamValue(IUiDataProvider<IDataDictionary> data, string key,
                                     IUiDataProvider<ITwoDimIndex> indexer, IParameter shadowParam,
                                     IDictionary<string, string> map = null)
            : base(data, key, indexer, shadowParam, map)
        { }

        /// <summary>
        /// Clone uses this constructor. The delegates are copied by reference, so the clone and its
        /// source share the same functions and any state those functions capture.
        /// </summary>
        protected TransformedParamValue(TransformedParamValue<T> another)
            : base(another)
        {
            GetFunction = another.GetFunction;
            SetFunction = another.SetFunction;
        }

        #endregion Constructors

        #region Properties

        public Func<IParameter, T> GetFunction { get; set; }
        public Action<IParameter, T> SetFunction { get; set; }

        #endregion Properties

        #region Overrides

        public override string ValueAsString
        {
            get
            {
                // A non-string value is formatted by Converter in the current culture, or becomes
                // null when there is no Converter. A string value is returned as it is, and a null
                // Value gives null.
                object value = Value;
                if (value != null && value.GetType() != typeof (string))
                {
                    value = Converter != null ? Converter.ConvertToString(value, ValueConverterCulture.CurrentCulture) : null;
                }
                return value as string;
            }
            // Setting the string does nothing, so text input cannot change the value through this
            // property.
            set
            { }
        }

        public override bool Undoable
        {
            get { return false; }
            set { }
        }
        public new T Value
        {
            // The cast throws if GetFunction returns an object that is not a T. A null result also
            // throws when T is a non-nullable value type.
            get { return (T) base.Value; }
            set { base.Value = value; }
        }
        protected override object GetValue()
        {
            if (GetFunction == null)
            {
                throw new InvalidOperationException("GetFunction must be set.");
            }
            // Each read calls the delegate again, so the value is recomputed from the parameter
            // every time.
            return GetFunction(Parameter);
        }


        protected override void SetValue(object newValue)
        {
            if (SetFunction == null)
            {
                throw new InvalidOperationException("SetFunction must be set.");
            }
            // The cast throws InvalidCastException if newValue is not a T.
            SetFunction(Parameter, (T) newValue);
        }

        public override Type Type
        {
            // Reports T, whatever type the underlying parameter itself holds.
            get { return typeof (T); }
        }

        public override ParamValue Clone()
        {
            return new TransformedParamValue<T>(this);
        }
        #endregion Overrides
    }
}
