/*
 * Starts the program's main form once for all tests in the "app" collection and gives them ways to
 * reach it. The constructor runs the form on a background UI thread, blocks until it is first
 * shown, then starts a second background thread that polls the open forms and answers message
 * boxes. Tests run code on the form's thread through Ui, drive a split through Split, and read its
 * CSV report through Report, Row and Cell. Dispose stops the polling, closes the form, waits for
 * the UI thread and deletes the shared temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Split_OST.Common;
using Split_OST.Presenter;
using Split_OST.View;
using Xunit;
using static Split_OST.Common.Constants;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Split_OST.Tests
{
    /// <summary>
    /// Binds the name "app" to one App instance that xUnit creates before the first test of the
    /// collection and disposes after the last.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<App>
    {
    }

    /// <summary>
    /// The program as Program.Main starts it: its main form runs on a UI thread of its own for the
    /// whole test run. Every message box is answered No at once, so no test waits on one.
    /// </summary>
    public sealed class App : IDisposable
    {
        /// <summary>
        /// Goes three folders up from the test assembly's folder; GetFullPath collapses the ".."
        /// segments.
        /// </summary>
        internal static readonly string DataFolder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(App).Assembly.Location),
            "..", "..", "..", "data", "package", "example", "testdata"));
        internal static readonly string Ost = Path.Combine(DataFolder, "pstextractortest@outlook.com.ost");
        internal static readonly string Pst = Path.Combine(DataFolder, "enron.pst");

        /// <summary>
        /// Form and InitialView are set on the UI thread before the constructor returns.
        /// </summary>
        internal SysMainForm Form;
        internal Control InitialView;
        /// <summary>
        /// Increased once for each message box answered.
        /// </summary>
        internal int Alerts;

        private readonly Thread m_objUiThread;
        /// <summary>
        /// Volatile so the answering thread sees the write made in Dispose.
        /// </summary>
        private volatile bool m_bStop;

        public App()
        {
            // The constructor blocks on this until Shown fires, so no test touches Form or
            // InitialView before they exist.
            ManualResetEvent objShown = new ManualResetEvent(false);
            m_objUiThread = new Thread(() =>
            {
                // Created on this thread, which therefore owns the form's window and runs every
                // later Invoke.
                Form = new SysMainForm();
                Form.Shown += (s, e) => { InitialView = Form.pnlContent.Controls[0]; objShown.Set(); };
                // Blocks in the message loop until Dispose closes the form.
                Application.Run(Form);
            });
            m_objUiThread.IsBackground = true;
            m_objUiThread.Start();
            objShown.WaitOne();
            // Started only after the form is shown, because it invokes on the boxes it finds.
            new Thread(AnswerAlerts) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Mono shows a message box as a MessageBoxForm among the open forms.
        /// </summary>
        private void AnswerAlerts()
        {
            // Holds each box already answered, so a box still open on the next poll is neither
            // counted nor answered twice.
            HashSet<Form> objAnswered = new HashSet<Form>();
            while (!m_bStop)
            {
                Thread.Sleep(100);
                try
                {
                    // The open forms are copied with ToList before looping; an
                    // InvalidOperationException from reading them or invoking on a box is ignored
                    // and the next poll tries again.
                    foreach (Form objBox in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        if (objAnswered.Add(objBox))
                        {
                            Interlocked.Increment(ref Alerts);
                            // Setting DialogResult on a modal form closes it, so the call that
                            // showed the box gets No.
                            objBox.Invoke((Action)(() => objBox.DialogResult = DialogResult.No));
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        internal void Ui(Action p_objAction)
        {
            // Invoke waits for the action and rethrows its exceptions here, so assertions inside
            // it fail the calling test.
            Form.Invoke(p_objAction);
        }

        /// <summary>
        /// The screen the main form shows.
        /// </summary>
        internal Control Shown()
        {
            Control objShown = null;
            Ui(() => objShown = Form.pnlContent.Controls[0]);
            return objShown;
        }

        /// <summary>
        /// All folders from NewFolder live here, so one recursive delete in Dispose removes them.
        /// </summary>
        private static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "Split_OST.Tests");

        internal static string NewFolder()
        {
            string strFolder = Path.Combine(TempFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            return strFolder;
        }

        /// <summary>
        /// A run as the wizard makes it: the choices stored as the screens store them, then what the
        /// details screen's Split does, on this thread. Returns the destination folder.
        /// </summary>
        internal string Split(string p_strOption, string p_strSource, Action<ViewDTO> p_objValues, string p_strDestination = null)
        {
            ViewDTO objDTO = ViewDTO.ViewDTOInstance;
            // The shared DTO is reset so values from an earlier test do not leak into this run.
            objDTO.ResetViewDTO();
            objDTO.m_objSelectSplitOptionDTO.SelectedSplitOption = p_strOption;
            objDTO.m_objSelectOstFileInfoDTO.SelectedSourceFilePath = p_strSource;
            objDTO.m_objSelectOstFileInfoDTO.SelectedDestPath = p_strDestination ?? NewFolder();
            // Fills in option-specific values, such as the year range, after the common ones.
            p_objValues(objDTO);

            OSTSplitDetailsPresenter objPresenter = new OSTSplitDetailsPresenter();
            Ui(() => objPresenter.LoadForm(ViewNames.SplitReport));
            objPresenter.ResetManager();
            // Fails the test if the scan fails, before any splitting.
            Assert.True(objPresenter.ScanFile(p_strSource));
            objPresenter.SplitFile();
            return objDTO.m_objSelectOstFileInfoDTO.SelectedDestPath;
        }

        /// <summary>
        /// Report.csv's rows, the header first.
        /// </summary>
        internal static List<string[]> Report(string p_strFolder, string p_strName = "Report.csv")
        {
            // Each line is split on commas; row 0 is the header.
            return File.ReadAllLines(Path.Combine(p_strFolder, p_strName)).Select(l => l.Split(',')).ToList();
        }

        internal static string[] Row(List<string[]> p_objReport, string p_strFolderPath)
        {
            // Single throws unless exactly one row has this folder path in its first column.
            return p_objReport.Single(r => r[0] == p_strFolderPath);
        }

        internal static string Cell(List<string[]> p_objReport, string p_strFolderPath, string p_strColumn)
        {
            // The column is found by name in the header; an unknown name gives index -1 and an
            // exception.
            return Row(p_objReport, p_strFolderPath)[Array.IndexOf(p_objReport[0], p_strColumn)];
        }

        public void Dispose()
        {
            // Stops polling first, then closes the form on its own thread to end Application.Run,
            // and joins that thread before deleting the folder.
            m_bStop = true;
            Form.Invoke((Action)Form.Close);
            m_objUiThread.Join();
            Directory.Delete(TempFolder, true);
        }
    }
}
