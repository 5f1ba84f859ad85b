/*
 * Holds one named setting with a string value and an optional, lazily created collection of child
 * settings, and reads and writes itself as an XML element with nested settings.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.Xml;
	using System.Xml.XPath;
	using SyveTia.Common;
	using SyveTia.Common.Util;
	using SyveTia.Publish.Core.Project.Xml;

	public class ProjectSetting : KeyedObject, ICloneable
	{
		private string mName;
		private string mValue;
		private ProjectSettingCollection mChildSettings;

		public string Name
		{
			get { return Key; }
			set
			{
				// A changed name is checked with VerifyKey before it is stored, and OnKeyChanged
				// receives the old key; the Key setter routes here too.
				if (value != mName)
				{
					VerifyKey(value);
					string oldKey = mName;
					mName = value;
					OnKeyChanged(oldKey);
				}
			}
		}

		public string Value
		{
			get { return mValue; }
			set
			{
				if (mValue != value)
				{
					mValue = value;
					NotifyPropertyChanged(ProjectSettingPropertyID.Value);
				}
			}
		}

		/// <summary>
		/// Looks up a child setting by name, creating the empty child collection if none exists
		/// yet.
		/// </summary>
		new public ProjectSetting this[string key]
		{
			get { return Settings[key]; }
		}

		public ProjectSettingCollection Settings
		{
			get
			{
				if (mChildSettings == null)
				{
					mChildSettings = new ProjectSettingCollection();
				}
				return mChildSettings;
			}
		}

		internal ProjectSetting()
		{
			mName = string.Empty;
			mValue = string.Empty;
		}

		internal ProjectSetting(string name, string settingValue)
			: this()
		{
			mName = name;
			mValue = settingValue;
		}

		internal void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.ProjectSetting);
				writer.WriteAttributeString(ProjectElements.ProjectSettingName, mName);
				writer.WriteAttributeString(ProjectElements.ProjectSettingValue, mValue);

				// Reads the field rather than Settings so that serializing creates no empty
				// collection; a setting without children writes no nested element.
				if (mChildSettings != null && mChildSettings.Count > 0)
					mChildSettings.Serialize(writer);

			writer.WriteEndElement();
		}

		internal void Load(XPathNavigator xPathNav)
		{
			// Assigns the name directly, so VerifyKey and OnKeyChanged do not run; missing
			// attributes yield empty strings.
			mName = xPathNav.GetAttribute(ProjectElements.ProjectSettingName, string.Empty);
			mValue = xPathNav.GetAttribute(ProjectElements.ProjectSettingValue, string.Empty);

			XPathNodeIterator settingsIterator = xPathNav.SelectChildren(ProjectElements.ProjectSettings, ProjectElements.Namespace);
			if (settingsIterator.MoveNext())
			{
				Settings.Load(settingsIterator.Current);
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Copies only the name and value; child settings are left out of the copy.
		/// </summary>
		public object Clone()
		{
			return new ProjectSetting(mName, mValue);
		}

		#endregion

		#region KeyedObject Members

		public override string Key
		{
			get { return mName; }
			set { Name = value; }
		}

		#endregion
	}
}
