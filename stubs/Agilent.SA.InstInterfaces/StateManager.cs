// Stand-in for the instrument's state manager: holds the data serializers that the host adds, remembers the
// last file saved per kind of data and tells of register saves.
using System;
using System.Collections.Generic;
using Agilent.SA.Serialize;

namespace Agilent.SA.InstInterfaces
{
    public class StateManager : IStateManager, IDataSerializerContainer
    {
        private readonly Dictionary<DataContainerType, IDataSerializer> _serializers = new Dictionary<DataContainerType, IDataSerializer>();
        private readonly Dictionary<DataContainerType, KeyValuePair<string, int>> _lastSaved = new Dictionary<DataContainerType, KeyValuePair<string, int>>();

        public event Action<int, string> RegisterSaved;

        public void Add(DataSerializer serializer)
        {
            lock (_serializers) _serializers[serializer.ContainerType] = serializer;
        }

        public IDataSerializer FindDataSerializer(DataContainerType containerType)
        {
            IDataSerializer serializer;
            lock (_serializers) return _serializers.TryGetValue(containerType, out serializer) ? serializer : null;
        }

        public void StoreSavedInfo(DataContainerType containerType, string path, int index)
        {
            lock (_lastSaved) _lastSaved[containerType] = new KeyValuePair<string, int>(path, index);
        }

        /// <summary>The path and index last stored for the kind of data, or null.</summary>
        public KeyValuePair<string, int>? LastSaved(DataContainerType containerType)
        {
            KeyValuePair<string, int> info;
            lock (_lastSaved) return _lastSaved.TryGetValue(containerType, out info) ? info : (KeyValuePair<string, int>?)null;
        }

        public void OnRegisterSaved(int register, string suffix)
        {
            RegisterSaved?.Invoke(register, suffix);
        }
    }
}
