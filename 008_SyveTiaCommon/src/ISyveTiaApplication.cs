using System;

namespace SyveTia.Common
{
	/// <summary>
	/// What an application tells the libraries about itself: its product ID and version, its
	/// preferences folders and its help.
	/// </summary>
	public interface ISyveTiaApplication
	{
		int ID { get; }
		int Version { get; }
		string FamilyPreferencesDirectoryPath { get; }
		string ApplicationPreferencesDirectoryPath { get; }
		ISyveTiaHelp Help { get; }
	}

	/// <summary>
	/// Gives the address of the help start page, or of the page for a topic.
	/// </summary>
	public interface ISyveTiaHelp
	{
		/// <summary>
		/// The address the help pages live below, ending with '/'.
		/// </summary>
		string BaseUrl { get; }

		string GetHelp();
		string GetHelp(string topic);
	}
}
