/*
 * Drives the running form through the split wizard as a user would, clicking buttons and typing
 * into text boxes on the UI thread, then checks what each screen stored in the shared ViewDTO and
 * what it displays. All tests share one App and one form, so each test starts from whatever screen
 * the previous one left and navigates from a toolbar button or menu item. The last test runs a
 * real split of the test OST file and polls the report screen until the split finishes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Split_OST.Common;
using Split_OST.Presenter;
using Split_OST.View;
using Xunit;
using static Split_OST.Common.Constants;

namespace Split_OST.Tests
{
    /// <summary>
    /// Joins the shared fixture; xUnit passes the App to the constructor.
    /// </summary>
    [Collection("app")]
    public class WizardTests
    {
        private readonly App m_objApp;

        public WizardTests(App p_objApp)
        {
            m_objApp = p_objApp;
        }

        [Fact]
        public void Start_OpensOnTheHomePanel_AndHomeReturnsThere()
        {
            // InitialView was captured at first display, so this holds however earlier tests moved
            // the form.
            Assert.Same(m_objApp.Form.pnlHome, m_objApp.InitialView);

            // Shown then reads the screen the click put into pnlContent.
            m_objApp.Ui(() => m_objApp.Form.SplittoolStripBtn.PerformClick());
            Assert.IsType<SelectSplitOption>(m_objApp.Shown());
            m_objApp.Ui(() => m_objApp.Form.homeToolStripMenuItem.PerformClick());
            Assert.Same(m_objApp.Form.pnlHome, m_objApp.Shown());
        }

        /// <summary>
        /// Walks the wizard to the details screen; returns it.
        /// </summary>
        private OSTSplitDetails ToDetails(string p_strOption, Action<Control> p_objOptionValues, string p_strDestination)
        {
            // Starting from the menu item makes this work from any screen.
            m_objApp.Ui(() => m_objApp.Form.splitToolStripMenuItem.PerformClick());
            SelectSplitOption objOption = (SelectSplitOption)m_objApp.Shown();
            m_objApp.Ui(() =>
            {
                // Single fails the test unless exactly one radio button has this label.
                objOption.rdoOptions.Single(r => r.Text == p_strOption).Checked = true;
                objOption.btnNext.PerformClick();
            });
            SelectOstFile objFile = (SelectOstFile)m_objApp.Shown();
            m_objApp.Ui(() =>
            {
                objFile.txtSource.Text = App.Ost;
                objFile.txtDestination.Text = p_strDestination;
                // pnlOption holds the chosen option's own screen; the callback casts it to the
                // matching type and fills it in.
                p_objOptionValues(objFile.pnlOption.Controls[0]);
                objFile.btnNext.PerformClick();
            });
            // If Next stayed on the file screen, this cast throws and fails the test.
            return (OSTSplitDetails)m_objApp.Shown();
        }

        [Fact]
        public void Wizard_StoresEachScreensEntries_AndShowsThemOnTheDetailsScreen()
        {
            string strDestination = App.NewFolder();
            // Split By Year takes its range from SelectYear, so the callback casts to that type.
            OSTSplitDetails objDetails = ToDetails("Split By Year", c =>
            {
                ((SelectYear)c).txtFromYear.Text = "2020";
                ((SelectYear)c).txtToYear.Text = "2021";
            }, strDestination);

            ViewDTO objDTO = ViewDTO.ViewDTOInstance;
            Assert.Equal("Split By Year", objDTO.m_objSelectSplitOptionDTO.SelectedSplitOption);
            Assert.Equal(App.Ost, objDTO.m_objSelectOstFileInfoDTO.SelectedSourceFilePath);
            Assert.Equal(strDestination, objDTO.m_objSelectOstFileInfoDTO.SelectedDestPath);
            // The walk never touches this setting, so this checks the value the screens store by
            // default.
            Assert.True(objDTO.m_objSelectOstFileInfoDTO.IsDeletedItemsSplit);
            // The year text boxes are stored as numbers.
            Assert.Equal(2020, objDTO.m_objSelectYearDTO.SelectedFromYearVal);
            Assert.Equal(2021, objDTO.m_objSelectYearDTO.SelectedToYearVal);
            Assert.Contains(App.Ost, objDetails.lblSource.Text);
            Assert.Equal("Selected Year : 2020 to 2021", objDetails.lblOptionValue.Text);
            Assert.True(objDetails.btnSplit.Enabled);
        }

        [Fact]
        public void EachScreen_RefusesAnEmptyOrWrongEntry_AndStoresNothing()
        {
            // Everything runs in one Ui call; a failed assertion inside is rethrown to the test
            // through Invoke.
            m_objApp.Ui(() =>
            {
                m_objApp.Form.SplittoolStripBtn.PerformClick();
                SelectSplitOption objOption = (SelectSplitOption)m_objApp.Form.pnlContent.Controls[0];
                // Clicking Next straight away must keep this screen in place and set a message.
                objOption.btnNext.PerformClick();
                Assert.Same(objOption, m_objApp.Form.pnlContent.Controls[0]);
                Assert.NotEqual("", objOption.lblMessage.Text);

                ViewManager objViews = ViewManager.ViewManagerInstance;
                ViewDTO objDTO = ViewDTO.ViewDTOInstance;
                // These screens are fetched from ViewManager without being shown, so validateData
                // is called directly.
                SelectOstFile objFile = (SelectOstFile)objViews.GetViewObjects(ViewNames.SelectOstFile);
                // First as the boxes stand, then with a destination folder that was never created;
                // both must be refused.
                Assert.False(objFile.validateData());
                objFile.txtSource.Text = App.Ost;
                objFile.txtDestination.Text = Path.Combine(App.NewFolder(), "missing");
                Assert.False(objFile.validateData());
                // A refused entry stores nothing, so the source path stays empty.
                Assert.Equal("", objDTO.m_objSelectOstFileInfoDTO.SelectedSourceFilePath);

                SelectSize objSize = (SelectSize)objViews.GetViewObjects(ViewNames.SelectSize);
                // Zero for the size screen and -1 for the folder screen must both be refused.
                objSize.txtSize.Text = "0";
                Assert.False(objSize.validateData());

                SelectFolder objFolder = (SelectFolder)objViews.GetViewObjects(ViewNames.SelectFolder);
                objFolder.txtSize.Text = "-1";
                Assert.False(objFolder.validateData());

                SelectYear objYear = (SelectYear)objViews.GetViewObjects(ViewNames.SelectYear);
                // A from-year after the to-year is refused and the stored from-year stays 0.
                objYear.txtFromYear.Text = "2021";
                objYear.txtToYear.Text = "2020";
                Assert.False(objYear.validateData());
                Assert.Equal(0, objDTO.m_objSelectYearDTO.SelectedFromYearVal);
            });
        }

        [Fact]
        public void Split_ShowsProgressAndTheReport_ThenEnablesHomeAndSplitAgain()
        {
            string strDestination = App.NewFolder();
            OSTSplitDetails objDetails = ToDetails("Split By Folder", c => { }, strDestination);
            // The click starts the split and switches to the report screen; the loop below waits
            // for the split to end.
            m_objApp.Ui(() => objDetails.btnSplit.PerformClick());
            SplitReport objReport = (SplitReport)m_objApp.Shown();

            string strDone = "";
            // Polls lblReport every 100 ms for at most 600 tries, about 60 seconds, reading it
            // through Ui each time.
            for (int i = 0; i < 600 && strDone == ""; i++)
            {
                Thread.Sleep(100);
                m_objApp.Ui(() => strDone = objReport.lblReport.Text);
            }
            m_objApp.Ui(() =>
            {
                // Built with a backslash, so this expects Windows path separators in the label.
                Assert.Equal("Split completed. Report: " + strDestination + "\\Report.csv", objReport.lblReport.Text);
                Assert.StartsWith("Exported items: 50", objReport.lblItems.Text);
                Assert.Equal("Current file: United States holidays.pst", objReport.lblFile.Text);
                // The bar must sit between 1 and 99 once the split has ended.
                Assert.InRange(objReport.prgSplit.Value, 1, 99);
                // Home and Split must both be enabled again after the split.
                Assert.True(m_objApp.Form.HometoolStripBtn.Enabled && m_objApp.Form.homeToolStripMenuItem.Enabled);
                Assert.True(m_objApp.Form.SplittoolStripBtn.Enabled && m_objApp.Form.splitToolStripMenuItem.Enabled);
            });
            Assert.True(File.Exists(Path.Combine(strDestination, "Report.csv")));
        }
    }
}
