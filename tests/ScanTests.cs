/*
 * Tests of the scan step, driven the way the details screen drives it but without the UI. Each
 * scan resets the shared ViewDTO, sets the Deleted Items flag, calls ResetManager and ScanFile,
 * then reads the folder paths ReadingManager collected. The class is in the app collection, so its
 * tests run one at a time with the others there, since they touch the same singletons. The log
 * test counts the log file's lines first and then reads only the lines added after.
 */
using System;
using System.IO;
using System.Linq;
using Split_OST.Common;
using Split_OST.Model;
using Split_OST.Presenter;
using Xunit;

namespace Split_OST.Tests
{
    [Collection("app")]
    public class ScanTests
    {
        private readonly App m_objApp;

        public ScanTests(App p_objApp)
        {
            m_objApp = p_objApp;
        }

        /// <summary>
        /// Scans as the details screen's Split does; returns the folder paths ReadingManager holds.
        /// </summary>
        private static string[] Scan(string p_strSource, bool p_bSkipDeletedItems, out bool p_bScanned)
        {
            // Reset first, so settings from an earlier test do not leak in.
            ViewDTO.ViewDTOInstance.ResetViewDTO();
            ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO.IsDeletedItemsSplit = p_bSkipDeletedItems;
            OSTSplitDetailsPresenter objPresenter = new OSTSplitDetailsPresenter();
            objPresenter.ResetManager();
            p_bScanned = objPresenter.ScanFile(p_strSource);
            // Paths are relative to the mailbox root, for example Calendar\United States holidays
            // for a subfolder.
            return ReadingManager.ReadingManagerInstance.m_dicFolIdNFolObj.Values.Select(f => f.m_folderPath).ToArray();
        }

        [Fact]
        public void Scan_FindsTheMailboxFolders_AndLeavesOutDeletedItemsOnlyWhenAsked()
        {
            bool bScanned;
            string[] strSkipping = Scan(App.Ost, true, out bScanned);
            Assert.True(bScanned);
            Assert.Contains("Inbox", strSkipping);
            Assert.Contains("Calendar", strSkipping);
            Assert.Contains("Calendar\\United States holidays", strSkipping);
            Assert.DoesNotContain("Deleted Items", strSkipping);
            // The store's own root and its search folders are not listed.
            Assert.DoesNotContain(strSkipping, p => p.Contains("IPM_SUBTREE") || p.Contains("Finder"));

            string[] strKeeping = Scan(App.Ost, false, out bScanned);
            Assert.Contains("Deleted Items", strKeeping);
            // Exactly one more folder appears when not skipping, so Deleted Items is the only
            // difference.
            Assert.Equal(strSkipping.Length + 1, strKeeping.Length);
        }

        [Fact]
        public void Scan_OfAFileThatIsNotAnOst_FailsCleanly_AndCompletes()
        {
            string strFile = Path.Combine(App.NewFolder(), "notes.ost");
            // Plain text under an .ost name, so only the file's content can make the scan fail.
            File.WriteAllText(strFile, "not an offline storage file");
            int iCompletions = 0;
            Manager.ScanCompletion objCompleted = () => iCompletions++;
            // Counts completions to prove the event still fires exactly once when the scan fails.
            Manager.ManagerInstance.OnScanCompletion += objCompleted;
            try
            {
                bool bScanned;
                Assert.Empty(Scan(strFile, true, out bScanned));
                Assert.False(bScanned);
                Assert.Equal(1, iCompletions);
            }
            finally
            {
                // Removed in finally because Manager.ManagerInstance outlives this test, and the
                // counter would otherwise keep running in later tests.
                Manager.ManagerInstance.OnScanCompletion -= objCompleted;
            }
        }

        [Fact]
        public void Log_GetsATimeStampedLine_WhenAPresenterLogs()
        {
            string strLog = Path.Combine(Path.GetDirectoryName(typeof(Manager).Assembly.Location), "Logs", "Logs.log");
            // Lines already in the log are skipped, so entries from an earlier run cannot satisfy
            // the assertions.
            int iLines = File.Exists(strLog) ? File.ReadAllLines(strLog).Length : 0;

            // The report goes to a folder that is not there, so writing it fails.
            ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO.SelectedDestPath = Path.Combine(App.NewFolder(), "missing");
            OSTSplitDetailsPresenter objPresenter = new OSTSplitDetailsPresenter();
            m_objApp.Ui(() => objPresenter.LoadForm(Constants.ViewNames.SplitReport));
            // The source file does not exist either. The expected lines are the ones logged by
            // SplitReportPresenter's scan-completion handler.
            objPresenter.ScanFile(Path.Combine(App.NewFolder(), "missing.ost"));

            var objLines = File.ReadAllLines(strLog).Skip(iLines).Where(l => l.Contains("SplitReportPresenter")).ToList();
            // The first new line must be a millisecond timestamp in yyyy-MM-dd HH:mm:ss.fff form,
            // then the level, then Class.Method(): and the message.
            Assert.Matches(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3} ERROR SplitReportPresenter\.m_objManager_OnScanCompletion\(\): Split process completed$", objLines[0]);
            Assert.Contains(objLines, l => l.Contains("ERROR SplitReportPresenter.m_objManager_OnScanCompletion(): System.IO.DirectoryNotFoundException"));
        }
    }
}
