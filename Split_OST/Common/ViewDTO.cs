using System;
using TORTEZA.SysMessagingItems;
using System.Data;

namespace Split_OST.Common
{
    /// <summary>
    /// A view data transfer object. This is a singleton class which stores all the view's information which are supplied by the user.
    /// </summary>
    internal sealed class ViewDTO
    {
        /// <summary>
        /// A variable instantiated to assign itself to the reference of this class at this moment.
        /// This reference is shared to all the classes which would like to access this instance.
        /// </summary>
        static readonly ViewDTO objViewDTO = new ViewDTO();
        /// <summary>
        /// This property is used to return the class reference (of itself) to allow accessing all the public variables and methods in this class.
        /// </summary>
        public static ViewDTO ViewDTOInstance
        {
            get
            {
                return objViewDTO;
            }
        }
        #region Class Variables
        
        /// <summary>
        /// These settings are replaced, not cleared, by ResetViewDTO, so a caller holding an old
        /// reference keeps seeing the earlier values.
        /// </summary>
        internal SelectSplitOptionDTO m_objSelectSplitOptionDTO;
        internal SelectOstFileInfoDTO m_objSelectOstFileInfoDTO;
        internal SelectSizeDTO m_objSelectSizeDTO;
        internal SelectFolderDTO m_objSelectFolderDTO;       
        internal SelectYearDTO m_objSelectYearDTO;
        internal SelectDateDTO m_objSelectDateDTO;
        /// <summary>
        /// Not set by ResetViewDTO, so it keeps its value across resets.
        /// </summary>
        internal Folder CurrentFolder;
        internal DataTable m_objReportDT;
        internal DataTable m_objFailureItemReportDT;
        

        #endregion

        /// <summary>
        /// Default constructor to initialize all the class variables to blank. 
        /// </summary>
        private ViewDTO()
        {
            // Every selection and both report tables exist from construction on, so readers need
            // no null checks before the first reset.
            ResetViewDTO();
        }
        /// <summary>
        /// All the view DTO are resetted.
        /// </summary>
        internal void ResetViewDTO()
        {
            m_objSelectSplitOptionDTO = new SelectSplitOptionDTO();
            m_objSelectOstFileInfoDTO = new SelectOstFileInfoDTO();
            m_objSelectFolderDTO = new SelectFolderDTO();
            m_objSelectSizeDTO = new SelectSizeDTO();
            m_objSelectYearDTO = new SelectYearDTO();
            m_objSelectDateDTO = new SelectDateDTO();
            // Both report tables are rebuilt empty on each reset, dropping any rows collected by a
            // previous run.
            CreateFailureReportDT();
            CreateReportDataTable();
        }

        /// <summary>
        /// This method is used to create the Failure Data Table.
        /// </summary>
        private void CreateFailureReportDT()
        {
            // A failure while building the table is swallowed, which would leave
            // m_objFailureItemReportDT with only the columns added so far.
            try
            {
                m_objFailureItemReportDT = new DataTable();
                DataColumn objDCFolderPath = new DataColumn("Folder Path", typeof(string));
                objDCFolderPath.DefaultValue = "";
                m_objFailureItemReportDT.Columns.Add(objDCFolderPath);
                DataColumn objDCFolderName = new DataColumn("Folder Name", typeof(string));
                m_objFailureItemReportDT.Columns.Add(objDCFolderName);
                DataColumn objDCSubject = new DataColumn("Subject", typeof(string));
                m_objFailureItemReportDT.Columns.Add(objDCSubject);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// This method is used to create the ReportDataTable.
        /// </summary>
        private void CreateReportDataTable()
        {
            m_objReportDT = new DataTable();
            DataColumn objDCFolderPath = new DataColumn("Folder Path", typeof(string));
            objDCFolderPath.DefaultValue = "";
            m_objReportDT.Columns.Add(objDCFolderPath);
            DataColumn objDCFolderName = new DataColumn("Folder Name", typeof(string));
            m_objReportDT.Columns.Add(objDCFolderName);
            DataColumn objDCProcessedItems = new DataColumn("Processed Items", typeof(int));
            // Defaults to 0 so the int cast in CSVReport.sumDiff works on rows whose count was
            // never set.
            objDCProcessedItems.DefaultValue = 0;
            m_objReportDT.Columns.Add(objDCProcessedItems);
            // Folder Path is the primary key, so each folder can have only one row; adding a
            // second row for the same path throws.
            m_objReportDT.PrimaryKey = new DataColumn[] { objDCFolderPath };
        }
    }
    /// <summary>
    /// This class stores the SelectSplitOption value supplied by the user.
    /// </summary>
    internal class SelectSplitOptionDTO
    {
        #region CLASS VARIABLES

        internal string SelectedOutlookFormat = "";
        internal string SelectedSplitOption = "";

        #endregion
    }

    /// <summary>
    /// This class stores the SelectOstFileInfo value supplied by the user.
    /// </summary>
    internal class SelectOstFileInfoDTO
    {
        #region CLASS VARIABLES

        internal string SelectedSourceFilePath = "";

        internal string SelectedDestPath = "";

        internal Split_OST.IView.IView SelectedView;

        /// <summary>
        /// Defaults to true, so deleted items are split unless the user turns this off.
        /// </summary>
        internal bool IsDeletedItemsSplit = true;

        #endregion
    }

    /// <summary>
    /// This class stores the SelectSize value supplied by the user.
    /// </summary>
    internal class SelectSizeDTO
    {
        #region CLASS VARIABLES

        /// <summary>
        /// SplitSize is kept with the unit text in SelectedSizeFormat, so the number alone does not
        /// give the size.
        /// </summary>
        internal long SplitSize;
        internal string SelectedSplitOption = "Selected Size :";
        internal string SelectedSizeFormat = "";

        #endregion

    }

    internal class SelectDateDTO
    {
        #region Class Variables

        /// <summary>
        /// This member is used to store the exact Date Value.
        /// </summary>
        internal DateTime SelectedSplitDateVal = DateTime.MinValue;
        /// <summary>
        /// This member is used to store the Split Option Type. 
        /// </summary>
        internal string SelectedSplitOption = "Selected Date :";

        #endregion
    }

    /// <summary>
    /// Holds the same fields and default label as SelectSizeDTO.
    /// </summary>
    internal class SelectFolderDTO
    {
        #region CLASS VARIABLES

        internal long SplitSize;
        internal string SelectedSplitOption = "Selected Size :";
        internal string SelectedSizeFormat = "";

        #endregion

    }

    internal class SelectYearDTO
    {
        #region Class Variables

        /// <summary>
        /// This member is used to store the Selected From Year.
        /// </summary>
        internal int SelectedFromYearVal;
        /// <summary>
        /// This member is used to store the Selected To Year.
        /// </summary>
        internal int SelectedToYearVal;
        /// <summary>
        /// This member is used to store the Split Option Type. 
        /// </summary>
        internal string SelectedSplitOption = "Selected Year :";

        #endregion
    }
}
