/*
 * Second wizard step: collects the source and destination paths and the Deleted Items choice, and
 * embeds the option screen that matches the split option chosen earlier. The option screen is
 * picked in the constructor from the text SelectSplitOption stored in ViewDTO, and the same object
 * is kept in the DTO as SelectedView. Next validates this screen first and the embedded screen
 * second. Only when both pass does the presenter move on to the details screen. The DTO's paths
 * are written only by a successful validateData, so a rejected page leaves earlier values in
 * place.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Split_OST.Common;
using Split_OST.Presenter;
using static Split_OST.Common.Constants;

namespace Split_OST.View
{
    /// <summary>
    /// Second wizard screen: the source file, the destination folder, whether the Deleted Items
    /// folder is skipped, and the chosen option's own screen.
    /// </summary>
    internal class SelectOstFile : UserControl, IView.IView
    {
        internal TextBox txtSource;
        internal TextBox txtDestination;
        internal CheckBox chkSkipDeletedItems;
        internal Panel pnlOption;
        internal Label lblMessage;
        internal Button btnBack;
        internal Button btnNext;

        private SelectOstFilePresenter m_objPresenter;

        internal SelectOstFile()
        {
            m_objPresenter = new SelectOstFilePresenter();

            Controls.Add(new Label { Text = "Source .ost file:", Location = new Point(20, 20), AutoSize = true });
            txtSource = new TextBox { Location = new Point(20, 40), Width = 440 };
            Button btnBrowseSource = new Button { Text = "Browse...", Location = new Point(470, 38) };
            btnBrowseSource.Click += btnBrowseSource_Click;

            Controls.Add(new Label { Text = "Destination folder:", Location = new Point(20, 70), AutoSize = true });
            txtDestination = new TextBox { Location = new Point(20, 90), Width = 440 };
            Button btnBrowseDestination = new Button { Text = "Browse...", Location = new Point(470, 88) };
            btnBrowseDestination.Click += btnBrowseDestination_Click;

            // Checked by default, so Deleted Items is skipped unless the user clears the box. Its
            // state is copied into IsDeletedItemsSplit on Next.
            chkSkipDeletedItems = new CheckBox { Text = "Skip the Deleted Items folder", Checked = true, Location = new Point(20, 120), AutoSize = true };
            pnlOption = new Panel { Location = new Point(20, 150), Size = new Size(560, 150) };
            lblMessage = new Label { ForeColor = Color.Red, Location = new Point(20, 305), Size = new Size(560, 20) };
            btnBack = new Button { Text = "Back", Location = new Point(20, 330) };
            btnBack.Click += btnBack_Click;
            btnNext = new Button { Text = "Next", Location = new Point(110, 330) };
            btnNext.Click += btnNext_Click;
            Controls.AddRange(new Control[] { txtSource, btnBrowseSource, txtDestination, btnBrowseDestination, chkSkipDeletedItems, pnlOption, lblMessage, btnBack, btnNext });

            // Only the constructor calls this, so the embedded screen matches the option stored
            // when this screen was built.
            LoadSplitOptionControl();
        }

        /// <summary>
        /// Shows the screen of the chosen split option and keeps it as the selected view.
        /// </summary>
        internal void LoadSplitOptionControl()
        {
            ViewNames objViewName;
            // The strings must match the radio texts in SelectSplitOption exactly. Any other text,
            // Split By Size included, falls to the size screen.
            switch (ViewDTO.ViewDTOInstance.m_objSelectSplitOptionDTO.SelectedSplitOption)
            {
                case "Split By Date": objViewName = ViewNames.SelectDate; break;
                case "Split By Folder": objViewName = ViewNames.SelectFolder; break;
                case "Split By Year": objViewName = ViewNames.SelectYear; break;
                default: objViewName = ViewNames.SelectSize; break;
            }
            IView.IView objView = m_objPresenter.getSelectedSplitControl(objViewName);
            // Kept in the DTO so btnNext_Click can validate whichever screen is shown without
            // knowing its type.
            ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO.SelectedView = objView;
            // Cleared first, so the panel only ever holds one option screen.
            pnlOption.Controls.Clear();
            // The cast needs every option view to be a Control, which the option screens are as
            // UserControls.
            pnlOption.Controls.Add((Control)objView);
        }

        public bool validateData()
        {
            // File.Exists is false for an empty or malformed path as well as for a missing file,
            // so a blank box fails here. Only existence is checked, not the extension.
            if (!File.Exists(txtSource.Text))
            {
                lblMessage.Text = "Choose an existing .ost file.";
                return false;
            }
            if (!Directory.Exists(txtDestination.Text))
            {
                lblMessage.Text = "Choose an existing destination folder.";
                return false;
            }
            // Clearing the message before saving leaves no stale error once both paths pass.
            lblMessage.Text = "";
            SelectOstFileInfoDTO objDTO = ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO;
            objDTO.SelectedSourceFilePath = txtSource.Text;
            objDTO.SelectedDestPath = txtDestination.Text;
            // True means the Deleted Items folder is left out of the scan.
            objDTO.IsDeletedItemsSplit = chkSkipDeletedItems.Checked;
            return true;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The && operator short-circuits. The option screen's validateData, which writes its
            // own values into the DTO, runs only after both paths have passed.
            if (validateData() && ViewDTO.ViewDTOInstance.m_objSelectOstFileInfoDTO.SelectedView.validateData())
                m_objPresenter.getViewObject(ViewNames.OSTSplitDetails);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            m_objPresenter.getViewObject(ViewNames.SelectSplitOption);
        }

        private void btnBrowseSource_Click(object sender, EventArgs e)
        {
            // The All files entry lets a file with any extension be picked, since validateData
            // checks only that the file exists.
            using (OpenFileDialog objDialog = new OpenFileDialog { Filter = "Offline storage files (*.ost)|*.ost|All files (*.*)|*.*" })
            {
                // Passing this control as the owner keeps the dialog modal to the main window.
                // Cancel leaves the box as it was.
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtSource.Text = objDialog.FileName;
            }
        }

        private void btnBrowseDestination_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog objDialog = new FolderBrowserDialog())
            {
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtDestination.Text = objDialog.SelectedPath;
            }
        }
    }
}
