/*
 * End-to-end tests of the four split methods and two limits. Each runs through the App fixture's
 * Split helper, given the option text, a sample mailbox and a callback that fills that option's
 * DTO values. Results are read back from the output folder as the .pst files present and the CSV
 * report. The report's rows are mailbox folders, and its columns are Folder Path, Folder Name,
 * Processed Items, one column per output file, then Total and Difference. Personal names one
 * folder row in the .pst sample that several tests check.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Split_OST.Common;
using Xunit;

namespace Split_OST.Tests
{
    [Collection("app")]
    public class SplitTests
    {
        private const string Personal = "lokay-m\\MLOKAY (Non-Privileged)\\Personal";
        private readonly App m_objApp;

        public SplitTests(App p_objApp)
        {
            m_objApp = p_objApp;
        }

        private static bool Exists(string p_strFolder, string p_strName)
        {
            return File.Exists(Path.Combine(p_strFolder, p_strName));
        }

        [Fact]
        public void SplitBySize_GoesOnInANewFileAtTheLimit_AndReportsEachFileWithTotals()
        {
            Action<ViewDTO> objOneMegabyte = d =>
            {
                d.m_objSelectSizeDTO.SplitSize = 1;
                d.m_objSelectSizeDTO.SelectedSizeFormat = "Megabytes (MB)";
            };
            string strFolder = m_objApp.Split("Split By Size", App.Pst, objOneMegabyte);

            var objReport = App.Report(strFolder);
            // The file columns sit between the three leading and the two trailing columns. With
            // two files the header has 7 entries, so the code takes Skip(3) and then Take(2).
            string[] strFiles = objReport[0].Skip(3).Take(objReport[0].Length - 5).ToArray();
            Assert.Equal(new[] { "Folder Path", "Folder Name", "Processed Items" }, objReport[0].Take(3));
            Assert.Equal(new[] { "Total", "Difference" }, objReport[0].Skip(objReport[0].Length - 2));
            Assert.Equal("enron.pst", strFiles[0]);
            // The file that is started once the first one reaches the limit gets _2 after the base
            // name.
            Assert.Equal("enron_2.pst", strFiles[1]);
            Assert.All(strFiles, f => Assert.True(Exists(strFolder, f)));
            Assert.NotEqual("0", App.Cell(objReport, Personal, "enron_2.pst"));
            foreach (string[] strRow in objReport.Skip(1))
            {
                // In each row, Total must equal the sum of the file columns, and Difference must
                // equal Processed Items minus that sum.
                int iTotal = strFiles.Sum(f => int.Parse(strRow[Array.IndexOf(objReport[0], f)]));
                Assert.Equal(iTotal, int.Parse(strRow[strRow.Length - 2]));
                Assert.Equal(int.Parse(strRow[2]) - iTotal, int.Parse(strRow[strRow.Length - 1]));
            }

            // Into a folder named as a share, whose free space is not measured: the files are
            // written all the same.
            strFolder = App.NewFolder();
            // The destination starts with two backslashes, the form of a network share path, yet
            // the files are still expected in strFolder and no FailReport.csv is expected.
            m_objApp.Split("Split By Size", App.Pst, objOneMegabyte, "\\" + strFolder.Replace('/', '\\'));
            Assert.True(Exists(strFolder, "enron_2.pst"));
            Assert.False(Exists(strFolder, "FailReport.csv"));
        }

        [Fact]
        public void SplitByDate_PutsItemsUpToTheDateBeforeAndLaterOnesAfter()
        {
            string strFolder = m_objApp.Split("Split By Date", App.Pst, d => d.m_objSelectDateDTO.SelectedSplitDateVal = new DateTime(2000, 12, 31));

            var objReport = App.Report(strFolder);
            Assert.True(Exists(strFolder, "Before_2000-12-31.pst") && Exists(strFolder, "After_2000-12-31.pst"));
            // With the cut at the end of 2000, one Personal item falls before it and 46 fall
            // after.
            Assert.Equal("1", App.Cell(objReport, Personal, "Before_2000-12-31.pst"));
            Assert.Equal("46", App.Cell(objReport, Personal, "After_2000-12-31.pst"));
        }

        [Fact]
        public void SplitByFolder_MakesOneFilePerFolderHoldingItems()
        {
            string strFolder = m_objApp.Split("Split By Folder", App.Ost, d => { });

            var objReport = App.Report(strFolder);
            Assert.Equal("9", App.Cell(objReport, "Calendar", "Calendar.pst"));
            Assert.True(Exists(strFolder, "Calendar.pst") && Exists(strFolder, "United States holidays.pst"));
            // Calendar folders that hold items get a file, and folders that hold none get no file.
            Assert.False(Exists(strFolder, "Archive.pst") || Exists(strFolder, "Birthdays.pst"));
        }

        [Fact]
        public void SplitByYear_MakesAFilePerYearInTheRange_AndSkipsTheOthersWithoutFailing()
        {
            string strFolder = m_objApp.Split("Split By Year", App.Pst, d =>
            {
                d.m_objSelectYearDTO.SelectedFromYearVal = 2001;
                d.m_objSelectYearDTO.SelectedToYearVal = 2001;
            });

            var objReport = App.Report(strFolder);
            Assert.True(Exists(strFolder, "2001.pst"));
            Assert.False(Exists(strFolder, "2000.pst") || Exists(strFolder, "FailReport.csv"));
            // After the two name columns the row reads 47 processed, 46 in 2001.pst, total 46 and
            // difference 1. The one out-of-range item is left out without a failure report.
            Assert.Equal(new[] { "47", "46", "46", "1" }, App.Row(objReport, Personal).Skip(2));
        }

        [Fact]
        public void DemoEdition_StopsTheRunAfter50ExportedItems()
        {
            string strFolder = m_objApp.Split("Split By Size", App.Ost, d =>
            {
                d.m_objSelectSizeDTO.SplitSize = 1;
                // A 1 GB limit keeps size from ending the run, so the cap of 50 is what stops it.
                d.m_objSelectSizeDTO.SelectedSizeFormat = "Gigabytes (GB)";
            });

            var objReport = App.Report(strFolder);
            // Totals across all rows add up to exactly 50, Inbox never appears, and no row exports
            // more than it processed.
            Assert.Equal(50, objReport.Skip(1).Sum(r => int.Parse(r[r.Length - 2])));
            Assert.DoesNotContain(objReport, r => r[0] == "Inbox");
            Assert.DoesNotContain(objReport.Skip(1), r => int.Parse(r[r.Length - 1]) < 0);
        }

        [Fact]
        public void DriveFull_AnsweredNo_FailsTheItemAtHandAndEndsTheRun()
        {
            // The file the writer goes on in at the size limit is the full device: its first write
            // fails for want of space, and the prompt is answered No.
            string strFolder = App.NewFolder();
            // Writes to /dev/full fail for lack of space, so a link under the second file's name
            // makes the first write after the 1 MB limit fail. The test needs ln and /dev/full on
            // the system.
            Process.Start("ln", "-s /dev/full \"" + Path.Combine(strFolder, "enron_2.pst") + "\"").WaitForExit();
            // Alerts are counted before the run, so exactly one new prompt can be checked.
            int iAlerts = m_objApp.Alerts;

            m_objApp.Split("Split By Size", App.Pst, d =>
            {
                d.m_objSelectSizeDTO.SplitSize = 1;
                d.m_objSelectSizeDTO.SelectedSizeFormat = "Megabytes (MB)";
            }, strFolder);

            Assert.Equal(iAlerts + 1, m_objApp.Alerts);
            var objFailures = App.Report(strFolder, "FailReport.csv");
            Assert.Equal(new[] { "Folder Path", "Folder Name", "Subject" }, objFailures[0]);
            // There is a single failed item, and it is in the Personal folder.
            Assert.Equal(Personal, Assert.Single(objFailures.Skip(1))[0]);
            var objReport = App.Report(strFolder);
            Assert.Equal("0", App.Cell(objReport, Personal, "enron_2.pst"));
            // That item counts as processed but not exported, which gives Difference 1. Sent Items
            // has no row because the run ended before reaching it.
            Assert.Equal("1", App.Cell(objReport, Personal, "Difference"));
            Assert.DoesNotContain(objReport, r => r[0].EndsWith("Sent Items"));
        }
    }
}
