/*
 * A user control that edits a folder path, or a file path when AllowFiles is set, through a text
 * editor and a browse button. Typing, dropping a file onto the editor, or picking in a dialog all
 * write into the editor's Value, and its ValueChanged handler copies the text into mPath and
 * raises PathChanged. Setting Path from code goes the other way, and the mSettingValue flag keeps
 * the echoed ValueChanged from updating mPath or raising the event a second time. The control's
 * height is held to the editor's height. ICustomTypeDescriptor is implemented for the designer and
 * mostly defers to TypeDescriptor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace SyveTia.Common.InfragisticsNA.Controls
{
	[DefaultProperty("Path")]
	[DefaultEvent("PathChanged")]
	public class PathEditControl : System.Windows.Forms.UserControl, ICustomTypeDescriptor
	{
		#region Private/protected member variables

		/// <summary>
		/// When false, only directories are accepted: dropped files are refused and the browse
		/// button opens a folder browser. When true, the browse button opens a file dialog and any
		/// dropped path is accepted.
		/// </summary>
		private bool mAllowFiles;

		/// <summary>
		/// Passed to the file dialog only, so it has no effect while AllowFiles is false.
		/// </summary>
		private string mFilter;
		/// <summary>
		/// Starting folder for either dialog. The folder browser starts at the current text instead
		/// when that text is an existing directory.
		/// </summary>
		private string mInitialBrowsePath;
		private string mPath;
		/// <summary>
		/// True only while the Path setter writes into the editor, so PathTextEdit_ValueChanged
		/// ignores that change.
		/// </summary>
		private bool mSettingValue;

		protected Infragistics.Win.UltraWinEditors.UltraTextEditor mPathTextEdit;
		protected Infragistics.Win.Misc.UltraButton mBrowseButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion
		#region Public properties

		[DefaultValue("")]
		public string Path
		{
			get
			{
				return mPath;
			}

			set
			{
				// Assigning the value it already holds does nothing, so no PathChanged is raised.
				if (mPath != value)
				{
					mSettingValue = true;
					mPath = value;
					mPathTextEdit.Value = value;
					mSettingValue = false;

					OnPathChanged();
				}
			}
		}

		[DefaultValue(false)]
		public bool AllowFiles
		{
			get
			{
				return mAllowFiles;
			}

			set
			{
				mAllowFiles = value;
			}
		}

		[Localizable(true)]
		[DefaultValue("")]
		public string FileFilter
		{
			get
			{
				return mFilter;
			}
			set
			{
				mFilter = value;
			}
		}

		[Category("Text Control")]
		public Infragistics.Win.AppearanceBase TextControlAppearance
		{
			get
			{
				// Hands out the editor's own appearance object, so TextTrimming below reads and
				// writes whatever object is assigned here.
				return mPathTextEdit.Appearance;
			}

			set
			{
				mPathTextEdit.Appearance = value;
			}
		}

		[Category("Browse Button")]
		public Infragistics.Win.UIElementButtonStyle BrowseButtonStyle
		{
			get
			{
				return mBrowseButton.ButtonStyle;
			}

			set
			{
				mBrowseButton.ButtonStyle = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(Infragistics.Win.TextTrimming.None)]
		public Infragistics.Win.TextTrimming TextTrimming
		{
			get
			{
				return mPathTextEdit.Appearance.TextTrimming;
			}

			set
			{
				mPathTextEdit.Appearance.TextTrimming = value;
			}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		public bool AlwaysInEditMode
		{
			get
			{
				return mPathTextEdit.AlwaysInEditMode;
			}

			set
			{
				mPathTextEdit.AlwaysInEditMode = value;
			}
		}

		[DefaultValue("")]
		public string InitialBrowsePath
		{
			get
			{
				return mInitialBrowsePath;
			}

			set
			{
				mInitialBrowsePath = value;
			}
		}

		#endregion
		#region Constructors

		public PathEditControl()
		{
			mAllowFiles = false;
			mPath = string.Empty;
			mFilter = string.Empty;

			// This call is required by the Win.Forms Designer.
			InitializeComponent();

			// Handlers are attached only after InitializeComponent, because the editor does not
			// exist before that call.
			mPathTextEdit.AllowDrop = true;
			mPathTextEdit.DragDrop += new System.Windows.Forms.DragEventHandler(this.PathTextEdit_DragDrop);
			mPathTextEdit.DragEnter += new System.Windows.Forms.DragEventHandler(this.PathTextEdit_DragEnter);
			mPathTextEdit.ValueChanged += new System.EventHandler(this.PathTextEdit_ValueChanged);
			mPathTextEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(PathTextEdit_KeyPress);

			// Lets the control clear Path when its data binding is removed, as handled in
			// DataBindings_CollectionChanged.
			this.DataBindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(DataBindings_CollectionChanged);

			mInitialBrowsePath = string.Empty;

			this.SetStyle
				(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		#endregion
		#region Startup and Shutdown

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathEditControl));
			this.mPathTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.mBrowseButton = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.mPathTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mPathTextEdit
			// 
			this.mPathTextEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.mPathTextEdit.Location = new System.Drawing.Point(0, 0);
			this.mPathTextEdit.Name = "mPathTextEdit";
			this.mPathTextEdit.Size = new System.Drawing.Size(280, 21);
			this.mPathTextEdit.TabIndex = 0;
			this.mPathTextEdit.SizeChanged += new System.EventHandler(this.TextSizeChanged);
			// 
			// mBrowseButton
			// 
			this.mBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.mBrowseButton.Appearance = appearance1;
			this.mBrowseButton.BackColor = System.Drawing.Color.Transparent;
			this.mBrowseButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsXPCommandButton;
			this.mBrowseButton.Location = new System.Drawing.Point(280, 0);
			this.mBrowseButton.Name = "mBrowseButton";
			this.mBrowseButton.Size = new System.Drawing.Size(32, 22);
			this.mBrowseButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.mBrowseButton.TabIndex = 1;
			this.mBrowseButton.Click += new System.EventHandler(this.ButtonClick);
			// 
			// PathEditControl
			// 
			this.Controls.Add(this.mPathTextEdit);
			this.Controls.Add(this.mBrowseButton);
			this.Name = "PathEditControl";
			this.Size = new System.Drawing.Size(312, 21);
			((System.ComponentModel.ISupportInitialize)(this.mPathTextEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Private implementation

		private bool PathIsFile(string path)
		{
			// Any path that FileUtil.IsDirectory does not report as a directory counts as a file.
			return !FileUtil.IsDirectory(path);
		}

		private void HandleDrop(UltraTextEditor textbox, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Only the first dropped item is used, and any others are ignored.
				string sDrop = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
				if (!mAllowFiles && PathIsFile(sDrop))
				{
					return;
				}

				// This goes through the editor's ValueChanged, so a drop updates Path and raises
				// PathChanged just as typing does.
				textbox.Value = sDrop;
			}
		}

		private void PathTextEdit_DragDrop(object sender, DragEventArgs e)
		{
			this.HandleDrop(mPathTextEdit, e);
		}

		private void PathTextEdit_DragEnter(object sender, DragEventArgs e)
		{
			// If the data is not a file drop, Effect is left unchanged. HandleDrop repeats the
			// same check when the drop actually happens.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string sDrop = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
				if (!mAllowFiles && PathIsFile(sDrop))
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				e.Effect = DragDropEffects.Link;
			}
		}

		/// <summary>
		/// A directory separator is always let through. A volume separator is let through only
		/// where OkToInsertVolumeSeparator allows it. Any other key, or a refused volume separator,
		/// must be a valid filename character or Enter, Tab or Backspace, or it is swallowed with a
		/// beep. For example, typing "C" and then ":" is accepted, but a second ":" later in "C:\a"
		/// is checked as a filename character.
		/// </summary>
		private void PathTextEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// the only time a volume separator should be allowed is as the second keystroke
			if (e.KeyChar != System.IO.Path.DirectorySeparatorChar
				&& (e.KeyChar != System.IO.Path.VolumeSeparatorChar
					|| !OkToInsertVolumeSeparator()))
			{
				if (!FileUtil.ValidFilenameCharacter(e.KeyChar)
					&& e.KeyChar != (char)Keys.Enter
					&& e.KeyChar != (char)Keys.Tab
					&& e.KeyChar != (char)Keys.Back)
				{
					e.Handled = true;

					SyveTia.Common.Windows.Sound.MessageBeep(SyveTia.Common.Windows.Sound.MessageBeepType.Exclamation);
				}
			}
		}

		private bool OkToInsertVolumeSeparator()
		{
			// The caret sits just after the first character (SelectionStart 1) and the text has no
			// volume separator yet, so at most one can be typed, and only in the drive-letter
			// position.
			return mPathTextEdit.Focused
				&& mPathTextEdit.SelectionStart == 1
				&& mPathTextEdit.Text.IndexOf(System.IO.Path.VolumeSeparatorChar) < 0;
		}

		private void ButtonClick(System.Object sender, System.EventArgs e)
		{
			CommonDialog dlgContainer = null;

			OpenFileDialog dlgContainerFile = null;
			FolderBrowserDialog dlgContainerFolder = null;

			// The dialog type depends on AllowFiles, and the same flag later decides which
			// dialog's result is read.
			if (mAllowFiles)
			{
				dlgContainerFile = new OpenFileDialog();
				dlgContainerFile.Multiselect = false;
				dlgContainerFile.Filter = mFilter;
				dlgContainerFile.FilterIndex = 0;
				dlgContainerFile.InitialDirectory = mInitialBrowsePath;
				dlgContainer = dlgContainerFile;
			}
			else
			{

				dlgContainerFolder = new FolderBrowserDialog();
				dlgContainerFolder.ShowNewFolderButton = true;
				dlgContainerFolder.Description = SyveTia.Common.InfragisticsNA.Resources.Strings.SelectFolder;
				dlgContainerFolder.SelectedPath = mInitialBrowsePath;

				// Prefers the text already typed when it names an existing directory. Any
				// exception from validating that text is swallowed, and the dialog then starts at
				// InitialBrowsePath.
				try
				{
					if (mPathTextEdit.Text.Length > 0
						&& FileUtil.IsPathValid(mPathTextEdit.Text)
						&& LongPathIO.DirectoryExists(mPathTextEdit.Text))
					{
						dlgContainerFolder.SelectedPath = mPathTextEdit.Text;
					}
				}
				catch
				{ }

				dlgContainer = dlgContainerFolder;
			}

			// FindForm gives the hosting form as the dialog's owner.
			bool bOK = DialogResult.OK == dlgContainer.ShowDialog(this.FindForm());

			if (bOK)
			{
				string filePath;
				if (mAllowFiles)
				{
					filePath = dlgContainerFile.FileName;
				}
				else
				{
					filePath = dlgContainerFolder.SelectedPath;
				}

				// Written through the editor, so ValueChanged updates Path and raises PathChanged.
				mPathTextEdit.Value = filePath;
			}
		}

		private void PathTextEdit_ValueChanged(object sender, System.EventArgs e)
		{
			if (!mSettingValue)
			{
				// Reads Text rather than Value, so mPath holds the editor's displayed string.
				mPath = mPathTextEdit.Text;
				OnPathChanged();
			}
		}

		#endregion
		#region Event notification

		protected void OnPathChanged()
		{
			// The null check covers the case where nobody has subscribed.
			if (mPathChangedEvent != null)
			{
				mPathChangedEvent(this, EventArgs.Empty);
			}
		}

		#endregion
		#region Events

		[Category("Property Changed")]
		public event EventHandler PathChanged
		{
			// The public event forwards to a private field, and OnPathChanged raises the event
			// through that field.
			add { this.mPathChangedEvent += value; }
			remove { this.mPathChangedEvent -= value; }
		}
		private event EventHandler mPathChangedEvent;

		#endregion

		private void DataBindings_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Runs on Refresh or Remove. If no binding for "Path" remains, the path is reset to
			// empty, which raises PathChanged when it was not already empty.
			if ((System.ComponentModel.CollectionChangeAction.Refresh == e.Action)
				|| (System.ComponentModel.CollectionChangeAction.Remove == e.Action))
			{
				if (this.DataBindings["Path"] == null)
				{
					this.Path = string.Empty;
				}
			}
		}

		private void TextSizeChanged(object sender, System.EventArgs e)
		{
			// make sure our height is the same as the text
			this.Height = mPathTextEdit.Height;
		}

		protected override void OnResize(System.EventArgs e)
		{
			// Any resize snaps the height back to the editor's height while leaving the width
			// free. The nested resize this causes finds the heights equal and stops.
			if (this.Height != mPathTextEdit.Height)
			{
				this.Height = mPathTextEdit.Height;
			}

			base.OnResize(e);
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			if (this.Height != mPathTextEdit.Height)
			{
				this.Height = mPathTextEdit.Height;
			}

			base.OnSizeChanged(e);
		}

		#region ICustomTypeDescriptor member functions

		public TypeConverter GetConverter()
		{
			// This interface needs to be implemented for the designer to display
			// the browse button for the Path property. For some reason, GetConverter
			// needs to return null.
			return null;
		}

		public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
		{
			// Passing true for noCustomTypeDesc makes TypeDescriptor skip this object's own
			// descriptor methods, which keeps these forwarding calls from looping back into
			// themselves.
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public string GetComponentName()
		{
			// GetComponentName, GetClassName and GetEditor all return null.
			return null;
		}

		public object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
		{
			return this;
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return TypeDescriptor.GetProperties(this, true);
		}

		public object GetEditor(System.Type editorBaseType)
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public string GetClassName()
		{
			return null;
		}

		#endregion

	}
}
