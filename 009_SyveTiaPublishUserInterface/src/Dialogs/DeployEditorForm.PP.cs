/*
 * Hosts a DeployEditor control in a group box and, on OK, saves the editor and keeps its selected
 * deployment settings for the caller. The constructor hides the help button and adds a grey note
 * under the group box, shrinking the box to make room for it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using SyveTia.Common.WinUI;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	public partial class DeployEditorForm : BaseDialog
	{
		private string mSelectedDeploymentSettings;

		public DeployEditorForm()
		{
			InitializeComponent();
			mHelpButton.Visible = false;
			InitScopeNote();
		}

		/// <summary>
		/// Adds a note below the deployment settings list that explains where
		/// the settings are kept and which tools use them.
		/// </summary>
		private void InitScopeNote()
		{
			// The note text is read from this form's resources, with a built-in fallback.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeployEditorForm));

			Label scopeNote = new Label();
			scopeNote.ForeColor = SystemColors.GrayText;
			scopeNote.Text = GetString(resources, "SharedScopeNote", "Local to this Windows user on this computer, and used by Designer, Express, and AutoMap.");
			// Width leaves 6 pixels on each side; height is the word-wrapped text height at that
			// width plus 4.
			int labelWidth = this.ultraGroupBox1.Width - 12;
			int labelHeight = TextRenderer.MeasureText(scopeNote.Text, scopeNote.Font,
				new Size(labelWidth, 0), TextFormatFlags.WordBreak).Height + 4;

			// The box shrinks by the label height plus 8 and the label sits 4 below the new
			// bottom. If the text measures 26, labelHeight is 30, the box loses 38, and the label
			// spans bottom+4 to bottom+34, leaving 4 pixels before the old bottom edge.
			this.ultraGroupBox1.Height -= (labelHeight + 8);
			scopeNote.SetBounds(this.ultraGroupBox1.Left + 6, this.ultraGroupBox1.Bottom + 4,
				labelWidth, labelHeight);
			// Bottom anchoring keeps the note under the box if the form's height changes.
			scopeNote.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(scopeNote);
			scopeNote.BringToFront();
		}

		/// <summary>
		/// Returns the fallback when the key is missing, empty, or the resource set cannot be
		/// found.
		/// </summary>
		private static string GetString(System.ComponentModel.ComponentResourceManager resources, string key, string fallback)
		{
			try
			{
				string value = resources.GetString(key);
				return string.IsNullOrEmpty(value) ? fallback : value;
			}
			catch (MissingManifestResourceException)
			{
				return fallback;
			}
		}

		public string SelectedDeploymentSettings
		{
			get
			{
				return mSelectedDeploymentSettings;
			}

		}

		protected override bool OnOKClicked()
		{
			// Save runs before the selection is read. The method always returns true.
			mDeployEditor.Save();
			mSelectedDeploymentSettings = mDeployEditor.SelectedDeploymentSettings;
			return true;
		}

	}
}
