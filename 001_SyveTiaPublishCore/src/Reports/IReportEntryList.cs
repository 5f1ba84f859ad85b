using System.Collections.Generic;

namespace SyveTia.Publish.Core.Reports
{
	/// <summary>
	/// The entries of a report document.
	/// </summary>
	public interface IReportEntryCollection : ICollection<ReportEntry>
	{
	}

	/// <summary>
	/// The entries of a report document, by position.
	/// </summary>
	public interface IReportEntryList : IReportEntryCollection, IList<ReportEntry>
	{
	}

	/// <summary>
	/// Walks link data as key/value pairs.
	/// </summary>
	public interface ILinkDataEnumerator
	{
		IEnumerator<KeyValuePair<string, string>> GetEnumerator();
	}
}
