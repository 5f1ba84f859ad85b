namespace SyveTia.Publish.Core.Project
{
	using System;
	using SyveTia.Common.Exceptions;
	using SyveTia.Publish.Core.Resources;

	/// <summary>
	/// This exception is thrown when the project needs to be converted
	/// from one file format to another.
	/// </summary>
	public class ProjectConversionException : WWException
	{
		private string m_File;
		private Version m_Version;

		/// <summary>
		/// The path to the project.
		/// </summary>
		public string ProjectFile
		{
			get { return m_File; }
		}

		/// <summary>
		/// The version of the project.
		/// </summary>
		public Version Version
		{
			get { return m_Version; }
		}

		/// <summary>
		/// Carries the file and its detected version so a caller can ask whether to convert and
		/// then pass both on to the conversion helper.
		/// </summary>
		internal ProjectConversionException(string file, Version version)
			: this(ErrorStrings.ProjectConversionRequired, file, version)
		{
		}

		internal ProjectConversionException(Exception innerException, string file, Version version)
			: this(innerException, ErrorStrings.ProjectConversionRequired, file, version)
		{
		}

		internal ProjectConversionException(string msg, string file, Version version)
			: base(msg)
		{
			m_File = file;
			m_Version = version;
		}

		/// <summary>
		/// All constructors are internal, so only this assembly raises the exception; callers can
		/// only catch it and read the file and version.
		/// </summary>
		internal ProjectConversionException(Exception innerException, string msg, string file, Version version)
			: base(innerException, msg)
		{
			m_File = file;
			m_Version = version;
		}
	}
}
