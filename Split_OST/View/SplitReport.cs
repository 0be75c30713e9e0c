/*
 * Progress screen bound to a SplitReportPresenter's events. It shows the folder and file names, a
 * running item count with the last subject, a progress bar, and the report path at the end. Every
 * handler passes through OnUIThread, because the events are raised from the split's worker thread.
 * The counters live only in this instance, so each new SplitReport starts at zero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Split_OST.Presenter;

namespace Split_OST.View
{
    /// <summary>
    /// Progress screen: shows the split's events, which come from a worker thread, on the UI thread.
    /// </summary>
    internal class SplitReport : UserControl, IView.IView
    {
        internal Label lblFolder;
        internal Label lblFile;
        internal Label lblItems;
        internal ProgressBar prgSplit;
        internal Label lblReport;

        private SplitReportPresenter m_objPresenter;
        /// <summary>
        /// Incremented only inside a handler that runs on the UI thread, so two increments never
        /// race.
        /// </summary>
        private int m_iItemCount;
        /// <summary>
        /// Sum of the per-folder percentages received so far.
        /// </summary>
        private double m_dblProgress;

        internal SplitReport()
        {
            lblFolder = new Label { Text = "Current folder:", Location = new Point(20, 20), Size = new Size(580, 20) };
            lblFile = new Label { Text = "Current file:", Location = new Point(20, 50), Size = new Size(580, 20) };
            lblItems = new Label { Text = "Exported items: 0", Location = new Point(20, 80), Size = new Size(580, 20) };
            prgSplit = new ProgressBar { Location = new Point(20, 110), Size = new Size(580, 20) };
            lblReport = new Label { Location = new Point(20, 140), Size = new Size(580, 40) };
            Controls.AddRange(new Control[] { lblFolder, lblFile, lblItems, prgSplit, lblReport });

            m_objPresenter = new SplitReportPresenter();
            m_objPresenter.OnCurrentFolderName += p_strFolder => OnUIThread(() => lblFolder.Text = "Current folder: " + p_strFolder);
            m_objPresenter.OnSplitFileNameChanged += p_strFile => OnUIThread(() => lblFile.Text = "Current file: " + p_strFile);
            m_objPresenter.OnItemFound += p_objItem => OnUIThread(() => lblItems.Text = "Exported items: " + (++m_iItemCount) + "    Last: " + p_objItem.Subject);
            m_objPresenter.OnFolderCompletionFound += p_dblPerc => OnUIThread(() =>
            {
                m_dblProgress += p_dblPerc;
                // Rounded and capped at 100 because the summed shares can overshoot: three folders
                // of 33.4 add to 100.2, which is outside the bar's default 0–100 range.
                prgSplit.Value = (int)Math.Min(100, Math.Round(m_dblProgress));
            });
            m_objPresenter.OnScanCompletionFound += p_strReportPath => OnUIThread(() => lblReport.Text = "Split completed. Report: " + p_strReportPath);
        }

        private void OnUIThread(MethodInvoker p_objAction)
        {
            // Invoke blocks the worker until the UI thread has run the action, so updates arrive
            // in the order they were raised. A call already on the UI thread runs directly.
            if (InvokeRequired)
                Invoke(p_objAction);
            else
                p_objAction();
        }

        public bool validateData()
        {
            return true;
        }
    }
}
