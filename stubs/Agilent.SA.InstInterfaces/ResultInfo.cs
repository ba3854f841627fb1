// Stand-in for the instrument's description of a result; two descriptions of the same result (the same name) are equal.
namespace Agilent.SA.InstInterfaces
{
    public class ResultInfo : IResultInfo
    {
        public ResultInfo(string name, string label, int number)
        {
            Name = name;
            Label = label;
            Number = number;
        }

        public string Name { get; private set; }
        public string Label { get; private set; }
        public int Number { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as IResultInfo;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name != null ? Name.GetHashCode() : 0;
        }
    }
}
