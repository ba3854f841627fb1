namespace Xsa.Presentation
{
	using System;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Markup;

	/// <summary>
	/// Markup extension for a list result element
	/// </summary>
	public class ListResultMarkupExtension : MarkupExtension
	{
		private string _memberOrKey;

		/// <summary>
		/// Empty constructor
		/// </summary>
		public ListResultMarkupExtension()
		{
		}

		/// <summary>
		/// Constructor that takes a string argument and sets it to a
		/// protected property of this class.
		/// </summary>
		/// <param name="memberOrKey">target path.</param>
		public ListResultMarkupExtension(string memberOrKey)
		{
			_memberOrKey = memberOrKey;
		}

		/// <summary>
		/// This provides a default implementation for a MarkupExtension.
		/// This method will create a binding between a control property and
		/// a list result element.
		/// </summary>
		/// <param name="serviceProvider">Provides context about the attachment being specified.</param>
		/// <returns>Returns the typed MarkupExtension.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Without a key there is no binding, and the extension yields null.
			if (_memberOrKey == null)
			{
				return null;
			}

			string bindingKey = null;

			// The argument may name a static member whose value is the path. If it does not
			// resolve to a string, the argument itself is used as the path.
			try
			{
				bindingKey = new StaticExtension(_memberOrKey).ProvideValue(serviceProvider) as string;
			}
			catch (ArgumentException)
			{
			}
			finally
			{
				// This runs even when the lookup throws. An ArgumentException is swallowed, and
				// any other exception still propagates after the fallback is set.
				if (bindingKey == null)
				{
					bindingKey = _memberOrKey;
				}
			}

			var provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			var targetElement = provideValueTarget.TargetObject as FrameworkElement;
			var targProp = provideValueTarget.TargetProperty as DependencyProperty;

			// Convert the binding key - we need to do this because the list results are exposed as an array
			// So we need to convert the binding from: "Root.DataTable.ResultTables.signalTestTable.Field1" 
			// To "Root.DataTable.ResultTables.signalTestTable.ListResults[Field1]"
			// That is we need to convert the '.' to [] for the last element.  The reason for this is so that WPF does the
			// correct thing when doing the binding.  This was determined while building the GenericDataView.  
			int indexBrace = bindingKey.LastIndexOf('.') + 1;
			// The last segment becomes an indexer. For example, "A.B.C" has its last '.' at 3, so
			// insertion happens at 4, giving "A.B.ListResults[C]". With no '.', LastIndexOf
			// returns -1, so "C" becomes "ListResults[C]".
			string newKey = bindingKey.Insert(indexBrace, "ListResults[") + "]";

			// OneWay means the control never writes back into the result.
			var resultsBinding = new Binding(newKey) { Mode = BindingMode.OneWay, ValidatesOnDataErrors = false };

			// set this value into the control's DependencyProperty
			return resultsBinding.ProvideValue(serviceProvider);
		}
	}
}
