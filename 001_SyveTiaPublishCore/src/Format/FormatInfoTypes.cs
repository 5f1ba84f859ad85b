using System;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Publish.Core.Format
{
  /// <summary>
  /// Describes the type of format.
  /// </summary>
  /// <remarks>
  /// *  SDF - An <b>Application</b> format is installed with the format and can't be edited.  Can be used by publisher to create a publication.  Can be promoted to a default format for all projects.
  /// *  Project - A <b>Project</b> format can be edited by the publisher and is for creating only one type of publication.  Can be imported into the Application for use by other projects.
  /// *  UDF - A <b>User</b> format is editable by the publisher and can be used to promote the format as an <i>application</i> format.  User formats can't be edited once imported to a project.
  /// Application - Project - User
  /// </remarks>
	public enum FormatType
	{
	  /// <summary>
	  /// The format that was installed with the publisher.
	  /// </summary>
	  /// <remarks>
	  /// *  Native format cannot be edited by the publisher.
	  /// *  Native format can be imported by a Project format.
	  /// *  Native format cannot be renamed or removed.
	  /// *  Native format can be used to create a new project.
	  /// </remarks>
		Application=0,
	  /// <summary>
	  /// Format created by the user using the User Format tools in the publisher.
	  /// </summary>
	  /// <remarks>
	  /// *  A User format can be edited by the publisher.
	  /// *  A User format can be promoted to an Application format.
	  /// *  A User format cannot be imported by a Project.
	  /// *  User format cannot be used to create a new project.
	  /// </remarks>
		User=1,
	  /// <summary>
	  /// Format used by a project and cannot be used by another project.
	  /// </summary>
	  /// <remarks>
	  /// *  A project format can be edited by the publisher.
	  /// *  A project format can be exported as a User format.
	  /// *  Project Format can be used to generate one type of publication.
	  /// </remarks>
		Project=2,
		Standard=Application,
		Publish=Application,
		Owner=User
	}

	/// <summary>
	/// Interface defining a Format Library Collection 
	/// </summary>
	public interface IFormatFactory
	{
		/// <summary>
		/// Registers the format type and path, identifying a format.
		/// </summary>
		/// <param name="formatType">Application, User, or Project.</param>
		/// <param name="formatPath">Path to the format.ini file.</param>
		void RegisterLibrary(FormatType formatType, string formatPath);

		/// <summary>
		/// Unregisters the format type and path.
		/// </summary>
		/// <param name="formatType">Application, User, or Project.</param>
		/// <param name="formatPath">Path to the format.ini file.</param>
		void UnregisterLibrary(FormatType formatType, string formatPath);

		/// <summary>
		/// Gets the compiled collection of FormatInfo objects.
		/// </summary>
		IFormatInfoCollection GetFormatInfoCollection();

		/// <summary>
		/// Loads the files specified in the FormatInfo.
		/// </summary>
		IFormat Create(FormatInfo formatInfo);
	}

	/// <summary>
	/// Publisher Format library information.
	/// </summary>
	/// <remarks>
	/// Format libraries are identified by a path value.
	/// In general there are three different format types (see: FormatType enumeration).
	/// 
	/// 1.  Application format - installed with the publisher.
	/// 2.  User format - created by the publisher using the format tools.
	/// 3.  Project format - used by a project.
	/// </remarks>
	public interface IFormatLibraryInfo : IComparable
	{
		/// <summary>
		/// Gets a collection of FormatInfo objects.
		/// </summary>
		IFormatInfoCollection GetFormatInfoCollection();
		/// <summary>
		/// Path to the Format definition. *.INI
		/// </summary>
    string GetFormatDefinitionPath(FormatInfo formatInfo);
		/// <summary>
		/// UriMapper to be used to locate the Format definition
		/// </summary>
    IUriMapper CreateUriMapper(FormatInfo formatInfo, IUriMapper baseUriMapper);
		/// <summary>
		/// Path to the format library.
		/// </summary>
		string LibraryPath
		{
			// The directory the library was registered from; it identifies the library.
			get;
		}
		/// <summary>
		/// Application, User, or Project.
		/// </summary>
		FormatType LibraryType
		{
			// Decides which of the editing and import rules in FormatType apply.
			get;
		}
	}
}
