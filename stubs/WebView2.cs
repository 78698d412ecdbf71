// Stand-in for the package Microsoft.Web.WebView2: the browser behind it, the Edge WebView2
// runtime, does not exist here. It keeps a browser's history, really fetches each address and
// shows the page plainly: its address, its title or the load's error, and its links.
namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : System.Windows.Forms.FlowLayoutPanel
    {
        public Microsoft.Web.WebView2.Core.CoreWebView2 CoreWebView2 { get; private set; }

        public async System.Threading.Tasks.Task EnsureCoreWebView2Async()
        {
            // Yields first, so the caller goes on before the core exists, as with the real
            // control; the rest resumes on the UI thread.
            await System.Threading.Tasks.Task.Yield();
            FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            CoreWebView2 = new Microsoft.Web.WebView2.Core.CoreWebView2(this);
        }
    }
}

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly System.Windows.Forms.Control view;
        private readonly System.Collections.Generic.List<System.Uri> history = new System.Collections.Generic.List<System.Uri>();
        private int current = -1;

        internal CoreWebView2(System.Windows.Forms.Control view)
        {
            this.view = view;
        }

        public event System.EventHandler NavigationCompleted;
        public event System.EventHandler HistoryChanged;

        public bool CanGoBack => current > 0;
        public bool CanGoForward => current < history.Count - 1;

        public void Navigate(string uri)
        {
            // A new page drops the pages ahead of the current one, as in any browser.
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(new System.Uri(uri));
            Load(current + 1);
        }

        public void GoBack() => Load(current - 1);

        public void GoForward() => Load(current + 1);

        private async void Load(int index)
        {
            current = index;
            HistoryChanged?.Invoke(this, System.EventArgs.Empty);
            System.Uri uri = history[index];
            string page = "", title;
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    page = await client.DownloadStringTaskAsync(uri);
                }
                title = System.Text.RegularExpressions.Regex.Match(page, "<title>(.*?)</title>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
            }
            catch (System.Exception ex)
            {
                // A failed load still completes, showing its error in place of the page.
                title = ex.Message;
            }

            while (view.Controls.Count > 0)
            {
                view.Controls[0].Dispose();
            }
            view.Controls.Add(new System.Windows.Forms.Label { Text = uri + System.Environment.NewLine + title, AutoSize = true });
            foreach (System.Text.RegularExpressions.Match link in System.Text.RegularExpressions.Regex.Matches(page, "<a\\s[^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline))
            {
                System.Windows.Forms.LinkLabel linkLabel = new System.Windows.Forms.LinkLabel { Text = link.Groups[2].Value, AutoSize = true };
                // Relative links resolve against the page, as a click in a browser does.
                string target = new System.Uri(uri, link.Groups[1].Value).AbsoluteUri;
                linkLabel.LinkClicked += (sender, args) => Navigate(target);
                view.Controls.Add(linkLabel);
            }
            NavigationCompleted?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
