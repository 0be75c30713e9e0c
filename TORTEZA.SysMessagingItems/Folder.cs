namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a folder within one scan of a store.
    /// </summary>
    public class FolderID
    {
        /// <summary>
        /// Unique among the folders of one scan; the maps of found folders are keyed by it.
        /// </summary>
        public string m_strFolderID;
    }

    /// <summary>
    /// A folder of a mail store as a reader reports it.
    /// </summary>
    public class Folder
    {
        /// <summary>
        /// Path from the store's root, segments joined by a backslash, such as "Calendar\Birthdays".
        /// </summary>
        public string m_folderPath;
        public string m_strFolderName;
        public FolderID m_objFolderID;
    }
}
