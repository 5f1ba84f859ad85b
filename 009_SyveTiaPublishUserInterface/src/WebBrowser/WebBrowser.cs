/*
 * UserControl that hosts the WinForms browser with drop and its context menu disabled. Setting
 * Path or Url navigates, or reloads when the address equals the current one. Navigating cancels
 * any non-file scheme unless AllowExternalNavigation is set. After each page load the document's
 * Click is hooked. A click then raises ElementClicked with the element under the mouse wrapped as
 * an HTMLElement.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace SyveTia.Publish.UserInterface.WebBrowser
{

	public class WebBrowser : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.WebBrowser mWebBrowser;
		private System.ComponentModel.Container components = null;
        private bool mAllowExternalNav = false;

        /// <summary>
        /// The public ElementClicked event forwards add and remove to this private field, which
        /// RaiseClickEvent invokes.
        /// </summary>
        private event ElementClickedEventHandler mElementClicked;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Path
        {
            get
            {
                string retval = string.Empty;

                if (mWebBrowser.Url != null)
                {
                    retval = Uri.UnescapeDataString(mWebBrowser.Url.AbsolutePath);
                }

                return retval;
            }

            set { Navigate(value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Url
        {
            get
            {
                string retval = string.Empty;

                if (mWebBrowser.Url != null)
                {
                    retval = Uri.UnescapeDataString(mWebBrowser.Url.AbsoluteUri);
                }

                return retval;
            }

            set { Navigate(value); }
        }


        public bool AllowExternalNavigation
        {
            get { return mAllowExternalNav; }
            set { mAllowExternalNav = value; }
        }

        [Category("WebBrowser Events")]
        public event ElementClickedEventHandler ElementClicked
        {
            add
            {
                mElementClicked += value;
            }
            remove
            {
                mElementClicked -= value;
            }
        }

		public WebBrowser()
		{
			InitializeComponent();
            Navigate("about:blank");    
		}

        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
                // The inner browser is disposed explicitly, along with components.
                mWebBrowser.Dispose();
			}
			base.Dispose( disposing );
		}

        public void FocusBrowser()
        {
            mWebBrowser.Select();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus given to the control is passed on to the inner browser so that keys reach the
            // page.
            mWebBrowser.Focus();
            base.OnGotFocus(e);
        }

		private void InitializeComponent()
		{
			this.mWebBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();

			this.mWebBrowser.AllowWebBrowserDrop = false;
			this.mWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mWebBrowser.IsWebBrowserContextMenuEnabled = false;
			this.mWebBrowser.Location = new System.Drawing.Point(0, 0);
			this.mWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.mWebBrowser.Name = "mWebBrowser";
			this.mWebBrowser.Size = new System.Drawing.Size(320, 184);
			this.mWebBrowser.TabIndex = 0;
			this.mWebBrowser.Navigating += new WebBrowserNavigatingEventHandler(this.WebBrowser_Navigating);
			this.mWebBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.WebBrowser_DocumentCompleted);
			this.Controls.Add(this.mWebBrowser);
			this.Name = "WebBrowser";
			this.Size = new System.Drawing.Size(320, 184);
			this.ResumeLayout(false);
		}

        public void Reload()
        {
            // Completely makes the browser fetch the page again rather than use its cache.
            mWebBrowser.Refresh(WebBrowserRefreshOption.Completely);
        }

        /// <summary>
        /// about:blank always navigates. Any other path must be an absolute URI, or new Uri throws
        /// UriFormatException. Addresses equal to the current one, compared case-insensitively,
        /// reload instead.
        /// </summary>
        private void Navigate(string path)
        {
            if ((string.Compare(path, "about:blank", StringComparison.OrdinalIgnoreCase) == 0) ||
                !EqualUris(mWebBrowser.Url, new Uri(path)))
            {
                // false keeps the page in this control rather than a new window.
                mWebBrowser.Navigate(path, false);
                // Mono's browser control has no HTML engine on Linux, so the page is also shown in
                // the desktop's browser.
                if (Environment.OSVersion.Platform == PlatformID.Unix && string.Compare(path, "about:blank", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    SyveTia.Common.Windows.ShellOpen.Start(path);
                }
            }
            else
            {
                Reload();
            }
        }

        private bool EqualUris(Uri uri, Uri uri2)
        {
            return (Uri.Compare(uri, uri2, UriComponents.AbsoluteUri, UriFormat.UriEscaped, StringComparison.OrdinalIgnoreCase) == 0);
        }

        private void RaiseClickEvent(HtmlElement element)
        {
            if (mElementClicked != null)
            {
                mElementClicked(this, new ElementClickedEventArgs(element));
            }
        }

        public void InvokeScript(string scriptName)
        {
            if (mWebBrowser.Document != null)
            {
                mWebBrowser.Document.InvokeScript(scriptName);
            }
        }

        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Each load brings a new document object, so the click handler is attached again on
            // every completed load.
            mWebBrowser.Document.Click += new HtmlElementEventHandler(Document_Click);
        }

        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            // ClientMousePosition is in client coordinates, which is what GetElementFromPoint
            // takes.
            RaiseClickEvent(mWebBrowser.Document.GetElementFromPoint(e.ClientMousePosition));
        }

        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // file: pages always load; http and every other scheme are cancelled while external
            // navigation is off, which is the default.
            if (!mAllowExternalNav && e.Url.Scheme != Uri.UriSchemeFile)
            {
                e.Cancel = true;
            }
        }
    }

    public class ElementClickedEventArgs : EventArgs
    {
        private HTMLElement mElement;

        public HTMLElement Element
        {
            get { return mElement; }
        }

        public ElementClickedEventArgs(HtmlElement element)
            : base ()
        {
            // The raw element is wrapped once per click.
            mElement = new HTMLElement(element);
        }
    }
}
