using System;
using System.Collections;
using System.Collections.Generic;	   
using System.ComponentModel;  
using System.Xml;
using System.Xml.Serialization;
using SyveTia.Common;
using SyveTia.Common.Exceptions;

namespace SyveTia.Automap.Core	
{
	/// <summary>
	/// The ScriptVariableList is used in ScriptVariableList.xml file to store information
	/// about the ScriptVariables
	/// It contains a list of variable objects that are currently being used.
	/// </summary> 
	[Serializable()]
		[XmlRoot(ElementName="ScriptVariables",Namespace="urn:SyveTia-AutomapEnvList",IsNullable=false)]
	public class ScriptVariableList 
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptVariableList"/> class.
		/// </summary>
		public ScriptVariableList()
		{	
		}

		/// <summary>
		/// Stays null until the property getter first runs, or until the setter assigns a value,
		/// which may itself be null.
		/// </summary>
		private ScriptVariableCollection mScriptVariableCollection;
		
		/// <summary>
		/// Gets the collection of ScriptVariable object. 
		/// </summary>
		/// <value>The collection.</value>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
			[XmlElement(typeof(ScriptVariable), ElementName="ScriptVariable",IsNullable=false,Form=System.Xml.Schema.XmlSchemaForm.Qualified,Namespace="urn:SyveTia-AutomapEnvList")]
		public ScriptVariableCollection ScriptVariableCollection
		{
			get
			{
				// Creating the collection on demand means the getter never returns null. The
				// indexer, Count, Clear, Add, Remove and AddRange all go through this getter, so
				// they work on a list that was never loaded.
				if(mScriptVariableCollection == null)
				{
					mScriptVariableCollection = new ScriptVariableCollection();
				}
				return mScriptVariableCollection;
			}
			set { mScriptVariableCollection = value; }
		}

		/// <summary>
		/// Gets the <see cref="SyveTia.Automap.Core.ScriptVariable"/> at the specified index.
		/// </summary>
		[XmlIgnore]
		public ScriptVariable this[int index] 
		{
			get { return ScriptVariableCollection[index]; }
		}

		/// <summary>
		/// Gets the number of items in the collection 
		/// </summary>
		[XmlIgnore]
			public int Count 
		{
			get { return ScriptVariableCollection.Count; }
		}
		
		/// <summary>
		/// Clears the collection 
		/// </summary>
		public void Clear() 
		{
			ScriptVariableCollection.Clear();
		}

		/// <summary>
		/// returns the enumerator for the collection.
		/// </summary>
		/// <returns></returns>
		[System.Runtime.InteropServices.DispId(-4)]
			public System.Collections.IEnumerator GetEnumerator()
		{
			return ScriptVariableCollection.GetEnumerator();
		}


		/// <summary>
		/// Adds a <see cref="SyveTia.Automap.Core.ScriptVariable"/> to the list.
		/// </summary>
		public ScriptVariable Add(ScriptVariable obj)
		{
			return ScriptVariableCollection.Add(obj);
		}
		
		/// <summary>
		/// Removes at the specified index.
		/// </summary>
		public ScriptVariable Remove(int index)
		{
			// The item is looked up first so it can be returned. An out-of-range index throws
			// before anything is removed. Removal is by value, so if the same object appears more
			// than once, the first occurrence goes, which may not be the one at this index.
			ScriptVariable obj = ScriptVariableCollection[index];
			ScriptVariableCollection.Remove(obj);
			return obj;
		}

		/// <summary>
		/// Removes the specified OBJ.
		/// </summary>
		public void Remove(object obj)
		{
			((ArrayList)ScriptVariableCollection).Remove(obj);
		}


		/// <summary>
		/// Adds the range.
		/// </summary>
		/// <param name="list">The list.</param>
		public void AddRange(ScriptVariableCollection list)
		{
			ScriptVariableCollection.AddRange(list);
		}

		/// <summary>
		/// Loads the specified XML file.
		/// </summary>
		public static ScriptVariableList Load(string xmlFile)
		{
			// Load never throws and never returns null. A missing file or unreadable or malformed
			// XML all yield an empty list, and the cause is not reported.
			ScriptVariableList list = null;
			XmlTextReader xmlTextReader = null;
			
			try
			{  
				if (LongPathIO.FileExists(xmlFile))
				{
					System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ScriptVariableList));
					xmlTextReader = new System.Xml.XmlTextReader(xmlFile);
					// With no resolver, the reader does not fetch external DTDs or entities
					// referenced by the file.
					xmlTextReader.XmlResolver = null;
					list = xmlSerializer.Deserialize(xmlTextReader) as ScriptVariableList;	
				}
			} 
			catch 
			{ 
			} 
			finally 
			{ 
				// This fallback sits in finally, so it covers the missing-file path and the
				// exception path alike. The reader is closed on both.
				if(null == list) 
				{
					list = new ScriptVariableList();
				}
				if (xmlTextReader != null) 
				{
					xmlTextReader.Close();
				}
			}
			
			return list;
		}

		/// <summary>
		/// Saves the list to the specified file
		/// </summary>
		public void Save(string file) 
		{
			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ScriptVariableList));
			// The writer replaces any existing file at this path. Close runs in finally so the
			// handle is released even if Serialize throws, in which case the file may hold only
			// part of the document.
			System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(file, System.Text.Encoding.UTF8);
			try
			{
				xmlSerializer.Serialize(xmlTextWriter, this);
			}
			finally
			{
				xmlTextWriter.Close();
			}
		}

	}

	/// <summary>
	/// A single script variable stored in the ScriptVariableList.xml file
	/// </summary>
	[Serializable()]
		[XmlType(TypeName="ScriptVariable",Namespace="urn:SyveTia-AutomapEnvList")]
		[XmlRoot]
	public class ScriptVariable
	{


		/// <summary>
		/// The variable name
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
			[XmlElement(ElementName="Name",IsNullable=false,Form=System.Xml.Schema.XmlSchemaForm.Qualified,DataType="string",Namespace="urn:SyveTia-AutomapEnvList")]
		public string mName;

		/// <summary>
		/// The variable description
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
			[XmlElement(ElementName="Description",IsNullable=false,Form=System.Xml.Schema.XmlSchemaForm.Qualified,DataType="string",Namespace="urn:SyveTia-AutomapEnvList")]
		public string mDescription;

		/// <summary>
		/// Gets or sets the name.		
		/// If you want to set the element as NULL, 
		/// do not include it in the xml file at all.
		/// </summary>
		/// <value>The name.</value>
		[XmlIgnore]
		public string Name
		{
			// The public fields carry the XML mapping. These properties are XmlIgnore so each
			// value is written once, as Name or Description.
			get { return mName; }
			set { mName = value; }
		}

		/// <summary>
		/// Gets or sets the description.
		/// If you want to set the element as NULL, 
		/// do not include it in the xml file at all.
		/// </summary>
		/// <value>The description.</value>
		[XmlIgnore]
		public string Description
		{
			get 
			{
				return mDescription; 
			}
			set { mDescription = value; }
		}


		
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptVariable"/> class.
		/// </summary>
		public ScriptVariable()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptVariable"/> class.
		/// </summary>
		/// <param name="name">The name.</param> 
		/// <param name="description">The description</param>
		public ScriptVariable(string name, string description)
		{
			mName = name;
			mDescription = description;
		}
	 
		
	}
}
