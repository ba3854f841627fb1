using System;
using System.ComponentModel;

namespace Xsa.Presentation
{
	/// <summary>
	/// Fans one source event out to many client handlers. The source holds at most one subscription
	/// (RepeatHandler), however many clients attach.
	/// </summary>
	public abstract class EventRepeater<THandler>
		where THandler : class
	{
		public EventRepeater( object sender, Action<THandler> sourceAttach, Action<THandler> sourceDetach )
		{
			_sender = sender;
			_sourceAttach = sourceAttach;
			_sourceDetach = sourceDetach;
		}

		public void Attach( THandler handler )
		{
			this.SubscribeRelayEvent( handler );
			// Subscribes to the source only once at least one client is in the relay list.
			// _relayAttached prevents a second source subscription.
			if (
				this.RelayList != null
				&& this.RelayList.Length > 0
				&& !_relayAttached
			)
			{
				_sourceAttach( this.RepeatHandler );
				_relayAttached = true;
			}
		}

		public void Detach( THandler handler )
		{
			this.UnsubscribeRelayEvent( handler );
			// Unsubscribes from the source only after the last client handler is gone. While
			// others remain, the source subscription stays.
			if (
				this.RelayList == null
				|| this.RelayList.Length == 0
			)
			{
				if ( _relayAttached )
				{
					_sourceDetach( this.RepeatHandler );
					_relayAttached = false;
				}
			}
		}

		// These are the invocations that are put in the invocation list.
		protected abstract Delegate[] RelayList { get; }
		protected abstract THandler RepeatHandler { get; }

		// Calls to these methods must be implemented in
		// the derived class.
		protected abstract void SubscribeRelayEvent( THandler handler );
		protected abstract void UnsubscribeRelayEvent( THandler handler );

		#region Fields

		protected object _sender;
		private bool _relayAttached;
		private Action<THandler> _sourceAttach;
		private Action<THandler> _sourceDetach;

		#endregion
	}

	public class PropertyChangedEventRepeater : EventRepeater<PropertyChangedEventHandler>
	{
		public PropertyChangedEventRepeater(
			object sender, Action<PropertyChangedEventHandler> sourceAttach, Action<PropertyChangedEventHandler> sourceDetach
		)
			: base( sender, sourceAttach, sourceDetach )
		{
		}

		protected override Delegate[] RelayList
		{
			get
			{
				if ( _relayEvent == null )
				{
					return null;
				}
				return _relayEvent.GetInvocationList();
			}
		}

		protected override PropertyChangedEventHandler RepeatHandler
		{
			get { return this.RepeatEvent; }
		}

		protected override void SubscribeRelayEvent( PropertyChangedEventHandler handler )
		{
			_relayEvent += handler;
		}

		protected override void UnsubscribeRelayEvent( PropertyChangedEventHandler handler )
		{
			_relayEvent -= handler;
		}

		// This is the single event handler we add to the source 
		// whenever one or more relay event handlers are added
		// to the RelayList.
		private void RepeatEvent( object sender, PropertyChangedEventArgs e )
		{
			// A local copy keeps a Detach between the null check and the call from leaving a null
			// delegate to invoke.
			PropertyChangedEventHandler relay = _relayEvent;
			if ( relay != null )
			{
				// Raised with the repeater's _sender rather than the source's sender.
				relay( _sender, e );
			}
		}

		// This is the event we use to maintain the invocation list
		// that client adds and removes the repeater from.
		private event PropertyChangedEventHandler _relayEvent;
	}
}
