/*
 * Gives the file-selection screen access to other views through the shared view manager, either
 * returning a view to embed or asking for one to be shown. Exceptions are swallowed without
 * logging.
 */
using System;

using static Split_OST.Common.Constants;
using Split_OST.View;
using Split_OST.IView;


namespace Split_OST.Presenter
{
    class SelectOstFilePresenter
    {
        #region Fields

        private ViewManager m_objViewManager;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectOstFilePresenter()
        {
            m_objViewManager = ViewManager.ViewManagerInstance;
        }

        #endregion Constructors

        #region Methods

        internal IView.IView getSelectedSplitControl(ViewNames p_objViewName)
        {
            IView.IView objView = null;

            try
            {
                // An exception leaves objView null, so a null return is the only sign of failure.
                objView = m_objViewManager.GetViewObjects(p_objViewName);
            }
            catch (Exception)
            {
            }

            return objView;
        }

        /// <summary>
        /// Goes through GetRequestedViewObject, which raises OnUpdateUI; any failure is ignored
        /// silently.
        /// </summary>
        internal void getViewObject(ViewNames p_objViewName)
        {
            try
            {
                m_objViewManager.GetRequestedViewObject(p_objViewName);
            }
            catch (Exception)
            {
            }
        }

        #endregion Methods
    }
}
