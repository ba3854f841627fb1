/*
 * Parameter value whose parameter holds a ListValue, which Type reports. Reads cast the parameter
 * value. Writes go through the undo manager as a transaction when Undoable is set and are assigned
 * directly otherwise.
 */
using System.Collections.Generic;

using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
	public class ListParamValue : ParamValue
	{
		public ListParamValue( IDataDictionary data, string key,
			IDictionary<string, string> map = null )
			: base( data, key, map )
		{
		}

		public ListParamValue( IParameter param,string mapKey = null )
			: base( param,mapKey)
		{
		}

		protected ListParamValue( ListParamValue another ) : base( another )
		{
		}

		public override ParamValue Clone()
		{
			return new ListParamValue( this );
		}

		public override System.Type Type
		{
			get { return typeof( ListValue ); }
		}

		public ListValue Value
		{
			// The cast throws if the parameter holds something other than a ListValue.
			get { return ( ListValue ) Parameter.Value; }
			set
			{
				if ( Undoable )
				{
					// The assignment runs inside the transaction delegate, so the undo manager
					// records it, with dependent changes controlled by RecordDependentChanges.
					_urm.TransactChange(
						Parameter, this.LabelFunc,
						delegate { Parameter.Value = value; },
						!RecordDependentChanges );
				}
				else
				{
					Parameter.Value = value;
				}
			}
		}
	}
}
