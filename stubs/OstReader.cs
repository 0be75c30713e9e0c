// Stand-in for the maker's OST reader: it hands the reading on to pffexport (Debian's package
// pff-tools), which exports an OST or PST file into folders of text files, and reports that
// export's folders and items through IReader2's events.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Stubs
{
    public class OstReader : IReader2
    {
        /// <summary>
        /// The names pffexport gives the directory of each item it exports.
        /// </summary>
        private static readonly Regex ItemDirectory = new Regex(@"^(Message|Appointment|Meeting|Contact|Task|Note|Activity|DistributionList)\d{5}$");

        /// <summary>
        /// The roots of the mailbox's own folder tree: in an OST, then in a PST.
        /// </summary>
        private static readonly string[] MailboxRoots = { Path.Combine("Root - Mailbox", "IPM_SUBTREE"), "Top of Personal Folders" };

        private readonly CreateParam m_objCreateParam;
        private readonly Dictionary<string, string> m_dicFolderDirectories = new Dictionary<string, string>();
        private volatile bool m_bStop;

        public event FolderItemsCompletion eFolderItemsCompletion;
        public event AttachmentFound eGetAttachment;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event MailboxFound eGetMailbox;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event DistributionListFound eventDistListFound;
        public event JournalFound eventJournalFound;
        public event NoteFound eventNoteFound;
        public event TaskFound eventTaskFound;

        public OstReader(CreateParam p_objCreateParam, string p_strSourceType)
        {
            m_objCreateParam = p_objCreateParam;
        }

        /// <summary>
        /// The program builds its paths with backslashes; pffexport is given native ones.
        /// </summary>
        private static string Native(string p_strPath)
        {
            return p_strPath.Replace('\\', Path.DirectorySeparatorChar);
        }

        public bool Scan(ScanParams p_objScanParams)
        {
            string strTemp = Native(m_objCreateParam.m_strDestinationPath);
            string strTarget = Path.Combine(strTemp, "export");
            string strExport = strTarget + ".export";
            try
            {
                Directory.CreateDirectory(strTemp);
                if (Directory.Exists(strExport))
                    Directory.Delete(strExport, true);

                ProcessStartInfo objStart = new ProcessStartInfo("pffexport", "-q -t \"" + strTarget + "\" \"" + Native(m_objCreateParam.m_strSourcePath) + "\"");
                objStart.UseShellExecute = false;
                objStart.RedirectStandardOutput = true;
                objStart.RedirectStandardError = true;
                using (Process objProcess = Process.Start(objStart))
                {
                    var objError = objProcess.StandardError.ReadToEndAsync();
                    objProcess.StandardOutput.ReadToEnd();
                    objProcess.WaitForExit();
                    objError.Wait();
                    if (objProcess.ExitCode != 0 || !Directory.Exists(strExport))
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            string strRoot = strExport;
            if (p_objScanParams.m_bSkipSystemFolders)
                strRoot = MailboxRoots.Select(r => Path.Combine(strExport, r)).FirstOrDefault(Directory.Exists) ?? strExport;
            RaiseFolders(strRoot, null);
            return true;
        }

        private static IEnumerable<string> SortedDirectories(string p_strDirectory)
        {
            return Directory.GetDirectories(p_strDirectory).OrderBy(d => d, StringComparer.Ordinal);
        }

        private void RaiseFolders(string p_strDirectory, string p_strPath)
        {
            foreach (string strDirectory in SortedDirectories(p_strDirectory))
            {
                string strName = Path.GetFileName(strDirectory);
                if (ItemDirectory.IsMatch(strName))
                    continue;

                Folder objFolder = new Folder();
                objFolder.m_strFolderName = strName;
                objFolder.m_folderPath = p_strPath == null ? strName : p_strPath + "\\" + strName;
                objFolder.m_objFolderID = new FolderID();
                objFolder.m_objFolderID.m_strFolderID = (m_dicFolderDirectories.Count + 1).ToString();
                m_dicFolderDirectories.Add(objFolder.m_objFolderID.m_strFolderID, strDirectory);

                if (eGetFolder != null)
                    eGetFolder(objFolder);
                RaiseFolders(strDirectory, objFolder.m_folderPath);
            }
        }

        public void GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderID)
        {
            uint uiCount = 0;
            foreach (string strDirectory in SortedDirectories(m_dicFolderDirectories[p_objFolderID.m_strFolderID]))
            {
                Match objMatch = ItemDirectory.Match(Path.GetFileName(strDirectory));
                if (!objMatch.Success)
                    continue;
                if (m_bStop)
                    break;
                RaiseItem(objMatch.Groups[1].Value, strDirectory);
                uiCount++;
            }

            ClsFolderCompletion objCompletion = new ClsFolderCompletion();
            objCompletion.m_objFolderID = p_objFolderID;
            objCompletion.m_uiFolderItemsCnt = uiCount;
            if (eFolderItemsCompletion != null)
                eFolderItemsCompletion(objCompletion);
        }

        public void StopProcess()
        {
            m_bStop = true;
        }

        private void RaiseItem(string p_strKind, string p_strDirectory)
        {
            // pffexport writes an item's properties as "Name:<tabs>value" lines into its .txt files.
            string strText = string.Concat(Directory.GetFiles(p_strDirectory, "*.txt").OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText));
            string strSubject = Value(strText, "Subject") ?? "";
            DateTime objDelivered = Time(strText, "Delivery time", "Creation time");

            switch (p_strKind)
            {
                case "Message":
                    Mail objMail = new Mail();
                    objMail.Subject = strSubject;
                    objMail.ReceivedDateTime = objDelivered;
                    objMail.m_strEMLFilePath = TemporaryFile(p_strDirectory);
                    if (eGetMail != null)
                        eGetMail(objMail);
                    break;
                case "Appointment":
                case "Meeting":
                    AppointmentItem objAppointment = new AppointmentItem();
                    if (p_strKind == "Meeting")
                        objAppointment.m_objIPMClassType = IPMClassType.IPM_MEETINGREQ;
                    objAppointment.Subject = strSubject;
                    objAppointment.ReceivedTime = objDelivered;
                    objAppointment.ICSPath = TemporaryFile(p_strDirectory);
                    if (eventCalendarFound != null)
                        eventCalendarFound(objAppointment);
                    break;
                case "Contact":
                    ContactItem objContact = new ContactItem();
                    objContact.Subject = strSubject;
                    objContact.ReceivedTime = objDelivered;
                    objContact.VCardPath = TemporaryFile(p_strDirectory);
                    if (eventContactFound != null)
                        eventContactFound(objContact);
                    break;
                case "Task":
                    TaskItem objTask = new TaskItem();
                    objTask.Subject = strSubject;
                    objTask.StartDate = Time(strText, "Start date", "Start time", "Delivery time", "Creation time");
                    if (eventTaskFound != null)
                        eventTaskFound(objTask);
                    break;
                case "Note":
                    NoteItem objNote = new NoteItem();
                    objNote.Subject = strSubject;
                    objNote.ReceivedTime = objDelivered;
                    if (eventNoteFound != null)
                        eventNoteFound(objNote);
                    break;
                case "Activity":
                    JournalItem objJournal = new JournalItem();
                    objJournal.Subject = strSubject;
                    objJournal.ReceivedTime = objDelivered;
                    if (eventJournalFound != null)
                        eventJournalFound(objJournal);
                    break;
                default:
                    DistListItem objDistList = new DistListItem();
                    objDistList.Subject = strSubject;
                    objDistList.ReceivedTime = objDelivered;
                    if (eventDistListFound != null)
                        eventDistListFound(objDistList);
                    break;
            }
        }

        private static string Value(string p_strText, string p_strName)
        {
            Match objMatch = Regex.Match(p_strText, "^" + p_strName + @":[ \t]*(.*?)\r?$", RegexOptions.Multiline);
            return objMatch.Success ? objMatch.Groups[1].Value : null;
        }

        /// <summary>
        /// The first of the named times that is set, such as "Aug 12, 2021 20:18:02.959472000 UTC";
        /// DateTime.MinValue when none is.
        /// </summary>
        private static DateTime Time(string p_strText, params string[] p_strNames)
        {
            foreach (string strName in p_strNames)
            {
                Match objMatch = Regex.Match(Value(p_strText, strName) ?? "", @"^\w{3} \d{2}, \d{4} \d{2}:\d{2}:\d{2}");
                DateTime objTime;
                if (objMatch.Success && DateTime.TryParseExact(objMatch.Value, "MMM dd, yyyy HH:mm:ss", CultureInfo.InvariantCulture,
                                                               DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out objTime))
                    return objTime;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// A file in the temporary folder holding all of the item's exported files one after another.
        /// </summary>
        private string TemporaryFile(string p_strDirectory)
        {
            string strTemp = Native(m_objCreateParam.m_strDestinationPath);
            string strPath = Path.Combine(strTemp, Guid.NewGuid().ToString("N") + ".tmp");
            using (FileStream objFile = File.Create(strPath))
            {
                foreach (string strFile in Directory.GetFiles(p_strDirectory, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    byte[] objBytes = File.ReadAllBytes(strFile);
                    objFile.Write(objBytes, 0, objBytes.Length);
                }
            }
            return strPath;
        }
    }
}
