using System.Collections;
using System.Collections.Generic;
using SyveTia.Publish.Core.Reports;

namespace SyveTia.Publish.UserInterface.Controls.Reports
{
    /// <summary>
    /// Provides access to the user's selection in the report grid, containing
    /// any or no issues. 
    /// </summary>
    public class SelectedReportEntries : IEnumerable<ReportEntry>, IEnumerable
    {
        /// <summary>
        /// Holds the supplied list itself rather than a copy, so later changes to that list show
        /// through Count, the indexer and enumeration.
        /// </summary>
        private IList<ReportEntry> m_List;

        /// <summary>
        /// Gets a count of selected items
        /// </summary>
        public int Count { get { return m_List.Count; } }

        /// <summary>
        /// Gets the Issue for a particular index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ReportEntry this[int index] { get { return m_List[index]; } }

        /// <summary>
        /// Internal so that only this assembly builds selections. A null list makes every member
        /// throw.
        /// </summary>
        internal SelectedReportEntries(IList<ReportEntry> list)
        {
            m_List = list;
        }

        public IEnumerator<ReportEntry> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
