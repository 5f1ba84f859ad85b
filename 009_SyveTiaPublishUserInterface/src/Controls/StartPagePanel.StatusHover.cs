/*
 * Turns pointer movement over the three start-page grids into a hand cursor and status text. Each
 * enter handler maps the hovered element to its row's bound object and acts only when that object
 * has its grid's type, sending a project path or link through OnStatusChanged; all leave handlers
 * share one reset.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using SyveTia.Publish.Core;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// Hover over the rows of the start page's lists: the pointer becomes a hand and the status bar
	/// shows where a click leads.
	/// </summary>
	public partial class StartPagePanel
	{
		private void MouseEnterElement(object sender, UIElementEventArgs e)
		{
			RecentProject project = RowObjectOf(e) as RecentProject;
			if (project != null)
			{
				EnterRow(sender, project.Path);
			}
		}

		private void MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			LeaveRow(sender, e);
		}

		private void AtAGlance_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			AtAGlanceItem item = RowObjectOf(e) as AtAGlanceItem;
			if (item != null)
			{
				EnterRow(sender, item.LinkUri);
			}
		}

		private void AtAGlance_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			LeaveRow(sender, e);
		}

		private void FeedReader_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			FeedItem item = RowObjectOf(e) as FeedItem;
			if (item != null)
			{
				EnterRow(sender, item.LinkUri);
			}
		}

		private void FeedReader_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			LeaveRow(sender, e);
		}

		/// <summary>
		/// Walks up from the hovered element to the row containing it; elements outside any row,
		/// such as a caption, give null.
		/// </summary>
		private static object RowObjectOf(UIElementEventArgs e)
		{
			UltraGridRow row = e.Element != null ? e.Element.GetContext(typeof(UltraGridRow)) as UltraGridRow : null;
			return row != null ? row.ListObject : null;
		}

		private void EnterRow(object sender, string status)
		{
			((Control)sender).Cursor = Cursors.Hand;
			OnStatusChanged(status);
		}

		/// <summary>
		/// Resets only when the element left lies inside a row, so leaving a caption or scrollbar
		/// keeps the current cursor and status.
		/// </summary>
		private void LeaveRow(object sender, UIElementEventArgs e)
		{
			if (RowObjectOf(e) != null)
			{
				((Control)sender).Cursor = Cursors.Default;
				OnStatusChanged(string.Empty);
			}
		}
	}
}
