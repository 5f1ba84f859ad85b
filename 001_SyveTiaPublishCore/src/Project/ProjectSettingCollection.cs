/*
 * Keyed list of project settings that raises a content change when items are added, removed or
 * reset, offers lookup with a fallback value, and loads and writes the settings as one XML block.
 */
namespace SyveTia.Publish.Core.Project
{
	using System;
	using System.ComponentModel;
	using System.Xml.XPath;
	using System.Xml;
	using System.Collections.Generic;
	using SyveTia.Common.Collections;
	using SyveTia.Common;
	using SyveTia.Publish.Core.Project.Xml;

	public class ProjectSettingCollection : KeyedObjectList<ProjectSetting>, ICloneable
	{
		public ProjectSettingCollection()
		{
		}

		public ProjectSettingCollection(int capacity)
			: base(capacity)
		{
		}

		protected override void OnListChanged(object sender, ListChangedEventArgs changedEvent)
		{
			base.OnListChanged(sender, changedEvent);

			// Other change kinds, such as ItemChanged or ItemMoved, raise nothing beyond the base
			// notification; only the three listed kinds mark the content as changed.
			switch (changedEvent.ListChangedType)
			{
				case ListChangedType.Reset :
				case ListChangedType.ItemAdded :
				case ListChangedType.ItemDeleted :
					NotifyPropertyChanged(new PropertyChangeInfo(sender, CollectionPropertyIDs.Content));
					break;
			}
		}

		public string GetSettingValue(string settingName, string defaultValue)
		{
			string value = defaultValue;

			int index = IndexOf(settingName);
			if (index >= 0)
				value = this[index].Value;

			return value;
		}

		/// <summary>
		/// Appends to whatever the collection already holds; it does not clear it first.
		/// </summary>
		public void Load(XPathNavigator xPathNav)
		{
			XPathNodeIterator setting = xPathNav.SelectChildren(ProjectElements.ProjectSetting, ProjectElements.Namespace);

			while (setting.MoveNext())
			{
				ProjectSetting projSetting = new ProjectSetting();
				projSetting.Load(setting.Current);
				Add(projSetting);
			}
		}

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.ProjectSettings);

			string[] keys = new string[Count];
			int x = 0;
			foreach (ProjectSetting setting in this)
			{
				keys[x] = setting.Name;
				x++;
			}
			// Sorting the names makes the written order independent of insertion order; for
			// example, settings added as Zoom and then Author are written as Author, then Zoom.
			Array.Sort(keys);

			for (x = 0; x < keys.Length; x++)
			{
				this[keys[x]].Serialize(writer);
			}

			writer.WriteEndElement();
		}

		#region ICloneable Members

		public object Clone()
		{
			ProjectSettingCollection newColl = new ProjectSettingCollection(Count);
			// The new collection receives the same setting objects; they are not cloned one by
			// one.
			newColl.AddRange(this);
			return newColl;
		}

		#endregion
	}
}
