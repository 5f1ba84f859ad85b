/*
 * Shows a job's file tree next to a script box that edits the Script property of the selected
 * group node. The job is handed to the FilesEditor, and its selection events decide whether the
 * script box is bound and enabled. The box's editor button opens a larger script dialog that lists
 * variables.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AutomapAdmin.UI.Controls;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using SyveTia.Automap.Core;
using SyveTia.Common.WinUI;
using SyveTia.Automap.Core.Collections;

namespace AutomapAdmin.UI.Wizard.Panel
{
	public class FilesWizardPage : SyveTia.Common.InfragisticsNA.Controls.WizardPageBase
	{
		private FilesEditor mFilesEditor;

		#region Designer-created members
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.Misc.UltraLabel mInfoLabel;
		private UltraTextEditor mScriptTextEdit;
		private SyveTia.Common.WinUI.Splitter splitter1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        #endregion // Designer-created members

        public override string Title
		{
			get { return ResourceHelper.GetString(ResourceHelper.Strings.Documents); }
		}

		public FilesWizardPage(Job job)
		{
			InitializeComponent();

			// This is set after InitializeComponent, because the editor is created there.
			mFilesEditor.Job = job;
		}

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FilesWizardPage));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            mFilesEditor = new FilesEditor();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            mInfoLabel = new Infragistics.Win.Misc.UltraLabel();
            mScriptTextEdit = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            splitter1 = new SyveTia.Common.WinUI.Splitter();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mScriptTextEdit)).BeginInit();
            base.SuspendLayout();
            // 
            // mFilesEditor
            // 
            resources.ApplyResources(this.mFilesEditor, "mFilesEditor");
            this.mFilesEditor.Name = "mFilesEditor";
            this.mFilesEditor.AfterSelectionChanged += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.FileTree_SelectionChanged);
            // 
            // ultraLabel1
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Material;
            this.ultraGroupBox1.Controls.Add(this.mInfoLabel);
            this.ultraGroupBox1.Controls.Add(this.mScriptTextEdit);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.SupportThemes = false;
            // 
            // mInfoLabel
            // 
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Top;
            appearance3.TextVAlign = Infragistics.Win.VAlign.Top;
            this.mInfoLabel.Appearance = appearance3;
            this.mInfoLabel.BorderStyleOuter = UIElementBorderStyle.RaisedSoft;
            this.mInfoLabel.ImageSize = new System.Drawing.Size(14, 14);
            resources.ApplyResources(this.mInfoLabel, "mInfoLabel");
            this.mInfoLabel.Name = "mInfoLabel";
            // 
            // mScriptTextEdit
            // 
            this.mScriptTextEdit.AlwaysInEditMode = true;
            appearance4.TextTrimming = TextTrimming.Character;
            this.mScriptTextEdit.Appearance = appearance4;
            editorButton1.ButtonStyle = UIElementButtonStyle.FlatBorderless;
            resources.ApplyResources(editorButton1, "editorButton1");
            this.mScriptTextEdit.ButtonsRight.Add(editorButton1);
            resources.ApplyResources(this.mScriptTextEdit, "mScriptTextEdit");
            this.mScriptTextEdit.Name = "mScriptTextEdit";
            this.mScriptTextEdit.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.ScriptEdit_ButtonClick);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // FilesWizardPage
            // 
            this.Controls.Add(ultraGroupBox1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.mFilesEditor);
            resources.ApplyResources(this, "$this");
            this.Name = "FilesWizardPage";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mScriptTextEdit)).EndInit();
            base.ResumeLayout(false);

        }
        #endregion

        #region Event handlers

        private void FileTree_SelectionChanged(object sender, SelectEventArgs e)
		{
			NodeCollection selection = mFilesEditor.GetCurrentSelection();

			// Clearing the old binding first keeps the box from staying tied to the node that was
			// selected before.
			mScriptTextEdit.DataBindings.Clear();

			//if more than a single selection or no selection
			if (selection.Count > 1 || selection.Count == 0)
			{
				mScriptTextEdit.Enabled = false;
			}
			//otherwise, select the first item in collection
			else if (selection.Count == 1 && selection[0] is GroupNode)
			{
				GroupNode item = selection[0] as GroupNode;
				
				// This binds the box's text to the group's Script property, so edits in the box go
				// to that group.
				mScriptTextEdit.DataBindings.Add("Text", item, "Script");
				mScriptTextEdit.Enabled = true;
			}
			else
			{
				// A single selected node that is not a group also disables the box.
				mScriptTextEdit.Enabled = false;
			}
		}

		private void ScriptEdit_ButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			// The sender is the text editor whose button was clicked, so the dialog starts from
			// its current text.
			UltraTextEditor textEdit = sender as UltraTextEditor;

			using (ScriptEditorForm dialog = new ScriptEditorForm())
			{
				AutomapPreferences prefs = SyveTia.Common.SyveTiaContainerApplication.GetService<AutomapPreferences>();

				dialog.ScriptText = textEdit.Text;
				ScriptVariableList variableList = new ScriptVariableList();
				// The dialog lists the preference variables and then three more that exist only
				// for file-group scripts.
				variableList.AddRange(prefs.Variables.ScriptVariableCollection);
				variableList.ScriptVariableCollection.Add(new ScriptVariable("GroupName", ResourceHelper.GetString(ResourceHelper.Strings.GroupName)));
	            variableList.ScriptVariableCollection.Add(new ScriptVariable("FileListPath", ResourceHelper.GetString(ResourceHelper.Strings.FileListPath)));
                variableList.ScriptVariableCollection.Add(new ScriptVariable("FileListName", ResourceHelper.GetString(ResourceHelper.Strings.FileListName)));
                dialog.VariableList = variableList;

				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					// The text is replaced only when the dialog returns OK; cancelling keeps the
					// old script.
					textEdit.Text = dialog.ScriptText;
				}
			}
		}

		#endregion

	}
}
