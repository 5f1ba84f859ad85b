/*
 * Wraps a WebBrowser under a dark location bar. The bar's text box mirrors the current address and
 * lets the user type a new one, navigating on Enter or on the Go button. The Navigated and
 * DocumentCompleted events are passed straight through to the inner browser.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class WebBrowserWithLocationPanel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser mBrowser;
        private Panel panel1;
        private TextBox mUriTextBox;
        private Button mUriGoButton;
        private Label mLocationLabel;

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
            get { return mBrowser.Url; }
            set { if (UriAllowed(value)) mBrowser.Navigate(value); }
        }
        public string DocumentTitle
        {
            get { return mBrowser.DocumentTitle; }
        }

        public WebBrowserWithLocationPanel()
        {
            InitializeComponent();
            // These handlers are wired after InitializeComponent because the controls exist only
            // once it has run.
            mBrowser.Navigated += new WebBrowserNavigatedEventHandler(Browser_Navigated);
            mUriTextBox.KeyPress += new KeyPressEventHandler(UriTextBox_KeyPress);}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            mUriTextBox.Text = e.Url.ToString();
        }

        /// <summary>
        /// Enter navigates to the typed string directly, with no prefix test.
        /// </summary>
        private void UriTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                mBrowser.Navigate(mUriTextBox.Text);
        }

        private bool UriAllowed(Uri uri)
        {
            bool result = false;
            if (uri.ToString().StartsWith("http://") ||
                uri.ToString().StartsWith("https://") ||
                uri.ToString().StartsWith("ftp://") ||
                uri.ToString().StartsWith("file:///"))
            {
                result = true;
            }
                return result;
        }

        private void mUriGoButton_Click(object sender, EventArgs e)
        {
            if (mUriTextBox.Text.StartsWith("http://") ||
                mUriTextBox.Text.StartsWith("https://") ||
                mUriTextBox.Text.StartsWith("ftp://") ||
                mUriTextBox.Text.StartsWith("file:///"))
            {
                Uri goURI;
                try
                {
                    goURI = new Uri(mUriTextBox.Text);
                }
                catch
                {
                    goURI = new Uri("about:blank");
                }
                mBrowser.Navigate(goURI);
            }
        }


        #region Component Designer generated code

        /// <summary>
        /// Lays out a 30-pixel bar holding the label, address box and Go button across the top,
        /// with the browser below it, all anchored to stretch with the control. Only the Go
        /// button's click is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.mBrowser = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mLocationLabel = new System.Windows.Forms.Label();
            this.mUriTextBox = new System.Windows.Forms.TextBox();
            this.mUriGoButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBrowser
            // 
            this.mBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mBrowser.Location = new System.Drawing.Point(0, 30);
            this.mBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.mBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.mBrowser.Name = "mBrowser";
            this.mBrowser.Size = new System.Drawing.Size(382, 236);
            this.mBrowser.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; 
            this.panel1.Controls.Add(this.mLocationLabel);
            this.panel1.Controls.Add(this.mUriTextBox);
            this.panel1.Controls.Add(this.mUriGoButton);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 30);
            this.panel1.TabIndex = 2;
            // 
            // mLocationLabel
            // 
            this.mLocationLabel.AutoSize = true;
            this.mLocationLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this.mLocationLabel.ForeColor = System.Drawing.Color.White;
            this.mLocationLabel.Location = new System.Drawing.Point(3, 8);
            this.mLocationLabel.Name = "mLocationLabel";
            this.mLocationLabel.Size = new System.Drawing.Size(51, 13);
            this.mLocationLabel.TabIndex = 2;
            this.mLocationLabel.Text = "Location:";
            // 
            // mUriTextBox
            // 
            this.mUriTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.mUriTextBox.Location = new System.Drawing.Point(57, 4);
            this.mUriTextBox.Name = "mUriTextBox";
            this.mUriTextBox.Size = new System.Drawing.Size(264, 20);
            this.mUriTextBox.TabIndex = 1;
            // 
            // mUriGoButton
            // 
            this.mUriGoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mUriGoButton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.mUriGoButton.Location = new System.Drawing.Point(327, 3);
            this.mUriGoButton.Name = "mUriGoButton";
            this.mUriGoButton.Size = new System.Drawing.Size(49, 23);
            this.mUriGoButton.TabIndex = 0;
            this.mUriGoButton.Text = "Go!";
            this.mUriGoButton.UseVisualStyleBackColor = false;
            this.mUriGoButton.Click += new System.EventHandler(this.mUriGoButton_Click);
            // 
            // WebBrowserWithLocationPanel
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent; 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mBrowser);     
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WebBrowserWithLocationPanel";
            this.Size = new System.Drawing.Size(382, 266);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
