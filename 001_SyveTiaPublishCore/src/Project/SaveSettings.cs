/*
 * Describes what a save should include: the targets to write, whether to save as stationery, and
 * internal filters on format target, document flags and empty groups, all off by default.
 */
namespace SyveTia.Publish.Core.Project
{
	using System.Collections.Generic;

	public class SaveSettings
	{
		List<FormatTarget> m_Targets;
		bool m_AsStationery;
		FormatTarget m_FilterFormatTarget;
		bool m_FilterDocumentsByIsIncludedFlag;
		bool m_FilterDocumentsByProcessFlag;
		bool m_FilterEmptyGroups;

		public SaveSettings()
		{
			m_Targets = new List<FormatTarget>();
			m_AsStationery = false;
			m_FilterFormatTarget = null;
			m_FilterDocumentsByIsIncludedFlag = false;
			m_FilterDocumentsByProcessFlag = false;
			m_FilterEmptyGroups = false;
		}

		internal bool SaveAsStationery
		{
			get { return m_AsStationery; }
			set { m_AsStationery = value; }
		}

		internal FormatTarget FilterFormatTarget
		{
			get { return m_FilterFormatTarget; }
			set { m_FilterFormatTarget = value; }
		}

		internal bool FilterDocumentsByIsIncludedFlag
		{
			get { return m_FilterDocumentsByIsIncludedFlag; }
			set { m_FilterDocumentsByIsIncludedFlag = value; }
		}

		internal bool FilterDocumentsByProcessFlag
		{
			get { return m_FilterDocumentsByProcessFlag; }
			set { m_FilterDocumentsByProcessFlag = value; }
		}

		internal bool FilterEmptyGroups
		{
			get { return m_FilterEmptyGroups; }
			set { m_FilterEmptyGroups = value; }
		}

		/// <summary>
		/// Returns the live list, so callers choose targets by adding to it.
		/// </summary>
		public List<FormatTarget> Targets
		{
			get { return m_Targets; }
		}

		/// <summary>
		/// Membership is tested with List.Contains, so when Targets is empty no target is saved.
		/// </summary>
		public bool ShouldSaveTarget(FormatTarget target)
		{
			return m_Targets.Contains(target);
		}
	}
}
