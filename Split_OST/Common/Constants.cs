/*
 * Holds static settings shared across the application. These include the writer name, the
 * attribute and tag names used to read the reader and writer XML files, those files' paths, the
 * view names and the export type. They are plain mutable statics with no initialisation logic
 * beyond these values.
 */
using System;
using System.IO;
using System.Reflection;


namespace Split_OST.Common
{
    internal class Constants
    {
        internal static string AppDataPath = "";

        internal static bool IsDemoVersion = false;
        #region Global Constants
        #region ENUM START

        #region WriterName

        internal class WriterName
        {
            internal static string PSTWriter = "PST";
        }

        #endregion 

        #region Select Split Option

        internal class SelectSplitOptionConstants
        {
            #region Variables Declaration

            internal static string SelectedSplitOption = "";
            #endregion
        }
        #endregion

        #region Writer XML attributes 
        /// <summary>
        /// Attribute names that CommonMethods.GetClassNameFromXMLFile looks up on each Reader or
        /// Writer element.
        /// </summary>
        internal class ReaderWriterXmlAttributes
        {
            internal static string Name = "Name";
            internal static string Extensions = "Extensions";
            internal static string Dll = "Dll";
            internal static string ClassName = "ClassName";
            internal static string Version = "Version";
        }

        internal static string WriterXMLTagName = "Writer";
        internal static string ReaderXMLTagName = "Reader";
        /// <summary>
        /// Resolved once from the folder of the running assembly, so the XML file must sit in an
        /// XML subfolder beside the executable.
        /// </summary>
        internal static string WriterXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\Writer.xml";
        #endregion

        #region View Names

        public enum ViewNames
        {
            OSTSplitDetails,
            SelectOstFile,
            SelectSplitOption,
            SplitReport,
            SysMainForm,
            SelectDate,
            SelectYear,
            SelectFolder,
            SelectSize
        }

        #endregion

        #region ExportType
        internal static bool DemoVersion = true;
        public enum ExportType
        {
            PST
        }
        #endregion
        #endregion
        
        /// <summary>
        /// Built the same way as WriterXmlFilePath, in the same XML subfolder.
        /// </summary>
        internal static string ReaderXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\XML\Reader.xml";
        #endregion
    }

   
}
