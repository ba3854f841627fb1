// Stand-in for the instrument's amplitude unit choice.
namespace Keysight.SA.Data
{
    public interface IAmplitudeUnitParameter : IEnumParameter<AntennaAmplitudeUnit>
    {
    }
}
