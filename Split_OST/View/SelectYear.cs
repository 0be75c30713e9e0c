/*
 * Option screen for Split By Year: takes the first and last year as whole numbers. Both values are
 * stored in ViewDTO only when they parse and the first is not after the last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Split_OST.Common;

namespace Split_OST.View
{
    /// <summary>
    /// Split By Year: one .pst file per year from the first year to the last.
    /// </summary>
    internal class SelectYear : UserControl, IView.IView
    {
        internal TextBox txtFromYear;
        internal TextBox txtToYear;
        internal Label lblMessage;

        internal SelectYear()
        {
            Size = new Size(560, 150);
            Controls.Add(new Label { Text = "From year:", Location = new Point(0, 5), AutoSize = true });
            // Both boxes start at the current year, so pressing Next without edits selects a
            // single-year range.
            txtFromYear = new TextBox { Text = DateTime.Now.Year.ToString(), Location = new Point(0, 25), Width = 80 };
            Controls.Add(new Label { Text = "To year:", Location = new Point(100, 5), AutoSize = true });
            txtToYear = new TextBox { Text = DateTime.Now.Year.ToString(), Location = new Point(100, 25), Width = 80 };
            lblMessage = new Label { ForeColor = Color.Red, Location = new Point(0, 55), Size = new Size(500, 20) };
            Controls.AddRange(new Control[] { txtFromYear, txtToYear, lblMessage });
        }

        public bool validateData()
        {
            int iFrom, iTo;
            // int.TryParse fails on blank or non-numeric text. Apart from fitting in an int, the
            // years are not limited to any range.
            if (!int.TryParse(txtFromYear.Text, out iFrom) || !int.TryParse(txtToYear.Text, out iTo))
            {
                lblMessage.Text = "Enter the first and the last year.";
                return false;
            }
            // Equal years pass, so 2001 to 2001 gives one year, while 2002 to 2001 is rejected.
            if (iFrom > iTo)
            {
                lblMessage.Text = "The first year must not be after the last.";
                return false;
            }
            lblMessage.Text = "";
            ViewDTO.ViewDTOInstance.m_objSelectYearDTO.SelectedFromYearVal = iFrom;
            ViewDTO.ViewDTOInstance.m_objSelectYearDTO.SelectedToYearVal = iTo;
            return true;
        }
    }
}
