using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.PluginSDK;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core
{
	/// <summary>
	/// An association of a file extension to a ToolAdapter plugin.
	/// </summary>
	public class FileMapping : KeyedObject, IFileMapping, ICloneable
	{
		string mFileExtension;
		string mAdapterName;

		#region Internal members
		/// <summary>
		/// Constructs a new FileMapping instance.
		/// </summary>
		/// <param name="extension">the file extension with which the plugin is associated.</param>
		/// <param name="adapterName">the plugin's string representation.</param>
		public FileMapping(string extension, string adapterName)
		{
			// Extensions are stored lower-case so lookups and comparisons ignore case; a null
			// extension throws here.
			mFileExtension = extension.ToLower();
			mAdapterName = adapterName;
		}

		/// <summary>
		/// Writes this FileMapping to the specified XmlWriter.
		/// </summary>
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(FileMappingElement);
			writer.WriteAttributeString(ExtensionAttribute, mFileExtension);
			writer.WriteAttributeString(AdapterAttribute, mAdapterName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads a FileMapping instance from the specified stream.
		/// </summary>
		/// <param name="nav">a XPathNavigator instance.</param>
		public static FileMapping Deserialize(XPathNavigator nav)
		{
			FileMapping mapping = null;

			// GetAttribute returns an empty string when the attribute is absent.
			string ext = nav.GetAttribute(ExtensionAttribute, String.Empty);
			string adapter = nav.GetAttribute(AdapterAttribute, String.Empty);

			// A mapping without an extension yields null and is skipped by the caller; a missing
			// adapter still produces a mapping with an empty adapter name.
			if (ext != String.Empty)
			{
				mapping = new FileMapping(ext, adapter);
			}

			return mapping;
		}

		#endregion

		/// <summary>
		/// File extension this mapping represents.
		/// </summary>
		public string FileExtension
		{
			// FileExtension and Key share one field, so setting either raises the key-changed
			// notification.
			get { return Key; }
			set { Key = value; }
		}

		public string ToolAdapterName
		{
			get { return mAdapterName; }
			set
			{
				if (mAdapterName != value)
				{
					mAdapterName = value;
					NotifyPropertyChanged(FileMappingPropertyID.AdapterName);
				}
			}
		}

		public override string Key
		{
			get { return mFileExtension; }
			set
			{
				// Lower-cased before comparing, so "DOC" replacing "doc" changes nothing and
				// raises no events; null throws.
				string newValue = value.ToLower();

				if (mFileExtension != newValue)
				{
					string oldValue= mFileExtension;
					mFileExtension = newValue;
					// The owning keyed list is told the old key first so it can re-index before
					// property listeners run.
					OnKeyChanged(oldValue);
					NotifyPropertyChanged(FileMappingPropertyID.FileExtension);
				}
			}
		}

		public static readonly string ExtensionAttribute = "extension";
		public static readonly string AdapterAttribute = "adapter";

		public static readonly string FileMappingElement = "FileMapping";

		/// <summary>
		/// Built through the constructor rather than the setters, so cloning raises no change
		/// events.
		/// </summary>
		public object Clone()//do not trigger events
		{
			return new FileMapping(mFileExtension, mAdapterName);
		}
	}
}
