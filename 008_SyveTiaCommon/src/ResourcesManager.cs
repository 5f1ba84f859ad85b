/*
 * Keeps a table of System.Resources.ResourceManager objects, each registered under a caller-chosen
 * key with a resource base name and assembly, and looks up localized strings through them.
 * LoadResourceFile must register a key before LoadString can return anything for it. Registration
 * and lookup lock on the instance. ReleaseAllResources frees every manager's cached resource sets
 * and empties the table, after which keys must be registered again.
 */
namespace SyveTia.Common
{
	using System.Collections;
	using System.Text;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;
	using System.Globalization;

	#region ResourcesManager class
	//*****************************************************************************
	//**CLASS: ResourcesManager
	//-----------------------------------------------------------------------------
	//	No Base
	//*****************************************************************************
	//** PURPOSE:
	//	Support the ResourcesBase class.
	//*****************************************************************************
	public class ResourcesManager
	{
		/// <summary>
		/// Maps each key string to the ResourceManager registered for it; filled only by
		/// LoadResourceFile and emptied by ReleaseAllResources.
		/// </summary>
		private Hashtable mResources;

		#region Resource Management
		//*****************************************************************************
		//**SUB: ReleaseAllResources
		//	Nothing
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public void ReleaseAllResources()
		{
			// Every stored value is a ResourceManager, so the cast holds; entries are released and
			// then removed, so a later LoadResourceFile with the same key builds a fresh manager.
			IDictionaryEnumerator enumerator = mResources.GetEnumerator();
			while(enumerator.MoveNext())
			{
				((ResourceManager)enumerator.Value).ReleaseAllResources();				
			}
			mResources.Clear();
		}

		//*****************************************************************************
		//**SUB: LoadResourceFile
		//	Nothing
		//-----------------------------------------------------------------------------
		//	string key
		//	string baseName
		//	Assembly assembly
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public bool LoadResourceFile(string key, string baseName, Assembly assembly)
		{
			bool added = false;
			// The lock makes the check and the add one step, so two callers with the same key
			// cannot both try to add it, which Hashtable.Add would reject with an exception.
			lock(this)
			{				
				// The first registration for a key wins: a second call with the same key, even
				// with a different base name or assembly, keeps the existing manager and returns
				// false.
				if(!mResources.ContainsKey(key))
				{
					// The constructor does not open the resources, so a wrong base name shows up
					// only later, when GetString cannot find them.
					ResourceManager manager = new ResourceManager(baseName, assembly);
					if(manager!=null)
					{
						mResources.Add(key, manager);
						added = true;
					}
				}
			}
			return added;
		}

		//*****************************************************************************
		//**SUB: Constructor
		//	Nothing
		//-----------------------------------------------------------------------------
		//	No Call to Base class constructor
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public ResourcesManager()
		{
			mResources = new Hashtable();
		}
		#endregion
		
		#region Private Methods

		//*****************************************************************************
		//**FUNC: GetResourceManager
		//-----------------------------------------------------------------------------
		//	Returns ResourceManager
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string key
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private ResourceManager GetResourceManager(string key)
		{
			ResourceManager manager = null;
			lock(this)
			{
				// Gives null for an unregistered key, which LoadString turns into an empty string.
				if(mResources.ContainsKey(key))
				{
					manager = (ResourceManager)mResources[key];
				}
			}
			return manager;
		}
		#endregion	
		#region Public Methods

		//*****************************************************************************
		//**FUNC: LoadString
		//-----------------------------------------------------------------------------
		//	Returns string
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string key
		//	string resourceID
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public string LoadString(string key, string resourceID)
		{
			// Uses the current UI culture of the calling thread, so the same key and ID can give
			// different text on threads with different cultures.
			return LoadString(key, resourceID, CultureInfo.CurrentUICulture);
		}

		//*****************************************************************************
		//**FUNC: LoadString
		//-----------------------------------------------------------------------------
		//	Returns string
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string key
		//	string resourceID
		//	CultureInfo culture
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public string LoadString(string key, string resourceID, CultureInfo culture)
		{
			// Stays empty when the key was never registered; for a registered key it takes
			// whatever GetString returns, which is null when the resource name is not found.
			string strVal=string.Empty;
			ResourceManager manager = GetResourceManager(key);
			if(manager!=null)
			{
				strVal = manager.GetString(resourceID, culture);			
			}
			
			return strVal;
		}
	}
		#endregion
	#endregion

}
