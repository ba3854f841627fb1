/*
 * Boolean parameter value bound to one element of a list parameter through a ListElementProvider,
 * which keeps a shadow boolean parameter in step with that element.
 */
using Keysight.SA.Data;
using Agilent.SA.Utils;

namespace Xsa.Presentation
{
	public class ListElementBooleanParamValue : BooleanParamValue
	{
		public ListElementBooleanParamValue( string name, IListParameter listParameter, int index, IBooleanParameter shadowParameter )
		{
			_provider = ListElementProvider.NewProvider( this, listParameter, index, shadowParameter );
			// A null name falls back to the key of the parameter the provider now exposes.
			Name = name == null && Parameter != null ? Parameter.Key : name;
		}

		protected ListElementBooleanParamValue( ListElementBooleanParamValue original )
			: base( original )
		{
		}

		public override ParamValue Clone()
		{
			return new ListElementBooleanParamValue( this );
		}
	}
}
