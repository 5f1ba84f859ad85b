using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
    public class BaseWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by every window. The icon is extracted from the entry assembly once, on the first
        /// window created outside design mode.
        /// </summary>
        private static System.Drawing.Icon s_AppIcon;
        
        [System.ComponentModel.Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public SyveTia.Common.Preferences Prefs
        {
            // Hidden from the designer so that it is never serialized into form code.
            get { return GuiPreferences.Preferences; }
        }

        /// <summary>
        /// Designates this project window id as opposed to others that may exist
        /// at the same time in the program. Saving the window size/position requires
        /// that this value be unique.
        /// </summary>
        [System.ComponentModel.DefaultValue(""),
        System.ComponentModel.Browsable(true)]
        public string WindowKey
        {
            get { return mWindowKey; }
            set { mWindowKey = value; }
        }
        private string mWindowKey = String.Empty;

        public BaseWindow()
        {
            // use the application icon for the window
            if (!this.DesignMode)
            {
                if (s_AppIcon == null)
                {
                    s_AppIcon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location);
                }
                this.Icon = s_AppIcon;
            }
            InitializeComponent();
            // most non-project windows set their own
            this.Text = System.Windows.Forms.Application.ProductName;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // BaseWindow
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(287, 97);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "BaseWindow";
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Object Lifetime and Related Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region IHelpHandler Methods
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            this.HandleHelp(PublisherApplication.Application.Help, hevent);
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Handles help for this window. Subclasses can override this behavior but should include
        /// calls to this base implementation.
        /// </summary>
        /// <param name="help"></param>
        /// <param name="hevent"></param>
        protected virtual void HandleHelp(ISyveTiaHelp help, HelpEventArgs hevent)
        {
        }
        #endregion

        #region Window Events
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch
            {
                // ignore any exceptions here as they are due to being unable to position the window
            }

            // loading this properly only works in design mode when the control is extended
            // otherwise, this must be done manually!
            if (!this.DesignMode)
            {
                // This runs after base.OnLoad, even when that call throws, so the saved size and
                // state replace those from the designer.
                LoadWindowPosition();
            }
        }

        #region Load/Save Position Preferences
        /// <summary>
        /// Loads the value for this window.
        /// The Window key must be specified before this is called to retrieve the value correctly.
        /// </summary>
        protected void LoadWindowPosition()
        {
            if (WindowKey != String.Empty)
            {
                Rectangle bounds = GetWindowPosition(WindowKey);
                // An empty rectangle means no saved value, or one that does not fit on a screen.
                // The designer bounds are then kept.
                if (!bounds.IsEmpty)
                {
                    switch (StartPosition)
                    {
                        case FormStartPosition.WindowsDefaultLocation:
                            // the location is chosen by Windows, only the size is restored
                            Size = bounds.Size;
                            break;
                        case FormStartPosition.CenterScreen:
                        case FormStartPosition.CenterParent:
                            // the location is centered, only the size is restored
                            Size = bounds.Size;
                            break;
                        case FormStartPosition.Manual:
                            // restore both size and location
                            Size = bounds.Size;
                            Location = bounds.Location;
                            break;
                        default:
                            // Windows chooses the bounds
                            break;
                    }
                }
            }
            // set the maximized state
            string windowState = Prefs.GetProperty(WindowKey + "State", String.Empty);
            if (!String.IsNullOrEmpty(windowState))
            {
                try
                {
                    // Better to use this since it is forward-compatible
                    System.Windows.Forms.FormWindowState state = (System.Windows.Forms.FormWindowState)Enum.Parse(typeof(System.Windows.Forms.FormWindowState), windowState, true);

                    WindowState = state;
                }
                catch
                {
                    // This can happen if a Preference file with an invalid value is obtained.
                }
            }
        }

        protected void SaveWindowPosition()
        {
            SaveWindowPosition(WindowKey);
        }

        protected void SaveWindowPosition(string windowKey)
        {
            if (windowKey != String.Empty)
            {
                // For a maximized window, RestoreBounds gives the normal bounds. A window
                // maximized on a 1920x1080 screen therefore saves its smaller restored rectangle,
                // not the full screen.
                Rectangle r = (WindowState == FormWindowState.Normal) ? Bounds : this.RestoreBounds;
                Prefs.SetRectangle(windowKey, r);
                // a minimized window is saved as normal
                FormWindowState tempState = (WindowState != FormWindowState.Minimized) ? WindowState : FormWindowState.Normal;
                Prefs.SetProperty(windowKey + "State", tempState);
            }
        }

        /// <summary>
        /// While the key is the name given by the window, only pass this method the required keyname. (i.e. from the Preferences class)
        /// These keys are constants that contain the proper preferences key paths.
        /// </summary>
        /// <param name="windowKey">Preference Key for this window</param>
        protected Rectangle GetWindowPosition(string windowKey)
        {
            if (windowKey != String.Empty)
            {
                // not found or invalid value (i.e. will not fit on any screen) will cause it to use the default position
                Rectangle r = Prefs.GetProperty(windowKey, this.Bounds);
                Screen s = Screen.FromRectangle(r);
                if (s.WorkingArea.Contains(r))
                {
                    return r;
                }
            }

            return new Rectangle();
        }
        #endregion

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The position is saved before the base raises Closing, so it is stored even if a
            // handler cancels the close.
            SaveWindowPosition();
            base.OnClosing(e);
        }
        #endregion
    }
}
