/*
 * Shows the deploy-destination editor inside a fixed-size dialog and adds a gray note beneath it
 * saying where those destinations live. The constructor builds the designer layout first and then
 * inserts the note, shrinking the group box to make room for it. The note's text comes from the
 * form's resources, with a built-in English fallback. Pressing OK has the editor save.
 */
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using SyveTia.Common.InfragisticsNA.Controls;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Deployment;
using SyveTia.Publish.UserInterface;

namespace AutomapAdmin.UI
{
	public class DeployEditorForm : BaseDialog
	{
		private AutomapAdmin.UI.Controls.DeployEditor mDeployEditor;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private System.ComponentModel.IContainer components;

		public DeployEditorForm()
		{
			// InitializeComponent must run first, because InitScopeNote reads the group box's
			// width and bounds, which are set when the resources are applied.
			InitializeComponent();

			InitScopeNote();
		}

		/// <summary>
		/// Documents that the destinations this dialog edits are shared with Designer and Express, and
		/// that a job defining a destination of the same name inline wins over the local one.
		/// </summary>
		private void InitScopeNote()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditorForm));

			System.Windows.Forms.Label scopeNote = new System.Windows.Forms.Label();
			scopeNote.ForeColor = System.Drawing.SystemColors.GrayText;
			scopeNote.Text = GetString(resources, "SharedScopeNote",
				"Local to this Windows user on this computer, and used by Designer, Express, and AutoMap. A job file can also define its own destinations inline; those win over a local destination of the same name when the job runs.");

			// The note's height depends on its text, so it is measured, and the group box gives that
			// room up to make space for the note below it.
			int textWidth = ultraGroupBox1.Width - 12;
			int noteHeight = System.Windows.Forms.TextRenderer
				.MeasureText(scopeNote.Text, scopeNote.Font, new System.Drawing.Size(textWidth, 0),
					System.Windows.Forms.TextFormatFlags.WordBreak).Height + 4;

			// For example, a 412 px group box gives 400 px of text width; if the text wraps to 30
			// px, the note is 34 px tall and the box shrinks by 42, leaving 4 px above and below
			// the note.
			ultraGroupBox1.Height -= noteHeight + 8;

			scopeNote.SetBounds(
				ultraGroupBox1.Left + 6,
				ultraGroupBox1.Bottom + 4,
				textWidth,
				noteHeight);
			scopeNote.Anchor = System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right;

			this.Controls.Add(scopeNote);
			scopeNote.BringToFront();
		}

		/// <summary>
		/// Returns the fallback when the key is absent or empty, or when the form has no resource
		/// set at all, so the note never ends up without text.
		/// </summary>
		private static string GetString(System.ComponentModel.ComponentResourceManager resources, string key, string fallback)
		{
			try
			{
				string value = resources.GetString(key);
				return string.IsNullOrEmpty(value) ? fallback : value;
			}
			catch (System.Resources.MissingManifestResourceException)
			{
				return fallback;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditorForm));
			this.mDeployEditor = new AutomapAdmin.UI.Controls.DeployEditor();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			resources.ApplyResources(this.mCancelButton, "mCancelButton");
			// 
			// mOkButton
			// 
			resources.ApplyResources(this.mOkButton, "mOkButton");
			// 
			// mDeployEditor
			// 
			resources.ApplyResources(this.mDeployEditor, "mDeployEditor");
			this.mDeployEditor.Name = "mDeployEditor";
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.ContentPadding.Top = 2;
			this.ultraGroupBox1.Controls.Add(this.mDeployEditor);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.SupportThemes = false;
			// 
			// DeployEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ultraGroupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeployEditorForm";
			this.Controls.SetChildIndex(this.ultraGroupBox1, 0);
			this.Controls.SetChildIndex(this.mOkButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Method Overrides
		protected override bool OnOKClicked()
		{
			// The editor saves its contents, and the method then returns true without checking
			// anything further.
			mDeployEditor.Save();

			return true;
		}
		#endregion
	}
}
