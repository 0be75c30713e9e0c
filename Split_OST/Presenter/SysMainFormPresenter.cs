/*
 * Connects the main system form to the shared Manager, ViewManager and ViewDTO singletons. It
 * builds an install folder path from the Program Files location and the Outlook bitness read from
 * the registry, resets the shared state on request, and asks the ViewManager for a named view.
 * Once the Manager reports that a scan has finished, it re-enables the form's home and split
 * controls. The constructor must run first, because it caches the singletons and subscribes to the
 * scan-completion event. That handler may run on a worker thread, so it switches to the form's UI
 * thread before touching any control.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

using Split_OST.Model;
using Split_OST.Common;
using static Split_OST.Common.Constants;
namespace Split_OST.Presenter
{
    class SysMainFormPresenter
    {
        #region Delegates
        /// <summary>
        /// Parameterless signature that wraps SetViewControlVal so it can be passed to
        /// Control.Invoke.
        /// </summary>
        public delegate void SetView();
        #endregion

        #region Data Members

        /// <summary>
        /// Class name passed to LogError so that logged exceptions identify this presenter.
        /// </summary>
        string CLASS_NAME;

        private Split_OST.View.SysMainForm m_objSysMainFormView;

        private ViewManager m_objViewManager;

        private ViewDTO m_objViewDTO;

        private Manager m_objManager;

        #endregion

        /// <summary>
        /// Caches the process-wide singletons instead of holding its own instances, and the Manager
        /// it subscribes to is Manager.ManagerInstance. Each presenter built this way adds one more
        /// handler to that shared event.
        /// </summary>
        internal SysMainFormPresenter(Split_OST.View.SysMainForm p_objView, Manager p_objManager)
        {
            CLASS_NAME = "SysMainFormPresenter";

            m_objViewManager = ViewManager.ViewManagerInstance;

            m_objViewDTO = ViewDTO.ViewDTOInstance;

            m_objManager = Manager.ManagerInstance;

            m_objSysMainFormView = p_objView;

            registerManagerEvents();
        }

        private void registerManagerEvents()
        {
            // This subscription is the only link in this class between a finished scan and
            // re-enabling the form's controls.
            m_objManager.OnScanCompletion += new Manager.ScanCompletion(m_objManager_OnScanCompletion);
        }

         /// <summary>
         /// Clears the view DTO, then the view manager, then the manager. All three are shared
         /// singletons, so the reset affects every other holder of those instances.
         /// </summary>
         internal void ResetAllControls()
        {
            m_objViewDTO.ResetViewDTO();
            m_objViewManager.ResetViewManager();
            m_objManager.reset();
        }


         /// <summary>
         /// In a 64-bit process whose Outlook reports x86, " (x86)" is appended to the base, so
         /// C:\Program Files becomes C:\Program Files (x86). Any other bitness, including an empty
         /// result, keeps the plain base. On an exception, the path built so far (possibly empty)
         /// is returned after a debug log.
         /// </summary>
         internal string GetRedemptionDllPath()
         {
             string strRedPath = "";
             string strBitFormat = "";
             try
             {
                 string strSystemPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                 // A pointer size of 8 bytes means the process runs as 64-bit.
                 bool blIs64BitProcess = IntPtr.Size == 8;
                 if (blIs64BitProcess)
                 {
                     strBitFormat = GetOutlookBitFormat();
                     if (strBitFormat == "x86")
                     {
                         strRedPath = strSystemPath + " (" + strBitFormat + ")";
                     }
                     else
                     {
                         strRedPath = strSystemPath;
                     }
                 }
                 else
                 {
                     // A 32-bit process keeps the base as returned, which Windows already maps to
                     // the x86 Program Files folder on 64-bit systems.
                     strRedPath = strSystemPath;
                 }
                 // The fixed subfolder is appended after any " (x86)" suffix, in every branch that
                 // does not throw.
                 strRedPath += @"\Common Files\BRASATRO\PrinoVex Split OST";

             }
             catch (Exception Ex)
             {
                 Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(" SysMainFormPresenter class - GetRedemptionDllPath() : " + Ex.Message);
             }

             return strRedPath;
         }

         /// <summary>
         /// Reads the Bitness value under HKLM Outlook keys for Office 11.0, 12.0 and 14.0 in turn,
         /// then 15.0 and 16.0 only while no Bitness text has been read. Matching ignores case, so
         /// "X64" yields "x64". Returns an empty string when no key holds a recognised value.
         /// </summary>
         private string GetOutlookBitFormat()
         {
             string strOutVersion = "";
             string outlookBitFormat = "";
             try
             {
                 // A 32-bit process answers "x86" without reading the registry.
                 bool blIs64BitProcess = IntPtr.Size == 8;
                 if (!blIs64BitProcess)
                 {
                     return "x86";
                 }

                 string registryPath = @"SOFTWARE\Microsoft\Office\11.0\Outlook";

                 // Opened read-only; a missing key returns null and is skipped.
                 RegistryKey outlookReg = Registry.LocalMachine.OpenSubKey(registryPath, false);

                 if (outlookReg != null)
                 {
                     string[] names = outlookReg.GetValueNames();
                     if (names != null && names.Contains("Bitness"))
                     {
                         // The cast assumes a string value. Any other type throws, and the catch
                         // then returns whatever earlier keys produced.
                         strOutVersion = (string)outlookReg.GetValue("Bitness");
                         switch (strOutVersion.ToLower())
                         {
                             case "x86":
                                 outlookBitFormat = "x86";
                                 break;
                             case "x64":
                                 outlookBitFormat = "x64";
                                 break;
                             default:
                                 break;
                         }
                     }
                     outlookReg.Close();
                 }
                 // Read even when 11.0 matched, so a 12.0 Bitness value replaces the earlier
                 // result; 14.0 likewise replaces both.
                 registryPath = @"SOFTWARE\Microsoft\Office\12.0\Outlook";
                 outlookReg = Registry.LocalMachine.OpenSubKey(registryPath, false);
                 if (outlookReg != null)
                 {
                     string[] names = outlookReg.GetValueNames();
                     if (names != null && names.Contains("Bitness"))
                     {
                         strOutVersion = (string)outlookReg.GetValue("Bitness");
                         switch (strOutVersion.ToLower())
                         {
                             case "x86":
                                 outlookBitFormat = "x86";
                                 break;
                             case "x64":
                                 outlookBitFormat = "x64";
                                 break;
                             default:
                                 break;
                         }
                     }
                     outlookReg.Close();
                 }
                 registryPath = @"SOFTWARE\Microsoft\Office\14.0\Outlook";
                 outlookReg = Registry.LocalMachine.OpenSubKey(registryPath, false);
                 if (outlookReg != null)
                 {
                     string[] names = outlookReg.GetValueNames();
                     if (names != null && names.Contains("Bitness"))
                     {
                         strOutVersion = (string)outlookReg.GetValue("Bitness");
                         switch (strOutVersion.ToLower())
                         {
                             case "x86":
                                 outlookBitFormat = "x86";
                                 break;
                             case "x64":
                                 outlookBitFormat = "x64";
                                 break;
                             default:
                                 break;
                         }
                     }
                     outlookReg.Close();
                 }
                 // strOutVersion holds the raw Bitness text, so any value present, even one that
                 // is neither x86 nor x64, skips the 15.0 and 16.0 lookups. Example: if 14.0 holds
                 // "x64", the 15.0 and 16.0 keys are never opened.
                 if (string.IsNullOrEmpty(strOutVersion))
                 {
                     registryPath = @"SOFTWARE\Microsoft\Office\15.0\Outlook";
                     outlookReg = Registry.LocalMachine.OpenSubKey(registryPath, false);
                     if (outlookReg != null)
                     {
                         string[] names = outlookReg.GetValueNames();
                         if (names != null && names.Contains("Bitness"))
                         {
                             strOutVersion = (string)outlookReg.GetValue("Bitness");
                             switch (strOutVersion.ToLower())
                             {
                                 case "x86":
                                     outlookBitFormat = "x86";
                                     break;
                                 case "x64":
                                     outlookBitFormat = "x64";
                                     break;
                                 default:
                                     break;
                             }
                         }
                         outlookReg.Close();
                     }
                 }
                 if (string.IsNullOrEmpty(strOutVersion))
                 {
                     registryPath = @"SOFTWARE\Microsoft\Office\16.0\Outlook";
                     outlookReg = Registry.LocalMachine.OpenSubKey(registryPath, false);
                     if (outlookReg != null)
                     {
                         string[] names = outlookReg.GetValueNames();
                         if (names != null && names.Contains("Bitness"))
                         {
                             strOutVersion = (string)outlookReg.GetValue("Bitness");
                             switch (strOutVersion.ToLower())
                             {
                                 case "x86":
                                     outlookBitFormat = "x86";
                                     break;
                                 case "x64":
                                     outlookBitFormat = "x64";
                                     break;
                                 default:
                                     break;
                             }
                         }
                         outlookReg.Close();
                     }
                 }
             }
             catch (Exception Ex)
             {
                 Split_OST.Common.Logs.Instance.m_ExceptionLogger.LogDebug(" SysMainFormPresenter class - GetOutlookBitFormat() : " + Ex.Message);
             }

             return outlookBitFormat;
         }

          /// <summary>
          /// Delegates to the ViewManager's GetRequestedViewObject and does not use its result.
          /// Failures are logged with LogError and not rethrown, so the caller receives no signal
          /// of an error.
          /// </summary>
          internal void LoadSplitForm(ViewNames p_specificView)
        {
            try
            {
                m_objViewManager.GetRequestedViewObject(p_specificView);
            }
            catch (Exception ex)
            {
                Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "LoadSplitForm", ex);
            }

           
        }

        /// <summary>
        /// Invoke blocks the raising thread until SetViewControlVal finishes on the form's UI
        /// thread. When the handler is already on that thread, the method is called directly.
        /// </summary>
        void m_objManager_OnScanCompletion()
        {

            if (m_objSysMainFormView.InvokeRequired)
                m_objSysMainFormView.Invoke(new SetView(SetViewControlVal));
            else
                SetViewControlVal();
        }

        /// <summary>
        /// Enables the home and split entries in both the tool strip and the menu. It must run on
        /// the UI thread, which m_objManager_OnScanCompletion ensures.
        /// </summary>
        void SetViewControlVal()
        {
            m_objSysMainFormView.HometoolStripBtn.Enabled = true;
            m_objSysMainFormView.homeToolStripMenuItem.Enabled = true;
            m_objSysMainFormView.SplittoolStripBtn.Enabled = true;
            m_objSysMainFormView.splitToolStripMenuItem.Enabled = true;
        }

    }
}
