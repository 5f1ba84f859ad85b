/*
 * Shows a logger's entries in a read-only rich text box, one coloured line per entry, and counts
 * errors, warnings and plain messages. Assigning Logger subscribes to the logger's
 * LogEntryAppended event and resets the counts. Entries raised on other threads are passed to the
 * UI thread before they are written. Colours, font and word wrap come from PublisherPreferences,
 * and each instance is added to LogControlRegistry when built and removed on dispose. A menu and a
 * button save, copy, select or clear the text, and clicking a link opens its target through the
 * shell.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Resources;
using Infragistics.Win.Misc;

namespace SyveTia.Publish.UserInterface.Controls
{
	public class LogControl : UserControl, ILoggerView
	{
		#region Static fields
		/// <summary>
		/// Each thread gets its own buffer, so there is no field initializer: it would run on one
		/// thread only, which is why GetBuffer creates the buffer lazily.
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smBuffer;
		#endregion

		#region Private data members
		private string mErrorPrefix;
		private string mWarningPrefix;
		private RichTextBox mTextEdit;
		private Logger mLogger;
		private int mErrorCount = 0;
		private int mWarnCount = 0;
		private int mMessageCount = 0;
		/// <summary>
		/// One delegate instance is kept so that Initialize and Dispose can remove exactly the
		/// handler that was added.
		/// </summary>
		private LogEntryAppendedEventHandler mLogEntryAppendedHandler;
		private UltraGroupBox mTopGroupBox;
		private UltraButton mSaveButton;
		private UltraLabel mLabel;
		private ContextMenu mContextMenu;
		private MenuItem menuItem4;
		private MenuItem menuItem6;
		private MenuItem mCopyMenuItem;
		private MenuItem mSelectAllMenuItem;
		private MenuItem mSaveMenuItem;
		private MenuItem mClearMenuItem;
		private Color mWarningColor;
		private Color mErrorColor;
		private ToolTip mLinkErrorToolTip;
		private System.ComponentModel.Container components;
		#endregion

		private static StringBuilder GetBuffer()
		{
			if (smBuffer == null)
				smBuffer = new StringBuilder();
			return smBuffer;
		}
	
		#region Overrides
		/// <summary>
		/// Text is redirected to the header label, so setting it retitles the log and does not
		/// touch the log text.
		/// </summary>
		public override string Text
		{
			get { return mLabel.Text; }
			set { mLabel.Text = value; }
		}
		#endregion
	
		#region Public properties
		public Logger Logger
		{
			get { return mLogger; }
			set { Initialize(value); }
		}

		public int ErrorCount
		{
			get { return mErrorCount; }
		}

		public int WarnCount
		{
			get { return mWarnCount; }
		}

		public int MessageCount
		{
			get { return mMessageCount; }
		}
		#endregion
	
		#region Constructors
		public LogControl()
		{
			InitializeComponent();

			// This must run after InitializeComponent, because it sets properties on mTextEdit.
			UpdateLogSettings();

			mLogEntryAppendedHandler = new LogEntryAppendedEventHandler(Logger_LogEntryAppended);
			mErrorPrefix = string.Format("[{0}] ", Strings.Error);
			mWarningPrefix = string.Format("[{0}] ", Strings.Warning);

			// Register this log in the singleton registry
			LogControlRegistry.Instance.Register(this);
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				
				// Always unregister this log view
				LogControlRegistry.Instance.Unregister(this);

				// Detaching stops the logger from holding a reference to this control and from
				// raising the event into it after disposal.
				if (mLogger != null)
					mLogger.LogEntryAppended -= mLogEntryAppendedHandler;
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogControl));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.mTextEdit = new System.Windows.Forms.RichTextBox();
			this.mContextMenu = new System.Windows.Forms.ContextMenu();
			this.mCopyMenuItem = new System.Windows.Forms.MenuItem();
			this.mClearMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mSelectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mSaveMenuItem = new System.Windows.Forms.MenuItem();
			this.mTopGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
			this.mSaveButton = new Infragistics.Win.Misc.UltraButton();
			this.mLabel = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.mTopGroupBox)).BeginInit();
			this.mTopGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mTextEdit
			// 
			resources.ApplyResources(this.mTextEdit, "mTextEdit");
			this.mTextEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mTextEdit.ContextMenu = this.mContextMenu;
			this.mTextEdit.HideSelection = false;
			this.mTextEdit.Name = "mTextEdit";
			this.mTextEdit.ReadOnly = true;
			this.mTextEdit.ShowSelectionMargin = true;
			this.mTextEdit.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.mTextEdit_LinkClicked);
			// 
			// mContextMenu
			// 
			this.mContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mCopyMenuItem,
			this.mClearMenuItem,
			this.menuItem4,
			this.mSelectAllMenuItem,
			this.menuItem6,
			this.mSaveMenuItem});
			// 
			// mCopyMenuItem
			// 
			this.mCopyMenuItem.Index = 0;
			resources.ApplyResources(this.mCopyMenuItem, "mCopyMenuItem");
			this.mCopyMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// mClearMenuItem
			// 
			this.mClearMenuItem.Index = 1;
			resources.ApplyResources(this.mClearMenuItem, "mClearMenuItem");
			this.mClearMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// mSelectAllMenuItem
			// 
			this.mSelectAllMenuItem.Index = 3;
			resources.ApplyResources(this.mSelectAllMenuItem, "mSelectAllMenuItem");
			this.mSelectAllMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// mSaveMenuItem
			// 
			this.mSaveMenuItem.Index = 5;
			resources.ApplyResources(this.mSaveMenuItem, "mSaveMenuItem");
			this.mSaveMenuItem.Click += new System.EventHandler(this.MenuItem_Click);
			// 
			// mTopGroupBox
			// 
			appearance1.BackColor = System.Drawing.SystemColors.Control;
			this.mTopGroupBox.Appearance = appearance1;
			this.mTopGroupBox.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedFlatLeft;
			this.mTopGroupBox.Controls.Add(this.mSaveButton);
			this.mTopGroupBox.Controls.Add(this.mLabel);
			resources.ApplyResources(this.mTopGroupBox, "mTopGroupBox");
			this.mTopGroupBox.Name = "mTopGroupBox";
			// 
			// mSaveButton
			// 
			resources.ApplyResources(this.mSaveButton, "mSaveButton");
			appearance2.BackColor = System.Drawing.Color.White;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlLight;
			appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
			appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mSaveButton.Appearance = appearance2;
			this.mSaveButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPButton;
			this.mSaveButton.Name = "mSaveButton";
			this.mSaveButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mSaveButton.Click += new System.EventHandler(this.Button_Click);
			// 
			// mLabel
			// 
			resources.ApplyResources(this.mLabel, "mLabel");
			appearance3.BackColor = System.Drawing.SystemColors.Control;
			appearance3.BackColor2 = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(appearance3, "appearance3");
			appearance3.TextTrimming = Infragistics.Win.TextTrimming.None;
			this.mLabel.Appearance = appearance3;
			this.mLabel.Name = "mLabel";
			this.mLabel.WrapText = false;
			// 
			// LogControl
			// 
			this.Controls.Add(this.mTextEdit);
			this.Controls.Add(this.mTopGroupBox);
			this.Name = "LogControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.mTopGroupBox)).EndInit();
			this.mTopGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Utility methods
		/// <summary>
		/// Invoke waits until the UI thread has cleared the text. The counters are left as they
		/// are.
		/// </summary>
		public void Reset()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(Reset));
				return;
			}

			mTextEdit.Clear();
		}

		/// <summary>
		/// Writes the messages as one line, appending up to 200 of them per chunk. For example,
		/// WriteError("x") passes the prefix and "x" and appends "[Error] x" plus a newline.
		/// </summary>
		private void WriteLog(Color color, params string[] messages)
		{
			StringBuilder buffer = LogControl.GetBuffer();
			for (int msgIndex = 0; msgIndex < messages.Length; msgIndex++)
			{
				buffer.Clear();

				// Build the string in sub-chunks to avoid reallocation of
				// the string buffer when writing lots of text
				for (int subIndex = 0; subIndex < 200 && msgIndex < messages.Length; subIndex++, msgIndex++)
					buffer.Append(messages[msgIndex]);

				if (buffer.Length > 0)
				{
					buffer.Append(Environment.NewLine);
					// The start of the new text is recorded so that only the appended range is
					// recoloured.
					int selectionStart = mTextEdit.TextLength;
					Color origColor = mTextEdit.SelectionColor;
					mTextEdit.AppendText(buffer.ToString());
					if (color != origColor)
					{
						mTextEdit.Select(selectionStart, mTextEdit.TextLength - selectionStart);
						mTextEdit.SelectionColor = color;
					}
					// Moving the caret to the end and restoring the old selection colour keeps
					// later appends from inheriting this colour.
					mTextEdit.Select(mTextEdit.TextLength, 0);
					if (color != origColor)
						mTextEdit.SelectionColor = origColor;
				}
			}
			buffer.Clear();
		}

		protected void WriteError(string text)
		{
			WriteLog(mErrorColor, mErrorPrefix, text);
		}

		protected void WriteWarning(string text)
		{
			WriteLog(mWarningColor, mWarningPrefix, text);
		}

		protected void WriteMessage(string text)
		{
			// Using the current selection colour makes color equal origColor, so WriteLog skips
			// the recolouring.
			WriteLog(mTextEdit.SelectionColor, text);
		}

		private void Initialize(Logger logger)
		{
			// Setting the same logger again changes nothing, so the counts are kept.
			if (mLogger == logger)
				return;

			if (mLogger != null)
				mLogger.LogEntryAppended -= mLogEntryAppendedHandler;

			mLogger = logger;
			mErrorCount = 0;
			mWarnCount = 0;
			mMessageCount = 0;

			if (logger != null)
				logger.LogEntryAppended += mLogEntryAppendedHandler;
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Empty messages are dropped before marshalling and are not counted. Severities other than
		/// these three are neither written nor counted.
		/// </summary>
		private void Logger_LogEntryAppended(LogEntry logEntry)
		{
			if (string.IsNullOrEmpty(logEntry.Message))
				return;
			if (InvokeRequired)
			{
				// BeginInvoke queues the same handler on the UI thread without blocking the
				// logging thread.
				BeginInvoke(mLogEntryAppendedHandler, logEntry);
				return;
			}

			switch (logEntry.Severity)
			{
				case Severity.Error:
					WriteError(logEntry.Message);
					mErrorCount++;
					break;
				case Severity.Warning:
					WriteWarning(logEntry.Message);
					mWarnCount++;
					break;
				case Severity.Message:
					WriteMessage(logEntry.Message);
					mMessageCount++;
					break;
			}
		}

		/// <summary>
		/// Saves the text without formatting. A cancelled dialog writes nothing, and any failure
		/// while opening or writing is swallowed.
		/// </summary>
		public void SaveLog()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.OverwritePrompt = false;
				dlg.AddExtension = true;
				dlg.Filter = Strings.TextFileFilter;
				try
				{
					if (dlg.ShowDialog(FindForm()) != DialogResult.Cancel)
					{
						using (Stream stream = dlg.OpenFile())
						{
							mTextEdit.SaveFile(stream, RichTextBoxStreamType.PlainText);
							stream.Close();
						}
					}
				}
				catch (Exception)
				{
					// ignore errors
				}
			}
		}

		private void Button_Click(object sender, EventArgs e)
		{
			if (sender == mSaveButton)
			{
				SaveLog();
			}
		}

		private void MenuItem_Click(object sender, EventArgs e)
		{
			if (sender == mSaveMenuItem)
			{
				SaveLog();
			}
			else
			if (sender == mCopyMenuItem)
			{
				mTextEdit.Copy();
			}
			else
			if (sender == mSelectAllMenuItem)
			{
				mTextEdit.SelectAll();
			}
			else
			if (sender == mClearMenuItem)
			{
				mTextEdit.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Colours are parsed with ColorTranslator.FromHtml, which accepts values like "#FF0000" or
		/// named colours. A new warning or error colour applies only to text appended after this
		/// call.
		/// </summary>
		internal void UpdateLogSettings()
		{
			PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			mTextEdit.BackColor = ColorTranslator.FromHtml(preferences.LogBackgroundColor);
			mTextEdit.ForeColor = ColorTranslator.FromHtml(preferences.LogForegroundColor);
			mWarningColor = ColorTranslator.FromHtml(preferences.LogWarningColor);
			mErrorColor = ColorTranslator.FromHtml(preferences.LogErrorColor);
			mTextEdit.WordWrap = preferences.LogWordWrap;
			mTextEdit.Font = new Font(preferences.LogFontName, preferences.LogFontSize);
		}

		private void mTextEdit_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			// If the shell cannot open the resolved target, a tooltip reports the failure instead
			// of an exception.
			string target = ResolveLinkTarget(e.LinkText);
			try
			{
				SyveTia.Common.Windows.ShellOpen.Start(new System.Diagnostics.ProcessStartInfo(target)
				{
					UseShellExecute = true
				});
			}
			catch (Exception)
			{
				ShowLinkError(e.LinkText, target);
			}
		}

		private static string ResolveLinkTarget(string linkText)
		{
			if (string.IsNullOrEmpty(linkText))
				return linkText;

			if (linkText.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string candidatePath = System.Text.RegularExpressions.Regex.Replace(linkText, @":\d+(:\d+)?$", "");
				try
				{
					Uri uri = new Uri(candidatePath);
					if (uri.IsFile)
						return uri.LocalPath;
				}
				catch
				{
				}
				return candidatePath;
			}

			return linkText;
		}

		private void ShowLinkError(string linkText, string target)
		{
			// One tooltip is created lazily and reused for every link error.
			if (mLinkErrorToolTip == null)
				mLinkErrorToolTip = new ToolTip();

			string extension = null;
			try
			{
				// GetExtension can throw on a malformed path, and in that case the extension line
				// is left out.
				extension = Path.GetExtension(target);
			}
			catch
			{
			}

			string message = "Could not open link target.";
			if (!string.IsNullOrEmpty(extension))
				message += Environment.NewLine + "File extension: " + extension;

			if (!string.IsNullOrEmpty(linkText))
			{
				// Links longer than 160 characters are cut to 160 and followed by "...".
				string trimmedLink = linkText.Length > 160 ? linkText.Substring(0, 160) + "..." : linkText;
				message += Environment.NewLine + trimmedLink;
			}

			// The tooltip appears 16 pixels below the cursor, in mTextEdit's coordinates, for 5000
			// ms.
			Point location = mTextEdit.PointToClient(Cursor.Position);
			location.Offset(0, 16);
			mLinkErrorToolTip.Show(message, mTextEdit, location, 5000);
		}
	}
}
