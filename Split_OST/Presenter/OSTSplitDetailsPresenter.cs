/*
 * Forwards one screen's requests to the shared model and view manager: scanning the chosen file,
 * running the split, resetting the model and asking for another view. Scan, split and view
 * requests catch any exception and write it to the exception log, so the caller gets no exception
 * from them. The reset call has no such guard.
 */
using System;
using static Split_OST.Common.Constants;
using Split_OST.View;
using Split_OST.IView;
using TORTEZA.Writer;

using Split_OST.Model;
using Split_OST.Common;
namespace Split_OST.Presenter
{
    class OSTSplitDetailsPresenter
    {
        #region Fields

        /// <summary>
        /// Source label written into every log entry from this class.
        /// </summary>
        private string CLASS_NAME;
        private Manager m_objManager;
        private ViewManager m_objViewManager;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public OSTSplitDetailsPresenter()
        {
           CLASS_NAME = "OSTSplitDetailsPresenter";
           // Both fields hold process-wide singletons, so this presenter works on the same model
           // state and view cache as every other presenter.
           m_objManager = Split_OST.Model.Manager.ManagerInstance;
           m_objViewManager = ViewManager.ViewManagerInstance;
        }

        #endregion Constructors

        #region Methods

        internal bool ScanFile(string p_strFilePath)
        {
            bool blnOperationStatus = false;

            try
            {
                // Passes a fixed type label with the path; the result is the model's answer, or
                // false when Scan throws.
                blnOperationStatus = m_objManager.Scan("Exchange Offline Storage", p_strFilePath);
            }
            catch (Exception Ex)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "ScanFile", Ex);
            }

            return blnOperationStatus; 


        }

        internal void LoadForm(ViewNames p_ViewName)
        {
            try
            {
                // The view manager raises its OnUpdateUI event so the host screen can show the
                // view; nothing is returned here.
                m_objViewManager.GetRequestedViewObject(p_ViewName);
            }
            catch (Exception Ex)
            {
                Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "LoadForm", Ex);
            }
        }

        internal void ResetManager()
        {
            // Not wrapped in a try block, so any exception from the model reaches the caller.
            m_objManager.reset();
        }

        #endregion Methods



        internal void SplitFile()
        {
            try
            {
                // Returns nothing about the outcome; progress and completion reach screens through
                // the model events that SplitReportPresenter relays.
                m_objManager.Split();
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "SplitFile", ex);
            }
        }
    }
}
