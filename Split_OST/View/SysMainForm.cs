/*
 * Main window: builds a menu and a tool strip that each carry Home and Split, plus a content panel
 * that shows one screen at a time. ShowView is subscribed to ViewManager's OnUpdateUI, so any
 * screen the presenters load replaces the panel's content. Home passes the main form's own view
 * name to the presenter. Split first calls ResetAllControls and then asks for the option screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Split_OST.Model;
using Split_OST.Presenter;
using static Split_OST.Common.Constants;

namespace Split_OST.View
{
    /// <summary>
    /// The main window: a menu and a tool bar with Home and Split, and one panel that shows the
    /// home panel or the wizard screen that ViewManager hands over.
    /// </summary>
    internal class SysMainForm : Form
    {
        internal MenuStrip menuStrip;
        /// <summary>
        /// These four items are internal so that OSTSplitDetails can disable them while a split
        /// runs. Nothing in this form enables them again.
        /// </summary>
        internal ToolStripMenuItem homeToolStripMenuItem;
        internal ToolStripMenuItem splitToolStripMenuItem;
        internal ToolStrip toolStrip;
        internal ToolStripButton HometoolStripBtn;
        internal ToolStripButton SplittoolStripBtn;
        internal Panel pnlContent;
        internal Panel pnlHome;

        private SysMainFormPresenter m_objPresenter;

        internal SysMainForm()
        {
            Text = "Split OST";
            ClientSize = new Size(640, 460);

            homeToolStripMenuItem = new ToolStripMenuItem("&Home", null, Home_Click);
            splitToolStripMenuItem = new ToolStripMenuItem("&Split", null, Split_Click);
            menuStrip = new MenuStrip();
            menuStrip.Items.AddRange(new ToolStripItem[] { homeToolStripMenuItem, splitToolStripMenuItem });

            HometoolStripBtn = new ToolStripButton("Home", null, Home_Click);
            SplittoolStripBtn = new ToolStripButton("Split", null, Split_Click);
            toolStrip = new ToolStrip();
            toolStrip.Items.AddRange(new ToolStripItem[] { HometoolStripBtn, SplittoolStripBtn });

            // Built once and reused, since ShowView puts this same panel back whenever it is given
            // no screen.
            pnlHome = new Panel();
            pnlHome.Controls.Add(new Label
            {
                Text = "Split OST splits an offline storage file (.ost) into .pst files by size, date, folder or year.\n\nClick Split to begin.",
                Location = new Point(20, 20),
                Size = new Size(580, 80)
            });

            pnlContent = new Panel();
            pnlContent.Dock = DockStyle.Fill;
            // The fill panel is added before the strips because docking lays out the last-added
            // controls first. The menu therefore takes the top, the tool strip sits under it, and
            // the panel fills what is left.
            Controls.Add(pnlContent);
            Controls.Add(toolStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;

            m_objPresenter = new SysMainFormPresenter(this, Manager.ManagerInstance);
            ViewManager.ViewManagerInstance.OnUpdateUI += ShowView;
            // This direct call with no view shows the home panel at start-up without going through
            // the presenter.
            ShowView(ViewNames.SysMainForm, null);
        }

        /// <summary>
        /// Puts the screen into the content panel; no screen (the main form's own name) shows the
        /// home panel.
        /// </summary>
        private void ShowView(ViewNames p_objViewName, IView.IView p_objView)
        {
            // Any view that is not a Control also falls back to the home panel.
            Control objControl = (p_objView as Control) ?? pnlHome;
            objControl.Dock = DockStyle.Fill;
            // Clear detaches the previous screen so the new one is not stacked over it.
            pnlContent.Controls.Clear();
            pnlContent.Controls.Add(objControl);
        }

        private void Home_Click(object sender, EventArgs e)
        {
            m_objPresenter.LoadSplitForm(ViewNames.SysMainForm);
        }

        private void Split_Click(object sender, EventArgs e)
        {
            m_objPresenter.ResetAllControls();
            m_objPresenter.LoadSplitForm(ViewNames.SelectSplitOption);
        }
    }
}
