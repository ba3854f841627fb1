/*
 * Lists the correction data file kinds, each tagged by EnumGuiName with a DataFile_ key as its
 * first argument.
 */
using Agilent.SA.Types;

namespace Xsa.Presentation.SaveRecall
{
	public enum CorrectionType
	{
		[EnumGuiName("DataFile_AmplitudeCorrections", null, null, null)]
		AmplitudeCorrections,
		[EnumGuiName("DataFile_MPACorrections", null, null, null)]
		MpaCorrections,
		[EnumGuiName("DataFile_AntennaCorrection", null, null, null)]
		AntennaCorrections,
	}
}
