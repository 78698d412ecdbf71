// Stand-in for Windows Forms' HighDpiMode and Application.SetHighDpiMode, which exist only from
// .NET Core 3.0: neither net48 nor Mono's Windows Forms has them, and no package serves them.
namespace System.Windows.Forms
{
    public enum HighDpiMode
    {
        SystemAware = 1,
    }

    public static class ApplicationHighDpiExtensions
    {
        extension(Application)
        {
            /// <summary>
            /// Mono on X11 has no DPI-awareness mode to set, so this sets nothing and returns
            /// false, as .NET does when a mode can't be set.
            /// </summary>
            public static bool SetHighDpiMode(HighDpiMode highDpiMode) => false;
        }
    }
}
