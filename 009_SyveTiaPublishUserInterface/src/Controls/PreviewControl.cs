/*
 * Shows a preview of one document as HTML inside a form. The HTML is generated on a background
 * worker while a status control with progress and a cancel button takes the place of the browser.
 * When generation finishes, the browser is created or shown again and pointed at a file URL.
 * Clicking inside the browser rebuilds a stack of rule elements, which is exposed through
 * ElementList and LastElementClicked and announced through ContextChanged. The document is set
 * once, in the constructor. After that, RefreshPreview starts either a new generation or a reload,
 * closing is refused while the document is generating, and disposal of the document closes the
 * form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.WebBrowser;
using SyveTia.Publish.Core.Preview;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
   /// <summary>
   /// Summary description for PreviewControl.
   /// </summary>
   public class PreviewControl : System.Windows.Forms.Form, IDocumentUI
   {
      #region Member Data

      /// <summary>
      /// The stack of HTML rules
      /// </summary>
      private Stack mRuleList;

      /// <summary>
      /// To monitor progress information
      /// </summary>
      private Progress mProgress = null;

      /// <summary>
      /// The key used to identify the doc in the file manager
      /// </summary>
      private string mKey;

      /// <summary>
      /// Are we generating? For sanity checks.
      /// </summary>
      private bool mGenerating = false;

      #endregion

      #region Events

      /// <summary>
      /// Occurs when the context of the preview has changed
      /// </summary>
      private event EventHandler mContextChanged;

      /// <summary>
      /// Occurs when the context of the preview has changed
      /// </summary>
      public event System.EventHandler ContextChanged
      {
         // Handlers are kept in the private delegate field, which is null-checked before each
         // raise, so the event is raised only when someone has subscribed.
         add { this.mContextChanged += value; }
         remove { this.mContextChanged -= value; }
      }

      /// <summary>
      /// Occurs when the preview has completed
      /// </summary>
      private event EventHandler mPreviewCompleteEvent;

      /// <summary>
      /// Occurs when the preview has completed
      /// </summary>
      public event System.EventHandler PreviewCompleted
      {
         add { this.mPreviewCompleteEvent += value; }
         remove { this.mPreviewCompleteEvent -= value; }
      }

      #endregion

      #region Properties

      /// <summary>
      /// The list of HTML rules in the web browser
      /// </summary>
      public HTMLElement[] ElementList
      {
         get
         {
            // Stack.CopyTo copies in pop order, so index 0 is the most recently pushed element.
            // After a click on E inside P inside G, the pushes are E, P, G and the array is [G, P,
            // E].
            HTMLElement[] newList = new HTMLElement[ ( mRuleList.Count ) ];
            this.mRuleList.CopyTo( newList, 0 );
            return newList;
         }
      }

      /// <summary>
      /// The last element clicked
      /// </summary>
      public HTMLElement LastElementClicked
      {
         get
         {
            HTMLElement element = null;

            // An empty stack gives null. Otherwise the last array slot holds the bottom of the
            // stack, which is the first element pushed by ElementClicked; in the E, P, G example
            // that is E.
            if ( mRuleList.Count > 0 )
            {
               element = ElementList[ ( mRuleList.Count - 1 ) ];
            }

            return element;
         }
      }

      /// <summary>
      /// The doc object being previewed
      /// </summary>
      internal PreviewDocument PreviewDocument
      {
         get { return this.mPreviewDocument; }
         set { SetPreviewDocument( value ); }
      }

      /// <summary>
      /// True if the web browser does not contain the most recent version
      /// of the preview. False, otherwise.
      /// </summary>
      public bool NeedsRefresh
      {
         get
         {
            bool isUpToDate = true;

            // With no document set, isUpToDate stays true, so NeedsRefresh reports false.
            if ( this.mPreviewDocument != null )
            {
               isUpToDate = this.mPreviewDocument.UpToDate();
            }

            return ( !isUpToDate );
         }
      }

      /// <summary>
      /// The URL of the html file to be displayed in the browser
      /// </summary>
      public string Url
      {
         get { return this.m_Url; }
      }


      #endregion

      #region Initialization Functions

      /// <summary>
      /// Default constructor for the PreviewControl
      /// </summary>
      public PreviewControl()
      {
         this.InitializeComponent();

         // The number passed is only the initial capacity; the stack grows as more elements are
         // pushed.
         this.mRuleList = new Stack( 10 );
         this.m_Url = String.Empty;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="PreviewControl"/> class.
      /// </summary>
      /// <param name="previewDoc">The document being previewed.</param>
      /// <param name="projectWindow">the project window to open help for</param>
      public PreviewControl( PreviewDocument previewDoc, ProjectWindow projectWindow ) :
         this()
      {
         // SetPreviewDocument must run before the next lines, because the key and the window title
         // read the document and mPreviewDocument.
         this.mProjectWindow = projectWindow;
         this.SetPreviewDocument( previewDoc );
         this.mKey = "Preview:" + previewDoc.Document.DocumentID;

         this.Text = System.IO.Path.GetFileName( this.mPreviewDocument.Document.Path );
         // The handler is kept in a field so that OnClosed can detach the same delegate from the
         // document's Disposed event.
         this.mPreviewDocumentDisposingEventHandler = new System.EventHandler( this.PreviewDoc_Disposing );
         previewDoc.Disposed += mPreviewDocumentDisposingEventHandler;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
      {
                    // Only when disposing from code are the designer components, the worker and
                    // the browser disposed. The fields are nulled so later null checks, such as
                    // the one in Focus, skip them.
                    if ( disposing )
                    {
                        if ( components != null )
                        {
                            components.Dispose();
                        }

                        // Clean up the BackGroundWorker thread worker
                        if ( this.mWorker != null )
                        {
                            this.mWorker.Dispose();
                            this.mWorker = null;
                        }

                        if ( this.mWebBrowser != null )
                        {
                            this.mWebBrowser.Dispose();
                            this.mWebBrowser = null;
                        }

                        this.mPreviewDocument = null;
                    }

                    // It's important that this happen last, since we want whatever derived from us to do its cleanup first
                    base.Dispose( disposing );
      }

      #endregion

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( PreviewControl ) );
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         this.mTopGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
         this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
         this.mDocumentLabel = new Infragistics.Win.Misc.UltraLabel();
         this.mRefresh = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
         this.mPreviewStatus = new SyveTia.Publish.UserInterface.Controls.PreviewStatusControl();
         this.mWorker = new System.ComponentModel.BackgroundWorker();
         this.mToolTip = new System.Windows.Forms.ToolTip( this.components );
         ( (System.ComponentModel.ISupportInitialize)( this.mTopGroupBox ) ).BeginInit();
         this.mTopGroupBox.SuspendLayout();
         this.SuspendLayout();
         //
         // mTopGroupBox
         //
         this.mTopGroupBox.AccessibleDescription = resources.GetString( "mTopGroupBox.AccessibleDescription" );
         this.mTopGroupBox.AccessibleName = resources.GetString( "mTopGroupBox.AccessibleName" );
         this.mTopGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mTopGroupBox.Anchor" ) ) );
         appearance1.BackColor = System.Drawing.SystemColors.ControlLightLight;
         appearance1.BackColor2 = System.Drawing.SystemColors.Control;
         this.mTopGroupBox.Appearance = appearance1;
         this.mTopGroupBox.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mTopGroupBox.BackgroundImage" ) ) );
         this.mTopGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Flat;
         this.mTopGroupBox.Controls.Add( this.ultraLabel1 );
         this.mTopGroupBox.Controls.Add( this.mDocumentLabel );
         this.mTopGroupBox.Controls.Add( this.mRefresh );
         this.mTopGroupBox.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mTopGroupBox.Dock" ) ) );
         this.mTopGroupBox.Enabled = ( (bool)( resources.GetObject( "mTopGroupBox.Enabled" ) ) );
         this.mTopGroupBox.Font = ( (System.Drawing.Font)( resources.GetObject( "mTopGroupBox.Font" ) ) );
         this.mTopGroupBox.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mTopGroupBox.ImeMode" ) ) );
         this.mTopGroupBox.Location = ( (System.Drawing.Point)( resources.GetObject( "mTopGroupBox.Location" ) ) );
         this.mTopGroupBox.Name = "mTopGroupBox";
         this.mTopGroupBox.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mTopGroupBox.RightToLeft" ) ) );
         this.mTopGroupBox.Size = ( (System.Drawing.Size)( resources.GetObject( "mTopGroupBox.Size" ) ) );
         this.mTopGroupBox.SupportThemes = false;
         this.mTopGroupBox.TabIndex = ( (int)( resources.GetObject( "mTopGroupBox.TabIndex" ) ) );
         this.mTopGroupBox.Text = resources.GetString( "mTopGroupBox.Text" );
         this.mToolTip.SetToolTip( this.mTopGroupBox, resources.GetString( "mTopGroupBox.ToolTip" ) );
         this.mTopGroupBox.Visible = ( (bool)( resources.GetObject( "mTopGroupBox.Visible" ) ) );
         //
         // ultraLabel1
         //
         this.ultraLabel1.AccessibleDescription = resources.GetString( "ultraLabel1.AccessibleDescription" );
         this.ultraLabel1.AccessibleName = resources.GetString( "ultraLabel1.AccessibleName" );
         this.ultraLabel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "ultraLabel1.Anchor" ) ) );
         appearance3.BackColor = System.Drawing.Color.White;
         appearance3.BackColor2 = System.Drawing.SystemColors.Control;
         appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
         this.ultraLabel1.Appearance = appearance3;
         this.ultraLabel1.AutoSize = ( (bool)( resources.GetObject( "ultraLabel1.AutoSize" ) ) );
         this.ultraLabel1.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "ultraLabel1.BackgroundImage" ) ) );
         this.ultraLabel1.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "ultraLabel1.Dock" ) ) );
         this.ultraLabel1.Enabled = ( (bool)( resources.GetObject( "ultraLabel1.Enabled" ) ) );
         this.ultraLabel1.Font = ( (System.Drawing.Font)( resources.GetObject( "ultraLabel1.Font" ) ) );
         this.ultraLabel1.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "ultraLabel1.ImeMode" ) ) );
         this.ultraLabel1.Location = ( (System.Drawing.Point)( resources.GetObject( "ultraLabel1.Location" ) ) );
         this.ultraLabel1.Name = "ultraLabel1";
         this.ultraLabel1.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "ultraLabel1.RightToLeft" ) ) );
         this.ultraLabel1.Size = ( (System.Drawing.Size)( resources.GetObject( "ultraLabel1.Size" ) ) );
         this.ultraLabel1.TabIndex = ( (int)( resources.GetObject( "ultraLabel1.TabIndex" ) ) );
         this.ultraLabel1.Text = resources.GetString( "ultraLabel1.Text" );
         this.mToolTip.SetToolTip( this.ultraLabel1, resources.GetString( "ultraLabel1.ToolTip" ) );
         this.ultraLabel1.Visible = ( (bool)( resources.GetObject( "ultraLabel1.Visible" ) ) );
         //
         // mDocumentLabel
         //
         this.mDocumentLabel.AccessibleDescription = resources.GetString( "mDocumentLabel.AccessibleDescription" );
         this.mDocumentLabel.AccessibleName = resources.GetString( "mDocumentLabel.AccessibleName" );
         this.mDocumentLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mDocumentLabel.Anchor" ) ) );
         appearance2.BackColor = System.Drawing.Color.White;
         appearance2.BackColor2 = System.Drawing.SystemColors.Control;
         appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
         appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
         this.mDocumentLabel.Appearance = appearance2;
         this.mDocumentLabel.AutoSize = ( (bool)( resources.GetObject( "mDocumentLabel.AutoSize" ) ) );
         this.mDocumentLabel.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mDocumentLabel.BackgroundImage" ) ) );
         this.mDocumentLabel.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mDocumentLabel.Dock" ) ) );
         this.mDocumentLabel.Enabled = ( (bool)( resources.GetObject( "mDocumentLabel.Enabled" ) ) );
         this.mDocumentLabel.Font = ( (System.Drawing.Font)( resources.GetObject( "mDocumentLabel.Font" ) ) );
         this.mDocumentLabel.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mDocumentLabel.ImeMode" ) ) );
         this.mDocumentLabel.Location = ( (System.Drawing.Point)( resources.GetObject( "mDocumentLabel.Location" ) ) );
         this.mDocumentLabel.Name = "mDocumentLabel";
         this.mDocumentLabel.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mDocumentLabel.RightToLeft" ) ) );
         this.mDocumentLabel.Size = ( (System.Drawing.Size)( resources.GetObject( "mDocumentLabel.Size" ) ) );
         this.mDocumentLabel.TabIndex = ( (int)( resources.GetObject( "mDocumentLabel.TabIndex" ) ) );
         this.mDocumentLabel.Text = resources.GetString( "mDocumentLabel.Text" );
         this.mToolTip.SetToolTip( this.mDocumentLabel, resources.GetString( "mDocumentLabel.ToolTip" ) );
         this.mDocumentLabel.Visible = ( (bool)( resources.GetObject( "mDocumentLabel.Visible" ) ) );
         //
         // mRefresh
         //
         this.mRefresh.AccessibleDescription = resources.GetString( "mRefresh.AccessibleDescription" );
         this.mRefresh.AccessibleName = resources.GetString( "mRefresh.AccessibleName" );
         this.mRefresh.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mRefresh.Anchor" ) ) );
         this.mRefresh.BackColor = System.Drawing.Color.Transparent;
         this.mRefresh.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mRefresh.BackgroundImage" ) ) );
         this.mRefresh.BorderShadowColor = System.Drawing.Color.Empty;
         this.mRefresh.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mRefresh.Dock" ) ) );
         this.mRefresh.Enabled = ( (bool)( resources.GetObject( "mRefresh.Enabled" ) ) );
         this.mRefresh.Font = ( (System.Drawing.Font)( resources.GetObject( "mRefresh.Font" ) ) );
         this.mRefresh.Image = ( (object)( resources.GetObject( "mRefresh.Image" ) ) );
         this.mRefresh.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mRefresh.ImeMode" ) ) );
         this.mRefresh.Location = ( (System.Drawing.Point)( resources.GetObject( "mRefresh.Location" ) ) );
         this.mRefresh.Name = "mRefresh";
         this.mRefresh.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mRefresh.RightToLeft" ) ) );
         this.mRefresh.Size = ( (System.Drawing.Size)( resources.GetObject( "mRefresh.Size" ) ) );
         this.mRefresh.TabIndex = ( (int)( resources.GetObject( "mRefresh.TabIndex" ) ) );
         this.mRefresh.Text = resources.GetString( "mRefresh.Text" );
         this.mToolTip.SetToolTip( this.mRefresh, resources.GetString( "mRefresh.ToolTip" ) );
         this.mRefresh.Visible = ( (bool)( resources.GetObject( "mRefresh.Visible" ) ) );
         this.mRefresh.Click += new System.EventHandler( this.Refresh_Click );
         //
         // mPreviewStatus
         //
         this.mPreviewStatus.AccessibleDescription = resources.GetString( "mPreviewStatus.AccessibleDescription" );
         this.mPreviewStatus.AccessibleName = resources.GetString( "mPreviewStatus.AccessibleName" );
         this.mPreviewStatus.Anchor = ( (System.Windows.Forms.AnchorStyles)( resources.GetObject( "mPreviewStatus.Anchor" ) ) );
         this.mPreviewStatus.AutoScroll = ( (bool)( resources.GetObject( "mPreviewStatus.AutoScroll" ) ) );
         this.mPreviewStatus.AutoScrollMargin = ( (System.Drawing.Size)( resources.GetObject( "mPreviewStatus.AutoScrollMargin" ) ) );
         this.mPreviewStatus.AutoScrollMinSize = ( (System.Drawing.Size)( resources.GetObject( "mPreviewStatus.AutoScrollMinSize" ) ) );
         this.mPreviewStatus.BackColor = System.Drawing.Color.White;
         this.mPreviewStatus.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "mPreviewStatus.BackgroundImage" ) ) );
         this.mPreviewStatus.Dock = ( (System.Windows.Forms.DockStyle)( resources.GetObject( "mPreviewStatus.Dock" ) ) );
         this.mPreviewStatus.Enabled = ( (bool)( resources.GetObject( "mPreviewStatus.Enabled" ) ) );
         this.mPreviewStatus.Font = ( (System.Drawing.Font)( resources.GetObject( "mPreviewStatus.Font" ) ) );
         this.mPreviewStatus.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "mPreviewStatus.ImeMode" ) ) );
         this.mPreviewStatus.Location = ( (System.Drawing.Point)( resources.GetObject( "mPreviewStatus.Location" ) ) );
         this.mPreviewStatus.Name = "mPreviewStatus";
         this.mPreviewStatus.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "mPreviewStatus.RightToLeft" ) ) );
         this.mPreviewStatus.Size = ( (System.Drawing.Size)( resources.GetObject( "mPreviewStatus.Size" ) ) );
         this.mPreviewStatus.TabIndex = ( (int)( resources.GetObject( "mPreviewStatus.TabIndex" ) ) );
         this.mToolTip.SetToolTip( this.mPreviewStatus, resources.GetString( "mPreviewStatus.ToolTip" ) );
         this.mPreviewStatus.Visible = ( (bool)( resources.GetObject( "mPreviewStatus.Visible" ) ) );
         this.mPreviewStatus.CancelClicked += new System.EventHandler( this.CancelClicked );
         //
         // mWorker
         //
         this.mWorker.WorkerReportsProgress = false;
         this.mWorker.WorkerSupportsCancellation = false;
         this.mWorker.DoWork += new System.ComponentModel.DoWorkEventHandler( this.Worker_DoWork );
         this.mWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler( this.Worker_RunWorkerCompleted );
         //
         // PreviewControl
         //
         this.AccessibleDescription = resources.GetString( "$this.AccessibleDescription" );
         this.AccessibleName = resources.GetString( "$this.AccessibleName" );
         this.AutoScroll = ( (bool)( resources.GetObject( "$this.AutoScroll" ) ) );
         this.AutoScrollMargin = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMargin" ) ) );
         this.AutoScrollMinSize = ( (System.Drawing.Size)( resources.GetObject( "$this.AutoScrollMinSize" ) ) );
         this.BackColor = System.Drawing.Color.White;
         this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
         this.Controls.Add( this.mPreviewStatus );
         this.Controls.Add( this.mTopGroupBox );
         this.Enabled = ( (bool)( resources.GetObject( "$this.Enabled" ) ) );
         this.Font = ( (System.Drawing.Font)( resources.GetObject( "$this.Font" ) ) );
         this.ImeMode = ( (System.Windows.Forms.ImeMode)( resources.GetObject( "$this.ImeMode" ) ) );
         this.Location = ( (System.Drawing.Point)( resources.GetObject( "$this.Location" ) ) );
         this.Name = "PreviewControl";
         this.RightToLeft = ( (System.Windows.Forms.RightToLeft)( resources.GetObject( "$this.RightToLeft" ) ) );
         this.Size = ( (System.Drawing.Size)( resources.GetObject( "$this.Size" ) ) );
         this.mToolTip.SetToolTip( this, resources.GetString( "$this.ToolTip" ) );
         ( (System.ComponentModel.ISupportInitialize)( this.mTopGroupBox ) ).EndInit();
         this.mTopGroupBox.ResumeLayout( false );
         this.ResumeLayout( false );

      }
      #endregion Windows Form Designer generated code

      #region IDocumentUI Members

      /// <summary>
      /// Gets the full path of the document being displayed.
      /// </summary>
      public string Path
      {
         // Returns an empty string rather than the document path, which is shown in mDocumentLabel
         // instead.
         get { return String.Empty; }
      }

      /// <summary>
      /// Gets the unique (relative to the application) key of the document being managed.
      /// </summary>
      public string Key
      {
         // Built in the constructor as "Preview:" followed by the document ID.
         get { return this.mKey; }
      }

      /// <summary>
      /// Gets the control associated with the document this interface provides UI services for
      /// </summary>
      public Control Control
      {
         get { return this; }
      }

      /// <summary>
      /// Are we generating? If so, opening will fail
      /// </summary>
      public bool Generating
      {
         get { return ( this.mGenerating ); }
      }

      #region IDocumentUI methods

      /// <summary>
      /// This calls Form.Close, which OnClosing may cancel, yet true is returned in every case.
      /// </summary>
      bool IDocumentUI.Close()
      {
         this.Close();
         return true;
      }

      /// <summary>
      /// The browser exists only after the first DisplayBrowser(true), so before that this call
      /// does nothing.
      /// </summary>
      void IDocumentUI.Focus()
      {
         if ( this.mWebBrowser != null )
         {
            this.mWebBrowser.FocusBrowser();
         }
      }

      /// <summary>
      /// Shows or hides the web browser, creating it when first shown
      /// </summary>
      private void DisplayBrowser( bool visible )
      {
         // The first request to show creates the browser, wires up its click event, docks it to
         // fill the form and brings it in front of the other controls. Later calls only show or
         // hide it.
         if ( visible && this.mWebBrowser == null )
         {
            this.mWebBrowser = new SyveTia.Publish.UserInterface.WebBrowser.WebBrowser();
            this.mWebBrowser.ElementClicked += new SyveTia.Publish.UserInterface.WebBrowser.ElementClickedEventHandler( this.ElementClicked );
            this.mWebBrowser.Dock = DockStyle.Fill;
            this.mWebBrowser.TabStop = true;
            this.Controls.Add( this.mWebBrowser );
            this.mWebBrowser.BringToFront();

            this.mRefresh.Visible = true;

            this.mWebBrowser.Focus();
         }
         else if ( !visible && this.mWebBrowser != null )
         {
            // Hiding the browser empties the rule stack and raises ContextChanged, so listeners
            // read an empty ElementList while generation runs.
            this.mRefresh.Visible = false;
            this.mWebBrowser.Hide();
            // Clear the rule list when we are not in display mode
            this.mRuleList.Clear();

            if ( this.mContextChanged != null )
            {
               this.mContextChanged( this, new EventArgs() );
            }
         }
         else if ( visible && this.mWebBrowser != null )
         {
            this.mRefresh.Visible = true;
            this.mWebBrowser.Show();
         }

         // The status control always takes the opposite visibility of the request, including when
         // a hide is asked before any browser exists.
         this.mPreviewStatus.Visible = !visible;
      }

      #endregion

      #endregion

      #region Public Functions

      /// <summary>
      /// Attempts to cause the HTML Preview document to be regenerated and displayed.
      /// </summary>
      public void RefreshPreview()
      {
         // Make sure we have a document to preview
         if ( this.mPreviewDocument == null || this.mPreviewDocument.Generating )
         {
            // Nothing happens when there is no document or when the document is already
            // generating.
            return;
         }

         if ( this.NeedsRefresh )
         {
            // Stale content hides the browser, shows the progress status and starts the worker.
            // Worker_RunWorkerCompleted later clears mGenerating and shows the browser again.
            this.DisplayBrowser( false );
            this.mGenerating = true;
            this.mWorker.RunWorkerAsync();
         }
         else
         {
            // Just reload the HTML file
            if ( this.mPreviewDocument.HTMLUpToDate() )
            {
               this.DisplayBrowser( true );

               // Now refresh the browser
               if ( this.mWebBrowser.Url == null || this.mWebBrowser.Url == string.Empty )
               {
                  this.mWebBrowser.Url = this.Url;
               }
               else
               {
                  this.mWebBrowser.Reload();
               }
            }
         }
      }

      #endregion

      #region Private Functions

      /// <summary>
      /// Sets the preview doc.
      /// </summary>
      /// <param name="newPreviewDocument">The new preview document.</param>
      private void SetPreviewDocument( PreviewDocument newPreviewDocument )
      {
         if ( this.mPreviewDocument != null )
         {
            // The document can be set only once; a second call throws whether or not the new value
            // is null.
            throw new Exception( "Document is already set for preview control" );
         }

         this.mPreviewDocument = newPreviewDocument;
         if ( this.mPreviewDocument != null )
         {
            this.mDocumentLabel.Text = this.mPreviewDocument.Document.Path;
         }

         StringBuilder url = new StringBuilder( 255 );

         // Start with the "file://" scheme and "/" hirearchchial delimiter
         url.Append( Uri.UriSchemeFile );
         url.Append( Uri.SchemeDelimiter );
         url.Append( '/' );

         // Append HTML path
         url.Append( this.mPreviewDocument.HTMLPath );

         // URI's don't normally use backslashes, but on Win32 they are used.
         url.Replace( '\\', '/' );

         // The URL is computed once here and never changes afterward, because the document cannot
         // be replaced.
         this.m_Url = url.ToString();
      }

      #region Worker Thread Functions

      /// <summary>
      /// Worker doer for async generation
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
      private void Worker_DoWork( object sender, DoWorkEventArgs e )
      {
         // mProgress is published in the field so that CancelClicked on the UI thread can set its
         // abort flag. The using block disposes it when the work ends, and the field is cleared
         // after that.
         using ( Progress monitor = this.mProgress = new Progress() )
         {
            try
            {
               // Percentage updates raised during generation go straight to the status control's
               // handler.
               this.mProgress.PercentageChanged += mPreviewStatus.PercentageChangedHandler;

               // This captures the state before generating. WasGenerated ends up true when the
               // HTML was out of date before Generate ran.
               bool wasGenerated = mPreviewDocument.HTMLUpToDate();

               mPreviewDocument.Generate( this.mProgress );

               ProgessInfo info;
               // Abort is read after Generate returns, so a cancel that arrives mid-run is
               // reported here.
               info.Aborted = mProgress.Abort;
               info.WasGenerated = !wasGenerated;
               e.Result = info;
            }
            catch ( Exception ex )
            {
               // Exceptions are not rethrown. They travel back as the result, and the completed
               // handler shows them to the user.
               e.Result = ex;
            }
         }

         this.mProgress = null;
      }

      /// <summary>
      /// Handles the RunWorkerCompleted event of the Worker control.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
      private void Worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
      {
         if ( this.InvokeRequired )
         {
            // If this runs on another thread, it is re-invoked on the UI thread and the current
            // call returns.
            this.Invoke( new RunWorkerCompletedEventHandler( this.Worker_RunWorkerCompleted ), new object[] { sender, e } );
            return;
         }

         // These steps run before the result is examined. On failure or abort, the browser is
         // therefore already visible and the status control already reset.
         this.mGenerating = false;
         this.DisplayBrowser( true );
         this.mPreviewStatus.Reset();

         if ( e.Result is Exception )
         {
            // The whole exception chain is turned into text and shown in a modal box, and
            // PreviewCompleted is not raised.
            string exceptionMsg = WWException.ExceptionChainToString( e.Result as Exception );
            MessageBox.Show( this, exceptionMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand );
            return;
         }

         ProgessInfo info = ( (ProgessInfo)e.Result );

         if ( info.Aborted )
         {
            // An aborted generation disposes this form and returns without raising
            // PreviewCompleted.
            Dispose();
            return;
         }

         // The browser URL is compared ordinally, ignoring case. A different URL navigates by
         // setting Path; the same URL only reloads.
         if ( String.Compare( this.mWebBrowser.Url, this.Url, StringComparison.OrdinalIgnoreCase ) != 0 )
         {
            this.mWebBrowser.Path = this.Url;
         }
         else
         {
            this.mWebBrowser.Reload();
         }

         if ( this.mPreviewCompleteEvent != null )
         {
            // Raised only after a successful generation has been loaded into the browser.
            this.mPreviewCompleteEvent( this, new EventArgs() );
         }
      }

      #endregion

      /// <summary>
      /// Handles a click on an element in the browser.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="args">The args.</param>
      private void ElementClicked( object sender, ElementClickedEventArgs args )
      {
         // Clear the item
         this.mRuleList.Clear();

         // The clicked element is pushed only when its type is defined, so an undefined click may
         // leave a parent at the bottom of the stack.
         if ( args.Element.Type != RuleType.Undefined )
         {
            this.mRuleList.Push( args.Element );
         }

         //  Parent elements
         for ( HTMLElement parentElement = args.Element.Parent;
            parentElement != null; parentElement = parentElement.Parent )
         {
            // Every ancestor up to the root is visited. Only defined ancestors that are not
            // already on the stack are pushed, so the outermost ancestor ends up on top.
            if ( ( parentElement.Type != RuleType.Undefined ) && !( this.mRuleList.Contains( parentElement ) ) )
            {
               this.mRuleList.Push( parentElement );
            }
         }

         if ( this.mContextChanged != null )
         {
            this.mContextChanged( this, new EventArgs() );
         }
      }

      /// <summary>
      /// Put the progress bar in the center of the window.
      /// </summary>
      /// <param name="levent">The <see cref="System.Windows.Forms.LayoutEventArgs"/> instance containing the event data.</param>
      protected override void OnLayout( LayoutEventArgs levent )
      {
         // The status control is centred and kept below the top group box. For example, with a
         // form of 800x600, a status control of 200x100 and a box height of 40, the result is x =
         // 300 and y = 250. If the form were 150 high, y would be 25 and is raised to 40.
         Size indicator = mPreviewStatus.Size;
         Size thisSize = this.Size;
         int top = this.mTopGroupBox.Size.Height;
         int left = 0;

         int x = thisSize.Width / 2 - indicator.Width / 2;
         int y = thisSize.Height / 2 - indicator.Height / 2;

         // A status control wider than the form gives a negative x, which is clamped to 0.
         x = Math.Max( left, x );
         y = Math.Max( top, y );

         this.mPreviewStatus.Location = new Point( x, y );

         base.OnLayout( levent );
      }

      /// <summary>
      /// Cancel clicked
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void CancelClicked( object sender, EventArgs e )
      {
         // mProgress is non-null only while Worker_DoWork is running, so a cancel at any other
         // time is ignored.
         if ( this.mProgress != null )
         {
            this.mProgress.SetAbort( true );
         }
      }

      /// <summary>
      /// Refreshes the preview
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void Refresh_Click( object sender, EventArgs e )
      {
         // Clicks on the refresh image are ignored while this control's own generation is running.
         if ( !this.Generating )
         {
            this.RefreshPreview();
         }
      }

      /// <summary>
      /// Closes the control when the preview document is disposed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void PreviewDoc_Disposing( object sender, EventArgs e )
      {
         // The form closes itself when the document is disposed. OnClosing can still cancel this
         // if the document reports that it is generating.
         this.Close();
      }

      /// <summary>
      /// Raises the Closing event.
      /// </summary>
      protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
      {
         // The base event is raised first, and then the close is cancelled whenever the document
         // is still generating, whatever the base handlers decided.
         base.OnClosing( e );

         // Don't let them close the document while we are generating it.
         if ( this.mPreviewDocument.Generating == true )
         {
            e.Cancel = true;
         }
      }

      /// <summary>
      /// Raises the Closed event.
      /// </summary>
      protected override void OnClosed( System.EventArgs e )
      {
         // The handler attached in the constructor is detached here, so a disposed document no
         // longer calls back into a closed form.
         this.mPreviewDocument.Disposed -= this.mPreviewDocumentDisposingEventHandler;

         base.OnClosed( e );
      }

      #endregion

      #region Private Data

      /// <summary>
      /// Created lazily by DisplayBrowser; null until the first time the browser is shown and again
      /// after Dispose.
      /// </summary>
      private SyveTia.Publish.UserInterface.WebBrowser.WebBrowser mWebBrowser;
      private UltraLabel mDocumentLabel;
      private PreviewDocument mPreviewDocument;
      /// <summary>
      /// The file URL produced by SetPreviewDocument. It is empty only until that method has run.
      /// </summary>
      private String m_Url;

      private UltraLabel ultraLabel1;
      private PreviewStatusControl mPreviewStatus;
      private UltraGroupBox mTopGroupBox;

      // Designer container for components
      private System.ComponentModel.IContainer components = null;

      // Runs the generation asynchronously
      private System.ComponentModel.BackgroundWorker mWorker;

      // Used to display help
      private SyveTia.Publish.UserInterface.Dialogs.ProjectWindow mProjectWindow;

      // Refresh
      private UltraPictureBox mRefresh;
      private ToolTip mToolTip;
      /// <summary>
      /// The same delegate instance is added in the constructor and removed in OnClosed.
      /// </summary>
      private System.EventHandler mPreviewDocumentDisposingEventHandler;

      #region ProgessInfo structure
      /// <summary>
      /// Threaded method should throw Exception or ProgessInfo
      /// </summary>
      private struct ProgessInfo
      {
         /// <summary>
         /// Set from the Progress abort flag after Generate returns. When it is true, the completed
         /// handler disposes the form.
         /// </summary>
         public bool Aborted;
         public bool WasGenerated;
      }
      #endregion


      #endregion

      protected override void OnHelpRequested( HelpEventArgs hevent )
      {
         // This opens the preview help topic through the project window passed to the constructor.
         ResourceUtil.DisplayDockableHelp( this.mProjectWindow,
            PublisherApplication.Application.Help, HelpTopics.Preview );

         // This stops the HelpRequested event source from 
         // propogating up the parent chain of the control
         hevent.Handled = true;

         // Handled is set before the base call, so the help request does not travel up to parent
         // controls.
         base.OnHelpRequested( hevent );
      }

      #region IActivate Members

      void IDocumentUI.Activate()
      {
         // This forwards the interface call to Form.Activate, which brings this form to the front.
         this.Activate();
      }

      #endregion
   }
}
