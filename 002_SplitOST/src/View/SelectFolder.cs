using System.Drawing;
using System.Windows.Forms;
using Split_OST.Common;

namespace Split_OST.View
{
    /// <summary>
    /// Split By Folder: one .pst file per folder, with an optional size limit (0 means none).
    /// </summary>
    internal class SelectFolder : UserControl, IView.IView
    {
        internal TextBox txtSize;
        internal ComboBox cmbUnit;
        internal Label lblMessage;

        internal SelectFolder()
        {
            Size = new Size(560, 150);
            Controls.Add(new Label { Text = "Size limit of each .pst file (0 for none):", Location = new Point(0, 5), AutoSize = true });
            txtSize = new TextBox { Text = "0", Location = new Point(0, 25), Width = 120 };
            cmbUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, 25), Width = 150 };
            cmbUnit.Items.AddRange(new object[] { "Megabytes (MB)", "Gigabytes (GB)" });
            cmbUnit.SelectedIndex = 0;
            lblMessage = new Label { ForeColor = Color.Red, Location = new Point(0, 55), Size = new Size(500, 20) };
            Controls.AddRange(new Control[] { txtSize, cmbUnit, lblMessage });
        }

        public bool validateData()
        {
            long lSize = 0;
            if (txtSize.Text.Trim() != "" && (!long.TryParse(txtSize.Text, out lSize) || lSize < 0))
            {
                lblMessage.Text = "Enter a size of 0 or more.";
                return false;
            }
            lblMessage.Text = "";
            ViewDTO.ViewDTOInstance.m_objSelectFolderDTO.SplitSize = lSize;
            ViewDTO.ViewDTOInstance.m_objSelectFolderDTO.SelectedSizeFormat = (string)cmbUnit.SelectedItem;
            return true;
        }
    }
}
