// Stand-in for the maker's PST writer. No served package writes PST files, so this writer keeps
// to what Split_OST asks of one: it appends a plain record per item to the file it was given
// (folder path, item class, subject, date, then the bytes of the item's temporary file), goes on
// in name_2.pst, name_3.pst ... when a record would take a file past the size limit, and asks
// through OnExportDriveFull when a write fails for want of disk space.
using System;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace Stubs
{
    public class PstWriterFactory : IWriterFactory
    {
        public override IWriter CreateInstance(CreateWriterParams p_objParams)
        {
            return new PstWriter(p_objParams);
        }
    }

    public class PstWriter : IWriter
    {
        private readonly string m_strFirstPath;
        private readonly long m_lSizeLimit;
        private int m_iFileNumber = 1;
        private FileStream m_objFile;
        private long m_lFileLength;

        public event ExportSuccess OnExportSuccess;
        public event ExportFileNameChanged onExportFileNameChanged;
        public event ExportDriveFull OnExportDriveFull;

        public bool DiskFullContinue { get; set; }

        public PstWriter(CreateWriterParams p_objParams)
        {
            m_strFirstPath = p_objParams.p_strPath.Replace('\\', Path.DirectorySeparatorChar);
            m_lSizeLimit = p_objParams.SizeLimit;
            m_objFile = Open(m_strFirstPath);
        }

        /// <summary>
        /// Unbuffered, so that a write that finds the disk full fails at once and leaves nothing
        /// pending.
        /// </summary>
        private static FileStream Open(string p_strPath)
        {
            return new FileStream(p_strPath, FileMode.Create, FileAccess.Write, FileShare.Read, 1);
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams)
        {
            GenericMessageItem objItem = p_objCreateParams.objGenericMsgItem;
            byte[] objRecord;
            try
            {
                objRecord = Record(p_objFolder, objItem);
                if (m_lFileLength > 0 && m_lFileLength + objRecord.Length > m_lSizeLimit)
                    NextFile();
            }
            catch (IOException)
            {
                return false;
            }

            while (true)
            {
                try
                {
                    m_objFile.Write(objRecord, 0, objRecord.Length);
                    m_lFileLength += objRecord.Length;
                    break;
                }
                catch (IOException objEx) when ((objEx.HResult & 0xFFFF) == 39 || (objEx.HResult & 0xFFFF) == 112)
                {
                    // ERROR_HANDLE_DISK_FULL or ERROR_DISK_FULL: drop what part of the record was
                    // written, then go on only if the handler says so.
                    if (m_objFile.CanSeek)
                    {
                        m_objFile.Seek(m_lFileLength, SeekOrigin.Begin);
                        m_objFile.SetLength(m_lFileLength);
                    }
                    DiskFullContinue = false;
                    if (OnExportDriveFull != null)
                        OnExportDriveFull();
                    if (!DiskFullContinue)
                        return false;
                }
            }

            ItemInfo objInfo = new ItemInfo();
            objInfo.Subject = objItem.Subject;
            if (OnExportSuccess != null)
                OnExportSuccess(objInfo);
            return true;
        }

        public void Release()
        {
            if (m_objFile != null)
                m_objFile.Dispose();
            m_objFile = null;
        }

        private void NextFile()
        {
            m_objFile.Dispose();
            m_iFileNumber++;
            string strNext = Path.Combine(Path.GetDirectoryName(m_strFirstPath),
                Path.GetFileNameWithoutExtension(m_strFirstPath) + "_" + m_iFileNumber + Path.GetExtension(m_strFirstPath));
            m_objFile = Open(strNext);
            m_lFileLength = 0;

            ExportFileInfo objFileInfo = new ExportFileInfo();
            objFileInfo.OriginalFileName = m_strFirstPath;
            objFileInfo.ChangedFileName = strNext;
            if (onExportFileNameChanged != null)
                onExportFileNameChanged(objFileInfo);
        }

        private static byte[] Record(Folder p_objFolder, GenericMessageItem p_objItem)
        {
            DateTime objDate = DateTime.MinValue;
            string strContentPath = null;
            if (p_objItem is Mail)
            {
                objDate = ((Mail)p_objItem).ReceivedDateTime;
                strContentPath = ((Mail)p_objItem).m_strEMLFilePath;
            }
            else if (p_objItem is AppointmentItem)
            {
                objDate = ((AppointmentItem)p_objItem).ReceivedTime;
                strContentPath = ((AppointmentItem)p_objItem).ICSPath;
            }
            else if (p_objItem is ContactItem)
            {
                objDate = ((ContactItem)p_objItem).ReceivedTime;
                strContentPath = ((ContactItem)p_objItem).VCardPath;
            }
            else if (p_objItem is TaskItem)
                objDate = ((TaskItem)p_objItem).StartDate;
            else if (p_objItem is NoteItem)
                objDate = ((NoteItem)p_objItem).ReceivedTime;
            else if (p_objItem is JournalItem)
                objDate = ((JournalItem)p_objItem).ReceivedTime;
            else if (p_objItem is DistListItem)
                objDate = ((DistListItem)p_objItem).ReceivedTime;

            byte[] objContent = string.IsNullOrEmpty(strContentPath) ? new byte[0] : File.ReadAllBytes(strContentPath);
            byte[] objHeader = Encoding.UTF8.GetBytes("Folder: " + p_objFolder.m_folderPath + "\r\nClass: " + p_objItem.m_objIPMClassType +
                "\r\nSubject: " + p_objItem.Subject + "\r\nDate: " + objDate.ToString("u") + "\r\nLength: " + objContent.Length + "\r\n");
            byte[] objRecord = new byte[objHeader.Length + objContent.Length + 2];
            objHeader.CopyTo(objRecord, 0);
            objContent.CopyTo(objRecord, objHeader.Length);
            objRecord[objRecord.Length - 2] = (byte)'\r';
            objRecord[objRecord.Length - 1] = (byte)'\n';
            return objRecord;
        }
    }
}
