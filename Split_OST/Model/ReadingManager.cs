/*
 * Loads a mailbox reader from a DLL chosen through the reader XML file, scans a source file, and
 * republishes what the reader reports through this class's own events. Scan builds the reader and
 * runs a full scan. As the reader reports folders, they are stored by ID, and Deleted Items
 * subtrees are left out when that split option is on. GetFolderItems then asks for one folder's
 * items. Found items are forwarded through OnItemFound. Folder completions update the shared
 * report table and raise OnFolderCompletionFound. Reset must run between sources so the folder
 * dictionaries and the reader start empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;

using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using Split_OST.Common;
using TORTEZA.ReaderManager;


namespace Split_OST.Model
{
    internal sealed class ReadingManager
    {
        #region Member Variables
        /// <summary>
        /// Used as the class label in every log entry.
        /// </summary>
        string CLASS_NAME = "ReadingManager";
        /// <summary>
        /// Maps folder ID strings to the Folder objects from ReaderObj_eGetFolder; the completion
        /// handler reads it to find a folder's path.
        /// </summary>
        internal Dictionary<string, Folder> m_dicFolIdNFolObj = new Dictionary<string, Folder>();
        /// <summary>
        /// Keyed by the same folder ID strings as m_dicFolIdNFolObj and filled in the same step, so
        /// the two always hold the same keys.
        /// </summary>
        internal Dictionary<string, FolderID> m_dicFolId = new Dictionary<string, FolderID>();
        private ViewDTO m_objViewDTO;
        /// <summary>
        /// Set only when InitializeReaderObject gets a non-null reader; Scan, StopReader and
        /// GetFolderItems all call through it.
        /// </summary>
        private IReader2 m_objReader;
        #endregion

        #region Constructor
        /// <summary>
        /// The single instance, created when the type is first used; the private constructor stops
        /// any other instance from being made.
        /// </summary>
        static readonly ReadingManager objReadingManager = new ReadingManager();        
        private ReadingManager()
        {
            // The shared ViewDTO is captured once here, so every method reads options and writes
            // report rows through the same object.
            m_objViewDTO = ViewDTO.ViewDTOInstance;
        }
        #endregion

        #region Properties
        public static ReadingManager ReadingManagerInstance
        {
            get
            {
                return objReadingManager;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the folder's "Processed Items" count has been written to the report table.
        /// </summary>
        internal delegate void FolderCompletionFound(ClsFolderCompletion p_ItemObj);
        internal event FolderCompletionFound OnFolderCompletionFound;

        /// <summary>
        /// Typed as object because mails arrive from the reader untyped, while tasks, notes,
        /// journals, contacts, lists and appointments arrive typed; all of them go out through this
        /// one event.
        /// </summary>
        internal delegate void ItemFound(object p_ItemObj);
        internal event ItemFound OnItemFound;

        #endregion

        #region Functions
        /// <summary>
        /// Both dictionaries are filled with Add, which throws on a key that is already there, so a
        /// second scan that reports the same folder IDs needs this clear first.
        /// </summary>
        internal void Reset()
        {
            m_dicFolIdNFolObj.Clear();
            m_dicFolId.Clear();     
            m_objReader = null;
        }

        /// <summary>
        /// Returns false when any step throws, for example when no reader has been set and the
        /// m_objReader.Scan call throws; the exception is logged instead of propagated.
        /// </summary>
        internal bool Scan(string p_strReaderName, string p_strSourceFilePath)
        {
                  
            bool blnRetVal = false;

            try
            {
                //Calling the corresponding Reader
                InitializeReaderObject(p_strReaderName, p_strSourceFilePath);

                //Create and Initilize ScanParams object
                ScanParams objScanParams = new ScanParams();
                // Full scan in read mode of every item type, with one thread in the pool and
                // system folders skipped.
                objScanParams.m_bSkipSystemFolders = true;
                objScanParams.m_objScanType = ScanType.FULLSCAN;
                objScanParams.m_ObjScanObjectList = new CheckItemType();
                objScanParams.m_ObjScanObjectList.bChkAll = true;
                objScanParams.m_objMode = Mode.READ;
                objScanParams.m_iNumOfThreadsInPool = 1;

                GetParams objGetParams = new GetParams();
                objGetParams.ObjectFilter = new FilterOption();
                objGetParams.ObjectFilter.ObjChkItemType = new CheckItemType();
                objGetParams.ObjectFilter.ObjChkItemType.bChkAll = true;

                objScanParams.m_objGetParams = objGetParams;

                //Get the Items from Reader Dll
                blnRetVal = m_objReader.Scan(objScanParams);

            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "Scan", exe);
            }

            // When no exception occurs, this holds whatever the reader's own Scan returned.
            return blnRetVal;
        }

        /// <summary>
        /// Calls through m_objReader with no null check, so it needs an earlier Scan that loaded a
        /// reader.
        /// </summary>
        internal void StopReader()
        {
            m_objReader.StopProcess();
        }

        internal void GetFolderItems(FolderID p_objFolderID, Folder p_objFolder)
        {
            try
            {
                // CurrentFolder is set before the reader is asked for items, so it already names
                // this folder when the item handlers run.
                m_objViewDTO.CurrentFolder = p_objFolder;
                // Writes the folder's name into the "Folder Name" column of the report row whose
                // key is the folder path.
                updateItemCountInReportDT("Folder Name", p_objFolder.m_folderPath, p_objFolder.m_strFolderName);

                GetParams objGetParams = new GetParams();
                objGetParams.EnumMode = Mode.READ;
                objGetParams.ObjectFilter = new FilterOption();
                objGetParams.ObjectFilter.ObjChkItemType = new CheckItemType();
                objGetParams.ObjectFilter.ObjChkItemType.bChkAll = true;
                // Reads all item types in read mode, with preview turned off.
                objGetParams.PreviewAll = false;

                m_objReader.GetFolderItems(objGetParams, p_objFolderID);

            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "GetFolderItems", exe);
            }
        }

        #endregion

        #region Helper Function

        /// <summary>
        /// Initialise Reader Object
        /// </summary>
        /// <param name="p_strReaderName">Reader Name</param>
        private void InitializeReaderObject(string p_strReaderName, string p_strSourceFilePath)
        {
            string FUNCTION_NAME = "InitializeReaderObject";

            string strClassName = string.Empty;
            string strDLLName = string.Empty;

            string strDllPath = null;
            IReader2 objReader = null;
            CreateParam objCreateParam = null;

            ReaderManager objRdrMgr = new ReaderManager();

            try
            {
                //Create CreateParam object               

                objCreateParam = new CreateParam();
                // The source file to read; output goes to a Temp folder beside the running
                // assembly.
                objCreateParam.m_strSourcePath = p_strSourceFilePath;                
                objCreateParam.m_strDestinationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Temp";

                GetParams objGetParams = new GetParams();
                objGetParams.AttachFilter = new AttachFilterOptions();
                objGetParams.AttachFilter.ExcludeAll = false;
                objGetParams.AttachFilter.ExcludeSpecific = false;
                objGetParams.EnumMode = Mode.READ;

                #region Check "Split Deleted Items" Option
                if (m_objViewDTO.m_objSelectOstFileInfoDTO.IsDeletedItemsSplit)
                {
                    objGetParams.ObjectFilter = new FilterOption(); 
                    objGetParams.ObjectFilter.bExcludeDelItem = m_objViewDTO.m_objSelectOstFileInfoDTO.IsDeletedItemsSplit;
                }
                #endregion

                string selectedSourceType = @"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";

                // The CreateParam and the fixed source-type string are handed to GetReader as its
                // constructor arguments, in this order.
                object[]    objSendingParams = { objCreateParam, selectedSourceType };

                // Looks up the class name and DLL name for p_strReaderName in the reader XML file;
                // both are out values that later lines rely on.
                CommonMethods.GetClassNameFromXMLFile(p_strReaderName, Constants.ReaderXmlFilePath, Constants.ReaderXMLTagName, out strClassName, out strDLLName);

                // The reader DLL is expected in the same directory as the executing assembly.
                strDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strDLLName;

                // Only informational, but it goes through the error logger.
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, FUNCTION_NAME, "DLL To LOAD = " + strDllPath);
                // If GetReader returns an object that does not implement IReader2, the cast
                // throws; the catch logs it and m_objReader is left unchanged.
                objReader = (IReader2)objRdrMgr.GetReader(strDllPath, strClassName, objSendingParams);
                // Events are hooked up before the null check; for a null reader RegisterReaderEvents
                // swallows the failure, and m_objReader then keeps its previous value, which after
                // Reset is null.
                RegisterReaderEvents(objReader);

                if (objReader == null)
                {
                    Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, FUNCTION_NAME, "Writer Object Unable To Initialsise...\n" + strDllPath);
                }
                else
                {
                    m_objReader = objReader;
                }

            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, FUNCTION_NAME, exe);
            }
        }

        /// <summary>
        /// Update Item Count
        /// </summary>
        /// <param name="p_objValue">Count of Items, or the folder name</param>
        private void updateItemCountInReportDT(string p_strColumnName, string p_strFolderPath, object p_objValue)
        {
            try
            {
                // Rows.Find needs a primary key on the report table; a missing row gives null and
                // the indexer throws, which the catch logs.
                DataRow drow = m_objViewDTO.m_objReportDT.Rows.Find(p_strFolderPath);
                // The column name picks what is written, e.g. "Folder Name" with the folder name,
                // or "Processed Items" with the item count.
                drow[p_strColumnName] = p_objValue;
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "updateItemCountInReportDT", ex);
            }
        }



        /// <summary>
        /// Subscribes eleven handlers to the given reader each time it is called. Any exception is
        /// swallowed without a log, so a partial subscription goes unreported.
        /// </summary>
        void RegisterReaderEvents(IReader2 ReaderObj)
        {
            try
            {
                ReaderObj.eFolderItemsCompletion += new FolderItemsCompletion(ReaderObj_eFolderItemsCompletion);
                ReaderObj.eGetAttachment += new AttachmentFound(ReaderObj_eGetAttachment);
                ReaderObj.eGetFolder += new FolderFound(ReaderObj_eGetFolder);
                ReaderObj.eGetMail += new MailFound(ReaderObj_eGetMail);
                ReaderObj.eGetMailbox += new MailboxFound(ReaderObj_eGetMailbox);
                ReaderObj.eventCalendarFound += new CalendarFound(ReaderObj_eventCalendarFound);
                ReaderObj.eventContactFound += new ContactFound(ReaderObj_eventContactFound);
                ReaderObj.eventDistListFound += new DistributionListFound(ReaderObj_eventDistListFound);
                ReaderObj.eventJournalFound += new JournalFound(ReaderObj_eventJournalFound);
                ReaderObj.eventNoteFound += new NoteFound(ReaderObj_eventNoteFound);
                ReaderObj.eventTaskFound += new TaskFound(ReaderObj_eventTaskFound);

            }
            catch
            {
            }
        }
 
        /// <summary>
        /// Like the other typed item handlers below, it forwards the item unchanged. An exception
        /// thrown by a subscriber is logged here and does not reach the reader.
        /// </summary>
        void ReaderObj_eventTaskFound(TaskItem p_objTask)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objTask);
                }

            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventTaskFound", exe);
            }
        }

        void ReaderObj_eventNoteFound(NoteItem p_objNote)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objNote);
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventNoteFound", exe);
            }
        }

        void ReaderObj_eventJournalFound(JournalItem p_objJournal)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objJournal);
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventJournalFound", exe);
            }
        }

        void ReaderObj_eventDistListFound(DistListItem p_objDistList)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objDistList);
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventDistListFound", exe);
            }
        }

        void ReaderObj_eventContactFound(ContactItem p_objContact)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objContact);
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventContactFound", exe);
            }
        }

        void ReaderObj_eventCalendarFound(AppointmentItem p_objAppointment)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_objAppointment);
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eventCalendarFound", exe);
            }

        }

        /// <summary>
        /// Mailbox notifications are received but ignored.
        /// </summary>
        void ReaderObj_eGetMailbox(object p_obj)
        {
            return;
        }


        /// <summary>
        /// Mails are forwarded as the raw object the reader supplied, without a type check.
        /// </summary>
        void ReaderObj_eGetMail(object p_obj)
        {
            try
            {
                if (OnItemFound != null)
                {
                    OnItemFound(p_obj);
                }
            }
            catch (Exception exe)
            {

                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eGetMail", exe);
            }
        }

        void ReaderObj_eGetFolder(object p_obj)
        {
            // A non-Folder argument gives null here; the later property access then throws, and
            // the catch logs it, so nothing is added.
            Folder objFolder = p_obj as Folder;
               

            try
            {
                if (!m_objViewDTO.m_objSelectOstFileInfoDTO.IsDeletedItemsSplit)
                {
                    // A folder ID already present makes this first Add throw, so neither
                    // dictionary changes and the exception is only logged.
                    m_dicFolId.Add(objFolder.m_objFolderID.m_strFolderID, objFolder.m_objFolderID);
                    m_dicFolIdNFolObj.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                }
                else
                {
                    //Exclude 'Deleted Items' Subfolders
                    bool blnFlag = false;
                    // Path segments are compared exactly and case-sensitively. For example,
                    // "Root\Deleted Items\Old" contains the segment "Deleted Items" and is
                    // skipped, while "Root\Inbox" and "Root\My Deleted Items" are kept. Skipped
                    // folders never enter the dictionaries, so their completion events are later
                    // ignored.
                    string [] strCustomOSTFolders = objFolder.m_folderPath.Split('\\');
                    foreach (var item in strCustomOSTFolders)
                    {
                        if (item.Equals("Deleted Items"))
                        {
                            blnFlag = true ;
                            break;
                        }
                    }

                    if (!blnFlag)
                    {
                    m_dicFolId.Add(objFolder.m_objFolderID.m_strFolderID, objFolder.m_objFolderID);
                    m_dicFolIdNFolObj.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                }
             
        }
    
        catch (Exception exe)
    {
        Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eGetFolder", exe);
    }
}

        /// <summary>
        /// Attachment notifications are received but ignored.
        /// </summary>
        void ReaderObj_eGetAttachment(object p_obj)
        {
            return;
        }

        void ReaderObj_eFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            try
            {
                // The completion's folder ID goes through an as-cast; if it is not a FolderID, the
                // next line throws and the catch logs it.
                FolderID objFolId = p_ClsFolderCompletion.m_objFolderID as FolderID;

                // Only folders kept by ReaderObj_eGetFolder are handled; completions for folders
                // that were skipped or never reported are dropped silently.
                if (m_dicFolIdNFolObj.ContainsKey(objFolId.m_strFolderID))
                {
                    Folder objFolder = m_dicFolIdNFolObj[objFolId.m_strFolderID];

                    Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eFolderItemsCompletion()"
                                                            , "Folder Path =>" + objFolder.m_folderPath +
                                                                "Folder Count =>" + p_ClsFolderCompletion.m_uiFolderItemsCnt);

                    // The count is written before subscribers are told, so a handler of
                    // OnFolderCompletionFound already sees the updated report row.
                    updateItemCountInReportDT("Processed Items", objFolder.m_folderPath, p_ClsFolderCompletion.m_uiFolderItemsCnt);

                    if (OnFolderCompletionFound != null)
                    {
                        OnFolderCompletionFound(p_ClsFolderCompletion);
                    }
                }
            }
            catch (Exception exe)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ReaderObj_eFolderItemsCompletion", exe);
            }
        }
        #endregion
    }
}
