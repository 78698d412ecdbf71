/*
 * Builds one window that hosts an embedded WebView2 browser below a strip with back and forward
 * buttons. The constructor lays out the controls first and then starts the asynchronous browser
 * setup. That setup returns at its first await, so the form keeps loading meanwhile. A centered
 * label covers the form until a navigation completes, and browser events then reveal the page and
 * update both buttons from the browser's history.
 */
namespace SYDANIX
{
    public class Main : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        // Declare the controls as instance fields here
        private Microsoft.Web.WebView2.WinForms.WebView2 webView = new Microsoft.Web.WebView2.WinForms.WebView2();
        private System.Windows.Forms.Label loadingLabel = new System.Windows.Forms.Label();
        private System.Windows.Forms.Button backButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Button nextButton = new System.Windows.Forms.Button();
        private System.Windows.Forms.Panel topPanel = new System.Windows.Forms.Panel();
        private System.Windows.Forms.TableLayoutPanel layoutPanel = new System.Windows.Forms.TableLayoutPanel();

        public Main()
        {
            InitializeComponent();
            InitializeUI();
            // Being async void, this returns at its first await, so the constructor ends before
            // the browser is ready and cannot catch later exceptions.
            InitializeWebView(); // Initialize WebView2 and navigate to the website
        }

        private void InitializeUI()
        {
            // Set up TableLayoutPanel for control layout
            layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // Row 0 is a fixed 50-pixel button strip; row 1 takes the remaining height, about 511
            // pixels at the designed 561-pixel client height.
            layoutPanel.RowCount = 2;
            layoutPanel.ColumnCount = 1;
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50));
            layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
            this.Controls.Add(layoutPanel);

            // Top panel for navigation buttons
            topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            topPanel.BackColor = System.Drawing.Color.LightGray;
            layoutPanel.Controls.Add(topPanel, 0, 0);

            // Backward button
            backButton.Text = "◀ Back";
            backButton.Width = 80;
            backButton.Height = 30;
            // Buttons sit at fixed positions inside the strip: back spans 10 to 90, next starts at
            // 100, and top 5 plus height 30 leaves 15 pixels below.
            backButton.Left = 10;
            backButton.Top = 5;
            backButton.Enabled = false; // Disabled by default
            backButton.Click += (s, e) =>
            {
                // CoreWebView2 stays null until EnsureCoreWebView2Async finishes, so a click
                // before then does nothing.
                if (webView.CoreWebView2 != null && webView.CoreWebView2.CanGoBack)
                {
                    webView.CoreWebView2.GoBack();
                }
            };
            topPanel.Controls.Add(backButton);

            // Forward button
            nextButton.Text = "Next ▶";
            nextButton.Width = 80;
            nextButton.Height = 30;
            nextButton.Left = 100;
            nextButton.Top = 5;
            nextButton.Enabled = false; // Disabled by default
            nextButton.Click += (s, e) =>
            {
                if (webView.CoreWebView2 != null && webView.CoreWebView2.CanGoForward)
                {
                    webView.CoreWebView2.GoForward();
                }
            };
            topPanel.Controls.Add(nextButton);

            // Loading label
            loadingLabel.Text = "Loading SYDANIX...";
            loadingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            loadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            loadingLabel.Font = new System.Drawing.Font("Segoe UI", 14, System.Drawing.FontStyle.Bold);
            loadingLabel.ForeColor = System.Drawing.Color.Gray;
            // The label is added to the form itself rather than the layout, and BringToFront
            // places it above the layout panel, covering buttons and browser alike.
            this.Controls.Add(loadingLabel);
            loadingLabel.BringToFront();
        }

        private async void InitializeWebView()
        {
            webView.Dock = System.Windows.Forms.DockStyle.Fill;
            webView.Visible = false; // Hide WebView2 until the loader is removed
            layoutPanel.Controls.Add(webView, 0, 1);

            // After this await CoreWebView2 exists, which both handlers below depend on.
            await webView.EnsureCoreWebView2Async();
            webView.CoreWebView2.NavigationCompleted += (sender, args) =>
            {
                // This runs on every completed navigation; repeating the hide and show after the
                // first one changes nothing.
                loadingLabel.Visible = false; // Hide loading label after page load
                webView.Visible = true; // Make WebView2 visible after page load
                backButton.Enabled = webView.CoreWebView2.CanGoBack;
                nextButton.Enabled = webView.CoreWebView2.CanGoForward;
            };

            // Keeps the buttons in step with history changes as well as completed navigations.
            webView.CoreWebView2.HistoryChanged += (sender, args) =>
            {
                backButton.Enabled = webView.CoreWebView2.CanGoBack;
                nextButton.Enabled = webView.CoreWebView2.CanGoForward;
            };

            // Navigate only after both handlers are attached, so the first completion is not
            // missed.
            // SYDANIX_PORTAL points the portal elsewhere, such as at a copy on this machine.
            webView.CoreWebView2.Navigate(System.Environment.GetEnvironmentVariable("SYDANIX_PORTAL") ?? "https://sydanix.example");
        }

        protected override void Dispose(bool disposing)
        {
            // Components is disposed only when called through Dispose; the base class then
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Form properties are set between SuspendLayout and ResumeLayout(false) so layout is not
        /// recalculated per property; the icon comes from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.SuspendLayout();

            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main";
            this.Text = "SYDANIX";
            this.ResumeLayout(false);
        }

    }
}
