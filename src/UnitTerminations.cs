/*
 * Holds fixed unit-suffix strings for a measurement display and exposes each quantity in two
 * forms: the raw string array, and a Units value built from it by Units.ParseWithoutSemantics. The
 * private constants are combined into the per-quantity arrays and into the antenna term lists, so
 * changing one constant changes every array that names it. The static constructor runs once,
 * before the first member access, and fills AntennaAmpUnitTable by parsing one term list per
 * AntennaAmplitudeUnit. The other Units properties parse their arrays again on each get instead of
 * keeping a result.
 */
using System.Collections.Generic;

using Keysight.SA.Data;
using Agilent.SA.Utils;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
	public static class UnitTerminations
	{
		#region Unit Strings
		private const string  Minus 					= "-";
		private const string  Per						= "/";
		private const string  Meter						= "m";
		private const string  Milli						= "m";
		private const string  Nano						= "n";
		private const string  Pico						= "p";
		private const string  Db						= "dB";
		private const string  Volt						= "V";
		private const string  MilliVolt					= "mV";
		private const string  MicroVolt					= "\u00B5V";
		private const string  NanoVolt					= "nV";
		private const string  Ampere					= "A";
		private const string  MilliAmpere				= "mA";
		private const string  MicroAmpere				= "\u00B5A";
		/// <summary>
		/// The NoConvert constants use U+03BC where the other micro forms use U+00B5, so the two
		/// spellings are different strings and never match each other in an ordinal comparison.
		/// </summary>
		private const string  MicroAmpereNoConvert		= "\u03BcA";
		private const string  NanoAmpere				= "nA";
		private const string  Watt						= "W";
		private const string  MilliWatt					= "mW";
		private const string  MicroWatt					= "\u00B5W";
		private const string  NanoWatt					= "nW";
		private const string  Tesla						= "T";
		private const string  PicoTesla					= "pT";
		private const string  Gauss						= "G";
		private const string  DbGauss					= "dBG";
		private const string  Dbm						= "dBm";
		private const string  DbmV						= "dBmV";
		private const string  DbmA						= "dBmA";
		private const string  DbMicroVolt				= "dB\u00B5V";
		private const string  DbMicroAmpere				= "dB\u00B5A";
		private const string  DbMicroAmpereNoConvert	= "dB\u03BcA";
		private const string  DbPicoWatt				= "dBpW";
		private const string  MicroVoltPerMeter			= "\u00B5V/m";
		private const string  DbMicroVoltPerMeter		= "dB\u00B5V/m";
		private const string  MicroAmperePerMeter		= "\u00B5A/m";
		private const string  DbMicroAmperePerMeter		= "dB\u00B5A/m";
		private const string  DbPicoTesla				= "dBpT";
		/// <summary>
		/// Appended to base terms in the static constructor: for example DbmV + PerMHz gives
		/// "dBmV/MHz".
		/// </summary>
		private const string  PerMHz					= "/MHz";
		#endregion

		#region unit sets
		/// <summary>
		/// Frequency prefixes are listed from largest to smallest. The array is shared by
		/// FrequencyTerminations and FrequencyUnits, so the two always agree.
		/// </summary>
		private static string[] _freqTerms					= new string[] {"GHz", "MHz", "kHz", "Hz"};
		/// <summary>
		/// Mixes log and linear amplitude terms built from the constants above. The micro entries
		/// use U+00B5, so a term spelled with U+03BC will not match them.
		/// </summary>
		private static string[] _amplTerms					= new string[] { Dbm, DbmV, DbmA, Watt, Volt, Ampere, DbMicroVolt, DbMicroAmpere, DbPicoWatt };
		/// <summary>
		/// Each single-entry set holds one suffix, and its Units property parses that lone term.
		/// </summary>
		private static string[] _dbTerm						= new string[] { "dB" };
		private static string[] _dBmTerm					= new string[] { "dBm" };
		private static string[] _dBcTerm					= new string[] { "dBc" };
		private static string[] _percentTerms				= new string[] { "%" };
		private static string[] _radianTerms				= new string[] { "rad" };
		private static string[] _degreeTerms				= new string[] { "deg" };
		private static string[] _dBamTerms					= new string[] { "dBam" };
		private static string[] _dBHzTerms					= new string[] { "dBHz" };
		private static string[] _dBcPerHzTerms				= new string[] { "dBc/Hz" };
		private static string[] _dBradianTerms				= new string[] { "dBrad" };
		private static string[] _dBdegreeTerms				= new string[] { "dBdeg" };
		private static string[] _voltTerm					= new string[] { "V", "mV", "\u00B5V", "nV", "pV" };
		private static string[] _timeTerms					= new string[] { "ks", "s", "ms", "\u00B5s", "ns" };
		private static string[] _pointTerms					= new string[] { "Gpt", "Mpt", "kpt", "pt" };
		private static string[] _ppmTerm					= new string[] { "ppm" };
		private static string[] _symbolTerms				= new string[] { "symbols" };
		private static string[] _subcarrierTerms			= new string[] { "subcarriers" };
		private static string[] _sampleTerms				= new string[] { "samples" };
		private static string[] _milliAmpereTerm			= new string[] { "mA" };
		/// <summary>
		/// Unlike _dBmTerm, this set also carries the minus-prefixed "-dBm" form.
		/// </summary>
		private static string[] _dBmOnlyTerm				= new string[] { "dBm", "-dBm" };
		/// <summary>
		/// These terms, and the impedance terms below, are written as literal non-ASCII characters
		/// rather than escapes, so their values depend on the source file being read with the right
		/// encoding.
		/// </summary>
		private static string[] _temperatureTerms			= new string[] { "K", "°C", "°F" };
		private static string[] _symbolRateTerms			= new string[] { "Msps", "ksps", "sps" };
		private static string[] _chipRateTerms				= new string[] { "Mcps", "kcps", "cps" };
		private static string[] _impedanceTerms				= new string[] { "Ω", "kΩ", "MΩ" };
		/// <summary>
		/// Public, unlike the other sets, so the array can be reached and reassigned directly as
		/// well as through BitsTerminations and BitsUnits.
		/// </summary>
		public  static string[] _bitsTerms					= new string[] { "bits" };
		#endregion


		#region Antenna Factor 
		/// <summary>
		/// Maps each antenna amplitude unit to its parsed Units. The setter is private and only the
		/// static constructor assigns it, so the table is built once per application domain.
		/// </summary>
		public static Dictionary<AntennaAmplitudeUnit, Units> AntennaAmpUnitTable { get; private set; }
		#endregion

		/// <summary>
		/// Runs once, before the first use of any member of the class. Each Terms_ array lists the
		/// base term first. Most log units then add the same term with a leading minus, and some
		/// add linear alternatives such as mV, µV and µA.
		/// </summary>
		static UnitTerminations()
		{
			#region antenna factor terminations
			// Created here, rather than at declaration, so that it is created and filled in the
			// same one-time run.
			AntennaAmpUnitTable								= new Dictionary<AntennaAmplitudeUnit, Units>();

			// Example: for dBm the list is dBm, -dBm, mV, µV, µA, and ParseWithoutSemantics turns
			// it into the single Units value stored for AntennaAmplitudeUnit.dBm.
			string[] Terms_dBm								= new string[] { Dbm,			"-dBm",		MilliVolt,	MicroVolt,		MicroAmpere		};
			string[] Terms_dBmV								= new string[] { DbmV,			"-dBmV",	MilliVolt,	MicroVolt,		MicroAmpere		};
			string[] Terms_dBmA								= new string[] { DbmA,			"-dBmA",	MicroAmpere																};
			string[] Terms_dBuV								= new string[] { DbMicroVolt,	"-dB\u00B5V",	MilliVolt,	MicroVolt,	MicroAmpere		};
			string[] Terms_dBuA								= new string[] { DbMicroAmpere, "-dB\u00B5A", MicroAmpere													};
			// The U+03BC variants get only their own term, with no minus form and no linear
			// alternatives.
			string[] Terms_dBuAEmf							= new string[] { DbMicroAmpereNoConvert };
			// Each linear unit lists its own prefixes from largest to smallest and ends with Dbm
			// as a log alternative.
			string[] Terms_V								= new string[] { Volt,			MilliVolt,	MicroVolt,	NanoVolt,		Dbm				};
			string[] Terms_A								= new string[] { Ampere,		MilliAmpere, MicroAmpere, NanoAmpere, Dbm					};
			string[] Terms_W								= new string[] { Watt,			MilliWatt,	MicroWatt,	NanoWatt,		Dbm				};
			string[] Terms_dBpW								= new string[] { DbPicoWatt,	"-dBpW" };
			string[] Terms_dBuVPerM							= new string[] { DbMicroVoltPerMeter,	"-dB\u00B5V/m" };
			string[] Terms_dBuAPerM							= new string[] { DbMicroAmperePerMeter,	"-dB\u00B5A/m" };
			string[] Terms_dBpT								= new string[] { DbPicoTesla,	"-dBpT" };
			string[] Terms_dBG								= new string[] { DbGauss,		"-dBG" };
			// Each per-MHz set is the base set with "/MHz" appended, so DbmV + PerMHz yields
			// "dBmV/MHz" and the minus form "-dBmV/MHz". The linear alternatives of the base sets
			// are not carried over.
			string[] Terms_dBmV_MHz							= new string[] { DbmV + PerMHz,	"-" + DbmV + PerMHz };
			string[] Terms_dBmA_MHz							= new string[] { DbmA +	PerMHz,	"-" + DbmA + PerMHz };
			string[] Terms_dBuV_MHz							= new string[] { DbMicroVolt + PerMHz, "-" + DbMicroVolt + PerMHz };
			string[] Terms_dBuAEmf_MHz						= new string[] { DbMicroAmpereNoConvert + PerMHz };
			string[] Terms_dBuA_MHz							= new string[] { DbMicroAmpere + PerMHz, "-" + DbMicroAmpere + PerMHz };
			string[] Terms_dBpW_MHz							= new string[] { DbPicoWatt     + PerMHz, "-" + DbPicoWatt    + PerMHz };
			string[] Terms_dBuVPerM_MHz						= new string[] { DbMicroVoltPerMeter + PerMHz, "-" + DbMicroVoltPerMeter + PerMHz };
			string[] Terms_dBuAPerM_MHz						= new string[] { DbMicroAmperePerMeter + PerMHz, "-" + DbMicroAmperePerMeter + PerMHz };
			string[] Terms_dBpT_MHz							= new string[] { DbPicoTesla + PerMHz, "-" + DbPicoTesla + PerMHz };
			string[] Terms_dBG_MHz							= new string[] { DbGauss + PerMHz, "-" + DbGauss + PerMHz };

			// Dictionary.Add throws ArgumentException on a repeated key, so each
			// AntennaAmplitudeUnit may be added only once. An exception here would surface as a
			// TypeInitializationException on the first access to the class.
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBm,           Units.ParseWithoutSemantics(Terms_dBm));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBmV,          Units.ParseWithoutSemantics(Terms_dBmV));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBmA,          Units.ParseWithoutSemantics(Terms_dBmA));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuV,          Units.ParseWithoutSemantics(Terms_dBuV));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuA,          Units.ParseWithoutSemantics(Terms_dBuA));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuAEmf,       Units.ParseWithoutSemantics(Terms_dBuAEmf));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.Volts,         Units.ParseWithoutSemantics(Terms_V));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.Amperes,       Units.ParseWithoutSemantics(Terms_A));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.Watts,         Units.ParseWithoutSemantics(Terms_W));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBpW,          Units.ParseWithoutSemantics(Terms_dBpW));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuVPerM,      Units.ParseWithoutSemantics(Terms_dBuVPerM));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuAPerM,      Units.ParseWithoutSemantics(Terms_dBuAPerM));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBpT,          Units.ParseWithoutSemantics(Terms_dBpT));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBG,           Units.ParseWithoutSemantics(Terms_dBG));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBmV_per_MHz,  Units.ParseWithoutSemantics(Terms_dBmV_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBmA_per_MHz,  Units.ParseWithoutSemantics(Terms_dBmA_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuV_per_MHz,  Units.ParseWithoutSemantics(Terms_dBuV_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuAEmf_per_MHz,Units.ParseWithoutSemantics(Terms_dBuAEmf_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuA_per_MHz,  Units.ParseWithoutSemantics(Terms_dBuA_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBpW_per_MHz,  Units.ParseWithoutSemantics(Terms_dBpW_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuVPerM_per_MHz,Units.ParseWithoutSemantics(Terms_dBuVPerM_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBuAPerM_per_MHz,Units.ParseWithoutSemantics(Terms_dBuAPerM_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBpT_per_MHz,  Units.ParseWithoutSemantics(Terms_dBpT_MHz));
			AntennaAmpUnitTable.Add(AntennaAmplitudeUnit.dBG_per_MHz,   Units.ParseWithoutSemantics(Terms_dBG_MHz));
			#endregion
		}

		#region properties frequency
		/// <summary>
		/// Returns the shared array itself, not a copy, so writing to its elements changes what
		/// every later caller and FrequencyUnits see.
		/// </summary>
		public static string[] FrequencyTerminations { get { return _freqTerms; } }
		/// <summary>
		/// Calls ParseWithoutSemantics on every get, so a caller that reads it in a loop repeats
		/// the parse each time.
		/// </summary>
		public static Units FrequencyUnits { get { return Units.ParseWithoutSemantics(_freqTerms); } }
		#endregion
		#region properties amplitude
		public static string[] AmplitudeTerminations { get { return _amplTerms; } }
		public static Units AmplitudeUnits { get { return Units.ParseWithoutSemantics(_amplTerms); } }
		#endregion
		#region property db
		public static string[] DbTermination { get { return _dbTerm; } }
		public static Units DbUnits { get { return Units.ParseWithoutSemantics(_dbTerm); } }
		#endregion
		#region property dBm
		public static string[] DbmTermination { get { return _dBmTerm; } }
		public static Units DbmUnits { get { return Units.ParseWithoutSemantics(_dBmTerm); } }
		#endregion
		#region property dBc
		public static string[] DbcTermination { get { return _dBcTerm; } }
		public static Units DbcUnits { get { return Units.ParseWithoutSemantics(_dBcTerm); } }
		#endregion
		#region property percent
		public static string[] PercentTerminations { get { return _percentTerms; } }
		public static Units PercentUnits { get { return Units.ParseWithoutSemantics(_percentTerms); } }
		#endregion
		#region property Radians
		public static string[] RadianTerminations { get { return _radianTerms; } }
		public static Units RadianUnits { get { return Units.ParseWithoutSemantics(_radianTerms); } }
		#endregion
		#region property Degrees
		public static string[] DegreeTerminations { get { return _degreeTerms; } }
		public static Units DegreeUnits { get { return Units.ParseWithoutSemantics(_degreeTerms); } }
		#endregion
		#region properties dB amplitude
		public static string[] DbAmTerminations { get { return _dBamTerms; } }
		public static Units DbAmUnits { get { return Units.ParseWithoutSemantics(_dBamTerms); } }
		#endregion
		#region properties dB /Hz
		public static string[] DbHzTerminations { get { return _dBHzTerms; } }
		public static Units DbHzUnits { get { return Units.ParseWithoutSemantics(_dBHzTerms); } }
		#endregion
		#region properties dBc /Hz
		public static string[] DbcPerHzTerminations { get { return _dBcPerHzTerms; } }
		public static Units DbcPerHzUnits { get { return Units.ParseWithoutSemantics(_dBcPerHzTerms); } }
		#endregion
		#region properties dBRad
		public static string[] DbRadianTerminations { get { return _dBradianTerms; } }
		public static Units DbRadianUnits { get { return Units.ParseWithoutSemantics(_dBradianTerms); } }
		#endregion
		#region properties dBDeg
		public static string[] DbDegreeTerminations { get { return _dBdegreeTerms; } }
		public static Units DbDegreeUnits { get { return Units.ParseWithoutSemantics(_dBdegreeTerms); } }
		#endregion
		#region properties volt
		public static string[] VoltTermination { get { return _voltTerm; } }
		public static Units VoltUnits { get { return Units.ParseWithoutSemantics(_voltTerm); } }
		#endregion
		#region properties time
		public static string[] TimeTerminations { get { return _timeTerms; } }
		public static Units TimeUnits { get { return Units.ParseWithoutSemantics(_timeTerms); } }
		#endregion
		#region properties point
		public static string[] PointTerminations { get { return _pointTerms; } }
		public static Units PointUnits { get { return Units.ParseWithoutSemantics(_pointTerms); } }
		#endregion
		#region properties ppm
		public static string[] PpmTermination { get { return _ppmTerm; } }
		public static Units PpmUnits { get { return Units.ParseWithoutSemantics(_ppmTerm); } }
		#endregion
		#region properties symbols
		public static string[] SymbolsTerminations { get { return _symbolTerms; } }
		public static Units SymbolsUnits { get { return Units.ParseWithoutSemantics(_symbolTerms); } }
		#endregion
		#region properties subcarriers
		public static string[] SubcarriersTerminations { get { return _subcarrierTerms; } }
		public static Units SubcarriersUnits { get { return Units.ParseWithoutSemantics(_subcarrierTerms); } }
		#endregion
		#region properties samples
		public static string[] SampleTerminations { get { return _sampleTerms; } }
		public static Units SamplesUnits { get { return Units.ParseWithoutSemantics(_sampleTerms); } }
		#endregion
		#region properties milliampere
		public static string[] MilliAmpereTermination { get { return _milliAmpereTerm; } }
		public static Units MaUnits { get { return Units.ParseWithoutSemantics(_milliAmpereTerm); } }
		#endregion
		#region properties dBm only
		public static string[] DbmOnlyTermination { get { return _dBmOnlyTerm; } }
		/// <summary>
		/// Parses both "dBm" and "-dBm", so it differs from DbmUnits, which parses only "dBm".
		/// </summary>
		public static Units DbmOnlyUnits { get { return Units.ParseWithoutSemantics(_dBmOnlyTerm); } }
		#endregion
		#region properties temperature
		public static string[] TemperatureTerminations { get { return _temperatureTerms; } }
		public static Units TemperatureUnits { get { return Units.ParseWithoutSemantics(_temperatureTerms); } }
		#endregion
		#region properties symbol rate
		/// <summary>
		/// The symbol-rate and chip-rate sets list the mega, kilo and bare forms in descending
		/// order.
		/// </summary>
		public static string[] SymbolRateTerms					{ get { return _symbolRateTerms; } }
		public static Units SymbolRateUnits						{ get { return Units.ParseWithoutSemantics(_symbolRateTerms); } }
		#endregion
		#region properties chip rate
		public static string[] ChipRateTerms					{ get { return _chipRateTerms; } }
		public static Units ChipRateUnits						{ get { return Units.ParseWithoutSemantics(_chipRateTerms); } }
		#endregion
		#region properties impedance
		public static string[] ImpedanceTerms                   { get { return _impedanceTerms; } }
		public static Units ImpedanceUnits                      { get { return Units.ParseWithoutSemantics(_impedanceTerms); } }
		#endregion
		#region properties bits
		/// <summary>
		/// Reads the field on each get, so if _bitsTerms is reassigned, this and BitsTerminations
		/// follow the new array.
		/// </summary>
		public static Units BitsUnits                         { get { return Units.ParseWithoutSemantics(_bitsTerms); } }
		public static string[] BitsTerminations               { get { return _bitsTerms; } }
		#endregion

	}
}
