/*
 * Connects the reading side and the export side of a store split, and passes their progress on
 * through its own events. The single static instance subscribes to both managers once, when it is
 * constructed. A run calls reset, then Scan to load the reader's folder dictionaries, then Split,
 * which walks those folders and asks the reader for each folder's items. Each item the reader
 * reports is routed by its class type into the exporter, and its temporary file is deleted once
 * the export succeeds. The demo-limit handler sets m_IsStopScan, which both the folder loop and
 * the item handler check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORTEZA.Reader;
using System.Runtime.CompilerServices;
using System.IO;
using Split_OST.Common;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;

namespace Split_OST.Model
{
    #region classManager

    sealed class Manager
    {
         #region Private Members

        /// <summary>
        /// The static instance is built eagerly, so the constructor and its event subscriptions run
        /// exactly once.
        /// </summary>
        private static readonly Manager m_objManager = new Manager();

        private ReadingManager m_objReadingManager;

        private ExportManager m_objExportManager;

        private ViewDTO m_objViewDTO;
        
        /// <summary>
        /// Holds the share of progress for one folder, for example 4 folders gives 25.0. Split sets
        /// it and the folder-completion handler reports it unchanged.
        /// </summary>
        private double m_dblPercVal;

        /// <summary>
        /// Set only by the demo-limit handler and cleared only by reset, so once a limit is hit
        /// every later run stays stopped until reset is called.
        /// </summary>
        private bool m_IsStopScan = false;

        /// <summary>
        /// Serializes Split calls on the single instance, so two folder walks cannot interleave
        /// their report rows and exports.
        /// </summary>
        private readonly object LockObject = new object();
        private string CLASS_NAME = "Manager";

        #endregion

        #region Singleton Public Properties

        public static Manager ManagerInstance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get 
            {
                return m_objManager;
            }
        }

        #endregion

        #region Singleton Private Constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Manager()
        {
            m_objReadingManager = ReadingManager.ReadingManagerInstance;

            m_objExportManager = ExportManager.ExportManagerInstance;

            m_objViewDTO = ViewDTO.ViewDTOInstance;

            // Handlers are added here and nothing in this class removes them, so each event from
            // the two managers reaches this instance for as long as it lives.
            RegisterReadingManagerEvents();

            RegisterExportManagerEvents();
        }

        #endregion

        #region Internal Methods/Evnts

        internal event FolderNameChanged OnFolderNameChanged;

        internal event FileNameChanged OnFileNameChanged;

        internal event ItemFound OnItemFound;

        internal event FolderCompletionFound OnFolderCompletionFound;

        internal event ScanCompletion OnScanCompletion;

        internal delegate void FolderNameChanged(string p_ItemObj);

        internal delegate void FileNameChanged(string p_ItemObj);

        internal delegate void ItemFound(ItemInfo p_ItemObj);

        internal delegate void FolderCompletionFound(double p_PercVal);

        internal delegate void ScanCompletion();

        #endregion

        #region Private Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterReadingManagerEvents()
        {
            m_objReadingManager.OnItemFound += new ReadingManager.ItemFound(m_objReadingManager_OnItemFound);
            

            m_objReadingManager.OnFolderCompletionFound += new ReadingManager.FolderCompletionFound(m_objReadingManager_OnFolderCompletionFound);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterExportManagerEvents()
        {
            m_objExportManager.OnFileNameChanged += new ExportManager.FileNameChanged(m_objExportManager_OnFileNameChanged);

            m_objExportManager.OnItemFound += new ExportManager.ItemFound(m_objExportManager_OnItemFound);

            m_objExportManager.OnDemoLimitReached += new ExportManager.DemoLimitReached(m_objExportManager_OnDemoLimitReached);
        }

        /// <summary>
        /// Returns the reader's result. A false result also raises OnScanCompletion so listeners
        /// can finish, while a true result leaves completion to Split. An exception is logged and
        /// yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Scan(string p_strReaderName, string p_strSourceFilePath )
        {
            bool retVal = false;
            try
            {
                retVal = m_objReadingManager.Scan(p_strReaderName, p_strSourceFilePath);

                if (!retVal && OnScanCompletion != null)
                {
                    OnScanCompletion();
                }
               
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(CLASS_NAME, "Scan", exp);
            }
            return retVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool Split()
        {
            bool retVal = false;
            try
            {
                // Divides by the count of folder objects, not by the id dictionary the loop walks.
                // With zero folders the double division gives infinity rather than throwing.
                m_dblPercVal = 100.0 / m_objReadingManager.m_dicFolIdNFolObj.Count;

                lock (LockObject)
                {
                    foreach (KeyValuePair<string, FolderID> prItem in m_objReadingManager.m_dicFolId)
                    {
                        // Checked once per folder, so a stop takes effect between folders. Items
                        // still arriving from the current folder are dropped by the item handler
                        // instead.
                        if (m_IsStopScan)
                            break;

                        string strFolderItemIndex = prItem.Key;
                        FolderID objFolderID = prItem.Value;


                        // Ids that have no matching folder object are skipped without a report row
                        // or an event.
                        if (m_objReadingManager.m_dicFolIdNFolObj.ContainsKey(strFolderItemIndex))
                        {
                            Folder objFolder = m_objReadingManager.m_dicFolIdNFolObj[strFolderItemIndex];

                            // Traces progress through the error log so each folder start is
                            // recorded.
                            Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "Split()", "Folder Started =>" + objFolder.m_folderPath);

                            // Each folder that is visited adds one report row holding only its
                            // path.
                            m_objViewDTO.m_objReportDT.Rows.Add(new object[] { objFolder.m_folderPath });

                            if (OnFolderNameChanged != null)
                            {
                                OnFolderNameChanged(objFolder.m_strFolderName);
                            }
                            // Items read here come back through m_objReadingManager_OnItemFound,
                            // which exports them into m_objViewDTO.CurrentFolder.
                            m_objReadingManager.GetFolderItems(objFolderID, objFolder);
                        }

                        
                    }
                }
                retVal = true;
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(CLASS_NAME, "Split", exp);
            }
            finally
            {
                // Runs on normal end, on a stop and on an exception alike, so listeners always get
                // exactly one completion from Split.
                if (OnScanCompletion != null)
                {
                    OnScanCompletion();
                }
               
            }
            // False when an exception ended the loop early.
            return retVal;
        }

        /// <summary>
        /// Must run before a new run so that the stop flag, the per-folder percentage and both
        /// managers' state start fresh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void reset()
        {
            m_IsStopScan = false;
            m_dblPercVal = 0.0;
            m_objReadingManager.Reset();
            m_objExportManager.Reset();

        }

        /// <summary>
        /// Stops the reader and raises the flag, so the folder loop breaks at the next folder and
        /// items already queued are ignored. Failures are logged, not rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_objExportManager_OnDemoLimitReached()
        {
            try
            {
                m_objReadingManager.StopReader();
                m_IsStopScan = true;
                
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(CLASS_NAME, "m_objExportManager_OnDemoLimitReached", exp);
            }
        }

        /// <summary>
        /// The argument is ignored, and the fixed per-folder share is reported every time, so
        /// listeners must add it up themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_objReadingManager_OnFolderCompletionFound(ClsFolderCompletion p_ItemObj)
        {
            if (OnFolderCompletionFound != null)
                OnFolderCompletionFound(m_dblPercVal);

        }

        /// <summary>
        /// Relays the exporter's item progress with no try block, so an exception thrown by a
        /// listener propagates back into the exporter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_objExportManager_OnItemFound(ItemInfo p_ItemInfo)
        {
            if (OnItemFound != null)
                OnItemFound(p_ItemInfo);
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_objExportManager_OnFileNameChanged(string p_StrFileName)
        {
            try
            {
                if (OnFileNameChanged != null)
                    OnFileNameChanged(p_StrFileName);
               
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(CLASS_NAME, "m_objExportManager_OnFileNameChanged", exp);
            }
        }

        /// <summary>
        /// An object that is not a GenericMessageItem fails the cast, and the exception is caught
        /// and logged. Meeting requests take the same calendar path as appointments. Class types
        /// not listed leave isAddSuccess false, so nothing is exported or deleted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void m_objReadingManager_OnItemFound(object p_ItemObj)
        {
            bool isAddSuccess = false;
            try
            {
                if (!m_IsStopScan)
                {
                    switch (((GenericMessageItem)p_ItemObj).m_objIPMClassType)
                    {
                        case IPMClassType.IPM_APPOINTMENT:
                            isAddSuccess = m_objExportManager.AddCalenderItem(m_objViewDTO.CurrentFolder, p_ItemObj as AppointmentItem);
                            break;
                        case IPMClassType.IPM_CONTACT:
                            isAddSuccess = m_objExportManager.AddContactItem(m_objViewDTO.CurrentFolder, p_ItemObj as ContactItem);
                            break;
                        case IPMClassType.IPM_DISTLIST:
                            isAddSuccess = m_objExportManager.AddDistListItem(m_objViewDTO.CurrentFolder, p_ItemObj as DistListItem);
                            break;
                        case IPMClassType.IPM_NOTE:
                            isAddSuccess = m_objExportManager.AddNoteItem(m_objViewDTO.CurrentFolder, p_ItemObj as NoteItem);
                            break;
                        case IPMClassType.IPM_TASK:
                            isAddSuccess = m_objExportManager.AddTaskItem(m_objViewDTO.CurrentFolder, p_ItemObj as TaskItem);
                            break;
                        case IPMClassType.IPM_MAIL:
                            isAddSuccess = m_objExportManager.AddMailItem(m_objViewDTO.CurrentFolder, p_ItemObj as Mail);
                            break;
                        case IPMClassType.IPM_ACTIVITY:
                            isAddSuccess = m_objExportManager.AddJournalItem(m_objViewDTO.CurrentFolder, p_ItemObj as JournalItem);
                            break;
                        case IPMClassType.IPM_MEETINGREQ:
                            isAddSuccess = m_objExportManager.AddCalenderItem(m_objViewDTO.CurrentFolder, p_ItemObj as AppointmentItem);
                            break;
                    }

                    // The temporary file is removed only after the exporter reports success, so a
                    // failed export keeps its source file.
                    if (isAddSuccess)
                    {
                        deleteTempFile(p_ItemObj);
                    }
                }
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(CLASS_NAME, "m_objReadingManager_OnItemFound", exp);
            }
        }

        /// <summary>
        /// Only appointments, meeting requests, contacts and mail carry a temporary path here.
        /// Other types leave strPath empty, and nothing is deleted for them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteTempFile(object p_ItemObj)
        {
            string strPath = string.Empty;
            try
            {
                switch (((GenericMessageItem)p_ItemObj).m_objIPMClassType)
                {
                    case IPMClassType.IPM_APPOINTMENT:
                        strPath = (p_ItemObj as AppointmentItem).ICSPath;
                        break;
                    case IPMClassType.IPM_CONTACT:
                        strPath = (p_ItemObj as ContactItem).VCardPath;
                        break;
                    case IPMClassType.IPM_MAIL:
                        strPath = (p_ItemObj as Mail).m_strEMLFilePath;
                        break;
                    case IPMClassType.IPM_MEETINGREQ:
                        strPath = (p_ItemObj as AppointmentItem).ICSPath;
                        break;
                } 

                // A null or empty path, such as an item whose file was never written, skips the
                // deletion.
                if (!String.IsNullOrEmpty(strPath))
                {
                    // File.Delete does not throw when the file is already gone. Other errors, such
                    // as a locked file, land in the catch block and are logged.
                    File.Delete(strPath);
                }
                
            }
            catch (Exception exp)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "deleteTempFile", exp);
            }

        }

        #endregion

    }

   

    #endregion 
   
}
