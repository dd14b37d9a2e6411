/*
 * Starts the main window. CMainPage imports this namespace and ExitCode, which holds nothing the
 * window uses.
 */
using System;
using System.Windows.Forms;
using RensaTec;

namespace kernel_EMail_Migrator
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CMainPage());
        }
    }
}

namespace ExitCode
{
}
