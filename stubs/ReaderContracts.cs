// Stand-in for the maker's reader contracts (TORTEZA.Reader, TORTEZA.Reader.Reader2): the types
// Split_OST's ReadingManager hands to a reader and receives from it.
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    public enum ScanType
    {
        FULLSCAN
    }

    public enum Mode
    {
        READ
    }

    public class CheckItemType
    {
        public bool bChkAll;
    }

    public class FilterOption
    {
        public CheckItemType ObjChkItemType;
        public bool bExcludeDelItem;
    }

    public class AttachFilterOptions
    {
        public bool ExcludeAll;
        public bool ExcludeSpecific;
    }

    public class GetParams
    {
        public FilterOption ObjectFilter;
        public AttachFilterOptions AttachFilter;
        public Mode EnumMode;
        public bool PreviewAll;
    }

    public class ScanParams
    {
        /// <summary>
        /// Reports only the folders of the mailbox's own folder tree.
        /// </summary>
        public bool m_bSkipSystemFolders;
        public ScanType m_objScanType;
        public CheckItemType m_ObjScanObjectList;
        public Mode m_objMode;
        public int m_iNumOfThreadsInPool;
        public GetParams m_objGetParams;
    }

    public class CreateParam
    {
        public string m_strSourcePath;
        /// <summary>
        /// Folder for the items' temporary files.
        /// </summary>
        public string m_strDestinationPath;
    }

    /// <summary>
    /// Raised once all of a folder's items have been raised.
    /// </summary>
    public class ClsFolderCompletion
    {
        public object m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }

    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objCompletion);
    public delegate void AttachmentFound(object p_obj);
    public delegate void FolderFound(object p_obj);
    public delegate void MailFound(object p_obj);
    public delegate void MailboxFound(object p_obj);
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void NoteFound(NoteItem p_objNote);
    public delegate void TaskFound(TaskItem p_objTask);
}

namespace TORTEZA.Reader.Reader2
{
    public interface IReader2
    {
        event FolderItemsCompletion eFolderItemsCompletion;
        event AttachmentFound eGetAttachment;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event MailboxFound eGetMailbox;
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event DistributionListFound eventDistListFound;
        event JournalFound eventJournalFound;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;

        /// <summary>
        /// Reads the source and raises eGetFolder for each folder; false when it can't be read.
        /// </summary>
        bool Scan(ScanParams p_objScanParams);

        /// <summary>
        /// Raises the folder's items, then eFolderItemsCompletion with their count.
        /// </summary>
        void GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderID);

        /// <summary>
        /// Ends the raising of items at once.
        /// </summary>
        void StopProcess();
    }
}
