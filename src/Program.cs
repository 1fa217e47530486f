/*
 * Starts the Windows Forms app by running the Main form on an STA thread, which its file dialogs
 * require.
 */
using System;
using System.Windows.Forms;

namespace Blocktool_Super_Deluxe
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Blocktool_Super_Deluxe.Main());
        }
    }
}
