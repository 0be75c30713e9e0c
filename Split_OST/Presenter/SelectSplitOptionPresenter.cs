/*
 * Lets the split-option screen move to another view by asking the shared view manager to show it.
 * Failures are written to the exception log.
 */
using System;
using static Split_OST.Common.Constants;
using Split_OST.View;
using Split_OST.IView;


using Split_OST.Model;
using Split_OST.Common;

namespace Split_OST.Presenter
{
    class SelectSplitOptionPresenter
    {
        #region Fields

        private string CLASS_NAME;
        private SelectSplitOption m_objSelectSplitOptionView;
        private ViewManager m_objViewManager;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal SelectSplitOptionPresenter()
        {
                CLASS_NAME = "SelectSplitOptionPresenter";
                m_objViewManager = ViewManager.ViewManagerInstance;
            
        }

        #endregion Constructors

        #region Methods

        internal void LoadSelectOSTForm(ViewNames p_specificView)
        {
            try
            {
                // Creates the view on first use, then raises OnUpdateUI so the host screen shows
                // it.
                m_objViewManager.GetRequestedViewObject(p_specificView);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the screen just stays where it is.
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "LoadSelectOSTForm", ex);
            }
          
        }

        #endregion Methods
    }
}
