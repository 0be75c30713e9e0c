// Stand-in for the maker's writer contracts (TORTEZA.Writer, TORTEZA.Writer.SysWriterCommon): the
// types Split_OST's ExportManager and CommonMethods use to create a writer and hand it items.
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer.SysWriterCommon
{
    public enum Mode
    {
        CommandLine
    }

    public class CreateWriterParams
    {
        public Mode objMode;
        /// <summary>
        /// Full path of the file to write.
        /// </summary>
        public string p_strPath;
        /// <summary>
        /// Bytes a file may hold before the writer goes on in a new one.
        /// </summary>
        public long SizeLimit;
    }
}

namespace TORTEZA.Writer
{
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
    }

    /// <summary>
    /// The file a writer was writing and the one it goes on in.
    /// </summary>
    public class ExportFileInfo
    {
        public string OriginalFileName;
        public string ChangedFileName;
    }

    /// <summary>
    /// An exported item, as the progress screen shows it.
    /// </summary>
    public class ItemInfo
    {
        public string Subject;
    }

    public delegate void ExportSuccess(ItemInfo p_objItemInfo);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objFileInfo);
    public delegate void ExportDriveFull();

    public interface IWriter
    {
        event ExportSuccess OnExportSuccess;
        event ExportFileNameChanged onExportFileNameChanged;
        /// <summary>
        /// Raised when a write fails for want of disk space; the writer goes on only if a handler
        /// sets DiskFullContinue to true.
        /// </summary>
        event ExportDriveFull OnExportDriveFull;

        bool DiskFullContinue { get; set; }

        bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams);

        /// <summary>
        /// Closes the writer's file; a second call does nothing.
        /// </summary>
        void Release();
    }

    /// <summary>
    /// Base of the class that a writer assembly exports; Split_OST finds the first class deriving
    /// from it and calls CreateInstance.
    /// </summary>
    public abstract class IWriterFactory
    {
        public abstract IWriter CreateInstance(CreateWriterParams p_objParams);
    }
}
