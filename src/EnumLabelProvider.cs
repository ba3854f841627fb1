/*
 * Supplies display labels for one enum value by filling each label slot of the base LabelProvider.
 * Each slot gets the caller's delegate when one is given, or otherwise a default that reads
 * panel-view text from the enum value. The long label always gets a default, but the short label,
 * note and hint defaults are installed only when the enum's usage flags carry the matching panel
 * flag. Add and CreateEntry build dictionary entries keyed by the enum value, and IsLabelEqual
 * also accepts the plain default text.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.Types;
using Agilent.SA.Utils;

namespace Xsa.Presentation
{
	public class EnumLabelProvider : LabelProvider
	{
		public EnumLabelProvider( Enum enumValue,
			Func<string> labelFunc = null, Func<string> shortLabelFunc = null, Func<string> noteFunc = null, Func<string> hintFunc = null )
		{
			AssertUtil.DebugAssert( "EnumLabelProvider constructor", enumValue != null, "Must provide a non-null enumValue!" );
			this.EnumValue = enumValue;
			// The usage flags decide which optional defaults apply; for example, a value flagged
			// PanelShort but not PanelNote gets a default short label and keeps a null
			// LabelNoteFunc.
			UIUsage uiFlags = EnumUtils.GetUsageFlags( enumValue );
			this.LabelFunc = labelFunc ?? this.DefaultGetLongLabel;
			if ( shortLabelFunc != null )
			{
				this.ShortLabelFunc = shortLabelFunc;
			}
			else if ( ( uiFlags & UIUsage.PanelShort ) == UIUsage.PanelShort )
			{
				this.ShortLabelFunc = this.DefaultGetShortLabel;
			}
			if ( noteFunc != null )
			{
				this.LabelNoteFunc = noteFunc;
			}
			else if ( ( uiFlags & UIUsage.PanelNote ) == UIUsage.PanelNote )
			{
				this.LabelNoteFunc = this.DefaultGetNote;
			}
			if ( hintFunc != null )
			{
				this.HintFunc = hintFunc;
			}
			else if ( ( uiFlags & UIUsage.PanelHint ) == UIUsage.PanelHint )
			{
				this.HintFunc = this.DefaultGetHint;
			}
		}

		/// <summary>
		/// Chains with all nulls, so only the flag-driven defaults apply, then adds the
		/// enum-to-text delegate that the base IsLabelEqual consults.
		/// </summary>
		public EnumLabelProvider( Enum enumValue, Func<Enum, string> enumToLabelFunc )
			: this( enumValue, null, null, null, null )
		{
			this.EnumToLabelFunc = enumToLabelFunc;
		}

		public static void Add(
			IDictionary<object, LabelProvider> labels, Enum enumValue,
			Func<string> labelFunc = null, Func<string> shortLabelFunc = null
		)
		{
			// An existing key is left untouched, so the first provider registered for a value wins
			// and a duplicate Add does not throw.
			if ( !labels.ContainsKey( enumValue ) )
			{
				labels.Add( enumValue, new EnumLabelProvider( enumValue, labelFunc, shortLabelFunc ) );
			}
		}

		public static KeyValuePair<object, LabelProvider> CreateEntry(
			Enum enumValue,
			Func<string> labelFunc = null, Func<string> shortLabelFunc = null
		)
		{
			return new KeyValuePair<object, LabelProvider>(
				enumValue,
				new EnumLabelProvider( enumValue, labelFunc, shortLabelFunc )
				);
		}

		public Enum EnumValue { get; private set; }

		private string DefaultGetLongLabel()
		{
			// Falls back to DefaultText, the enum name unless overridden, while the other defaults
			// fall back to an empty string.
			return this.EnumValue.GetPanelViewLongLabel( this.DefaultText );
		}

		private string DefaultGetShortLabel()
		{
			return this.EnumValue.GetPanelViewShortLabel( string.Empty );
		}

		private string DefaultGetNote()
		{
			return this.EnumValue.GetPanelViewNote( string.Empty );
		}

		private string DefaultGetHint()
		{
			return this.EnumValue.GetPanelViewHint( string.Empty );
		}

		public override bool IsLabelEqual( string text, Enum enumValue )
		{
			// When the caller passes no enum value, this provider's own value feeds the
			// EnumToLabelFunc check.
			bool isEqual = base.IsLabelEqual( text, enumValue ?? this.EnumValue );
			if ( !isEqual )
			{
				// Text equal to DefaultText matches even when no label source returns it; for
				// example, "Auto" matches the provider for a value whose name is Auto.
				if ( text == this.DefaultText )
				{
					isEqual = true;
				}
			}
			return isEqual;
		}

		protected virtual string DefaultText
		{
			get
			{
				// Caches the enum name on first read; assigning null through the setter makes the
				// next read rebuild it from the enum value.
				if ( _defaultText == null )
				{
					_defaultText = this.EnumValue.ToString();
				}
				return _defaultText;
			}
			set { _defaultText = value; }
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			if ( this.EnumValue != null )
			{
				// Prefixes the base description with type and value, e.g. "Mode.Auto:
				// Label='<null>', Func list: Label".
				sb.AppendFormat( "{0}.{1}: ", this.EnumValue.GetType().Name, this.EnumValue.ToString() );
			}
			else
			{
				sb.Append( "<null>: " );
			}
			return sb.ToString() + base.ToString();
		}

		private string _defaultText = null;
	}
}
