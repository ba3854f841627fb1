using Agilent.SA.Serialize;
using Keysight.XFramework.Presentation;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Xsa.Presentation
{
    /// <summary>
    /// Interface used to separate SaveRecall views to implementation
    /// </summary>
    public interface ISaveRecallServiceWpf
    {
        /// <summary>
        /// Get the last state filename and selected index which is stored
        /// </summary>
        FileBrowserConfiguration GetLastStateInfo(FileBrowserConfiguration saveRecallInfo);
        /// <summary>
        /// Get the last screenfilename and selected index which is stored
        /// </summary>
        FileBrowserConfiguration GetLastScreenInfo(FileBrowserConfiguration saveRecallInfo);

        /// <summary>
        /// Get the last data filename and selected index which is stored
        /// </summary>
        FileBrowserConfiguration GetDataInfo(FileBrowserConfiguration saveRecallInfo, DataContainerType dataType);

        /// <summary>
        /// Returns the serializer for the given kind of data container. Unlike the Get...Info
        /// methods, it takes no FileBrowserConfiguration and returns no filename or selected index.
        /// </summary>
        IDataSerializer GetDataSerializer(DataContainerType dataType);

        /// <summary>
        /// Get the last sequence filename and selected index which is stored
        /// </summary>
        FileBrowserConfiguration GetLastSequenceInfo(FileBrowserConfiguration saveRecallInfo);

        /// <summary>
        /// Get the last screen plus filename and selected index which is stored. 
        /// </summary>
        FileBrowserConfiguration GetLastScreenPlusStateInfo(FileBrowserConfiguration saveRecallInfo);

        /// <summary>
        /// Save specified state into state file
        /// </summary>        
        /// <param name="filename">
        /// This may be updated by the specific save recall logic</param>
        /// <returns>
        /// Save is successful or not
        /// </returns>
        bool SaveStateToFile(ref string filename, bool state);

        /// <summary>
        /// Save the screen image to a file
        /// </summary>        
        /// <param name="capturedImage">Deferred screen capture of just the screen</param>        
        /// <param name="filename">
        /// This may be updated by the specific save recall logic</param>
        /// <param name="exception">The exception raised during the screen capture.</param>
        /// <returns>
        /// Save is successful or not
        /// </returns>
        bool SaveScreenImageToFile(BitmapFrame capturedImage, ref string filename, bool isScpi, out Exception exception);

        /// <summary>
        /// Writes the captured screen image to the given stream, not to a file, so there is no
        /// filename to update. The bool reports success, and the out parameter carries any
        /// exception raised during the save.
        /// </summary>
        bool SaveScreenImageToStream(BitmapFrame capturedImage, Stream strm, out Exception exception);

        /// <summary>
        /// Save the screen config to a file
        /// </summary>        
        /// <param name="filename">
        /// This may be updated by the specific save recall logic</param>                
        /// <returns>
        /// Save is successful or not
        /// </returns>
        bool SaveScreenConfigToFile(ref string filename);

        /// <summary>
        /// Export measurement data to the file
        /// </summary>
        /// <returns>
        /// Save is successful or not
        /// </returns>
        bool ExportDataToFile(ref string filename, DataContainerType containerType, int index);

        /// <summary>
        /// Recall instrument state from the specific file
        /// </summary>
        /// <returns>
        /// Recall is successful or not
        /// </returns>
        bool RecallStateFromFile(string filename, bool state);

        /// <summary>
        /// Recall screen config from the specific file
        /// </summary>
        /// <returns>
        /// Recall is successful or not
        /// </returns>
        bool RecallScreenConfigFromFile(string filename);

        /// <summary>
        /// Recall measurement preset mask file
        /// </summary>
        /// <returns>
        /// Recall is successful or not
        /// </returns>
        bool RecallPresetMaskFile(string foldername, string filename);

        /// <summary>
        /// Recall measurement EVMSetup file
        /// </summary>
        /// <returns>
        /// Recall is successful or not
        /// </returns>
        bool RecallEVMSetupFile(string foldername, string filename);

        /// <summary>
        /// Import measurement data from the file
        /// </summary>
        /// <returns>
        /// Import is successful or not
        /// </returns>
        bool ImportDataFromFile(string filename, DataContainerType containerType, int index);

        /// <summary>
        /// Import sequence from the specific file.
        /// </summary>
        /// <returns>
        /// Import is successful or not
        /// </returns>
        bool ImportSequenceFromFile(string filename, bool hasSource, bool hasAnalyzer);

        /// <summary>
        /// Export sequence to the specific file.
        /// </summary>
        /// <returns>
        /// Export is successful or not
        /// </returns>
        bool ExportSequenceToFile(string filename, bool hasSource, bool hasAnalyzer);
    }
}
