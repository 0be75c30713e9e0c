/*
 * Routes each exported mailbox item to a PST writer picked by the split option in the shared
 * ViewDTO, creating writers on first need and keeping them in a keyed dictionary until Reset
 * releases them. The internal Add…Item methods dispatch to a split by size, date, folder or year.
 * Each split finds or creates its writer, adds the item, raises OnFileNameChanged and bumps a
 * per-folder, per-file count in the report DataTable. Writer events feed back into this one
 * instance: successes count toward the demo limit and raise OnItemFound, renames go into a name
 * map that getChangedFileName follows and get their own report column, and a full drive prompts
 * the user. m_objWriter tracks the writer used last, and the drive-space prompts act on that
 * writer; items a split rejects are added to the failure report table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
using Microsoft.Win32;
using SysFramework.Tools;
using Split_OST.Common;


namespace Split_OST.Model
{
    #region ExportManager-Documentation
    /// Module : ExportManager.cs(Split-OST)
    /// Action : To Handle Exporting Of Files, here the Exporting Mechanism Creates The PST Writer Objects
    /// And Forwards Each Item To The Writer Chosen By The Split Option
    #endregion
    internal sealed class ExportManager
    {
        #region All Variables Required
        /// <summary>
        /// Class name passed to the log calls in this type, so their entries name their source.
        /// </summary>
        string CLASS_NAME = "ExportManager";
        /// <summary>
        /// Shared view state read throughout: destination path, split option and its settings, plus
        /// the report and failure DataTables this class writes into.
        /// </summary>
        ViewDTO m_objViewDTO = ViewDTO.ViewDTOInstance;

        /// <summary>
        /// Writers created so far, keyed differently per split option: the "Before_"/"After_" file
        /// name for date, the bare year string for year, the source-named PST file name for size,
        /// and the folder path for folder. A present key means its writer is reused for later
        /// items; Release walks every entry and Reset empties the dictionary.
        /// </summary>
        Dictionary<string, IWriter> m_objDicWriterList = new Dictionary<string, IWriter>();
        /// <summary>
        /// Created once when the type is first used; with the constructor private, every caller,
        /// writer event and count goes through this single object.
        /// </summary>
        static readonly ExportManager objExportManager = new ExportManager();

        /// <summary>
        /// Name of the PST file the current item went to, as passed to OnFileNameChanged and used
        /// as the report column to count in; the writer rename handler also overwrites it.
        /// </summary>
        internal string m_strChangedFileName = string.Empty;
        /// <summary>
        /// Maps a requested or earlier file name to the name actually used, so one entry can lead
        /// to another and getChangedFileName follows the chain to its end. Filled by
        /// CreateWriterObject when a name is made unique on disk and by the writer rename handler.
        /// </summary>
        private Dictionary<string, string> m_dicChangedFileNames = new Dictionary<string, string>();
        /// <summary>
        /// Successful exports since the last Reset, counted by the export-success handler and
        /// compared against the demo limit.
        /// </summary>
        int m_iItemCount = 0;
        /// <summary>
        /// Writer most recently created or reused by a split method; the drive-space prompts set
        /// DiskFullContinue on it, and Reset releases it.
        /// </summary>
        IWriter m_objWriter;
        internal delegate void FileNameChanged(string p_StrFileName);
        internal delegate void ItemFound(ItemInfo p_ItemInfo);
        /// <summary>
        /// Raised with no data both when the demo limit is passed and when the user answers No to a
        /// drive-space prompt, so listeners get one signal for both cases.
        /// </summary>
        internal delegate void DemoLimitReached();
        #endregion

        /// <summary>
        /// Private so that ExportManagerInstance is the only way to reach the object.
        /// </summary>
        private ExportManager()
        {
        }

        #region Properties
        /// <summary>
        /// To Access The Methods Of This Class
        /// </summary>
        public static ExportManager ExportManagerInstance
        {
            // Returns the same instance on every call, so the writer dictionary, rename map and
            // item count are shared by all callers.
            get { return ExportManager.objExportManager; }
        }
        #endregion
    

        #region Events
        /// <summary>
        /// Event Invoked If The Filename Changes(New Child File Created Due
        /// To Some Or Other Reason)
        /// </summary>
        internal event FileNameChanged OnFileNameChanged;
        /// <summary>
        /// Event Invoked If Any Item Is Exported Successfully
        /// </summary>
        internal event ItemFound OnItemFound;
        /// <summary>
        /// Event Invoked If The Migration Limit For Demo Has Been Reached
        /// </summary>
        internal event DemoLimitReached OnDemoLimitReached;
        #endregion

        #region DllEvents
        /// <summary>
        /// Called When The Exporting Drive Is Full, It Gives Option To User To Either Continue(Free The Disk Space) Or Crash The Export Process
        /// </summary>
        private void f_objWriter_OnExportDriveFull()
        {
            // Runs when a writer reports its drive full. The answer goes to the last-used writer's
            // DiskFullContinue flag: Yes sets it true; No sets it false and then raises
            // OnDemoLimitReached. Any other dialog result leaves the flag as it was, and any
            // exception here is swallowed without a log entry.
            try
            {
                DialogResult result = SysUtil.ShowAlert("PrinoVex OST Splitter", "Please free up drive space and click YES to continue and NO to cancel exporting process", Choice.YesNo, IconType.Warning);
                if (result == DialogResult.No || result == DialogResult.Yes)
                {
                    if (DialogResult.No == result)
                    {
                        if (m_objWriter != null)
                            m_objWriter.DiskFullContinue = false;
                        // The No answer raises the same event as the demo limit, after the flag is
                        // set, so listeners see the writer already told not to continue.
                        if (OnDemoLimitReached != null)
                            OnDemoLimitReached();
                    }
                    else if (m_objWriter != null)
                        m_objWriter.DiskFullContinue = true;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Called When Each Mesaages Is Exported Successfully
        /// </summary>
        /// <param name="p_objItemInfo">Item Which Gets Exported</param>
        private void f_objWriter_OnExportSuccess(ItemInfo p_objItemInfo)
        {
            // Counts each successful export before checking the demo limit. Because the count
            // rises first, the 50th success is the first to pass 49, and every success after it
            // raises OnDemoLimitReached again.
            try
            {
                m_iItemCount++;
                if (Constants.DemoVersion)
                {
                    if (m_iItemCount > 49)
                    {
                        if (OnDemoLimitReached != null)
                            OnDemoLimitReached();
                    }
                }
                // OnItemFound is raised for every success, including those after the demo limit
                // has been passed.
                if (OnItemFound != null)
                    OnItemFound(p_objItemInfo);
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "f_objWriter_OnExportSuccess", ex);
            }
        }
        /// <summary>
        /// used for get changed PST file name.
        /// </summary>
        /// <param name="p_strOriginalFileName"></param>
        /// <returns></returns>
        string getChangedFileName(string p_strOriginalFileName)
        {
            // Example: with "2020.pst" mapped to "2020(1).pst" and that mapped in turn to
            // "2020(2).pst", the method recurses twice and returns "2020(2).pst".
            string strChangedFileName = string.Empty;
            try
            {
                // A name that was never renamed maps to itself; a renamed file's own renames are
                // followed.
                if (m_dicChangedFileNames.ContainsKey(p_strOriginalFileName))
                { strChangedFileName = getChangedFileName(m_dicChangedFileNames[p_strOriginalFileName]); }
                else { strChangedFileName = p_strOriginalFileName; }
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "getChangedFileName", ex);
            }
            return strChangedFileName;
        }
        /// <summary>
        /// Called When The Exporting Filename Changes, Due To Some Or Other Reason
        /// </summary>
        /// <param name="p_objEptFileInfo">File Which gets Changed</param>
        void f_objWriter_onExportFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            // Only file names are stored, directories stripped, so the keys match the plain names
            // the split methods look up through getChangedFileName. An existing entry is
            // overwritten, so the latest rename of a name wins.
            if (p_objEptFileInfo != null)
            {
                string fileName = System.IO.Path.GetFileName(p_objEptFileInfo.OriginalFileName);
                // The field also takes the new name, and the split methods' following
                // getChangedFileName call returns it through the entry stored below, so counts go
                // to this file's column.
                m_strChangedFileName = System.IO.Path.GetFileName(p_objEptFileInfo.ChangedFileName);
                if (!m_dicChangedFileNames.ContainsKey(fileName))
                {
                    m_dicChangedFileNames.Add(fileName, m_strChangedFileName);
                }
                else
                {
                    m_dicChangedFileNames[fileName] = m_strChangedFileName;
                }

                // The new column is int with default 0, so every folder row starts at zero and
                // updateItemCountInReportDT can cast and increment it.
                AddColumnInReportDT(m_strChangedFileName, typeof(int), 0);
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// To Release The Dll Resources
        /// </summary>
        internal void Reset()
        {
            // Clears what one run built up: the shown file name, the success count, the current
            // writer, every writer in the dictionary and every recorded rename. The report and
            // failure DataTables are left untouched here.
            string strMethodName = "Reset";
            try
            {
                m_strChangedFileName = string.Empty;
                m_iItemCount = 0;

                if (m_objWriter != null)
                {
                    // The current writer is released and dropped first; it can also sit in the
                    // dictionary, which Release walks next.
                    m_objWriter.Release();
                    m_objWriter = null;
                }
                Release();
                // Cleared only after Release, since emptying it first would leave Release no
                // writers to free.
                m_objDicWriterList.Clear();
                m_dicChangedFileNames.Clear();
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, strMethodName, " Exception :" + ex);
            }
        }
        /// <summary>
        /// To Release The Dll Resources
        /// </summary>
        internal void Release()
        {
            // Calls Release on each non-null writer in the dictionary but keeps the entries;
            // without a later Clear, as Reset does, the next items would find these keys and reuse
            // the released writers.
            string strMethodName = "Release";
            try
            {
                if (m_objDicWriterList.Count > 0)
                {
                    foreach (KeyValuePair<string, IWriter> objItem in m_objDicWriterList)
                    {
                        IWriter objWriter = objItem.Value;
                        // Entries can be null because the split methods store whatever
                        // CreateWriterObject returned, including null when creation did not
                        // happen.
                        if (objWriter != null)
                            objWriter.Release();
                    }
                }
            }
            catch (Exception exception)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, strMethodName, " Exception :" + exception);
            }
        }
        /// <summary>
        /// Method That Calls the method that displays alerts Incase the filesize equals the disk free size
        /// The selected write path is accessed ot determines the driveinfo if the free size of drive is less or eual to Some Margin of File Size then the Alert method is called
        /// </summary>
        private bool checkForDriveFull()
        {
            // Decides whether a new writer may be created by measuring free space on the
            // destination drive. At or below 271360 free bytes the user is prompted; Yes measures
            // again by calling this method, so the prompt repeats until space rises above that
            // mark or the user says No. No returns false, which makes CreateWriterObject skip
            // creating a writer.
            bool bProceed = false;
            try
            {
                string strDrive = m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath;
                // The first three characters are taken as the drive root, such as C:\, so only a
                // lettered drive path is measured. A shorter or UNC path ends in the catch, and
                // the writer is then created without the check.
                strDrive = strDrive.Substring(0, 3);
                System.IO.DriveInfo diskInfo = new System.IO.DriveInfo(strDrive);
                // The compare is inclusive: exactly 271360 free bytes prompts, 271361 passes
                // straight to true.
                if (diskInfo.TotalFreeSpace <= 271360L)
                {
                    DialogResult result = SysUtil.ShowAlert("PrinoVex OST Splitter", "Please free up drive space and click YES to continue and NO to cancel exporting process", Choice.YesNo, IconType.Warning);
                    if (result.Equals(DialogResult.Yes))
                    {
                        // The result of the fresh check is returned, so a Yes with the drive still
                        // full leads to another prompt rather than to true.
                        bProceed = checkForDriveFull();
                    }
                    else
                    {
                        // DiskFullContinue is set on the writer used last, since the writer being
                        // asked for does not exist yet.
                        if (m_objWriter != null)
                            m_objWriter.DiskFullContinue = false;
                        if (OnDemoLimitReached != null)
                            OnDemoLimitReached();
                    }
                }
                else
                {
                    bProceed = true;
                }
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "checkForDriveFull", " Exception :" + ex);
                // A failed measurement returns true, so creation goes on without the check.
                bProceed = true;
            }
            return bProceed;
        }
        /// <summary>
        /// Method That Instantiates The Pst dll Object
        /// Initially The Path To The Pst dll Is Obtained From the XML through This Path The Pstr dll Is Created This Is 
        /// Typecast Into a IWriter Obj This Object Needs to Be created for Converion of OST/ EDB/MailBox to PST 
        /// </summary>
        /// <param name="p_strPSTFileName">Detination PST FileName</param>
        /// <param name="p_iSplitSize">The split Size Limit Of each of these PST File</param>
        /// <returns>IWriter</returns>
        private IWriter CreateWriterObject(string p_strPSTFileName, Int64 p_iSplitSize)
        {
            // Builds a PST writer for one split file and makes it the current writer. Steps run in
            // this order: read the writer's class and DLL names from the writer XML, resolve the
            // DLL next to the running assembly, check drive space, cap the size, shorten an
            // overlong path, make the name unique, then create and wire the writer only if the
            // drive check passed. Returns null when the drive check failed or creation threw, and
            // m_objWriter then keeps the previous writer.
            string strClassName = "";
            string strDllFileName = "";
            string strDllFilePath = string.Empty;
            string strRequestedFileName = p_strPSTFileName;
            IWriter objWriter = null;
            try
            {
                CommonMethods.GetClassNameFromXMLFile(
                      Constants.WriterName.PSTWriter,
                      Constants.WriterXmlFilePath, Constants.WriterXMLTagName,
                      out strClassName, out strDllFileName);

                // Example: with the running assembly in C:\App and the XML naming Writer.dll, the
                // path becomes C:\App\Writer.dll.
                strDllFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + strDllFileName;
                // The resolved path goes to the error logger as a plain message on every call,
                // even when nothing failed.
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "CreateWriterObject", "DLL To LOAD = " + strDllFilePath);

                // The drive check runs before the naming work, but its result is used only at the
                // create step, so a rename below is still recorded when it fails.
                bool diskFree = checkForDriveFull();
                // The split size becomes the smaller of the requested size and the Outlook-based
                // cap, or the cap alone when 0 was passed, as all split methods but size and
                // folder do.
                p_iSplitSize = GetOutlookSizeLimit(p_iSplitSize);
                string strFullPath = m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\" + p_strPSTFileName;
                #region Check Path
                // Long full paths are cut back to 245 characters. For example, a 200-character
                // destination leaves 40 characters for the name before its extension, and the
                // extension is appended again after the cut.
                if (strFullPath.Length >= 245)
                {
                    try
                    {
                        string strTempFileName = System.IO.Path.GetFileNameWithoutExtension(strFullPath);
                        string strTempFileExtn = System.IO.Path.GetExtension(strFullPath);

                        int iPathLength = m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath.Length;
                        // When the destination path is so long that this length is negative,
                        // Substring throws, the inner catch logs the length, and the name and path
                        // stay uncut.
                        int iLeftFileNameLength = 245 - iPathLength - 1 - strTempFileExtn.Length;
                        strTempFileName = strTempFileName.Substring(0, iLeftFileNameLength);
                        p_strPSTFileName = strTempFileName + strTempFileExtn;
                        strFullPath = m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\" + p_strPSTFileName;

                    }
                    catch (Exception objEx)
                    {
                        Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME,
                            "PST Path is long =>" + strFullPath.Length, objEx);
                    }
                }
                #endregion


                // The name is then made unique on disk. A name that differs from the one asked
                // for is recorded as a rename, so the split methods' report column and counts
                // follow the file written.
                p_strPSTFileName = CheckPSTFileExist(p_strPSTFileName);
                // Example: "2019.pst" already on disk comes back as "2019(1).pst" and is stored
                // under "2019.pst", so the caller's
                // AddColumnInReportDT(getChangedFileName("2019.pst")) names the column
                // "2019(1).pst".
                if (p_strPSTFileName != strRequestedFileName)
                    m_dicChangedFileNames[strRequestedFileName] = p_strPSTFileName;
                if (diskFree)
                {
                    // The writer gets the PST export type, the DLL path, the full destination path
                    // with the final name, and the capped size; an object that is not an IWriter
                    // makes the cast throw, which the outer catch logs, and null is returned.
                    objWriter = (IWriter)CommonMethods.CreateWriterObject(
                                                                           Constants.ExportType.PST,
                                                                           strDllFilePath,
                                                                           m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\" + p_strPSTFileName,
                                                                           p_iSplitSize);
                    // Events are wired before the writer is returned, so its first AddItem can
                    // already report success, renames and a full drive to this instance.
                    registerWriterEvents(objWriter);
                }
                if (objWriter == null)
                {
                    Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "CreateWriterObject", "Writer Object Unable To Initialise...\n" + strDllFilePath);
                }
                else
                    m_objWriter = objWriter;
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "CreateWriterObject", ex);
            }
            return objWriter;
        }
        /// <summary>
        /// Register The Events Of The Writer Obj
        /// </summary>
        /// <param name="f_objWriter">Writer Obj</param>
        private void registerWriterEvents(IWriter f_objWriter)
        {

            try
            {
                // Every writer shares these three handlers, so successes from all files feed one
                // count and renames from all files feed one map.
                f_objWriter.OnExportSuccess += new ExportSuccess(f_objWriter_OnExportSuccess);
                f_objWriter.onExportFileNameChanged += new ExportFileNameChanged(f_objWriter_onExportFileNameChanged);
                f_objWriter.OnExportDriveFull += new ExportDriveFull(f_objWriter_OnExportDriveFull);

            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "registerWriterEvents", ex);
            }
        }

        /// <summary>
        /// Method Not In Use
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="p_objItem"></param>
        private void AddItem(Folder p_objFolder, GenericMessageItem p_objItem)
        {
        }
        /// <summary>
        /// Split The pst From Date
        /// </summary>
        /// <param name="p_objFolder">Folder Which The Item To Be Exported Belongs To</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <param name="p_objItemDateTime">Date Of Items</param>
        /// <returns>bool</returns>
        private Boolean SplitByDate(Folder p_objFolder, GenericMessageItem p_objItem, DateTime p_objItemDateTime)
        {
            // Sends an item to one of two files around the chosen split date, comparing Date parts
            // only so the time of day is ignored. Example with split date 2020-03-05: an item at
            // 2020-03-05 23:59 goes to "Before_2020-3-5.pst" (month and day are not zero-padded),
            // one on 2020-03-06 goes to "After_2020-3-5.pst". Returns the writer's AddItem result,
            // or false after an exception.
            string strPSTFileName = "";
            IWriter objWriter = null;
            bool abReturn = false;
            // Stays 0, so each date file gets the Outlook-based cap from GetOutlookSizeLimit.
            long iSplitSize = 0;
            try
            {
                if (p_objItemDateTime.Date <= m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Date)
                {
                    strPSTFileName = "Before_" + m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Year + "-" +
                    m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Month + "-" +
                    m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Day + ".pst";
                    // For the first item of a file, CreateWriterObject must run before
                    // AddColumnInReportDT, because it records any on-disk rename that
                    // getChangedFileName then uses for the column name. The writer is stored even
                    // when null.
                    if (!m_objDicWriterList.ContainsKey(strPSTFileName))
                    {
                        objWriter = CreateWriterObject(strPSTFileName, iSplitSize);
                        AddColumnInReportDT(getChangedFileName(strPSTFileName), typeof(int), 0);
                        m_objDicWriterList.Add(strPSTFileName, objWriter);
                    }
                    else if (m_objDicWriterList.ContainsKey(strPSTFileName))
                        m_objWriter = objWriter = m_objDicWriterList[strPSTFileName];
                    CreateParams objCreateParams = new CreateParams();
                    objCreateParams.objGenericMsgItem = p_objItem;

                    // A null writer makes this call throw; the catch logs it, false is returned,
                    // and the caller adds the item to the failure table.
                    abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                    // Taken after AddItem, so a rename that the writer's event has recorded for
                    // this file is followed.
                    m_strChangedFileName = getChangedFileName(strPSTFileName);
                    // The report count is updated only inside this subscriber check, so with no
                    // OnFileNameChanged subscriber nothing is counted.
                    if (OnFileNameChanged != null)
                    {
                        OnFileNameChanged(m_strChangedFileName);
                        if (abReturn)
                        {
                            updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                        }
                    }
                }
                else
                {
                    // Same steps as the Before branch, with the "After_" name for items dated
                    // after the split date.
                    strPSTFileName = "After_" + m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Year + "-" +
                    m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Month + "-" +
                    m_objViewDTO.m_objSelectDateDTO.SelectedSplitDateVal.Day + ".pst";
                    if (!m_objDicWriterList.ContainsKey(strPSTFileName))
                    {
                        objWriter = CreateWriterObject(strPSTFileName, iSplitSize);
                        AddColumnInReportDT(getChangedFileName(strPSTFileName), typeof(int), 0);
                        m_objDicWriterList.Add(strPSTFileName, objWriter);
                    }
                    else if (m_objDicWriterList.ContainsKey(strPSTFileName))
                        m_objWriter = objWriter = m_objDicWriterList[strPSTFileName];
                    CreateParams objCreateParams = new CreateParams();
                    objCreateParams.objGenericMsgItem = p_objItem;

                    abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                    m_strChangedFileName = getChangedFileName(strPSTFileName);
                    if (OnFileNameChanged != null)
                    {
                        OnFileNameChanged(m_strChangedFileName);
                        if (abReturn)
                        {
                            updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                        }
                    }
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitByDate", objExp);
            }
            return abReturn;
        }
        /// <summary>
        /// Data Table Is Populated Here
        /// </summary>
        /// <param name="PSTFileName"></param>
        /// <param name="p_colType"></param>
        /// <param name="p_colVal"></param>
        private void AddColumnInReportDT(string PSTFileName, Type p_colType, object p_colVal)
        {
            // Adds one column per PST file to the shared report table, named after that file, so
            // each folder row holds one count per file. Every caller here passes int and 0, which
            // the cast in updateItemCountInReportDT relies on. Column names in a DataTable must be
            // unique; a repeated name makes Columns.Add throw DuplicateNameException, which
            // reaches the caller's handler.
            DataColumn colFileName = new DataColumn();
            colFileName.ColumnName = PSTFileName;
            colFileName.DataType = p_colType;
            colFileName.DefaultValue = p_colVal;
            m_objViewDTO.m_objReportDT.Columns.Add(colFileName);
        }
        /// <summary>
        /// Split The PST Files On The Basis Of Years
        /// </summary>
        /// <param name="p_objFolder">Folder Which The Item To Be Exported Belongs To</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <param name="p_objItemDateTime">Date Of Items</param>
        /// <returns>bool</returns>
        private Boolean SplitByYear(Folder p_objFolder, GenericMessageItem p_objItem, DateTime p_objItemDateTime)
        {
            // Sends items whose year is within the From–To range, both ends included, to one file
            // per year named "YYYY.pst". Example with range 2018–2020: a 2019 item goes to
            // "2019.pst" and a 2021 item is not written. abReturn starts true, so an out-of-range
            // item returns true and is not added to the failure table.
            IWriter objWriter = null;
            string strPSTFileName = "";
            bool abReturn = true;
            long iSplitSize = 0;
            try
            {
                if (p_objItemDateTime.Year >= m_objViewDTO.m_objSelectYearDTO.SelectedFromYearVal
                 && p_objItemDateTime.Year <= m_objViewDTO.m_objSelectYearDTO.SelectedToYearVal)
                {
                    // Cleared first so the field holds a name only once this item has been handed
                    // to a writer.
                    m_strChangedFileName = string.Empty;
                    strPSTFileName = p_objItemDateTime.Year.ToString() + ".pst";
                    // Keyed by the bare year string, not by the file name used for the writer and
                    // the report column.
                    if (!m_objDicWriterList.ContainsKey(p_objItemDateTime.Year.ToString()))
                    {
                        objWriter = CreateWriterObject(strPSTFileName, iSplitSize);

                        //add the column In Report DataTable.
                        AddColumnInReportDT(getChangedFileName(strPSTFileName), typeof(int), 0);
                        m_objDicWriterList.Add(p_objItemDateTime.Year.ToString(), objWriter);
                    }
                    else if (m_objDicWriterList.ContainsKey(p_objItemDateTime.Year.ToString()))
                        m_objWriter = objWriter = m_objDicWriterList[p_objItemDateTime.Year.ToString()];
                    CreateParams objCreateParams = new CreateParams();
                    objCreateParams.objGenericMsgItem = p_objItem;

                    // As in the other splits, a null writer throws here and the catch returns the
                    // value abReturn held before, which is true.
                    abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                    m_strChangedFileName = getChangedFileName(strPSTFileName);
                    if (OnFileNameChanged != null)
                    {
                        OnFileNameChanged(m_strChangedFileName);
                        if (abReturn)
                        {
                            updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                        }
                    }
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitByYear", objExp);
            }
            return abReturn;
        }

        /// <summary>
        /// Gets the outlook size limit to split pst.
        /// </summary>
        /// <param name="p_iSplitSize"></param>
        /// <returns></returns>
        private Int64 GetOutlookSizeLimit(Int64 p_iSplitSize)
        {
            // Picks the size cap from which Outlook registry keys exist under HKLM, then lowers it
            // to the requested size. The five keys are checked in a fixed order and each found key
            // overwrites outlookFormat, so the last one found wins: with 12.0 and 16.0 both
            // present the cap is 48318382080. With none found, or only 11.0 or 12.0, it is
            // 18253611008.
            long returnValue = 0;
            string outlookFormat = "";

            try
            {

                string regPath = @"SOFTWARE\Microsoft\Office\11.0\Outlook";
                // Opened read-only and closed at once; only whether the key exists is used.
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                if (rKey != null)
                { outlookFormat = "11.0"; rKey.Close(); }

                regPath = @"SOFTWARE\Microsoft\Office\12.0\Outlook";
                rKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                if (rKey != null)
                { outlookFormat = "12.0"; rKey.Close(); }

                regPath = @"SOFTWARE\Microsoft\Office\14.0\Outlook";
                rKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                if (rKey != null)
                { outlookFormat = "14.0"; rKey.Close(); }

                regPath = @"SOFTWARE\Microsoft\Office\15.0\Outlook";
                rKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                if (rKey != null)
                { outlookFormat = "15.0"; rKey.Close(); }

                regPath = @"SOFTWARE\Microsoft\Office\16.0\Outlook";
                rKey = Registry.LocalMachine.OpenSubKey(regPath, false);
                if (rKey != null)
                { outlookFormat = "16.0"; rKey.Close(); }

                switch (outlookFormat)
                {
                    case "11.0":
                    case "12.0":
                        returnValue = 18253611008L;
                        break;
                    case "14.0":
                    case "15.0":
                    case "16.0":
                        returnValue = 48318382080L;
                        break;
                    default:
                        returnValue = 18253611008L;
                        break;
                }
                // 0 means no size was requested, so the cap stands. Example: 524288000 requested
                // gives 524288000; a request above the cap is cut to the cap. If the registry
                // access throws before the switch, 0 is returned and the message is logged at
                // debug level.
                if (p_iSplitSize != 0)
                {
                    if (p_iSplitSize < returnValue)
                        returnValue = p_iSplitSize;
                }
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogDebug(" ExportManager class - GetOutlookSizeLimit() : " + ex.Message);
            }
            return returnValue;
        }
        /// <summary>
        /// Split The PST Files On The Basis Of Size
        /// </summary>
        /// <param name="p_objFolder">Folder Which The Item To Be Exported Belongs To</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>Boolean</returns>
        private Boolean SplitBySize(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            // Sends every item to a single writer named after the source file, for example
            // "D:\Data\mail.ost" gives "mail.pst". The size settings are read only when that
            // writer is first created, so changing them afterwards has no effect on it. The size
            // reaches the writer through CreateWriterObject, which caps it with
            // GetOutlookSizeLimit.
            IWriter objWriter = null;
            string strPSTFileName = "";
            long iSplitSize = 0;
            bool abReturn = false;
            try
            {
                strPSTFileName = System.IO.Path.GetFileNameWithoutExtension(m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedSourceFilePath) + ".pst";
                if (!(m_objDicWriterList.ContainsKey(strPSTFileName)))
                {
                    // Example: 500 MB gives 524288000 bytes, 2 GB gives 2147483648. A format
                    // matching neither string leaves 0, so the Outlook cap alone applies; the L
                    // literals keep the product in long range.
                    if (m_objViewDTO.m_objSelectSizeDTO.SelectedSizeFormat.Equals("Megabytes (MB)"))
                    {
                        iSplitSize = m_objViewDTO.m_objSelectSizeDTO.SplitSize * 1024L * 1024L;
                    }
                    if (m_objViewDTO.m_objSelectSizeDTO.SelectedSizeFormat.Equals("Gigabytes (GB)"))
                    {
                        iSplitSize = m_objViewDTO.m_objSelectSizeDTO.SplitSize * 1024L * 1024L * 1024L;
                    }
                    // Created before the column is added so the column gets any on-disk rename
                    // recorded by CreateWriterObject.
                    objWriter = CreateWriterObject(strPSTFileName, iSplitSize);
                    AddColumnInReportDT(getChangedFileName(strPSTFileName), typeof(int), 0);
                    m_objDicWriterList.Add(strPSTFileName, objWriter);
                }
                else if (m_objDicWriterList.ContainsKey(strPSTFileName))
                    m_objWriter = objWriter = m_objDicWriterList[strPSTFileName];
                CreateParams objCreateParams = new CreateParams();
                objCreateParams.objGenericMsgItem = p_objItem;

                abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                // A rename the writer reports through its event is followed here, so the count
                // lands in the column of the file the writer now names.
                m_strChangedFileName = getChangedFileName(strPSTFileName);
                if (OnFileNameChanged != null)
                {
                    OnFileNameChanged(m_strChangedFileName);
                    if (abReturn)
                    {
                        updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                    }
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitBySize", objExp);
            }
            return abReturn;
        }

        /// <summary>
        /// used for items count update in report Data table.
        /// </summary>
        /// <param name="p_strFileName"></param>
        /// <param name="p_strFolderPath"></param>
        void updateItemCountInReportDT(string p_strFileName, string p_strFolderPath)
        {
            try
            {
                // The report row is found by primary key, the folder path, and the column by file
                // name. A missing row or column throws, and the catch logs it, so that item is not
                // counted.
                DataRow dr = m_objViewDTO.m_objReportDT.Rows.Find(p_strFolderPath);
                // Example: the cell for folder \Inbox under column "2020.pst" holding 3 becomes 4.
                int itemCount = (int)dr[p_strFileName];
                dr[p_strFileName] = ++itemCount;
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "updateItemCountInReportDT", ex);
            }
        }
        /// <summary>
        /// Split The PST Files On The Basis Of Folder
        /// </summary>
        /// <param name="p_objFolder">Folder Which The Item To Be Exported Belongs To</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>Boolean</returns>
        private Boolean SplitByFolder(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            // Sends items to one file per source folder, named after the folder's name but keyed
            // by folder path. Two folders with the same name therefore get separate writers, and
            // CheckPSTFileExist gives the second a numbered name such as "Inbox(1).pst" when
            // "Inbox.pst" is already on disk.
            IWriter objWriter = null;
            string strPSTFileName = "";
            long iSplitSize = 0;
            bool abReturn = false;

            try
            {
                strPSTFileName = p_objFolder.m_strFolderName + ".pst";
                if (!m_objDicWriterList.ContainsKey(p_objFolder.m_folderPath))
                {
                    m_strChangedFileName = string.Empty;
                    // A folder split size is applied only when nonzero, using the same MB and GB
                    // conversion as SplitBySize; 0 leaves the Outlook cap.
                    if (m_objViewDTO.m_objSelectFolderDTO.SplitSize != 0)
                    {
                        if (m_objViewDTO.m_objSelectFolderDTO.SelectedSizeFormat.Equals("Megabytes (MB)"))
                        {
                            iSplitSize = m_objViewDTO.m_objSelectFolderDTO.SplitSize * 1024L * 1024L;
                        }
                        if (m_objViewDTO.m_objSelectFolderDTO.SelectedSizeFormat.Equals("Gigabytes (GB)"))
                        {
                            iSplitSize = m_objViewDTO.m_objSelectFolderDTO.SplitSize * 1024L * 1024L * 1024L;
                        }

                    }
                    // The name is made unique here and again in CreateWriterObject; since it is
                    // already free on disk, the second check returns it unchanged, so no rename is
                    // stored and the column and shown name use this numbered name directly.
                    strPSTFileName = CheckPSTFileExist(strPSTFileName);
                    m_strChangedFileName = strPSTFileName;

                    // Moving to a new folder releases the writer used for the previous one before
                    // the new writer is created; that writer's entry stays in the dictionary.
                    if (m_objWriter != null)
                        m_objWriter.Release();
                    objWriter = CreateWriterObject(strPSTFileName, iSplitSize);
                    AddColumnInReportDT(getChangedFileName(strPSTFileName), typeof(int), 0);
                    m_objDicWriterList.Add(p_objFolder.m_folderPath, objWriter);
                }
                else if (m_objDicWriterList.ContainsKey(p_objFolder.m_folderPath))
                    m_objWriter = objWriter = m_objDicWriterList[p_objFolder.m_folderPath];
                CreateParams objCreateParams = new CreateParams();
                objCreateParams.objGenericMsgItem = p_objItem;
                abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                // The shown name changes here only when a rename is stored under the folder's
                // plain file name; otherwise it keeps the name set at creation, or on reuse the
                // value left by the previous call.
                if (null != m_dicChangedFileNames && m_dicChangedFileNames.Count > 0 && m_dicChangedFileNames.ContainsKey(strPSTFileName))
                    m_strChangedFileName = getChangedFileName(strPSTFileName);
                if (OnFileNameChanged != null)
                {
                    OnFileNameChanged(m_strChangedFileName);
                    if (abReturn)
                    {
                        updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                    }
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitByFolder", objExp);
            }
            return abReturn;
        }
        /// <summary>
        /// used for create new PST File without over write existing PST file.
        /// </summary>
        /// <param name="f_strSrcFilepath"></param>
        /// <returns></returns>
        string getNewFileSequence(string f_strSrcFilepath)
        {
            // Returns the given path when neither a file nor a directory exists there; otherwise
            // tries "name(1).ext", "name(2).ext" and so on in the same directory until one is
            // free. Each try is built from the original name, so numbers do not pile up like
            // "(1)(2)". Example: with Inbox.pst and Inbox(1).pst present in D:\Out, the result is
            // "D:\Out\Inbox(2).pst". On an exception the last candidate is returned.
            int j = 1;
            string rootPath = System.IO.Path.GetDirectoryName(f_strSrcFilepath);
            string NewFileName = f_strSrcFilepath;
            string fileName = System.IO.Path.GetFileName(f_strSrcFilepath);
            string fileExtn = System.IO.Path.GetExtension(f_strSrcFilepath);
            try
            {
                //It will loop till the file name is incremented so that file  does not overwrite    
                while (System.IO.Directory.Exists(NewFileName) || System.IO.File.Exists(NewFileName))
                {
                    NewFileName = System.IO.Path.GetFileNameWithoutExtension(f_strSrcFilepath);
                    NewFileName = NewFileName + "(" + j + ")";
                    NewFileName = rootPath + "\\" + NewFileName + fileExtn;
                    j++;
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "getNewFileSequence", objExp);
            }
            finally
            {
                f_strSrcFilepath = null;
                fileExtn = null;
            }
            return NewFileName;
        }
        /// <summary>
        /// Check whether a pst file already exist with same name or not.
        /// </summary>
        /// <param name="PSTFileName"></param>
        /// <returns></returns>
        private string CheckPSTFileExist(string PSTFileName)
        {
            // Joins the destination folder and the name, gets a free path from getNewFileSequence
            // and returns just the file name, because callers build full paths from
            // SelectedDestPath themselves. A taken name comes back numbered; a free one comes back
            // as given.
            string strNewOldFileName = string.Empty;
            try
            {
                strNewOldFileName = m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\" + PSTFileName;
                strNewOldFileName = getNewFileSequence(strNewOldFileName);
                strNewOldFileName = System.IO.Path.GetFileName(strNewOldFileName);

            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "CheckPSTFileExist", objExp);
            }
            return strNewOldFileName;
        }

        /// <summary>
        /// No Longer In Use
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="p_objItem"></param>
        /// <returns></returns>
        private Boolean SplitByFolder_old(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            // Keys writers by file name rather than folder path, so folders with the same name
            // share one writer and one file. With no folder split size it sets a size from the
            // selected Outlook format: "MS Outlook 2000/2002" gives 2147483648 − 102400 =
            // 2147381248, any other format gives 21474836480 − 102400 = 21474734080.
            // CreateWriterObject then caps that again with GetOutlookSizeLimit.
            IWriter objWriter = null;
            string strPSTFileName = "";
            long iSplitSize = 0;
            bool abReturn = false;

            try
            {
                strPSTFileName = p_objFolder.m_strFolderName + ".pst";
                if (!m_objDicWriterList.ContainsKey(strPSTFileName))
                {
                    if (m_objViewDTO.m_objSelectFolderDTO.SplitSize != 0)
                    {
                        if (m_objViewDTO.m_objSelectFolderDTO.SelectedSizeFormat.Equals("Megabytes (MB)"))
                        {
                            iSplitSize = m_objViewDTO.m_objSelectFolderDTO.SplitSize * 1024L * 1024L;
                        }
                        if (m_objViewDTO.m_objSelectFolderDTO.SelectedSizeFormat.Equals("Gigabytes (GB)"))
                        {
                            iSplitSize = m_objViewDTO.m_objSelectFolderDTO.SplitSize * 1024L * 1024L * 1024L;
                        }
                    }
                    else
                    {
                        Int64 extraMemorySpace = 1024L * 100;
                        if (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedOutlookFormat.Equals("MS Outlook 2000/2002"))
                        {
                            iSplitSize = 2147483648L - extraMemorySpace;

                        }
                        else
                        {
                            iSplitSize = 21474836480L - extraMemorySpace;
                        }
                    }
                    objWriter = CreateWriterObject(strPSTFileName, iSplitSize);
                    //add the column In Report DataTable.
                    AddColumnInReportDT(strPSTFileName, typeof(int), 0);
                    m_objDicWriterList.Add(strPSTFileName, objWriter);
                }
                else if (m_objDicWriterList.ContainsKey(strPSTFileName))
                    m_objWriter = objWriter = m_objDicWriterList[strPSTFileName];
                CreateParams objCreateParams = new CreateParams();
                objCreateParams.objGenericMsgItem = p_objItem;
                abReturn = objWriter.AddItem(p_objFolder, objCreateParams);
                if (OnFileNameChanged != null)
                {
                    // The plain file name is shown and counted until a writer rename fills
                    // m_strChangedFileName; from then on the field's value is used for later items
                    // as well, since this method never clears it.
                    if (string.IsNullOrEmpty(m_strChangedFileName))
                    {
                        OnFileNameChanged(strPSTFileName);
                        if (abReturn)
                        {
                            updateItemCountInReportDT(strPSTFileName, p_objFolder.m_folderPath);
                        }
                    }
                    else
                    {
                        OnFileNameChanged(m_strChangedFileName);
                        if (abReturn)
                        {
                            updateItemCountInReportDT(m_strChangedFileName, p_objFolder.m_folderPath);
                        }
                    }
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitByFolder_old", objExp);
            }
            return abReturn;
        }

        #endregion
        #region Writer-Item Add
        /// <summary>
        /// Export The Mail Item Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddMailItem(Folder p_objFolder, Mail p_objItem)
        {
            // Dispatches on the split option string; the date and year splits use the mail's
            // ReceivedDateTime. An option matching none of the four strings leaves false, so the
            // item goes to the failure table.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedDateTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedDateTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                if (!bRetVal)
                {
                    // Rows.Add fills columns by position: folder path, folder name, then subject.
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddMailItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The TaskItem Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddTaskItem(Folder p_objFolder, TaskItem p_objItem)
        {
            // Same dispatch as for mail, except that tasks are dated by StartDate for the date and
            // year splits.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.StartDate;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.StartDate;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                // An out-of-range year returns true from SplitByYear, so such a task is not listed
                // here even though it is not written.
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddTaskItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The Note Item Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddNoteItem(Folder p_objFolder, NoteItem p_objItem)
        {
            // Notes are dated by ReceivedTime for the date and year splits; the rest follows the
            // mail dispatch.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddNoteItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The JournalItem Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddJournalItem(Folder p_objFolder, JournalItem p_objItem)
        {
            // Journal items are dated by ReceivedTime; an unknown option string leaves false and
            // the item is listed as failed.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;

            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddJournalItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The DistListItem Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddDistListItem(Folder p_objFolder, DistListItem p_objItem)
        {
            // Distribution lists are dated by ReceivedTime for the date and year splits; size and
            // folder splits ignore the date.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddDistListItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The ContactItem Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddContactItem(Folder p_objFolder, ContactItem p_objItem)
        {
            // Contacts are dated by ReceivedTime; a failed write or an unknown option adds a
            // failure row with the contact's subject.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddContactItem", objExp);
            }
            return bRetVal;
        }
        /// <summary>
        /// Export The AppointmentItem Is PST
        /// </summary>
        /// <param name="p_objFolder">Folder To Which Item Belongs</param>
        /// <param name="p_objItem">Item To Be Exported</param>
        /// <returns>bool</returns>
        internal bool AddCalenderItem(Folder p_objFolder, AppointmentItem p_objItem)
        {
            // Appointments are dated by ReceivedTime for the date and year splits, not by any
            // start time.
            DateTime objItemDateTime = DateTime.MinValue;
            bool bRetVal = false;
            try
            {
                switch (m_objViewDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
                {
                    case "Split By Size":
                        bRetVal = SplitBySize(p_objFolder, p_objItem);
                        break;
                    case "Split By Date":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByDate(p_objFolder, p_objItem, objItemDateTime);
                        break;
                    case "Split By Folder":
                        bRetVal = SplitByFolder(p_objFolder, p_objItem);
                        break;
                    case "Split By Year":
                        objItemDateTime = p_objItem.ReceivedTime;
                        bRetVal = SplitByYear(p_objFolder, p_objItem, objItemDateTime);
                        break;
                }
                // The failure row is added only when the split returned false; an exception while
                // adding it is logged by the catch below, and false is returned.
                if (!bRetVal)
                {
                    m_objViewDTO.m_objFailureItemReportDT.Rows.Add(p_objFolder.m_folderPath, p_objFolder.m_strFolderName, p_objItem.Subject);
                }
            }
            catch (Exception objExp)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "AddCalenderItem", objExp);
            }
            return bRetVal;
        }
        #endregion
    }
}
