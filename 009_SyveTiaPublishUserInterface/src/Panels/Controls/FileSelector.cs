using System.ComponentModel;
using System.Windows.Forms;
using Project = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
    /// <summary>
    /// Edits a file path property with a path editor whose browsing starts in the project's user
    /// files folder.
    /// </summary>
    public class FileSelector : InheritedPropertyControl
    {
        #region Data Members
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public bool mIsMouseDownInNodeArea = false;

        private PathEditor mPathEditor;
		#endregion //Data Members

        #region Public Methods
        public FileSelector()
        {
            InitializeComponent();
            mInnerControls.Add(this.mPathEditor);
        }
        #endregion //Public Methods

		#region Override Methods
		/// <summary>
		/// Gets or sets the value of the property. Overriding properties need to set and return
		/// the appropriate value for the property they are editing.
		/// </summary>
		/// <value></value>
		public override string PropertyValue
		{
			// Reads Text but writes Value, so the getter returns whatever text is shown, including
			// typed text that was never committed as a value.
			get { return this.mPathEditor.Text; }
			set { this.mPathEditor.Value = value; }
		}
        #endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the list of file filters to be used with the path editor.
		/// </summary>
		/// <value>
		/// A list of file extensions.
		/// </value>
		[System.ComponentModel.Category("Publisher"), System.ComponentModel.DefaultValueAttribute(null)]
		public string[] FileFilter
		{
			get
			{
				return this.mPathEditor.FileFilter;
			}
			set
			{
				this.mPathEditor.FileFilter = value;
			}
		}

		/// <summary>
		/// Not currently used.  Always true.
		/// </summary>
		/// <value>
		/// True.
		/// </value>
		[System.ComponentModel.Category("Publisher"), System.ComponentModel.DefaultValueAttribute(true)]
		public bool DisplayFiles
		{
			// Always returns true, and the setter ignores its input, so setting this in the
			// designer has no effect.
			get
			{
				return true; 
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the path to start the browsing in.
		/// </summary>
		/// <value>
		/// The root path for the path editor.
		/// </value>
		[System.ComponentModel.Category("Publisher"), System.ComponentModel.DefaultValue("")]
		public string RootPath
		{
			get { return this.mPathEditor.RootPath; }
			set { this.mPathEditor.RootPath = value; }
		}
        #endregion
        
        #region Dispose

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
        #endregion //Dispose

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mPathEditor = new PathEditor();
            ((System.ComponentModel.ISupportInitialize)(this.mPathEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // mPathEditor
            // 
            this.mPathEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPathEditor.Location = new System.Drawing.Point(0, 0);
            this.mPathEditor.Name = "mPathEditor";
            this.mPathEditor.Size = new System.Drawing.Size(160, 22);
            this.mPathEditor.TabIndex = 0;
            this.mPathEditor.ValueChanged += new System.EventHandler(this.PathEditor_ValueChanged);
            // 
            // FileSelector
            // 
            this.Controls.Add(this.mPathEditor);
            this.Name = "FileSelector";
            this.Size = new System.Drawing.Size(160, 22);
            ((System.ComponentModel.ISupportInitialize)(this.mPathEditor)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion //Component Designer generated code

        #region Override Methods
        /// <summary>
        /// Must run with the base initialization in progress, because setting the text below raises
        /// ValueChanged, and the handler saves only when not initializing.
        /// </summary>
        public override bool Initialize(System.Collections.IDictionary values)
        {
            base.Initialize(values);

            string propVal = string.Empty;
            // A missing value key leaves the path empty, while a present value is converted with
            // ToString, so a null entry under that key throws.
            if (values.Contains(PropertyKeys.Value)) propVal = values[PropertyKeys.Value].ToString();
            this.mPathEditor.Text = propVal;

            // Without a project the root path is reset to empty instead of keeping the root from a
            // previously selected project, so browsing never starts in the wrong project's folder.
            Project project = values[PropertyKeys.Project] as Project;
            if (project != null)
            {
                this.mPathEditor.RootPath = project.UserFilesDirectory;
            }
            else
            {
                this.mPathEditor.RootPath = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// The value of the property control has been changed, notify the forms that something happened.
        /// </summary>
        private void PathEditor_ValueChanged(object sender, System.EventArgs e)
        {
            // Skipped during Initialize so that loading a stored value is not written back as a
            // user edit.
            if (!this.InInitialize)
            {
                //Notify the forms that a value has changed
                NotifyValueChanged();
                Save();
            }
        }

        /// <summary>
        /// Handles resizing for the path editor.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            if (this.mPathEditor != null)
            {
                // The path editor is docked to fill, but the size is copied explicitly too; the
                // null check covers OnSizeChanged calls made while InitializeComponent sets the
                // size, before the editor exists.
                this.mPathEditor.Size = this.Size;                
            }

            base.OnSizeChanged (e);
        }
        #endregion //Override Methods
    }
}
