/*
 * Relays progress events from the shared model to the report screen and writes the CSV reports
 * when the model signals completion. The constructor subscribes to five model events. Each handler
 * forwards its value to the presenter's matching event when it has listeners. The completion
 * handler reads the report tables and destination folder from the shared view DTO. It writes
 * Report.csv, and FailReport.csv when there are failed items, then raises OnScanCompletionFound
 * with the report path.
 */
using System;
using static Split_OST.Common.Constants;
using Split_OST.Common;
using Split_OST.View;
using Split_OST.IView;
using TORTEZA.Writer;





using Split_OST.Model;

namespace Split_OST.Presenter
{
    class SplitReportPresenter
    {
        #region Fields

        /// <summary>
        /// Process-wide singletons, shared with the other presenters.
        /// </summary>
        private Split_OST.Model.Manager m_objManager;
        private Split_OST.Common.ViewDTO m_objViewDTO;
        private String CLASS_NAME;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SplitReportPresenter()
        {
           m_objManager = Split_OST.Model.Manager.ManagerInstance;
           m_objViewDTO = Split_OST.Common.ViewDTO.ViewDTOInstance;
           CLASS_NAME = "SplitReportPresenter";
           // Subscribing here means model events fire into this presenter from the moment it
           // exists.
           RegisterManagerEvents();
        }

        #endregion Constructors

        #region Delegates
        /// <summary>
        /// Public and internal delegates that the report screen subscribes to; each carries the
        /// single value received from the model.
        /// </summary>
        public delegate void SplitFileNameChanged(String p_strFileName);
        public delegate void CurrentFolderName(String p_strFolderName);
        internal delegate void ItemFound(ItemInfo p_ItemObj);
        internal delegate void FolderCompletionFound(double p_dblPercVal);
        internal delegate void ScanCompletionFound(string p_strCSVPath);

        #endregion Delegates

        #region Events

        public event SplitFileNameChanged OnSplitFileNameChanged;
        public event CurrentFolderName OnCurrentFolderName;
        internal event ItemFound OnItemFound;
        internal event FolderCompletionFound OnFolderCompletionFound;
        internal event ScanCompletionFound OnScanCompletionFound;          

        #endregion Events

        #region Methods

        private void RegisterManagerEvents()
        {
            // The -= only matches a handler bound to this same instance, so calling this method
            // twice on one presenter still leaves one subscription; each new presenter adds its
            // own handler to the shared model.
            m_objManager.OnFolderNameChanged -= new Manager.FolderNameChanged(m_objManager_OnFolderNameChanged);
            m_objManager.OnFolderNameChanged += new Manager.FolderNameChanged(m_objManager_OnFolderNameChanged);

            m_objManager.OnFileNameChanged -= new Manager.FileNameChanged(m_objManager_OnFileNameChanged);
            m_objManager.OnFileNameChanged += new Manager.FileNameChanged(m_objManager_OnFileNameChanged);

            m_objManager.OnItemFound -= new Manager.ItemFound(m_objManager_OnItemFound);
            m_objManager.OnItemFound += new Manager.ItemFound(m_objManager_OnItemFound);

            m_objManager.OnFolderCompletionFound -= new Manager.FolderCompletionFound(m_objManager_OnFolderCompletionFound);
            m_objManager.OnFolderCompletionFound += new Manager.FolderCompletionFound(m_objManager_OnFolderCompletionFound);

            m_objManager.OnScanCompletion -= new Manager.ScanCompletion(m_objManager_OnScanCompletion);
            m_objManager.OnScanCompletion += new Manager.ScanCompletion(m_objManager_OnScanCompletion);
        }

        /// <summary>
        /// Handler for the model's completion event, subscribed to in RegisterManagerEvents.
        /// </summary>
        void m_objManager_OnScanCompletion()
        {
            try
            {
                // The error logger is used for an informational message here, with text instead of
                // an exception.
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "m_objManager_OnScanCompletion()", "Split process completed");
                CSVReport objReport = new CSVReport();
                // sumDiff runs on the report table before the table is written out.
                objReport.sumDiff(m_objViewDTO.m_objReportDT);
                // The path appends the file name to the chosen folder, e.g. folder C:\Out gives
                // C:\Out\Report.csv.
                objReport.CreateCSVfile(m_objViewDTO.m_objReportDT, m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\Report.csv");

                
                //  Create CSV file for failed items when there are any.
                if (m_objViewDTO.m_objFailureItemReportDT.Rows.Count > 0)
                {
                    // A separate CSVReport builds the failure file; sumDiff is not applied to this
                    // table.
                    CSVReport objFailureItemReport = new CSVReport();
                    objFailureItemReport.CreateCSVfile(m_objViewDTO.m_objFailureItemReportDT, m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\FailReport.csv");
                }

                   // Raise an Completion Event after completion of all tasks;
                if (OnScanCompletionFound != null)
                {
                    // Raised only after both files are written; any exception before this, such as
                    // a locked file, is logged and the screen never gets the completion event.
                    OnScanCompletionFound(m_objViewDTO.m_objSelectOstFileInfoDTO.SelectedDestPath + "\\Report.csv");
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing either report stops here without raising the
                // completion event.
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "m_objManager_OnScanCompletion()", ex);
            }
            
        }

        void m_objManager_OnFolderCompletionFound(double p_dblPercVal)
        {
            // Without subscribers the percentage is dropped; the model is not told.
            if (OnFolderCompletionFound != null)
            {
                OnFolderCompletionFound(p_dblPercVal);
            }
        }

        /// <summary>
        /// Passes the model's ItemInfo object through unchanged to the screen.
        /// </summary>
        void m_objManager_OnItemFound(ItemInfo p_ItemObj)
        {
            if (OnItemFound != null)
            {
                OnItemFound(p_ItemObj);
            }
        }

        /// <summary>
        /// Despite its name, p_ItemObj carries the current split file name.
        /// </summary>
        void m_objManager_OnFileNameChanged(string p_ItemObj)
        {
            if (OnSplitFileNameChanged != null)
            {
                OnSplitFileNameChanged(p_ItemObj);
            }
        }

        /// <summary>
        /// Despite its name, p_ItemObj carries the current folder name.
        /// </summary>
        void m_objManager_OnFolderNameChanged(string p_ItemObj)
        {
            if (OnCurrentFolderName != null)
            {
                OnCurrentFolderName(p_ItemObj);
            }
        }
        #endregion Methods
    }
}
