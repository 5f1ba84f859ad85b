/*
 * Adds to the save settings a destination file path, empty by default, and a Replace flag that
 * starts false.
 */
namespace SyveTia.Publish.Core.Project
{
	using System.IO;

	public sealed class StationeryBuilderSettings : SaveSettings
	{
		private string m_File = string.Empty;
		private bool m_Replace;

		public string File
		{
			get { return m_File; }
			set { m_File = value; }
		}

		public bool Replace
		{
			get { return m_Replace; }
			set { m_Replace = value; }
		}

		public StationeryBuilderSettings()
		{
		}
	}
}
