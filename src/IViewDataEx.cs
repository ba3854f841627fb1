/*
 * Extends view data with its measurement, its data dictionary, its values info and view values
 * looked up by name.
 */
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;


namespace Xsa.Presentation
{
    public interface IViewDataEx : IViewData
    {        
        IMeasurementEx Measurement { get; }
        IDataDictionary Data { get; }
        IViewValue this[string name] { get; }

        /// <summary>
        /// Each getter below has a plain form and a Try form that returns success with an out
        /// result. Copies need ParamValue types, while values and parameters accept any class.
        /// </summary>
        T SafeGetValue<T>(string name) where T : class;
        bool TrySafeGetValue<T>(string name, out T result) where T : class;

        T SafeGetCopy<T>(string name) where T : ParamValue;
        bool TrySafeGetCopy<T>(string name, out T result) where T : ParamValue;

        T SafeGetParameter<T>(string name) where T : class;
        bool TrySafeGetParameter<T>(string name, out T result) where T : class;

        ValuesInfo ValuesInfo { get; }
    }
}
