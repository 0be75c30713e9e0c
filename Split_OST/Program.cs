/*
 * Runs the main window on a single-threaded apartment thread, which Windows Forms needs.
 */
using System;
using System.Windows.Forms;
using Split_OST.View;

namespace Split_OST
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SysMainForm());
        }
    }
}
