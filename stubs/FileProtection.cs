// Stand-in for the maker's protection of its setting files (TORTEZA.MailExaminerCommon.FileProtection).
// It decrypts nothing: Split_OST's XML/Reader.xml and XML/Writer.xml are plain, and their text is
// returned as it is.
using System.IO;

namespace TORTEZA.MailExaminerCommon
{
    public class FileProtection
    {
        public string DecryptXMLFile(string p_strPath)
        {
            return File.ReadAllText(p_strPath);
        }
    }
}
