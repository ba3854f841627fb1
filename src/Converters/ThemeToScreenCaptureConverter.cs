/*
 * Two-way WPF binding converter between Themes and ScreenCaptureTheme. Default, Light and Printing
 * map to White, and Dark, Blue and Custom map to Dark.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Agilent.SA.Types;
using Keysight.XFramework.Presentation.Infrastructure;

namespace Xsa.Presentation.Converters
{
	[ValueConversion(typeof(Themes), typeof(ScreenCaptureTheme))]
	public class ThemeToScreenCaptureConverter : IValueConverter
	{
		/// <summary>
		/// A null value or a value of another type throws while unboxing, and the catch turns that
		/// into White.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return ConvertTheme((Themes)value);
			}
			catch(Exception)
			{
			}
			return ScreenCaptureTheme.White;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return ConvertScreenCapture((ScreenCaptureTheme)value);
			}
			catch (Exception)
			{
			}
			return Themes.Default;
		}

		/// <summary>
		/// The default label shares the White branch, so a Themes number outside the named members
		/// also gives White.
		/// </summary>
		public static ScreenCaptureTheme ConvertTheme(Themes value)
		{
			switch(value)
			{
				default:// just the default case in case anything slipped by
				case Themes.Default:
				case Themes.Light:
				case Themes.Printing:
					return ScreenCaptureTheme.White;
				case Themes.Dark:
				case Themes.Blue:
				case Themes.Custom:
					return ScreenCaptureTheme.Dark;
			}
		}

		/// <summary>
		/// This inverse loses detail: White and unknown values give Default, so Light goes to White
		/// and comes back as Default.
		/// </summary>
		public static Themes ConvertScreenCapture(ScreenCaptureTheme value)
		{
			switch(value)
			{
				default:
				case ScreenCaptureTheme.White:
					return Themes.Default;
				case ScreenCaptureTheme.Dark:
					return Themes.Dark;
			}
		}

	}
}
