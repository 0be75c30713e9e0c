/*
 * Holds one shared instance that builds each screen on first request and caches it in a hashtable
 * keyed by view name. Later requests reuse the cached object. The lookup step re-runs setup for
 * the file-selection and split-details views each time they are reused. GetRequestedViewObject
 * raises OnUpdateUI so a subscriber can display the view, while GetViewObjects only returns it.
 * ResetViewManager empties the cache and fields, so the next request builds fresh views.
 */
using System.Collections;

using Split_OST.Common;
using static Split_OST.Common.Constants;
using Split_OST.IView;
using Split_OST.View;

namespace Split_OST.Presenter
{
    internal sealed class ViewManager
    {
        #region Delegates

        /// <summary>
        /// Carries the requested view name and its instance, which may be null if creation failed.
        /// </summary>
        public delegate void updateUI(ViewNames p_objView, IView.IView obj);

        #endregion Delegates

        #region Fields

        /// <summary>
        /// Created once when the type initializes; the private constructor prevents any other
        /// instance.
        /// </summary>
        private static readonly ViewManager objViewManager = new ViewManager();

        private string Class_Name;
        /// <summary>
        /// Keys are ViewNames.ToString() strings, e.g. ViewNames.SelectDate gives "SelectDate";
        /// values are the view objects.
        /// </summary>
        private Hashtable m_ObjHashtable;
        /// <summary>
        /// Typed fields mirror hashtable entries so lookUpHashTable can recognise specific cached
        /// views.
        /// </summary>
        private OSTSplitDetails m_objOSTSplitDetailsView;
        private SelectOstFile m_objSelectOstFileView;
        private SelectSplitOption m_objSelectSplitOptionView;
        private SplitReport m_objSplitReport;
        private SysMainForm m_objMainView;
        private SelectDate m_objSelectDateView;
        private SelectFolder m_objSelectFolderView;
        private SelectSize m_objSelectSizeView;
        private SelectYear m_objSelectYearView;

        #endregion Fields

        #region Events

        public event updateUI OnUpdateUI;

        #endregion Events

        #region Properties

        public static ViewManager ViewManagerInstance
        {
            get
            {
                return objViewManager;
            }
        }

        #endregion Properties

        #region Constructors

        private ViewManager()
        {
            Class_Name = "ViewManager";
            m_ObjHashtable = new Hashtable();
        }

        #endregion Constructors

        #region Methods

        #region Public

        internal void ResetViewManager()
        {
            // Clearing drops references only; the old views are not disposed here.
            m_ObjHashtable.Clear();

            m_objOSTSplitDetailsView = null;
            m_objSelectOstFileView = null;
            m_objSelectSplitOptionView = null;
            m_objSplitReport = null;

            m_objMainView = null;
            m_objSelectDateView = null;
            m_objSelectFolderView = null;
            m_objSelectSizeView = null;
            m_objSelectYearView = null;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Lookup only: a view not yet created comes back null instead of being built.
        /// </summary>
        private IView.IView GetViewObject(ViewNames p_ViewName)
        {
            IView.IView view = null;

            try
            {
                view = lookUpHashTable(p_ViewName);
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(Class_Name, "GetViewObject", ex);
            }
            return view;
        }

        /// <summary>
        /// Returns the cached view when one exists; otherwise builds it, stores it in both its
        /// typed field and the hashtable, and returns it.
        /// </summary>
        private IView.IView createAndRegister(ViewNames p_ViewName)
        {
            // On a cache hit this lookup also re-runs setup for two specific views before they are
            // returned.
            IView.IView obj = lookUpHashTable(p_ViewName);

            try
            {
                #region  Create and Register New Object

                // Only a miss builds; because the key was just checked, Add does not meet a
                // duplicate key here.
                if (obj == null)
                {
                    switch (p_ViewName)
                    {
                        // E.g. the first OSTSplitDetails request stores the new view under key
                        // "OSTSplitDetails" and returns it.
                        case ViewNames.OSTSplitDetails: m_objOSTSplitDetailsView = new OSTSplitDetails();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objOSTSplitDetailsView);
                            return m_objOSTSplitDetailsView;
                        case ViewNames.SelectOstFile: m_objSelectOstFileView = new SelectOstFile();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectOstFileView);
                            return m_objSelectOstFileView;
                        case ViewNames.SelectSplitOption: m_objSelectSplitOptionView = new SelectSplitOption();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectSplitOptionView);
                            return m_objSelectSplitOptionView;
                        case ViewNames.SplitReport: m_objSplitReport = new SplitReport();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSplitReport);
                            return m_objSplitReport;

                        case ViewNames.SelectDate: m_objSelectDateView = new SelectDate();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectDateView);
                            return m_objSelectDateView;

                        case ViewNames.SelectFolder: m_objSelectFolderView = new SelectFolder();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectFolderView);
                            return m_objSelectFolderView;

                        case ViewNames.SelectSize: m_objSelectSizeView = new SelectSize();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectSizeView);
                            return m_objSelectSizeView;

                        case ViewNames.SelectYear: m_objSelectYearView = new SelectYear();
                            m_ObjHashtable.Add(p_ViewName.ToString(), m_objSelectYearView);
                            return m_objSelectYearView;
                    }
                }

                #endregion Create and Register New Object
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(Class_Name, "createAndRegister", ex);
            }
            // Reached on a cache hit, giving the cached view; on a miss with no matching case or a
            // thrown constructor, it gives null.
            return obj;
        }

        private IView.IView lookUpHashTable(ViewNames p_view)
        {
            IView.IView view = null;
            try
            {
                if (m_ObjHashtable.ContainsKey(p_view.ToString()))
                {
                    // The as cast yields null if the stored value is not an IView.
                    view = m_ObjHashtable[p_view.ToString()] as IView.IView;

                    // Reuse of SelectOstFile reloads its split-option control; a first creation
                    // does not pass through here.
                    if (view.Equals(m_objSelectOstFileView))
                    {
                        m_objSelectOstFileView.LoadSplitOptionControl();
                    }

                    // Reuse of OSTSplitDetails re-runs its IntializeControl so the screen starts
                    // again from its initial state.
                    if(view.Equals(m_objOSTSplitDetailsView))
                    {
                        m_objOSTSplitDetailsView.IntializeControl();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(Class_Name, "lookUpHashTable", ex);
            }

            return view;
        }

        #endregion Private

        #region Internal

        /// <summary>
        /// Creation failures are already logged inside createAndRegister, so subscribers may
        /// receive a null view.
        /// </summary>
        public void GetRequestedViewObject(ViewNames p_specificView)
        {

            IView.IView obj = createAndRegister(p_specificView);

            try
            {
                // With no subscriber the view is still created and cached but not shown;
                // exceptions thrown by subscribers are logged below.
                if (OnUpdateUI != null)
                {
                    OnUpdateUI(p_specificView, obj);
                }
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(Class_Name, "GetRequestedViewObject", ex);
            }
        }
        /// <summary>
        /// Same fetch as GetRequestedViewObject without raising OnUpdateUI, for callers that embed
        /// the view themselves.
        /// </summary>
        internal IView.IView GetViewObjects(ViewNames p_specificView)
        {
            IView.IView obj = null;
            try
            {
                obj = createAndRegister(p_specificView);
            }
            catch (System.Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(Class_Name, "GetViewObjects", ex);
            }
            
            return obj;
        }

        #endregion Internal

        #endregion Methods
    }
}
