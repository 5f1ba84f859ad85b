/*
 * Resolves file extensions to tool adapter names for a project. It starts out with the
 * application's preference mappings and switches to a collection owned by the project once Use or
 * Deserialize supplies one. The mUsingAppSettings flag records which of the two is in force. On a
 * normal save it decides whether anything is written at all. A stationery save instead merges the
 * project mappings with any application mappings whose keys they lack.
 */
using System;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	public class FileMappingManager
	{
		//Fields
		private FileMappingCollection mFileMappings;
		/// <summary>
		/// True while mFileMappings is the preferences collection itself; in that state edits would
		/// change application-wide data.
		/// </summary>
		private bool mUsingAppSettings;
		private Project mProject;

		//Properties
		public FileMappingCollection FileMappings
		{
			get{ return mFileMappings; }
		}

		//Construction
		public FileMappingManager( Project project )
		{
			PublisherPreferences preferences = SyveTiaContainerApplication.GetService<PublisherPreferences>();
			mFileMappings = preferences.FileMappings;
			mUsingAppSettings = true;
			mProject = project;
		}

		//Methods
		public void Use( FileMappingCollection collection )
		{
			if ( mUsingAppSettings )
			{
				// On the first call the input is copied, so the shared preferences collection is
				// never cleared. Later calls clear and refill the project's own copy.
				mFileMappings = collection.Copy();
				mUsingAppSettings = false;
			}
			else
			{
				mFileMappings.Clear();
				mFileMappings.AddRange( collection );
			}

            mProject.SetDirtyFlag(true);
		}
		
		public string GetToolAdapterName( string extension )
		{
			string toolAdapterName = string.Empty;
			// An extension that is not mapped gives index -1, and the method returns an empty
			// string.
			int index = mFileMappings.IndexOf( extension );
			if ( index >= 0 )
			{
				toolAdapterName = mFileMappings[ index ].ToolAdapterName;
			}
			return toolAdapterName;
		}

		public void Serialize( XmlWriter writer, SaveSettings settings)
		{

			if (settings.SaveAsStationery)
			{
				// Prepare collection to save
				FileMappingCollection mappingsToSave = new FileMappingCollection();
				// add local mappings to collection
				foreach (FileMapping fileMapping in mFileMappings)
				{
					mappingsToSave.Add( fileMapping);
				}

				// add missing app mappings to collection
				FileMappingCollection appMappings = SyveTiaContainerApplication.GetService<PublisherPreferences>().FileMappings;
				foreach (FileMapping appMapping in appMappings)
				{
					// Project mappings take precedence; an application mapping is added only when
					// its key is absent.
					if ( !mappingsToSave.ContainsKey(appMapping.Key) )
					{
						mappingsToSave.Add(appMapping);
					}
				}
				// save the mappings
				if ( mappingsToSave.Count > 0 )
				{
					mappingsToSave.Serialize( writer );
				}
			}
			else
			{
				// Normal project save.
				if( this.mUsingAppSettings )
					return; // do not save as the application preferences already exist
				
				if ( mFileMappings.Count > 0 )
				{
					mFileMappings.Serialize( writer );
				}
			}
		}

		public void Deserialize( XPathNavigator nav )
		{
			FileMappingCollection temp = new FileMappingCollection();
			temp.Deserialize( nav );
			// An empty or absent mapping list leaves the current mappings, possibly the
			// application ones, in place.
			if ( temp.Count > 0 )
			{
				mFileMappings = temp;
				mUsingAppSettings = false;
			}
		}
	}
}
