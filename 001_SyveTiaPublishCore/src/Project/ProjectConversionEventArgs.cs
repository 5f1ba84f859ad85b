namespace SyveTia.Publish.Core.Project
{
	using System;

	/// <summary>
	/// This is the event args for the conversion event in the project.
	/// </summary>
	public class ProjectConversionEventArgs : EventArgs
	{
		private string m_ProjectFile;
		private bool m_Convert;

		/// <summary>
		/// The path to the project to convert.
		/// </summary>
		public string ProjectFile
		{
			get { return m_ProjectFile; }
		}

		/// <summary>
		/// If this is set to true then the project should be converted. If it is false then 
		/// the project should be canceled.
		/// </summary>
		public bool Convert
		{
			get { return m_Convert; }
			set { m_Convert = value; }
		}

		internal ProjectConversionEventArgs(string projectFile)
		{
			m_ProjectFile = projectFile;
			// Defaults to false, so a handler that does not opt in leaves the project unconverted.
			m_Convert = false;
		}
	}
}
