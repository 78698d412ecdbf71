using System;
using System.Windows.Forms;

namespace SYDANIX
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            // Blocks until this window closes; the configuration above must run before any control
            // is created.
            Application.Run(new Main());
        }
    }
}
