/*
 * Option screen for Split By Size: takes a whole number and a unit, checks them, and writes them
 * to the shared ViewDTO's size settings. The protected constructor takes the caption so a derived
 * screen can reuse this layout, and validateData is virtual so a derived screen can store its
 * values elsewhere.
 */
using System.Drawing;
using System.Windows.Forms;
using Split_OST.Common;

namespace Split_OST.View
{
    /// <summary>
    /// Split By Size: the size each .pst file may reach.
    /// </summary>
    internal class SelectSize : UserControl, IView.IView
    {
        internal TextBox txtSize;
        internal ComboBox cmbUnit;
        internal Label lblMessage;

        internal SelectSize() : this("Size of each .pst file:")
        {
        }

        protected SelectSize(string p_strCaption)
        {
            Size = new Size(560, 150);
            Controls.Add(new Label { Text = p_strCaption, Location = new Point(0, 5), AutoSize = true });
            txtSize = new TextBox { Location = new Point(0, 25), Width = 120 };
            cmbUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, 25), Width = 150 };
            cmbUnit.Items.AddRange(new object[] { "Megabytes (MB)", "Gigabytes (GB)" });
            // Index 0 means a unit is always selected in this drop-down list, so SelectedItem is
            // never null in validateData.
            cmbUnit.SelectedIndex = 0;
            lblMessage = new Label { ForeColor = Color.Red, Location = new Point(0, 55), Size = new Size(500, 20) };
            Controls.AddRange(new Control[] { txtSize, cmbUnit, lblMessage });
        }

        public virtual bool validateData()
        {
            long lSize;
            // Rejects blank text, decimals such as 1.5, values beyond the range of long, and 0 or
            // negatives. The text "2" is stored as 2.
            if (!long.TryParse(txtSize.Text, out lSize) || lSize <= 0)
            {
                lblMessage.Text = "Enter a size above 0.";
                return false;
            }
            lblMessage.Text = "";
            ViewDTO.ViewDTOInstance.m_objSelectSizeDTO.SplitSize = lSize;
            // The unit is stored as its display text, which OSTSplitDetails prints unchanged.
            ViewDTO.ViewDTOInstance.m_objSelectSizeDTO.SelectedSizeFormat = (string)cmbUnit.SelectedItem;
            return true;
        }
    }
}
