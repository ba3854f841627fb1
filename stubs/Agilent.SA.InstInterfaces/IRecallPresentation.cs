// Stand-in for the framework's open dialog of the save/recall service.
using Agilent.SA.Serialize;

namespace Agilent.SA.InstInterfaces
{
    public interface IRecallPresentation
    {
        string FileName { get; set; }
        int FilterIndex { get; set; }
        string InitialDirectory { get; set; }
        bool CheckFileExists { get; set; }
        bool CheckPathExists { get; set; }
        string Filter { get; set; }
        DataContainerType DataType { get; set; }
        int DataIndex { get; set; }

        SaveRecallDialogResult ShowOpenDialog();
    }
}
