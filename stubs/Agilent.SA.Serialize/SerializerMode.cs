// Stand-in for the instrument's serializer direction: the next file operation saves or recalls.
namespace Agilent.SA.Serialize
{
    public enum SerializerMode
    {
        Save,
        Recall
    }
}
