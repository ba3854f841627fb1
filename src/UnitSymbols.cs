namespace Xsa.Presentation
{
	public static class UnitSymbols
	{
		public const string Ohm = "Ω";// WPF
		public const string Micro = "µ"; // WPF
		/// <summary>
		/// Greek small mu, a different character from the micro sign above, though the two look
		/// alike.
		/// </summary>
		public const string MicroNoConvert = "μ"; // thank you Windows, do not convert variable assignment to "µ"
		public const string Delta = "Δ";
		public const string Phi = "Φ";
		public const string Sqrt = "√";
		public const string Degree = "°";
	}
}
