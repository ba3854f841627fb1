// Stand-in for the instrument's serializer of one kind of data (traces, results, corrections, limits...).
using System.IO;

namespace Agilent.SA.Serialize
{
    public interface IDataSerializer
    {
        SerializerMode Mode { get; set; }
        string FilePrefix { get; }
        string FolderDirectory { get; }
        string AutoFileDirectory { get; }
        int AutoFileNumber { get; }
        string LastFilePath { get; set; }

        /// <summary>Writes the data at the index as CSV rows; throws when there is none.</summary>
        void Write(TextWriter writer, int index);

        /// <summary>Reads CSV rows up to a blank line or the end into the index; throws when there are none.</summary>
        void Read(TextReader reader, int index);
    }
}
