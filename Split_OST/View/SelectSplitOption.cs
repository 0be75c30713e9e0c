/*
 * First wizard step: four radio buttons, one per split method. Next stores the checked button's
 * text in ViewDTO and asks the presenter for the file screen. That text is the key the other
 * screens switch on, so renaming a button changes which option screen and which summary appear.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Split_OST.Common;
using Split_OST.Presenter;
using static Split_OST.Common.Constants;

namespace Split_OST.View
{
    /// <summary>
    /// First wizard screen: how the file is split. The choices' texts are the values ExportManager
    /// switches on.
    /// </summary>
    internal class SelectSplitOption : UserControl, IView.IView
    {
        internal RadioButton[] rdoOptions;
        internal Label lblMessage;
        internal Button btnNext;

        private SelectSplitOptionPresenter m_objPresenter;

        internal SelectSplitOption()
        {
            m_objPresenter = new SelectSplitOptionPresenter();

            Controls.Add(new Label { Text = "Choose how to split the file:", Location = new Point(20, 20), AutoSize = true });
            // The buttons stack 30 pixels apart from y=50, at 50, 80, 110 and 140. Because they
            // share one container, checking one unchecks the others.
            rdoOptions = new[] { "Split By Size", "Split By Date", "Split By Folder", "Split By Year" }
                .Select((strText, i) => new RadioButton { Text = strText, Location = new Point(40, 50 + 30 * i), AutoSize = true })
                .ToArray();
            Controls.AddRange(rdoOptions);

            lblMessage = new Label { ForeColor = Color.Red, Location = new Point(20, 180), Size = new Size(500, 20) };
            btnNext = new Button { Text = "Next", Location = new Point(20, 210) };
            btnNext.Click += btnNext_Click;
            Controls.Add(lblMessage);
            Controls.Add(btnNext);
        }

        public bool validateData()
        {
            // No button is checked on a new screen, so Next fails until the user picks one.
            RadioButton objChecked = rdoOptions.FirstOrDefault(r => r.Checked);
            if (objChecked == null)
            {
                lblMessage.Text = "Choose how to split the file.";
                return false;
            }
            lblMessage.Text = "";
            ViewDTO.ViewDTOInstance.m_objSelectSplitOptionDTO.SelectedSplitOption = objChecked.Text;
            return true;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (validateData())
                m_objPresenter.LoadSelectOSTForm(ViewNames.SelectOstFile);
        }
    }
}
