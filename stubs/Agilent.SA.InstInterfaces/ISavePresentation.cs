// Stand-in for the framework's save dialog of the save/recall service.
using Agilent.SA.Serialize;

namespace Agilent.SA.InstInterfaces
{
    public interface ISavePresentation
    {
        bool State { get; set; }
        string Prefix { get; set; }
        string Dir { get; set; }
        int AutoFilenameStartNumber { get; set; }
        string FileName { get; set; }
        int FilterIndex { get; set; }
        string Filter { get; set; }
        string DefaultExt { get; set; }
        string FileExtension { get; set; }
        string InitialDirectory { get; set; }
        bool RestoreDirectory { get; set; }
        DataContainerType DataTye { get; set; }
        int DataIndex { get; set; }
        bool GenerateAutoFileName { get; set; }

        SaveRecallDialogResult ShowSaveDialog();
        void ShowSavingState();
        void ClearSavingState();
    }
}
