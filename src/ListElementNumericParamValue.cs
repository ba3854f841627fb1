/*
 * Numeric parameter value bound to one list element, either through a list-parameter provider or a
 * data-set provider, and usable as a table cell. While attached it listens to its owner row's
 * index changes. Each change moves the provider's active index to the row's index, so the cell
 * follows its row. Attach and detach notifications start and stop that subscription, and changing
 * the owner row moves it only while the provider is in use.
 */
using System;

using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
	public class ListElementNumericParamValue : NumericParamValue, ITableCell
	{
		private ITableRow _ownerRow;

		public ListElementNumericParamValue( string name, IListParameter listParam, int activeIndex, INumericParameter shadowParam )
		{
			_provider = ListElementProvider.NewProvider( this, listParam, activeIndex, shadowParam );
			Name = name == null && Parameter != null ? Parameter.Key : name;
		}
		
		/// <summary>
		/// Uses ListElementSetProvider, which receives the name as well, so here the name also
		/// takes part in locating the list.
		/// </summary>
		public ListElementNumericParamValue( IUiDataProvider<IDataDictionary> data, string name, int activeIndex, INumericParameter shadowParam )
		{
			_provider= ListElementSetProvider.NewProvider(this, data, name, activeIndex, shadowParam);
			Name = name == null && Parameter != null ? Parameter.Key : name;
		}

		protected ListElementNumericParamValue( ListElementNumericParamValue another )
			: base( another )
		{
			// The copy shares the owner row, but it subscribes to it only when it is attached
			// itself.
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
			// Only a provider implementing IIndexProvider can follow the row; with any other
			// provider, row moves are ignored.
			var provider = _provider as IIndexProvider;
			if ( provider != null )
				provider.ActiveIndex = OwnerRow.RowIndex;
		}

		#region Overrides of ParamValue

		public override ParamValue Clone()
		{
			return new ListElementNumericParamValue( this );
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
			// A subscription exists only while the provider's RefCount is positive, so the handler
			// is taken off the old row before switching and added to the new one afterwards.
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
