/*
 * Reads two files, diffs them with DiffPlex's side-by-side builder, and fills one detail-view list
 * per pane inside a split container, each row holding a line number, the line text and a
 * background colour chosen by its change type. InitializeComponent has to run first in the
 * constructor, because it creates the lists whose headers and rows are set afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DiffPlex;
using DiffPlex.DiffBuilder;
using DiffPlex.DiffBuilder.Model;

namespace SyveTia.Publish.UserInterface.Dialogs
{
	/// <summary>
	/// Shows two files side by side, line against line: lines only in the base file are red, lines
	/// only in the other file green, changed lines yellow, and the gaps that keep the two sides
	/// aligned grey.
	/// </summary>
	public class FileDiffViewerDialog : BaseWindow
	{
		private SplitContainer mSplitContainer;
		private ListView mBaseList;
		private ListView mOverrideList;

		public FileDiffViewerDialog(string basePath, string overridePath)
		{
			InitializeComponent();

			this.Text = string.Format("{0} - {1}", Path.GetFileName(basePath), overridePath);
			mBaseList.Columns[1].Text = basePath;
			mOverrideList.Columns[1].Text = overridePath;

			// Both files are read whole into memory; a missing or unreadable path throws here, out
			// of the constructor.
			SideBySideDiffModel model = new SideBySideDiffBuilder(new Differ()).BuildDiffModel(File.ReadAllText(basePath), File.ReadAllText(overridePath));
			Fill(mBaseList, model.OldText);
			Fill(mOverrideList, model.NewText);
		}

		private static void Fill(ListView list, DiffPaneModel pane)
		{
			// Painting is suspended while rows are added one at a time, then resumed once after
			// the loop.
			list.BeginUpdate();
			foreach (DiffPiece line in pane.Lines)
			{
				// Lines without a Position get a blank number cell rather than a number.
				ListViewItem item = new ListViewItem(line.Position.HasValue ? line.Position.Value.ToString() : string.Empty);
				item.SubItems.Add(line.Text ?? string.Empty);
				item.BackColor = ColorOf(line.Type);
				list.Items.Add(item);
			}
			list.EndUpdate();
		}

		private static Color ColorOf(ChangeType type)
		{
			switch (type)
			{
				case ChangeType.Deleted:
					return Color.FromArgb(255, 200, 200);
				case ChangeType.Inserted:
					return Color.FromArgb(200, 255, 200);
				case ChangeType.Modified:
					return Color.FromArgb(255, 255, 180);
				case ChangeType.Imaginary:
					return Color.Gainsboro;
				default:
					// Unchanged lines, and any other change type, keep the normal window
					// background.
					return SystemColors.Window;
			}
		}

		/// <summary>
		/// Both panes share this setup: a 50-pixel number column, a 600-pixel text column and a
		/// monospace font.
		/// </summary>
		private static ListView NewList()
		{
			ListView list = new ListView();
			list.Dock = DockStyle.Fill;
			list.View = View.Details;
			list.FullRowSelect = true;
			list.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			list.Font = new Font(FontFamily.GenericMonospace, 9f);
			list.Columns.Add(string.Empty, 50);
			list.Columns.Add(string.Empty, 600);
			return list;
		}

		private void InitializeComponent()
		{
			this.mSplitContainer = new SplitContainer();
			this.mBaseList = NewList();
			this.mOverrideList = NewList();
			this.mSplitContainer.SuspendLayout();
			this.SuspendLayout();

			this.mSplitContainer.Dock = DockStyle.Fill;
			this.mSplitContainer.Panel1.Controls.Add(this.mBaseList);
			this.mSplitContainer.Panel2.Controls.Add(this.mOverrideList);
			this.mSplitContainer.SplitterDistance = 500;

			this.ClientSize = new Size(1000, 600);
			this.Controls.Add(this.mSplitContainer);
			this.Name = "FileDiffViewerDialog";
			this.ShowInTaskbar = false;
			this.mSplitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
