// Stand-in for the maker's logging library (Logger.ExceptionLogger): appends time-stamped lines
// to a log file in a folder of the given name beside the program.
using System;
using System.IO;

namespace Logger
{
    public class ExceptionLogger
    {
        private readonly object m_objLock = new object();
        private readonly string m_strLogFile;

        public ExceptionLogger(string p_strName)
        {
            string strFolder = Path.Combine(Path.GetDirectoryName(typeof(ExceptionLogger).Assembly.Location), p_strName);
            m_strLogFile = Path.Combine(strFolder, p_strName + ".log");
        }

        public void LogDebug(string p_strText)
        {
            Write("DEBUG", p_strText);
        }

        public void LogDebug(string p_strClass, string p_strMethod, Exception p_objEx)
        {
            Write("DEBUG", p_strClass + "." + p_strMethod + ": " + p_objEx);
        }

        public void LogError(string p_strClass, string p_strMethod, Exception p_objEx)
        {
            Write("ERROR", p_strClass + "." + p_strMethod + ": " + p_objEx);
        }

        public void LogError(string p_strClass, string p_strMethod, string p_strText)
        {
            Write("ERROR", p_strClass + "." + p_strMethod + ": " + p_strText);
        }

        private void Write(string p_strLevel, string p_strText)
        {
            lock (m_objLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_strLogFile));
                File.AppendAllText(m_strLogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + p_strLevel + " " + p_strText + Environment.NewLine);
            }
        }
    }
}
