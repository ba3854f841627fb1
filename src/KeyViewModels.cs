/*
 * Key view models hold a label, a bound setting value, a separator width and a visibility flag,
 * and each setter raises a property-change notification. Every subclass is built through the base
 * constructor with the shared static service context; only the immediate-action key adds a
 * command.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Windows.Input;

namespace Xsa.Presentation
{
	public abstract class KeyViewModelBase : ViewModelBase
	{
		private string _labelText;
		/// <summary>
		/// New keys start with a separator width of 1 and are visible until told otherwise.
		/// </summary>
		private double _separatorWidth = 1;
		private IViewValue _setting;
		private bool _isVisible = true;

		public string LabelText
		{
			get
			{
				return _labelText;
			}
			set
			{
				_labelText = value;
				NotifyOfPropertyChange(() => LabelText);
			}
		}

		public IViewValue Setting
		{
			get
			{
				return _setting;
			}
			set
			{
				_setting = value;
				NotifyOfPropertyChange(() => Setting);
			}
		}

		public double SeparatorWidth
		{
			get
			{
				return _separatorWidth;
			}
			set
			{
				_separatorWidth = value;
				NotifyOfPropertyChange(() => SeparatorWidth);
			}
		}

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
				NotifyOfPropertyChange(() => IsVisible);
			}
		}
		/// <summary>
		/// Must be assigned before any key view model is created, because the base constructor
		/// reads it once.
		/// </summary>
		public static ServiceContext CommonServiceContext { get; set; }

		public KeyViewModelBase() : base(CommonServiceContext) { }
	}

	public class NumericKeyViewModel : KeyViewModelBase
	{
		public NumericKeyViewModel() : base() { }
	}

	public class VerticalToggleKeyViewModel : KeyViewModelBase
	{
		public VerticalToggleKeyViewModel() : base() { }
	}

	public class ComboBoxKeyViewModel : KeyViewModelBase
	{
	}

	public class ImmediateActionKeyViewModel : KeyViewModelBase
	{
		/// <summary>
		/// Command run when the key is pressed; it may stay null.
		/// </summary>
		public ICommand Action { get; set; }

		public ImmediateActionKeyViewModel() : base() { }
	}
}
