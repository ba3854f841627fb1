// Stand-in for the instrument's running application (mode): its name, its current measurement's parameters and its last files.
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Application
{
    public interface IApplication
    {
        string Name { get; }

        /// <summary>The parameters of the current measurement: what a state file holds.</summary>
        IDataDictionary CurrentMeasurementData { get; }

        string LastScreenPath { get; set; }
        string LastStatePath { get; set; }
    }
}
