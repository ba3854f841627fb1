/*
 * Holds the ways a UI item can be labelled: a fixed Label string plus optional delegates for the
 * long label, short label, note, hint and an enum-to-text mapping. IsLabelEqual compares a text
 * against these sources in a fixed order. ToString names the delegates that are set, for
 * diagnostics.
 */
using System;

namespace Xsa.Presentation
{
	public class LabelProvider
	{
		public LabelProvider()
		{
		}

		public LabelProvider( string label )
		{
			this.Label = label;
		}

		public LabelProvider( Func<string> labelFunc, Func<string> labelNoteFunc = null, Func<string> shortLabelFunc = null, Func<string> hintFunc = null )
		{
			this.LabelFunc = labelFunc;
			this.LabelNoteFunc = labelNoteFunc;
			this.ShortLabelFunc = shortLabelFunc;
			this.HintFunc = hintFunc;
		}

		public LabelProvider( Func<Enum, string> enumToLabelFunc )
		{
			this.EnumToLabelFunc = enumToLabelFunc;
		}

		public Func<string> LabelFunc { get; set; }
		public Func<Enum, string> EnumToLabelFunc { get; set; }
		public Func<string> ShortLabelFunc { get; set; }
		public Func<string> LabelNoteFunc { get; set; }
		public Func<string> HintFunc { get; set; }
		public string Label { get; set; }

		public virtual bool IsLabelEqual( string text, Enum enumValue )
		{
			// Null or empty text never matches, even if some label source would return an empty
			// string.
			if ( string.IsNullOrEmpty( text ) )
			{
				return false;
			}
			// Delegates run only after the fixed Label fails, so each may be invoked on every
			// comparison; the note and hint are never compared.
			if ( !string.IsNullOrEmpty( this.Label ) && this.Label == text )
			{
				return true;
			}
			if ( this.LabelFunc != null && this.LabelFunc() == text )
			{
				return true;
			}
			if ( this.ShortLabelFunc != null && this.ShortLabelFunc() == text )
			{
				return true;
			}
			// This check needs both the delegate and a non-null enum value.
			if ( this.EnumToLabelFunc != null && enumValue != null && this.EnumToLabelFunc( enumValue ) == text )
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendFormat( "Label='{0}', Func list: ", this.Label == null ? "<null>" : this.Label );
			// Remembers where the list of names starts, so a separator goes only between names;
			// for example, with LabelFunc and HintFunc set the result ends "Func list:
			// Label|Hint".
			var nDelimitPos = sb.Length;
			if ( this.LabelFunc != null )
			{
				sb.Append( "Label" );
			}
			if ( this.EnumToLabelFunc != null )
			{
				if ( sb.Length > nDelimitPos )
				{
					sb.Append( "|" );
				}
				sb.Append( "EnumToLabel" );
			}
			if ( this.ShortLabelFunc != null )
			{
				if ( sb.Length > nDelimitPos )
				{
					sb.Append( "|" );
				}
				sb.Append( "ShortLabel" );
			}
			if ( this.LabelNoteFunc != null )
			{
				if ( sb.Length > nDelimitPos )
				{
					sb.Append( "|" );
				}
				sb.Append( "Note" );
			}
			if ( this.HintFunc != null )
			{
				if ( sb.Length > nDelimitPos )
				{
					sb.Append( "|" );
				}
				sb.Append( "Hint" );
			}
			return sb.ToString();
		}
	}
}
