/*
 * Final wizard step: fills four labels from the shared ViewDTO and, on Split, hands the work to
 * the presenter. The labels are filled once, in the constructor, so they show the DTO as it stands
 * when this screen is built. The Split click stays on the UI thread only until it starts a
 * background thread. That thread calls ResetManager, then ScanFile, and calls SplitFile only if
 * ScanFile returned true. Back and Split are disabled on Split, and only IntializeControl, run
 * from the constructor, enables them.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SysFramework.Tools;
using Split_OST.Common;
using Split_OST.Presenter;
using static Split_OST.Common.Constants;

namespace Split_OST.View
{
    /// <summary>
    /// Last wizard screen: shows the choices and starts the split.
    /// </summary>
    internal class OSTSplitDetails : UserControl, IView.IView
    {
        internal Label lblSource;
        internal Label lblDestination;
        internal Label lblOption;
        internal Label lblOptionValue;
        internal Button btnBack;
        internal Button btnSplit;

        /// <summary>
        /// Each screen instance owns its own presenter, and the worker thread started by Split uses
        /// this same one.
        /// </summary>
        private OSTSplitDetailsPresenter m_objPresenter;

        internal OSTSplitDetails()
        {
            m_objPresenter = new OSTSplitDetailsPresenter();

            lblSource = new Label { Location = new Point(20, 20), Size = new Size(580, 20) };
            lblDestination = new Label { Location = new Point(20, 50), Size = new Size(580, 20) };
            lblOption = new Label { Location = new Point(20, 80), Size = new Size(580, 20) };
            lblOptionValue = new Label { Location = new Point(20, 110), Size = new Size(580, 20) };
            btnBack = new Button { Text = "Back", Location = new Point(20, 150) };
            btnBack.Click += btnBack_Click;
            btnSplit = new Button { Text = "Split", Location = new Point(110, 150) };
            btnSplit.Click += btnSplit_Click;
            Controls.AddRange(new Control[] { lblSource, lblDestination, lblOption, lblOptionValue, btnBack, btnSplit });

            // Runs after the controls exist, since it writes to their Text.
            IntializeControl();
        }

        /// <summary>
        /// Shows the current choices and enables Split.
        /// </summary>
        internal void IntializeControl()
        {
            ViewDTO objDTO = ViewDTO.ViewDTOInstance;
            lblSource.Text = "Source file: " + objDTO.m_objSelectOstFileInfoDTO.SelectedSourceFilePath;
            lblDestination.Text = "Destination folder: " + objDTO.m_objSelectOstFileInfoDTO.SelectedDestPath;
            lblOption.Text = "Split option: " + objDTO.m_objSelectSplitOptionDTO.SelectedSplitOption;
            // The option text is the one SelectSplitOption stored from its radio button. Any text
            // other than the three listed, Split By Size included, takes the default size branch.
            switch (objDTO.m_objSelectSplitOptionDTO.SelectedSplitOption)
            {
                case "Split By Date":
                    // The yyyy-MM-dd pattern gives a fixed year-month-day form whatever the user's
                    // culture is.
                    lblOptionValue.Text = objDTO.m_objSelectDateDTO.SelectedSplitOption + " " + objDTO.m_objSelectDateDTO.SelectedSplitDateVal.ToString("yyyy-MM-dd");
                    break;
                case "Split By Folder":
                    // A SplitSize of 0 reads as none. Otherwise a size of 500 in Megabytes (MB)
                    // reads as "500 Megabytes (MB)" after the folder option's text.
                    lblOptionValue.Text = objDTO.m_objSelectFolderDTO.SelectedSplitOption + " " + (objDTO.m_objSelectFolderDTO.SplitSize == 0 ? "none" :
                        objDTO.m_objSelectFolderDTO.SplitSize + " " + objDTO.m_objSelectFolderDTO.SelectedSizeFormat);
                    break;
                case "Split By Year":
                    lblOptionValue.Text = objDTO.m_objSelectYearDTO.SelectedSplitOption + " " + objDTO.m_objSelectYearDTO.SelectedFromYearVal + " to " + objDTO.m_objSelectYearDTO.SelectedToYearVal;
                    break;
                default:
                    lblOptionValue.Text = objDTO.m_objSelectSizeDTO.SelectedSplitOption + " " + objDTO.m_objSelectSizeDTO.SplitSize + " " + objDTO.m_objSelectSizeDTO.SelectedSizeFormat;
                    break;
            }
            btnBack.Enabled = true;
            btnSplit.Enabled = true;
        }

        /// <summary>
        /// Nothing on this screen takes input, so there is nothing to reject.
        /// </summary>
        public bool validateData()
        {
            return true;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            m_objPresenter.LoadForm(ViewNames.SelectOstFile);
        }

        /// <summary>
        /// Locks the main form's navigation, shows the progress screen so that it listens first,
        /// then scans and splits on a worker thread.
        /// </summary>
        private void btnSplit_Click(object sender, EventArgs e)
        {
            // Disabled first, so a second click cannot start another worker while this one runs.
            btnBack.Enabled = false;
            btnSplit.Enabled = false;
            SysMainForm objMainForm = FindForm() as SysMainForm;
            // If this control is not hosted in SysMainForm, the tool bar and menu stay as they are
            // and the split still starts.
            if (objMainForm != null)
            {
                objMainForm.HometoolStripBtn.Enabled = false;
                objMainForm.homeToolStripMenuItem.Enabled = false;
                objMainForm.SplittoolStripBtn.Enabled = false;
                objMainForm.splitToolStripMenuItem.Enabled = false;
            }
            m_objPresenter.LoadForm(ViewNames.SplitReport);

            // Read on the UI thread before the thread starts, so the worker gets the path as it
            // was at the click even if the DTO changes later.
            string strSourcePath = ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO.SelectedSourceFilePath;
            Thread objThread = new Thread(() => Split(strSourcePath));
            // A background thread does not keep the process alive once the main window closes.
            objThread.IsBackground = true;
            objThread.Start();
        }

        private void Split(string p_strSourcePath)
        {
            try
            {
                // ResetManager is called before every scan, so each click starts from the
                // presenter's reset state.
                m_objPresenter.ResetManager();
                if (m_objPresenter.ScanFile(p_strSourcePath))
                    m_objPresenter.SplitFile();
                else
                    SysUtil.ShowAlert("Split OST", "The file could not be read as an .ost file:\n" + p_strSourcePath, Choice.OK, IconType.Error);
            }
            catch (Exception objEx)
            {
                // Any exception from the scan or the split ends here: it is logged and not
                // rethrown, because an unhandled exception on this worker thread would end the
                // process.
                Logs.Instance.m_ExceptionLogger.LogError("OSTSplitDetails", "Split", objEx);
            }
        }
    }
}
