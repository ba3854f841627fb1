/*
 * Two-way WPF binding converter between Themes and SkinColor. Default, Light and Printing map to
 * White, and Dark, Blue and Custom map to Black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Agilent.SA.Types;
using Keysight.XFramework.Presentation.Infrastructure;

namespace Xsa.Presentation.Converters
{
	[ValueConversion(typeof(Themes), typeof(SkinColor))]
	public class ThemeToSkinColorConverter : IValueConverter
	{
		/// <summary>
		/// Null or wrongly typed input throws while unboxing, and the catch returns White instead.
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
			return SkinColor.White;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				return ConvertSkinColor((SkinColor)value);
			}
			catch (Exception)
			{
			}
			return Themes.Default;
		}

		public static SkinColor ConvertTheme(Themes value)
		{
			switch (value)
			{
				default:// just the default case in case anything slipped by
				case Themes.Default:
				case Themes.Light:
				case Themes.Printing:
					return SkinColor.White;
				case Themes.Dark:
				case Themes.Blue:
				case Themes.Custom:
					return SkinColor.Black;
			}
		}

		/// <summary>
		/// This inverse loses detail: Black gives Dark, and White or any other number gives
		/// Default, so Blue comes back as Dark.
		/// </summary>
		public static Themes ConvertSkinColor(SkinColor value)
		{
			switch (value)
			{
				default:
				case SkinColor.White:
					return Themes.Default;
				case SkinColor.Black:
					return Themes.Dark;
			}
		}

	}
}
