/*
 * Local value that routes change and metadata notifications and modifier changes through
 * ConditionalInvoke, and counts attachments. Its modifier is attached on the first attach and
 * detached when the count returned at detach is 1. IsAttached reports a positive count, and the
 * dispatch interface forwards to the same ConditionalInvoke.
 */
using System;
using System.Threading;

using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
	public class LocalValueEx<T> : LocalValue<T>, IViewValueLifecycleStatus, IUiDispatchService
	{
		public LocalValueEx( string name )
			: base( name )
		{
		}

		protected override void OnChanged()
		{
			this.ConditionalInvoke( () => base.OnChanged() );
		}

		protected override void OnMetadataChanged()
		{
			this.ConditionalInvoke( () => base.OnMetadataChanged() );
		}

		protected override void Attach()
		{
			base.Attach();
			// Only the move from 0 to 1 attaches the modifier, so nested attaches do not attach it
			// again.
			if ( Interlocked.Increment( ref _attachCount ) == 1 )
				if ( _modifier != null )
					_modifier.Attach( this );
		}

		protected override void Detach()
		{
			base.Detach();
			// The count is decremented with a bound of 0, and the modifier is detached only when
			// the returned count is 1, matching the 1 recorded at attach.
			int previousAttachCount = UIHelper.BoundedInterlockedDerement( ref _attachCount, 0 );
			if ( previousAttachCount == 1 )
				if ( _modifier != null )
					_modifier.Detach();
		}

		#region Implementation of IViewValueLifecycleStatus

		public bool IsAttached
		{
			get { return _attachCount > 0; }
		}

		#endregion

		#region IUiDispatchService Members

		/// <summary>
		/// Exposed through the interface only, giving outside callers the same conditional dispatch
		/// used internally.
		/// </summary>
		void IUiDispatchService.ConditionalDispatch( Action action )
		{
			this.ConditionalInvoke( action );
		}

		#endregion

		private int _attachCount;

		public ValueModifier<LocalValueEx<T>> Modifier
		{
			get { return this.GetModifier( ref _modifier ); }
			set { this.ConditionalInvoke( () => this.SetModifier( ref _modifier, value ) ); }
		}
		private ValueModifier<LocalValueEx<T>> _modifier;
	}

	public class LocalStringValueEx : LocalValueEx<string>
	{
		public LocalStringValueEx( string name )
			: base( name )
		{
		}
	}
}
