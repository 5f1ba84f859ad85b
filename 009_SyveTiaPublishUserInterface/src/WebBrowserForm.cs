/*
 * Shows a web page as a document window and keeps it in a DocumentRegistry. The form adds itself
 * to the registry when constructed, and removes itself when closed through IDocumentUI or when
 * disposed. Path and Key are taken from the browser's Uri and fall back to empty strings. The
 * window title follows the page after each navigation and each completed load.
 */
using System;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface
{

    public class WebBrowserForm : BaseWindow, IDocumentUI
    {
        #region Fields

        private DocumentRegistry mDocumentRegistry;

        private SyveTia.Publish.UserInterface.Controls.WebBrowserPanel mWebBrowserPanel;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Construction

        /// <summary>
        /// The navigation handlers are attached before the Uri is set, and the form joins the
        /// registry only as the last step.
        /// </summary>
        public WebBrowserForm(DocumentRegistry documentRegistry, Uri targetUri)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            mDocumentRegistry = documentRegistry;

            mWebBrowserPanel.Navigated += new WebBrowserNavigatedEventHandler(Browser_Navigated);
            mWebBrowserPanel.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(Browser_DocumentCompleted);

            mWebBrowserPanel.BrowserUri = targetUri;

            mDocumentRegistry.Add(this);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Registry removal happens only on an explicit dispose, and the reference is cleared
        /// afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mDocumentRegistry.Remove(this);
                mDocumentRegistry = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion


        #region IDocumentUI Members

        public string Path
        {
            get
            {
                string path = string.Empty;
                try
                {
                    path = mWebBrowserPanel.BrowserUri.AbsolutePath;
                }
                catch
                {
                }
                return path;
            }
        }

        /// <summary>
        /// The full string form of the Uri, including scheme and host; empty if it cannot be read.
        /// </summary>
        public string Key
        {
            get
            {
                string key = string.Empty;
                try
                {
                    key = mWebBrowserPanel.BrowserUri.ToString();
                }
                catch
                {
                }
                return key;
            }
        }

        public System.Windows.Forms.Control Control
        {
            get
            {
                return this;
            }
        }

        void IDocumentUI.Focus()
        {
            mWebBrowserPanel.Focus();
        }

        /// <summary>
        /// Leaves the registry before closing the form and always reports success.
        /// </summary>
        bool IDocumentUI.Close()
        {
            mDocumentRegistry.Remove(this);
            this.Close();

            return true;
        }

        void IDocumentUI.Activate()
        {
            this.Activate();
        }

        #endregion

        #region Event Handlers

        private void UpdateWindowTitle()
        {
            string title;
            title = mWebBrowserPanel.DocumentTitle;
            if (string.IsNullOrEmpty(title))
            {
                try
                {
                    title = mWebBrowserPanel.BrowserUri.Segments[mWebBrowserPanel.BrowserUri.Segments.Length - 1];
                    title = title.Replace("/", string.Empty);
                }
                catch
                {
                }
            }

            if (string.IsNullOrEmpty(title))
            {
                title = string.Empty;
            }

            if (string.Compare(this.Text, title, StringComparison.Ordinal) != 0)
            {
                this.Text = title;
            }
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            UpdateWindowTitle();
        }

        private void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            UpdateWindowTitle();
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mWebBrowserPanel = new SyveTia.Publish.UserInterface.Controls.WebBrowserPanel();
            this.SuspendLayout();
            // 
            // mWebBrowserPanel
            // 
            this.mWebBrowserPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mWebBrowserPanel.Location = new System.Drawing.Point(0, 0);
            this.mWebBrowserPanel.Name = "mWebBrowserPanel";
            this.mWebBrowserPanel.Size = new System.Drawing.Size(316, 252);
            this.mWebBrowserPanel.TabIndex = 0;
            // 
            // WebBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(316, 252);
            this.Controls.Add(this.mWebBrowserPanel);
            this.Name = "WebBrowserForm";
            this.Text = "WebBrowserForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
