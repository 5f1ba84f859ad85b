/*
 * Wraps a WebBrowser control in a panel that it fills, passing through the browser's Navigated and
 * DocumentCompleted events and its document title. Setting BrowserUri navigates only to http,
 * https, ftp or file URIs; any other URI is left unvisited without an error. Before the browser is
 * created, the URL moniker user agent for the session is refreshed, and afterwards it is set from
 * the browser version. Both steps are skipped on Unix platforms.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using SyveTia.Common;
using System.Runtime.CompilerServices;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class WebBrowserPanel : UserControl
    {
        #region WebBrowser3
        private const int URLMON_OPTION_USERAGENT = 0x10000001;
        private const int URLMON_OPTION_USERAGENT_REFRESH = 0x10000002;

        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);
        #endregion

        private IContainer components;
        private System.Windows.Forms.WebBrowser mBrowser;

        /// <summary>
        /// Handlers are attached directly to the inner browser, so they receive the browser, not
        /// this panel, as the sender.
        /// </summary>
        public event WebBrowserNavigatedEventHandler Navigated
        {
            add { mBrowser.Navigated += value; }
            remove { mBrowser.Navigated -= value; }
        }

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted
        {
            add { mBrowser.DocumentCompleted += value; }
            remove { mBrowser.DocumentCompleted -= value; }
        }

        public Uri BrowserUri
        {
            get
            {
                return mBrowser.Url;
            }
            set
            {
                if (UriAllowed(value))
                {
                    mBrowser.Navigate(value);
                }
            }
        }

        public string DocumentTitle
        {
            get
            {
                return mBrowser.DocumentTitle;
            }
        }

        public WebBrowserPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool UriAllowed(Uri uri)
        {
            bool uriAllowed = false;
            if (uri.ToString().StartsWith("http://") ||
                uri.ToString().StartsWith("https://") ||
                uri.ToString().StartsWith("ftp://") ||
                uri.ToString().StartsWith("file:///"))
            {
                uriAllowed = true;
            }
            return uriAllowed;
        }

        /// <summary>
        /// Builds the child browser anchored to all four edges, so it resizes with the panel;
        /// script errors are suppressed.
        /// </summary>
        private void InitializeComponent()
        {
            // Refresh URLMON user agent when we need to change a user agent for a web page.
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0, 0);

            this.mBrowser = new System.Windows.Forms.WebBrowser();

            // Get the internet explorer version and set it to user agent
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, "MSIE " + mBrowser.Version?.ToString(), 18, 0);
            this.SuspendLayout();
            // mBrowser
            this.mBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.mBrowser.Location = new System.Drawing.Point(0, 0);
            this.mBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.mBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mBrowser.Name = "mBrowser";
            this.mBrowser.Size = new System.Drawing.Size(382, 266);
            this.mBrowser.TabIndex = 1;
            mBrowser.AllowNavigation = true;
            mBrowser.ObjectForScripting = true;
            mBrowser.ScriptErrorsSuppressed = true;
            mBrowser.Refresh(WebBrowserRefreshOption.Completely);

            // UserControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mBrowser);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WebBrowserPanel";
            this.Size = new System.Drawing.Size(382, 266);

            this.ResumeLayout(false);
        }
    }
}
