// Stand-in for the instrument's data serializer: keeps the data of one kind by index (trace 1, correction 3, ...)
// in memory as rows of numbers, and writes and reads one index as CSV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Agilent.SA.Serialize
{
    public class DataSerializer : IDataSerializer
    {
        private readonly Dictionary<int, double[][]> _values = new Dictionary<int, double[][]>();

        public DataSerializer(DataContainerType containerType, string filePrefix, string folderDirectory)
        {
            ContainerType = containerType;
            FilePrefix = filePrefix;
            FolderDirectory = folderDirectory;
        }

        public DataContainerType ContainerType { get; private set; }
        public SerializerMode Mode { get; set; }
        public string FilePrefix { get; private set; }
        public string FolderDirectory { get; private set; }
        public string LastFilePath { get; set; }

        public string AutoFileDirectory
        {
            get { return FolderDirectory; }
        }

        public int AutoFileNumber
        {
            get { return NextFileIndex(FolderDirectory, FilePrefix); }
        }

        public IEnumerable<int> Indexes
        {
            get { lock (_values) return _values.Keys.OrderBy(i => i).ToArray(); }
        }

        /// <summary>The rows at the index, or null.</summary>
        public double[][] GetValues(int index)
        {
            double[][] rows;
            lock (_values) return _values.TryGetValue(index, out rows) ? rows : null;
        }

        public void SetValues(int index, params double[][] rows)
        {
            lock (_values) _values[index] = rows;
        }

        public void Write(TextWriter writer, int index)
        {
            var rows = GetValues(index);
            if (rows == null)
                throw new InvalidOperationException(string.Format("No {0} data at index {1}", ContainerType, index));
            foreach (var row in rows)
                writer.WriteLine(string.Join(",", row.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
        }

        public void Read(TextReader reader, int index)
        {
            var rows = new List<double[]>();
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                rows.Add(line.Split(',').Select(f => double.Parse(f, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray());
            if (rows.Count == 0)
                throw new InvalidDataException(string.Format("No {0} data in the file", ContainerType));
            SetValues(index, rows.ToArray());
        }

        /// <summary>One more than the highest number of the files named prefix_number in the folder (1 when there is none).</summary>
        public static int NextFileIndex(string folder, string prefix)
        {
            int highest = 0;
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, prefix + "*"))
                {
                    int number;
                    var numberText = Path.GetFileNameWithoutExtension(file).Substring(prefix.Length).TrimStart('_');
                    if (int.TryParse(numberText, NumberStyles.None, CultureInfo.InvariantCulture, out number))
                        highest = Math.Max(highest, number);
                }
            }
            return highest + 1;
        }
    }
}
