using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTia.Automap.Core;
using AutomapAdmin.UI.Controls;

namespace AutomapAdmin.UI
{
	/// <summary>
	/// Dialog that edits a job script: the script text, with the variables that can be
	/// inserted into it listed beside it.
	/// </summary>
	public class ScriptEditorForm : BaseDialog
	{
		private ScriptEditor mScriptEditor;

		public ScriptEditorForm()
		{
			mScriptEditor = new ScriptEditor();
			mScriptEditor.Name = "mScriptEditor";
			mScriptEditor.Location = new Point(8, 8);
			ClientSize = new Size(mScriptEditor.Right + 8, mScriptEditor.Bottom + 8 + (ClientSize.Height - mOkButton.Top));
			mScriptEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(mScriptEditor);
			this.Name = "ScriptEditorForm";
			this.Text = "Edit Script";
			this.FormBorderStyle = FormBorderStyle.Sizable;
		}

		public string ScriptText
		{
			get { return mScriptEditor.ScriptText; }
			set { mScriptEditor.ScriptText = value; }
		}

		public ScriptVariableList VariableList
		{
			set { mScriptEditor.VariableList = value; }
		}
	}
}
