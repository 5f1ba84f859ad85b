/*
 * Pairs a report view with its presenter, each referencing the other. The presenter exposes
 * ReportFile, Data, navigation and reload, and the view raises SelectionChanged and reloads on
 * request.
 */
using SyveTia.Publish.Core.Reports;

namespace SyveTia.Publish.UserInterface.Controls.Reports
{
	public interface IReportPresenter
	{
		IReportsView	ReportView { get; set; }
		string		ReportFile { get; set; }
		IReportEntryList Data { get; }
		void Navigate( NavigationEntry link );
		void ReloadReport();
	}

	public interface IReportsView
	{
		event System.EventHandler SelectionChanged;
		SelectedReportEntries SelectedItems { get; }
		IReportPresenter Presenter { get; set; }
		void ReloadData();
	}
}
