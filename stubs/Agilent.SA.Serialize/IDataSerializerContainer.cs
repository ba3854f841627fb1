// Stand-in for the instrument's container of data serializers.
namespace Agilent.SA.Serialize
{
    public interface IDataSerializerContainer
    {
        /// <summary>The serializer of the kind of data, or null.</summary>
        IDataSerializer FindDataSerializer(DataContainerType containerType);
    }
}
