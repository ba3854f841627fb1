using System;
using System.IO;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Serialize;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Xsa.Presentation.Tests.Support;

namespace Xsa.Presentation.Tests.SaveRecall
{
    /// <summary>
    /// The host's part for the save/recall tests, on the stand-in instrument: a settings service whose user folder is a
    /// fresh temporary folder, the application "SA" over the measurement dictionary, a state manager with a data
    /// serializer per kind of data, the system parameters the service reads, and the real SaveRecallServiceWpf,
    /// registered as ISaveRecallService.
    /// </summary>
    public sealed class SaveRecallHost : IDisposable
    {
        public SaveRecallHost()
        {
            Instrument = new StandInInstrument();
            UserDirectory = Path.Combine(Path.GetTempPath(), "xsa-saverecall-" + Guid.NewGuid().ToString("N"));
            Settings = new SystemSettingsService();
            Settings.SetSetting(SaveRecallServiceBase.UserDirectorySettingName, UserDirectory);
            InstrumentServiceProvider.Register<ISystemSettingsService>(Settings);
            Context = new ServiceContext();
            Context.Add<ISystemSettingsService>(Settings);

            Application = new InstrumentApplication("SA", "Spectrum Analyzer", Instrument.Data);
            Applications = new ApplicationContainer { CurrentApplication = Application };
            Applications.Add(Application);
            InstrumentServiceProvider.Register<IApplicationContainer>(Applications);
            States = new StateManager();
            InstrumentServiceProvider.Register<IStateManager>(States);

            Shortcuts = SystemParameter(new StringParameter("SaveRecallShortcuts", string.Empty));
            TraceSave = SystemParameter(new EnumParameter<TraceWAll>("TraceSave"));
            TraceRecall = SystemParameter(new EnumParameter<TraceWOAll>("TraceRecall"));

            Service = new SaveRecallServiceWpf(Context);
            InstrumentServiceProvider.Register<ISaveRecallService>(Service);
            AddSerializer(DataContainerType.Trace, "Trace");
            AddSerializer(DataContainerType.MeasResults, "MeasR");
            AddSerializer(DataContainerType.LimitLines, "Limit");
            AddSerializer(DataContainerType.Mask, "Mask");
            AddSerializer(DataContainerType.AmplitudeCorrection, "Ampcor");
            AddSerializer(DataContainerType.MpaCorrection, "MpaAmpcor");
            AddSerializer(DataContainerType.CorrectionSentinel, "AmpcorGroup");
        }

        public StandInInstrument Instrument { get; private set; }
        public string UserDirectory { get; private set; }
        public SystemSettingsService Settings { get; private set; }
        public ServiceContext Context { get; private set; }
        public InstrumentApplication Application { get; private set; }
        public ApplicationContainer Applications { get; private set; }
        public StateManager States { get; private set; }
        public StringParameter Shortcuts { get; private set; }
        public EnumParameter<TraceWAll> TraceSave { get; private set; }
        public EnumParameter<TraceWOAll> TraceRecall { get; private set; }
        public SaveRecallServiceWpf Service { get; private set; }

        public DataSerializer Serializer(DataContainerType containerType)
        {
            return (DataSerializer)States.FindDataSerializer(containerType);
        }

        /// <summary>Puts a parameter into the system dictionary under its key and returns it.</summary>
        public T SystemParameter<T>(T parameter) where T : IParameter
        {
            Instrument.SystemData[parameter.Key] = parameter;
            return parameter;
        }

        private void AddSerializer(DataContainerType containerType, string prefix)
        {
            States.Add(new DataSerializer(containerType, prefix, Service.GetDataDefaultDirectory(containerType, null)));
        }

        public void Dispose()
        {
            Service.Dispose();
            if (Directory.Exists(UserDirectory))
                Directory.Delete(UserDirectory, true);
        }
    }
}
