// Stand-in for an application (mode) of the instrument, as the host describes it.
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Application
{
    /// <summary>
    /// The constructor copies the name into Label, sets the three flags to true and derives the WPF
    /// names from the SCPI name, so "SA" gives "SAPresentationWpf.dll".
    /// </summary>
    public class InstrumentApplication : IApplication, IApplicationInfo
    {
        public InstrumentApplication(string scpiName, string name, IDataDictionary currentMeasurementData)
        {
            ScpiName = scpiName;
            Name = name;
            Label = name;
            CurrentMeasurementData = currentMeasurementData;
            BuiltIn = true;
            AvailableInCurrentUI = true;
            Enabled = true;
            ViewAssemblyNameWpf = scpiName + "PresentationWpf.dll";
            ViewImplementorWpf = scpiName + "ViewModel";
        }

        public IDataDictionary CurrentMeasurementData { get; set; }
        public string LastScreenPath { get; set; }
        public string LastStatePath { get; set; }

        public string ScpiName { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string ViewAssemblyNameWpf { get; set; }
        public string ViewImplementorWpf { get; set; }
        public bool BuiltIn { get; set; }
        public bool AvailableInCurrentUI { get; set; }
        public bool Enabled { get; set; }
        public int Order { get; set; }
    }
}
