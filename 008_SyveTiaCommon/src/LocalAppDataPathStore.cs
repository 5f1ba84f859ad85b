using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace SyveTia.Common
{
	// This class extends the Preferences class. It adds full UNICODE support
	// and in a better format XML format.
	public class LocalAppDataPathStore : Preferences
	{		
		/// <summary>
		/// Keys are held fully qualified, as this store's Path followed by the property name, and
		/// values are always strings. Stores built from another store share this dictionary and the
		/// DataStoreInfo, so all of them read and write one file.
		/// </summary>
		private Dictionary<string, string> mUserStore;

		// Shared data in nested class		
		private DataStoreInfo mDataStoreInfo;
		#region Validity States
		//*****************************************************************************
		//**SUB: Constructor
		//	Nothing
		//-----------------------------------------------------------------------------
		//	No Call to Base class constructor
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private LocalAppDataPathStore()
		{
		}

		//*****************************************************************************
		//**SUB: Constructor
		//-----------------------------------------------------------------------------
		//	string prefFilePath
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		public LocalAppDataPathStore(string prefFilePath)
		{
			// The directory part is taken from the given path here, so CreateSettingsStream can
			// create the folder on first save.
			mDataStoreInfo = new DataStoreInfo(prefFilePath);

			mUserStore = new Dictionary<string, string>();
			// A missing or unreadable file leaves the store empty, or holding the properties read
			// before the failure; the constructor does not throw for it.
			Deserialize();			
		}

		//*****************************************************************************
		//**SUB: Constructor
		//-----------------------------------------------------------------------------
		//	LocalAppDataPathStore store
		//	string path
		//*****************************************************************************
		//** PURPOSE:
		//	Create a derived preferences object that refer to the base objects state
		//	with a new prefix path added
		//*****************************************************************************
		public LocalAppDataPathStore(LocalAppDataPathStore store, string path) : base(store, path)
		{
			// Both fields are shared by reference, not copied. A SetProperty through this view
			// marks the whole file modified, and a Flush from any view writes every key, including
			// those outside this Path.
			mDataStoreInfo = store.mDataStoreInfo;
			mUserStore = store.mUserStore;
		}
		#endregion
			
		#region Public Methods
		//*****************************************************************************
		//**FUNC: GetProperty
		//-----------------------------------------------------------------------------
		//	Returns T
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string name
		//	T defaultValue
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override T GetProperty<T>(string name, T defaultValue)
		{
			string value;
			// A missing key returns the default without touching the file.
			if (mUserStore.TryGetValue(Path + name, out value) == false)
			{
				return defaultValue;
			}

			// The stored string goes through Convert.ChangeType; a value that does not convert,
			// such as "abc" read as int, gives the default instead of throwing.
			try
			{
				// Types that are not IConvertible, such as the Rectangle SetRectangle stores, are
				// read back through their type converter.
				if (typeof(IConvertible).IsAssignableFrom(typeof(T)) == false)
				{
					return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
				}
				return (T)Convert.ChangeType(value, typeof(T));
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		//*****************************************************************************
		//**FUNC: Remove
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string key
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override void Remove(string key)
		{
			string fullKey = Path + key;
			if (mUserStore.ContainsKey(fullKey))
			{
				mUserStore.Remove(fullKey);
				mDataStoreInfo.UserStoreModified = true;
			}
		}

		//*****************************************************************************
		//**FUNC: Clear
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override void Clear()
		{
			// Make copy of keys first, so that I can delete safely
			var keys = new string[mUserStore.Keys.Count];
			mUserStore.Keys.CopyTo(keys, 0);

			foreach (var key in keys)
			{
				// Every key under this Path is removed, including keys in deeper sub-paths; with
				// an empty Path the whole store is cleared.
				if (key.StartsWith(Path))
				{
					mUserStore.Remove(key);
					mDataStoreInfo.UserStoreModified = true;
				}
			}
		}

		//*****************************************************************************
		//**FUNC: SetProperty
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string name
		//	object value
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override void SetProperty(string name, object value)
		{
			// Values go through Convert.ToString, so GetProperty must convert back from text; a
			// null value is stored as an empty string.
			mUserStore[Path + name] = Convert.ToString(value);	// Always store preferences as string
			mDataStoreInfo.UserStoreModified = true;
		}

		//*****************************************************************************
		//**FUNC: Flush
		//-----------------------------------------------------------------------------
		//	Returns void
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override void Flush()
		{
			// Nothing is written unless a change since the last successful save set the
			// modified flag.
			Serialize();
		}

		//*****************************************************************************
		//**FUNC: ContainsProperty
		//-----------------------------------------------------------------------------
		//	Returns bool
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//	string name
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************	
		public override bool ContainsProperty(string name)
		{
			return mUserStore.ContainsKey(Path + name);
		}
		#endregion

		#region Public Properties
		//*****************************************************************************
		//**FUNC: Keys
		//-----------------------------------------------------------------------------
		//	Returns
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//	This property will not return the Path for the store in the fully qualified 
		//	path returned.  This means that the prefencesProperty.Path may be different 
		//	from the path to the Key returned.
		//*****************************************************************************	
		public override List<string> Keys
		{
			get
			{
				List<string> keys = new List<string>();
				StringBuilder keyName = new StringBuilder(200);

				// iterate through user store to get keys directly in this path
				foreach (KeyValuePair<string, string> pair in mUserStore)
				{
					// The buffer is reset on each pass so one key never carries text from the
					// previous one.
					keyName.Length = 0;
					// Only direct children are returned, without the prefix. With Path "View/",
					// the key "View/Width" yields "Width", while "View/Grid/Size" is skipped
					// because a '/' follows the prefix.
					if (pair.Key.StartsWith(Path))
					{
						keyName.Append(pair.Key);

						// Remove path (the root store's Path is empty and has nothing to remove)
						if (Path.Length > 0)
						{
							keyName.Remove(0, Path.Length);
						}

						// Add key if there are no sub-paths in it
						if (pair.Key.IndexOf('/', Path.Length) < 0)
						{
							keys.Add(keyName.ToString());
						}
					}
				}

				return keys;
			}
		}

		#endregion		

		#region Stream Handling
		//*****************************************************************************
		//**FUNC: CreateSettingsStream
		//-----------------------------------------------------------------------------
		//	Returns FileStream
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private FileStream CreateSettingsStream()
		{
			// The open is tried up to ten times, 100 ms apart, while it fails with IOException, for
			// example while another process holds the file; the last IOException and any other
			// exception leave this method and are caught in Serialize.
			FileStream stream = null;
			int attempts = 0;
			while (stream == null)
			{
				try
				{
					// The folder is created on first save, so a fresh profile needs no setup.
					if (!LongPathIO.DirectoryExists(mDataStoreInfo.PrefDirPath))
					{
						LongPathIO.CreateDirectory(mDataStoreInfo.PrefDirPath);
					}

					// FileMode.Create truncates an existing file, and FileShare.None keeps other
					// readers out until the new content is complete.
					stream = LongPathIO.OpenFile(mDataStoreInfo.PrefFullPath, FileMode.Create, FileAccess.Write, FileShare.None);
				}
				catch (IOException)
				{
					if (++attempts >= 10)
					{
						throw;
					}
					System.Threading.Thread.Sleep(100);
				}
			}
			return stream;
		}

		
		//*****************************************************************************
		//**FUNC: OpenSettingsStream
		//-----------------------------------------------------------------------------
		//	Returns FileStream
		//*****************************************************************************
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private FileStream OpenSettingsStream()
		{
			// FileMode.Open throws when the file does not exist; Deserialize treats that as an
			// empty store.
			return LongPathIO.OpenFile(mDataStoreInfo.PrefFullPath, FileMode.Open, FileAccess.Read);
		}
		#endregion

		#region Private Methods
		//*****************************************************************************
		//**SUB: Deserialize
		//	Nothing
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private void Deserialize()
		{
			try
			{
				using (FileStream stream = OpenSettingsStream())
				{
					using (XmlTextReader reader = new XmlTextReader(stream))
					{
						// DTD processing is prohibited and no resolver is set, so the file cannot
						// pull in entity definitions or external resources while it is read.
						reader.DtdProcessing = DtdProcessing.Prohibit;
						reader.XmlResolver = null;
						while (reader.Read())
						{
							// Only "property" elements count; the "preferences" root and any other
							// elements are passed over.
							if (reader.NodeType == XmlNodeType.Element &&
								 reader.Name == "property")
							{
								// A property without a name attribute gives a null key, which the
								// dictionary rejects with an exception; reading stops there and
								// earlier properties are kept.
								string name = reader.GetAttribute("name");
								string value = reader.ReadString();
								// A repeated name keeps the last value in the file.
								mUserStore[name] = value;
							}
						}
						reader.Close();
					}
				}
			}
			catch (Exception)
			{
				;
			}
		}

		//*****************************************************************************
		//**SUB: Serialize
		//	Nothing
		//-----------------------------------------------------------------------------
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private void Serialize()
		{
			if (!mDataStoreInfo.UserStoreModified)
			{
				return;
			}

			try
			{
				using (FileStream stream = CreateSettingsStream())
				{
					// Encoding.UTF8 writes a byte-order mark at the start of the file; the reader
					// accepts files with or without it.
					using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
					{
						writer.Formatting = Formatting.Indented;
						writer.Indentation = 4;
						// Passing true writes standalone="yes" in the XML declaration.
						writer.WriteStartDocument(true);
						writer.WriteStartElement("preferences");

						foreach (KeyValuePair<string, string> pair in mUserStore)
						{
							writer.WriteStartElement("property");
							writer.WriteAttributeString("name", pair.Key);
							writer.WriteString(pair.Value);
							writer.WriteEndElement();
						}

						writer.WriteEndElement();
						writer.WriteEndDocument();

						// The flag is cleared only after the whole document is written; if
						// anything before this throws, it stays set and the next Flush tries
						// again.
						mDataStoreInfo.UserStoreModified = false;
						writer.Close();
					}
				}
			}
			catch (Exception)
			{
				;
			}
		}
		#endregion

		#region Data Store Class
		//*****************************************************************************
		//**CLASS: DataStoreInfo
		//-----------------------------------------------------------------------------
		//	No Base
		//*****************************************************************************
		//** PURPOSE:
		//*****************************************************************************
		private class DataStoreInfo
		{
			private bool mUserStoreModified;
			private string mPrefFullPath;			// path to settings
			private string mPrefDirPath;

			#region Public Properties
			//*****************************************************************************
			//**FUNC: UserStoreModified
			//-----------------------------------------------------------------------------
			//	Returns bool
			//-----------------------------------------------------------------------------
			//-----------------------------------------------------------------------------
			//*****************************************************************************
			//** PURPOSE:
			//*****************************************************************************
			public bool UserStoreModified
			{

				get { return mUserStoreModified; }
				set { mUserStoreModified = value; }
			}

			//*****************************************************************************
			//**FUNC: PrefFullPath
			//-----------------------------------------------------------------------------
			//	Returns string
			//-----------------------------------------------------------------------------
			//-----------------------------------------------------------------------------
			//*****************************************************************************
			//** PURPOSE:
			//*****************************************************************************
			public string PrefFullPath
			{
				get { return mPrefFullPath;}
			}

			//*****************************************************************************
			//**FUNC: PrefDirPath
			//-----------------------------------------------------------------------------
			//	Returns string
			//-----------------------------------------------------------------------------
			//-----------------------------------------------------------------------------
			//*****************************************************************************
			//** PURPOSE:
			//*****************************************************************************
			public string PrefDirPath
			{
				get
				{
					return mPrefDirPath;
				}
			}
			#endregion

			#region Constructor
			//*****************************************************************************
			//**SUB: Constructor
			//-----------------------------------------------------------------------------
			//	string prefFilePath
			//*****************************************************************************
			//** PURPOSE:
			//*****************************************************************************
			public DataStoreInfo(string prefFilePath)
			{
				// Figure out path to settings file
				mPrefDirPath = FileUtil.GetDirectoryName(prefFilePath);

				// Full path to settings file
				mPrefFullPath = prefFilePath;

				// Setup initial state
				mUserStoreModified = false;
			}
			#endregion
		}
		#endregion
	}
}
