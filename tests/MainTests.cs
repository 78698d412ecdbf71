/*
 * Each test sets the portal address in the SYDANIX_PORTAL environment variable, creates and shows
 * Main, and pumps the message loop until a condition holds, reading Main's private fields by
 * reflection. Open must come first: it waits for the loading label to hide, and only then counts
 * NavigationCompleted, so the counter sees later navigations only.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SYDANIX.Tests
{
    /// <summary>
    /// Drives the real Main form, as Program creates it, on the stand-in portal, pumping events
    /// until each navigation completes.
    /// </summary>
    public class MainTests : IDisposable
    {
        /// <summary>
        /// Four levels up from the test output directory, turned into a file address.
        /// </summary>
        private static readonly string Portal = new Uri(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/portal/index.html"))).AbsoluteUri;

        private Main main;
        private int completed;

        private void Open(string portal)
        {
            Environment.SetEnvironmentVariable("SYDANIX_PORTAL", portal);
            main = new Main();
            main.Show();
            // Main hides the label when the first navigation completes; later ones are counted.
            WaitFor(() => !Field<Label>("loadingLabel").Visible);
            Field<Microsoft.Web.WebView2.WinForms.WebView2>("webView").CoreWebView2.NavigationCompleted += (s, e) => completed++;
        }

        /// <summary>
        /// An unknown field name makes GetField return null, so the call throws.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);

        private void WaitFor(Func<bool> done)
        {
            // Each wait gets its own 20-second deadline, and DoEvents lets the awaited loads
            // resume on the UI thread.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
            }
        }

        private void WaitForNavigation()
        {
            // The count is taken after the action starts, so the wait needs exactly one more
            // completion.
            int before = completed;
            WaitFor(() => completed > before);
        }

        private void AssertPage(string page, bool back, bool next)
        {
            // Controls[0] is the label holding the address and the title or error.
            Assert.Contains(page, Field<Microsoft.Web.WebView2.WinForms.WebView2>("webView").Controls[0].Text);
            Assert.Equal(back, Field<Button>("backButton").Enabled);
            Assert.Equal(next, Field<Button>("nextButton").Enabled);
        }

        public void Dispose() => main?.Dispose();

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartShowsThePortalOnceTheFirstNavigationCompletesEvenIfItFails(bool portalExists)
        {
            // A missing page still completes its load, with its error in place of the title.
            Open(portalExists ? Portal : Portal.Replace("index.html", "missing.html"));
            Assert.True(Field<Microsoft.Web.WebView2.WinForms.WebView2>("webView").Visible);
            AssertPage(portalExists ? "index.html" : "missing.html", back: false, next: false);
        }

        [Fact]
        public void BackAndNextFollowTheHistoryAfterALinkIsFollowed()
        {
            Open(Portal);
            LinkLabel link = Assert.Single(Field<Microsoft.Web.WebView2.WinForms.WebView2>("webView").Controls.OfType<LinkLabel>());
            // OnLinkClicked is protected, so reflection raises LinkClicked as a real click would,
            // running the handler that navigates.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            WaitForNavigation();
            AssertPage("about.html", back: true, next: false);

            Field<Button>("backButton").PerformClick();
            WaitForNavigation();
            AssertPage("index.html", back: false, next: true);

            Field<Button>("nextButton").PerformClick();
            WaitForNavigation();
            AssertPage("about.html", back: true, next: false);
        }
    }
}
