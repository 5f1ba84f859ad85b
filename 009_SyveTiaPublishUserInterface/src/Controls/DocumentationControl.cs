namespace SyveTia.Publish.UserInterface.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using SyveTia.Publish.UserInterface.Dialogs;
    using System.ComponentModel;

    /// <summary>
    /// Displays the Documentation Control.
    /// </summary>
    public class DocumentationControl : UserControl
    {
#region Member Variables
        /// <summary>
        /// Contains all the components for this Documentation Control.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// This WebBrowser displays <see cref="BrowserUri"/>.
        /// </summary>
        private WebBrowser mBrowser;

        private const int URLMON_OPTION_USERAGENT = 0x10000001;

        /// <summary>
        /// Passed before the user-agent option on every navigation, so each page starts from the
        /// urlmon default rather than the earlier custom value.
        /// </summary>
        private const int URLMON_OPTION_USERAGENT_REFRESH = 0x10000002;

        /// <summary>
        /// Set the user agent.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        private static extern int UrlMkSetSessionOption(int dwOption, string pBuffer, int dwBufferLength, int dwReserved);
#endregion
#region Constructors
        /// <summary>
        /// Builds a Documentation Control.
        /// </summary>
        public DocumentationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a Documentation Control, given a window for the parent dialog.
        /// </summary>
        /// <param name="window">dialog containing documentation drawer.</param>
        public DocumentationControl(IProjectWindow window)
            : this()
        {
            // A null window is rejected after the controls are already built by the chained
            // constructor.
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
        }
#endregion
#region Properties
        /// <summary>
        /// Gets and sets the location to be displayed by this Documentation Control.
        /// </summary>
        public string BrowserUri
        {
            get
            {
                return mBrowser.Url.AbsoluteUri;
            }
            set
            {
                // A null location is ignored, and the page already shown stays in place.
                if (value != null)
                {
                    // Reset User Agent to default (urlmon.dll) + save original UserAgent
                    if (Environment.OSVersion.Platform != PlatformID.Unix)
                        UrlMkSetSessionOption(URLMON_OPTION_USERAGENT_REFRESH, null, 0, 0);

                    // Set user agent to MSIE
                    if (Environment.OSVersion.Platform != PlatformID.Unix)
                        UrlMkSetSessionOption(URLMON_OPTION_USERAGENT, "MSIE " + mBrowser.Version?.ToString(), 18, 0);
                    // Navigation comes after both session calls, so this request is sent with the
                    // user agent just set rather than the one from the previous page.
                    mBrowser.Navigate(value);
                }
            }
        }
#endregion
#region Override
        /// <summary>
        /// Releases the components and the WebBrowser.
        /// </summary>
        /// <param name="disposing">whether the DocumentationControl is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The browser is created outside the components container, so disposing that
                // container does not release it; it has to be disposed here.
                mBrowser.Dispose();
            }

            // Runs on both the disposing and finalizer paths, after the owned objects have been
            // released.
            base.Dispose(disposing);
        }
#endregion
#region Initialization
        /// <summary>
        /// This method is called from the constructor to initialize the UI components. 
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
            Name = "DocumentationControl";

            this.mBrowser = new System.Windows.Forms.WebBrowser();
            this.mBrowser.AllowNavigation = true;
            this.mBrowser.ObjectForScripting = true;
            this.mBrowser.Dock = DockStyle.Fill;
            this.mBrowser.ScriptErrorsSuppressed = true;

            this.Controls.Add(this.mBrowser);
            this.mBrowser.Refresh(WebBrowserRefreshOption.Completely);
        }
#endregion
    }
}
