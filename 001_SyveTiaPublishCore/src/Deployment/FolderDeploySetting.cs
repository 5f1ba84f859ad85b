using System;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Defines a folder destination that is specified locally on disk.
	/// </summary>
	public class FolderDeploySetting : IDeploySetting, ICloneable
	{
		public static readonly string ACTION = "file";

		private string mPath;

		/// <summary>
		/// Gets or sets the value that specifies the path to where the files are to be deployed.
		/// </summary>
		public string Path
		{
			get { return mPath; }
			set { mPath = value; }
		}

		/// <summary>
		/// Creates a new instance of the FolderDeploySetting class with default values.
		/// </summary>
		public FolderDeploySetting()
		{
			mPath = string.Empty;
		}

		#region IDeploySetting Members

		/// <summary>
		/// Gets or sets the deployment configuration.
		/// </summary>
		public string Configuration
		{
			get
			{
				return mPath;
			}
			set
			{
				Path = value;
			}
		}

		/// <summary>
		/// Gets the deployment action.
		/// </summary>
		public string Action
		{
			get
			{
				return ACTION;
			}
		}

		/// <summary>
		/// Serializes this Folder deployment settings as Inconsistent XML to an XML stream.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> into which this method is to write.</param>
		public void Serialize(XmlWriter writer)
		{
			// Only the path is written, as the Value attribute; Deserialize reads that attribute
			// back.
			writer.WriteStartElement(ProjectElements.DeploymentConfiguration, string.Empty);
			writer.WriteAttributeString(ProjectElements.Value, mPath);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Deserializes this Folder deployment settings from Inconsistent XML contained in an <see cref="XPathNavigator"/> node.
		/// </summary>
		/// <param name="navigator">An <see cref="XPathNavigator"/> from which this method is to read.</param>
		public bool Deserialize(XPathNavigator navigator)
		{
			bool success = false;
			XPathNodeIterator iterator = navigator.SelectChildren(ProjectElements.URI, string.Empty);

			//Ignore use of the URI and use DeploymentConfiguration.
			if (iterator.Count == 0)
			{
				iterator = navigator.SelectChildren(ProjectElements.DeploymentConfiguration, string.Empty);
			}

			// Only the first matching element is read. With none, Path keeps its current value and
			// false is returned.
			if (iterator.MoveNext())
			{
				string path = iterator.Current.GetAttribute(ProjectElements.Value, string.Empty);

				//Implicitly calls Path = path;
				Configuration = path;
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Create an exact copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public object Clone()
		{
			FolderDeploySetting setting = new FolderDeploySetting();
			setting.Configuration = Configuration;

			return setting;
		}

		#endregion
	}
}
