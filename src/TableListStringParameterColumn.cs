/*
 * Builds table cells that edit elements of a string list parameter. Each row's cell wraps a fresh
 * string parameter in a ListElementStringParamValue for that row. The column keeps those
 * parameters in a row-keyed map so that RefreshAllContents can pull the current list values back
 * into them.
 */
using System;
using System.Collections.Generic;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class TableListStringParameterColumn : ViewValueWrapperColumnBase
    {
        protected readonly IDataDictionary _dataDictionary;
        private readonly IListParameter _listParameter;
        private Dictionary<int, IStringParameter> ShadowParamList { get; set; }

        public TableListStringParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter, Func<IStringParameter> parameterCreateAction)
            : this(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = parameterCreateAction;
        }

        public TableListStringParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter)
            : base(name)
        {
            _dataDictionary = dataDictionary;
            _listParameter = listParameter;
            ShadowParamList = new Dictionary<int, IStringParameter>();
        }

        public Func<IStringParameter> ParameterCreateAction { get; set; }

        public override bool AllowAdd => true;
        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            var stringParam = CreateStringParameter();
            // Requesting a row already in the map empties the whole map before adding, so Add
            // never meets a duplicate key and only rows created after that stay tracked.
            if (ShadowParamList.ContainsKey(rowIndex))
            {
                ShadowParamList.Clear();
            }
            ShadowParamList.Add(rowIndex, stringParam);

            var wrappedViewValue = new ListElementStringParamValue(Name,
                _listParameter, rowIndex, stringParam)
            {
                LabelFunc = LabelFunction,
            };

            return new CellViewValue(this, wrappedViewValue);
        }

        private IStringParameter CreateStringParameter()
        {
            // ParameterCreateAction must be set; a null parameter it returns is passed through
            // without key or save settings.
            var resultParameter = ParameterCreateAction();
            if (resultParameter == null)
            {
                return null;
            }

            resultParameter.Key = Name;
            resultParameter.SaveRecallType = SaveRecallTypes.LocalPersistent;
            return resultParameter;
        }

        public override IViewValue CreateCellForLocalAdd() => new StringParamValue(CreateStringParameter(), null)
        {
            LabelFunc = LabelFunction,
        };

        public void RefreshAllContents()
        {
            // Copies each tracked row's value from the list into its shadow parameter through
            // ListProviderUtil.SyncFromListParam.
            foreach (var shadowParam in ShadowParamList)
            {
                ListProviderUtil.SyncFromListParam(shadowParam.Value, _listParameter, shadowParam.Key);
            }
        }
    }
}
