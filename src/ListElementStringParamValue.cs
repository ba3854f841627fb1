/*
 * String parameter value bound to one list element through a ListElementProvider and usable as a
 * table cell. While attached it listens to its owner row's index changes and moves the provider's
 * active index to match, so the cell follows its row. Changing the owner row moves the
 * subscription only while the provider is in use.
 */
using System;

using Keysight.SA.Data;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
	public class ListElementStringParamValue : StringParamValue, ITableCell
	{
		private ITableRow _ownerRow;
		
		public ListElementStringParamValue( string name, IListParameter listParam, int activeIndex, IStringParameter shadowParam )
		{
			_provider = ListElementProvider.NewProvider( this, listParam, activeIndex, shadowParam );
			// A null name falls back to the key of the parameter the provider now exposes.
			Name = name == null && Parameter != null ? Parameter.Key : name;
		}

		protected ListElementStringParamValue( ListElementStringParamValue another ) : base( another )
		{
			// The copy shares the owner row but subscribes only once attached.
			_ownerRow = another._ownerRow;
		}

		#region NotifyParamAttach Members

		protected override void NotifyParamAttach()
		{
			base.NotifyParamAttach();
			this.SubscribeOwnerRow();
		}

		#endregion

		private void SubscribeOwnerRow()
		{
			if ( OwnerRow != null )
			{
				OwnerRow.RowIndexChanged += this.OwnerRowOnRowIndexChanged;
			}
		}

		#region NotifyParamDetach Members

		protected override void NotifyParamDetach()
		{
			base.NotifyParamDetach();
			this.UnSubscribeOwnerRow();
		}

		#endregion

		private void UnSubscribeOwnerRow()
		{
			if ( OwnerRow != null )
			{
				OwnerRow.RowIndexChanged -= this.OwnerRowOnRowIndexChanged;
			}
		}

		private void OwnerRowOnRowIndexChanged( object sender, EventArgs eventArgs )
		{
			// Only a ListElementProvider follows row moves here, unlike the numeric cell, which
			// accepts any IIndexProvider.
			var provider = _provider as ListElementProvider;
			if ( provider != null )
				provider.ActiveIndex = OwnerRow.RowIndex;
		}

		#region Overrides of ParamValue

		public override ParamValue Clone()
		{
			return new ListElementStringParamValue( this );
		}

		#endregion

		#region Implementation of ITableCell

		public ITableRow OwnerRow
		{
			get { return _ownerRow; }
			set { ValueUtilities.ConditionalInvoke( this, () => this.SetOwnerRow( value ) ); }
		}

		#endregion

		private void SetOwnerRow( ITableRow ownerRow )
		{
			if ( _ownerRow == ownerRow )
			{
				return;
			}
			// The handler leaves the old row and joins the new one only while the provider's
			// RefCount is positive.
			if ( _provider != null && _provider.RefCount > 0 )
			{
				this.UnSubscribeOwnerRow();
			}
			_ownerRow = ownerRow;
			if ( _provider != null && _provider.RefCount > 0 )
			{
				this.SubscribeOwnerRow();
			}
		}
	}
}
