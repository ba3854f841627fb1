// Stand-in for the instrument's amplitude unit parameter.
namespace Keysight.SA.Data
{
    public class AmplitudeUnitParameter : EnumParameter<AntennaAmplitudeUnit>, IAmplitudeUnitParameter
    {
        public AmplitudeUnitParameter(string key = null)
            : base(key)
        {
        }
    }
}
