using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Xunit;

namespace Xsa.Presentation.Tests.Support
{
    /// <summary>
    /// The host's part for a test: a measurement dictionary, the system dictionary (with DisplayEnable),
    /// an undo/redo manager over the measurement and a message line, registered in InstrumentServiceProvider.
    /// The services are global, so tests that use it join the <see cref="Collection"/> collection.
    /// </summary>
    public class StandInInstrument
    {
        /// <summary>
        /// The class attributes and the CollectionDefinition below must use this same name.
        /// </summary>
        public const string Collection = "Stand-in instrument";

        // One for the process: ValueModifier keeps the DisplayEnable parameter it found first.
        private static readonly BooleanParameter _displayEnable = new BooleanParameter("DisplayEnable", true);
        /// <summary>
        /// The system dictionary is static as well, so it always holds the one DisplayEnable
        /// parameter.
        /// </summary>
        private static readonly DataDictionary _systemData = new DataDictionary { _displayEnable };

        public StandInInstrument()
        {
            Data = new DataDictionary();
            UndoRedo = new UndoRedoManager(Data);
            Messages = new MessageService();
            // The parameter outlives each test and a test may switch it off, so it is reset on
            // every construction.
            _displayEnable.Value = true;
            // Each test instance registers its own services; only the system dictionary and
            // DisplayEnable are shared.
            InstrumentServiceProvider.Register<ISystemDataService>(new SystemDataService(_systemData));
            InstrumentServiceProvider.Register<IUndoRedoManager>(UndoRedo);
            InstrumentServiceProvider.Register<IMessageService>(Messages);
        }

        public DataDictionary Data { get; private set; }
        public DataDictionary SystemData { get { return _systemData; } }
        public BooleanParameter DisplayEnable { get { return _displayEnable; } }
        public UndoRedoManager UndoRedo { get; private set; }
        public MessageService Messages { get; private set; }

        /// <summary>Adds a parameter (or array) to the measurement dictionary and returns it.</summary>
        public T Add<T>(string key, T item)
        {
            Data.Add(key, item);
            return item;
        }
    }

    /// <summary>
    /// The services are global, so this collection does not run alongside others.
    /// </summary>
    [CollectionDefinition(StandInInstrument.Collection, DisableParallelization = true)]
    public class StandInInstrumentCollection
    {
    }
}
