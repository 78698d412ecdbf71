/*
 * Marks the assembly Windows-only and applies process-wide Windows Forms settings for visual
 * styles, text rendering and DPI scaling before any window is created.
 */
using System.Runtime.Versioning;
using System.Windows.Forms;

[assembly: SupportedOSPlatform("Windows")]

namespace SYDANIX
{
    static class ApplicationConfiguration
    {
        /// <summary>
        ///  Initializes the application configuration.
        /// </summary>
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
        }
    }
}
