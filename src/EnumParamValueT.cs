/*
 * Gives EnumParamValue a typed Value by casting the base object value to T. Every constructor
 * passes straight to the base, and the data-dictionary form supplies no label list. Clone goes
 * through the protected copy constructor, so a copy keeps its generic type.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
	public class EnumParamValue<T> : EnumParamValue
	{
		public EnumParamValue( IDataDictionary data, string key,
			Dictionary<string, string> map = null
		)
			: base( data, key, (IEnumerable<object>)null, map )
		{
		}

		public EnumParamValue( IEnumParameter parameter, string mapKey )
			: base( parameter, null, mapKey )
		{
		}

		public EnumParamValue( IEnumParameter parameter, IEnumerable<KeyValuePair<object, LabelProvider>> labels, string mapKey )
			: base( parameter, labels, mapKey )
		{
		}

		protected EnumParamValue( EnumParamValue<T> another )
			: base( another )
		{
		}

		public override ParamValue Clone()
		{
			return new EnumParamValue<T>( this );
		}

		public new T Value
		{
			// The cast throws when the stored value is not a T.
			get { return ( T ) base.Value; }
			set { base.Value = value; }
		}
	}
}
