/*
 * Binds a shadow parameter to one slot of a list parameter. The shadow takes the list element at
 * the active index, and shadow changes are written back as a new list value. NewProvider
 * constructs the provider and then initializes it, swapping in the shadow before setting the list
 * and index. While subscribed it follows list changes and syncs once right away. ListProviderUtil
 * holds both copy directions, each doing nothing for null parameters or an out-of-range index.
 */
using System;

using Agilent.SA.Utils;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
	public class ListElementProvider : ParamProviderBase, IIndexProvider
	{
		public static ListElementProvider NewProvider( IParamOwner owner, IListParameter listParam, int activeIndex, IParameter shadowParam )
		{
			var provider = new ListElementProvider( owner );
			provider.Initialize( listParam, activeIndex, shadowParam );
			return provider;
		}
		protected ListElementProvider( IParamOwner owner )
			: base( owner, true )
		{
			ListParam = null;
			// -1 means no element yet; Initialize must set ListParam before ActiveIndex, because
			// SetActiveIndex ignores changes while the list is null.
			_activeIndex = -1;
		}

		protected ListElementProvider( IParamOwner owner, ListElementProvider another )
			: base( owner, another )
		{
			AssertUtil.DebugAssert( ParamProviderBase.DebugAssertKey, another != null, "" );

			ListParam = another.ListParam;
			_activeIndex = another._activeIndex;
		}
		protected virtual void Initialize( IListParameter listParam, int activeIndex, IParameter shadowParam )
		{
			AssertUtil.DebugAssert( ParamProviderBase.DebugAssertKey, listParam != null, "" );
			// The index must lie within the list's current length.
			AssertUtil.DebugAssert( ParamProviderBase.DebugAssertKey, activeIndex >= 0 && activeIndex < listParam.Value.Length, "" );
			AssertUtil.DebugAssert( ParamProviderBase.DebugAssertKey, shadowParam != null, "" );

			this.SwapParameter( shadowParam );
			ListParam = listParam;
			this.ActiveIndex = activeIndex;
		}

		public IListParameter ListParam { get; private set; }

		public int ActiveIndex
		{
			get { return _activeIndex; }
			set { ConditionalInvoke( () => SetActiveIndex( value ) ); }
		}
		private void SetActiveIndex( int index )
		{
			// Same index, no list or an out-of-range index leaves the old index; e.g. with three
			// elements, index 3 is ignored. A valid change reloads the shadow from the new
			// element.
			if ( index == _activeIndex || ListParam == null || index < 0 || index >= ListParam.Value.Length )
				return;

			_activeIndex = index;

			ListProviderUtil.SyncFromListParam( Parameter, ListParam, ActiveIndex );
		}

		public override IParamProvider Clone( IParamOwner owner )
		{
			return new ListElementProvider( owner, this );
		}

		protected override void ValueChangedHandler( object sender, EventArgs e )
		{
			// The list is updated before the base handler runs.
			ListProviderUtil.SyncToListParam( Parameter, ListParam, ActiveIndex );
			base.ValueChangedHandler( sender, e );
		}

		private void ListParamChanged( object sender, EventArgs eventArgs )
		{
			ListProviderUtil.SyncFromListParam( Parameter, ListParam, ActiveIndex );
		}

		#region Override IParamProvider Members

		protected override void Subscribe()
		{
			base.Subscribe();
			if ( ListParam != null )
			{
				ListParam.ValueChanged += this.ListParamChanged;
				// Syncs at once because the list may have changed while no handler was subscribed.
				ListParamChanged( ListParam, null );
			}
		}

		protected override void UnSubscribe()
		{
			base.UnSubscribe();
			if ( ListParam != null )
			{
				ListParam.ValueChanged -= this.ListParamChanged;
			}
		}

		#endregion

		private int _activeIndex;
	}

	public static class ListProviderUtil
	{
		public static void SyncToListParam( IParameter shadow, IListParameter list, int index )
		{
			if ( shadow == null || list == null
			     || index < 0 || index >= list.Value.Length )
				return;

			// Works on a copy and assigns a new list value rather than changing the existing one;
			// equal values skip the assignment entirely.
			var values = list.Value.ToArray();
			if ( !Object.Equals( values.GetValue( index ), shadow.Value ) )
			{
				values.SetValue( shadow.Value, index );
				// Exact type check: a ColumnData<string> stays that type via a string[] cast,
				// while any other list type becomes a ListValue.
				if ( list.Value.GetType() == typeof(ColumnData<string>))
					list.Value = new ColumnData<string>((string[])values);
				else
					list.Value = new ListValue(values);
			}
		}

		public static void SyncFromListParam( IParameter shadow, IListParameter list, int index )
		{
			if ( shadow == null || list == null
			     || index < 0 || index >= list.Value.Length )
				return;

			object vListElem = list.Value[index];
			// Assigns only when the element differs from the shadow's value.
			if ( !Object.Equals( vListElem, shadow.Value ) )
				shadow.Value = vListElem;
		}
	}
}
