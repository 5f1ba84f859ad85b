/*
 * Loads a list of frame clients from an XML file with XmlSerializer and picks the one suited to a
 * frame version and the bitness of the running process. FrameClientInfoList is the XML root and
 * wraps a lazily created FrameClientInfoCollection, forwarding indexing, counting, enumeration and
 * removal to it. Each FrameClientInfo keeps its data in public fields that the serializer reads
 * and writes, with XmlIgnore properties over the same fields for code. GetClientForVersion
 * searches the list in stored order, so entry order decides which matching client wins.
 */
using System;
using System.IO;
using System.Collections;
using SyveTia.Common;
using System.ComponentModel;

using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace SyveTia.Tools.FrameMaker
{
	/// <summary>
	/// Deserialized as a FrameClients element in the urn:SyveTia-FrameClientList namespace, with
	/// one FrameClient child element per entry.
	/// </summary>
	[Serializable()]
	[XmlRoot(ElementName="FrameClients", Namespace="urn:SyveTia-FrameClientList", IsNullable=false)]
	public class FrameClientInfoList
	{
		FrameClientInfoCollection mFrameClientInfoCollection;

		public FrameClientInfoList() {}

		#region FrameClientInfoList<FrameClientInfoCollection>
		/// <summary>
		/// Created on first access, so the forwarding members below never see a null collection
		/// even when the XML has no FrameClient elements.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[XmlElement(Type=typeof(FrameClientInfo), ElementName="FrameClient", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified,  Namespace="urn:SyveTia-FrameClientList")]
		public FrameClientInfoCollection FrameClientInfoCollection
		{
			get
			{
				if (mFrameClientInfoCollection == null)
				{
					mFrameClientInfoCollection = new FrameClientInfoCollection();
				}
				return(mFrameClientInfoCollection);
			}
			set {mFrameClientInfoCollection = value;}
		}
		#endregion

		#region Index Property
		[XmlIgnore()]
		public FrameClientInfo this[int index]
		{
			get
			{
				return (this.FrameClientInfoCollection[index]);
			}
		}
		#endregion

		#region Count Property
		[XmlIgnore()]
		public int Count
		{
			get
			{
				return (this.FrameClientInfoCollection.Count);
			}
		}
		#endregion

		#region Clear()
		public void Clear()
		{
			this.FrameClientInfoCollection.Clear();
		}
		#endregion

		#region GetEnumerator()
		[System.Runtime.InteropServices.DispId(-4)]
		public IEnumerator GetEnumerator()
		{
			return (this.FrameClientInfoCollection.GetEnumerator());
		}
		#endregion

		#region Add()
		public FrameClientInfo Add(FrameClientInfo obj)
		{
			return(this.FrameClientInfoCollection.Add(obj));
		}
		#endregion

		#region Remove()
		/// <summary>
		/// Removes by value, not by position: if the same instance is stored at indexes 0 and 2,
		/// Remove(2) takes out the entry at index 0.
		/// </summary>
		public FrameClientInfo Remove(int index)
		{
			FrameClientInfo obj = this.FrameClientInfoCollection[index];
			this.FrameClientInfoCollection.Remove(obj);
			return(obj);
		}

		public void Remove(object obj)
		{
			this.FrameClientInfoCollection.Remove(obj);
		}
		#endregion

		#region GetClientForVersion()
		/// <summary>
		/// Returns the first entry whose MinFrameVersion is at most version and whose MachineTarget
		/// equals the process's target; null if none matches.
		/// </summary>
		public FrameClientInfo GetClientForVersion(ModuleVersion version)
		{
			FrameClientInfo result = null;
			// An 8-byte pointer means a 64-bit process. The comparison is case-sensitive, so an
			// entry with "X64" never matches.
			string machineTarget = (IntPtr.Size == 8 ? "x64"  : "x86");
			foreach (FrameClientInfo client in this)
			{
				if (client.MinFrameVersion <= version && client.MachineTarget == machineTarget)
				{
					result = client;
					break;
				}
			}
			return result;
		}
		#endregion

		#region Load()
		/// <summary>
		/// Returns null when the file does not exist; read or deserialization errors propagate to
		/// the caller after the reader is closed.
		/// </summary>
		public static FrameClientInfoList Load(string xmlFile)
		{
			FrameClientInfoList frameClientInfoList = null;
			if (LongPathIO.FileExists(xmlFile) == true)
			{
				XmlTextReader reader = null;
				try 
				{
					reader = new XmlTextReader(xmlFile);
					// Without a resolver the reader does not fetch external resources referenced
					// by the document.
					reader.XmlResolver = null;
					XmlSerializer ser = new XmlSerializer(typeof(FrameClientInfoList));
					frameClientInfoList = ser.Deserialize(reader) as FrameClientInfoList;
				}
				finally 
				{ 
					if (reader != null) 
					{
						reader.Close(); 
					}
				}
			}
			return frameClientInfoList;
		}
		#endregion
	}

	/// <summary>
	/// Maps one FrameClient element; the public m-prefixed fields are what the serializer reads and
	/// writes.
	/// </summary>
	[Serializable()]
	[XmlType(TypeName="FrameClient", Namespace="urn:SyveTia-FrameClientList")]
	[XmlRoot]
	public class FrameClientInfo
	{
		
		[XmlElement(ElementName="ClientKey", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="urn:SyveTia-FrameClientList")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string mClientKey;

		[XmlElement(Type = typeof(ModuleVersion), ElementName="MinFrameVersion", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified,  Namespace="urn:SyveTia-FrameClientList")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ModuleVersion mMinFrameVersion ;

		[XmlElement(ElementName="Path", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="urn:SyveTia-FrameClientList")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string mPath ;

		[XmlElement(ElementName="MachineTarget", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="urn:SyveTia-FrameClientList")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string mMachineTarget;
		
		#region String ClientKey
		/// <summary>
		/// The properties are ignored by the serializer so each value is written once, through its
		/// field.
		/// </summary>
		[XmlIgnore()]
		public string ClientKey
		{
			get { return mClientKey; }
			set { mClientKey = value; }
		}
		#endregion
		
		#region String Path
		[XmlIgnore()]
		public string Path
		{
			get { return mPath; }
			set { mPath = value; }
		}
		#endregion
		
		#region String MachineTarget
		[XmlIgnore()]
		public string MachineTarget
		{
			get { return mMachineTarget; }
			set { mMachineTarget = value; }
		}
		#endregion
		
		#region ModuleVersion MinFrameVersion
		[XmlIgnore()]
		public ModuleVersion MinFrameVersion
		{
			get { return mMinFrameVersion; }
			set { mMinFrameVersion = value; }
		}
		#endregion
		
		public FrameClientInfo()
		{
		}

		/// <summary>
		/// MachineTarget is left null here, so an entry built this way never matches
		/// GetClientForVersion until it is set.
		/// </summary>
		public FrameClientInfo(string path, string clientKey, ModuleVersion minVersion)
		{
			mPath = path;
			mClientKey = clientKey;
			mMinFrameVersion = minVersion;
		}
	}

	/// <summary>
	/// ArrayList with typed Add and indexer; the base methods still accept any object, and a
	/// non-FrameClientInfo item makes the typed getter throw on its cast.
	/// </summary>
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FrameClientInfoCollection : ArrayList
	{
		#region Add(FrameClientInfo obj)
		public FrameClientInfo Add(FrameClientInfo obj)
		{
			base.Add(obj);
			return obj;
		}
		#endregion
		#region Add()
		public FrameClientInfo Add()
		{
			return this.Add(new FrameClientInfo());
		}
		#endregion
		#region Insert(int index, FrameClientInfo obj)
		public void Insert(int index, FrameClientInfo obj)
		{
			base.Insert(index, obj);
		}
		#endregion
		#region Remove(FrameClientInfo obj)
		public void Remove(FrameClientInfo obj)
		{
			base.Remove(obj);
		}
		#endregion
		#region this[int index]
		public new FrameClientInfo this[int index]
		{
			get { return (FrameClientInfo)(base[index]); }
			set { base[index] = value; }
		}
		#endregion
	}
}
