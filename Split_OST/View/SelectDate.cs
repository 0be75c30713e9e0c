using System.Drawing;
using System.Windows.Forms;
using Split_OST.Common;

namespace Split_OST.View
{
    /// <summary>
    /// Split By Date: items up to this date go into one .pst file, later ones into another.
    /// </summary>
    internal class SelectDate : UserControl, IView.IView
    {
        internal DateTimePicker dtpDate;

        internal SelectDate()
        {
            Size = new Size(560, 150);
            Controls.Add(new Label { Text = "Split date:", Location = new Point(0, 5), AutoSize = true });
            dtpDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(0, 25), Width = 150 };
            Controls.Add(dtpDate);
        }

        public bool validateData()
        {
            ViewDTO.ViewDTOInstance.m_objSelectDateDTO.SelectedSplitDateVal = dtpDate.Value.Date;
            return true;
        }
    }
}
