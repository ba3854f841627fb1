/*
 * Local integer and double values that carry units and range metadata and can be stepped up or
 * down. Each step is about one percent of the current magnitude, rounded to a power of ten and
 * never below ten to the minus the range's decimals, or 1 with no range. Setting Range or Units
 * raises a metadata change.
 */
using System;
using System.Linq;

using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
	public class LocalIntValue : LocalValueEx<int>, INumericViewValue
	{
		public LocalIntValue( string name )
			: base( name )
		{
			// A converter already set by the base is kept; Units is still null at this point.
			Converter = Converter ?? new NumericConverter( this.Units );
			CalcStepFunc = CalcStep;
		}

		public void GetValueAsString( out string valueAsString, out string unitAsString )
		{
			// Splits display text on spaces: "5 MHz" gives "5" and "MHz", "5" gives an empty unit,
			// and more than two parts throw.
			var list = ( (IViewValue)this ).ValueAsString.Split( ' ' ).ToList();
			if ( list.Count > 2 )
				throw new ArgumentException();
			
			valueAsString = list[0];
			unitAsString = list.Count == 2 ? list[1] : string.Empty;
		}

		public void Step( int increment )
		{
			var change = CalcStepFunc( Value, increment );
			Value += change;
		}

		/// <summary>
		/// Replaceable step rule, taking the current value and the increment; it defaults to
		/// CalcStep.
		/// </summary>
		public Func<int, int, int> CalcStepFunc { get; set; }

		/// <summary>
		/// Worked example: current 250 gives 2.5, log10 0.398 plus 0.5 rounds to 1, so the step is
		/// 10 times the increment; a current value of 0 gives a zero maximum, so the minimum
		/// applies.
		/// </summary>
		private int CalcStep( int  currentValue, int increment )
		{
			var maxChange = Math.Abs( currentValue ) * .01;
			maxChange = Math.Pow( 10, Math.Round( Math.Log10( maxChange ) + .5 ) );
			var minChange = Math.Pow( 10, this.Range != null ? -Range.Decimals : 0.0 );
			if ( maxChange < minChange )
				maxChange = minChange;
			maxChange = maxChange * Math.Sign( maxChange );
			return ( int ) Math.Round( maxChange * increment );
		}

		#region Implementation of INumericViewValue

		public void StepUp()
		{
			Step( 1 );
		}
		public void StepDown()
		{
			Step( -1 );
		}
		public void StepRight()
		{
			Step( 1 );
		}
		public void StepLeft()
		{
			Step( -1 );
		}

		public DoubleRange Range
		{
			get { return _range; }
			set
			{
				_range = value;
				this.OnMetadataChanged();
			}
		}
		private DoubleRange _range;

		public Units Units
		{
			get { return _units; }
			set
			{
				_units = value;
				this.OnMetadataChanged();
			}
		}
		private Units _units;

		#endregion

	}

	public class LocalDoubleValueEx : LocalValueEx<double>, INumericViewValue
	{
		public LocalDoubleValueEx( string name ) : base( name )
		{
			Converter = Converter ?? new NumericConverter( this.Units );
		}

		public void GetValueAsString( out string valueAsString, out string unitAsString )
		{
			var list = ( ( IViewValue ) this ).ValueAsString.Split( ' ' ).ToList();
			if ( list.Count > 2 )
				throw new ArgumentException();

			valueAsString = list[ 0 ];
			unitAsString = list.Count == 2 ? list[ 1 ] : string.Empty;
		}

		/// <summary>
		/// Same rule without integer rounding: 0.5 gives 0.005, log10 -2.3 plus 0.5 rounds to -2,
		/// step 0.01; with no Range the minimum 1 wins, so the step is 1.
		/// </summary>
		public void Step( int increment )
		{
			var oldValue = Value;
			var maxChange = Math.Abs( oldValue ) * .01;
			maxChange = Math.Pow( 10, Math.Round( Math.Log10( maxChange ) + .5 ) );
			var minChange = Math.Pow( 10, this.Range != null ? -Range.Decimals : 0.0 );
			if ( maxChange < minChange )
				maxChange = minChange;
			maxChange = maxChange * Math.Sign( maxChange );
			Value = oldValue + maxChange * increment;
		}

		#region Implementation of INumericViewValue

		public void StepUp()
		{
			Step( 1 );
		}

		public void StepDown()
		{
			Step( -1 );
		}

		public void StepRight()
		{
			Step( 1 );
		}

		public void StepLeft()
		{
			Step( -1 );
		}

		public DoubleRange Range
		{
			get { return _range; }
			set
			{
				_range = value;
				this.OnMetadataChanged();
			}
		}

		private DoubleRange _range;

		public Units Units
		{
			get { return _units; }
			set
			{
				_units = value;
				this.OnMetadataChanged();
			}
		}

		private Units _units;

		#endregion

	}
}
