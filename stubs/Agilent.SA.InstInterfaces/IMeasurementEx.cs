// Stand-in for the instrument's measurement.
namespace Agilent.SA.InstInterfaces
{
    public interface IMeasurementEx
    {
        IDataDictionary DataDictionary { get; }

        IMeasurementInfo MeasurementInfo { get; }
    }
}
