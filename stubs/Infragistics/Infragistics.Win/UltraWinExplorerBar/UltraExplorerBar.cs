// Small replacement for the Infragistics control library over plain Windows Forms:
// UltraExplorerBar in its navigation pane form: the selected group's container fills the bar,
// and a button for each group at the bottom selects it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinExplorerBar
{
	public enum GroupStyle { Default, Standard, ControlContainer, ListView, LargeImages, SmallImages }
	public enum UltraExplorerBarStyle { Default, ExplorerBar, Listbar, OutlookNavigationPane, Toolbox, VisualStudio2005Toolbox }

	public delegate void ItemClickEventHandler(object sender, ItemEventArgs e);
	public delegate void SelectedGroupChangedEventHandler(object sender, GroupEventArgs e);

	public class ItemEventArgs : EventArgs
	{
	}

	public class GroupEventArgs : EventArgs
	{
		public GroupEventArgs(UltraExplorerBarGroup group)
		{
			Group = group;
		}

		public UltraExplorerBarGroup Group { get; }
	}

	public class GroupSettings
	{
		public GroupStyle Style { get; set; }
		public DefaultableBoolean HeaderVisible { get; set; }
		public AppearancesHolder AppearancesSmall { get; } = new AppearancesHolder();
		public AppearancesHolder AppearancesLarge { get; } = new AppearancesHolder();
	}

	/// <summary>The panel that holds a group's controls.</summary>
	public class UltraExplorerBarContainerControl : Panel
	{
	}

	public class UltraExplorerBarGroup
	{
		private string m_Text;

		internal UltraExplorerBar Owner { get; set; }
		internal Button Header { get; set; }

		public string Key { get; set; }

		/// <summary>The header text; the key when none is set.</summary>
		public string Text
		{
			get { return string.IsNullOrEmpty(m_Text) ? Key : m_Text; }
			set
			{
				m_Text = value;
				if (Header != null)
					Header.Text = Text;
			}
		}

		public UltraExplorerBarContainerControl Container { get; set; }
		/// <summary>
		/// Expanded is only stored and written by SaveAsXml; it shows or hides nothing in this
		/// stub, unlike the Infragistics explorer bar, where it expands or collapses the group.
		/// </summary>
		public bool Expanded { get; set; }
		public GroupSettings Settings { get; } = new GroupSettings();

		/// <summary>Kept for designer code.</summary>
		public string ForceApplyResources { get; set; }

		public bool Selected => Owner != null && Owner.SelectedGroup == this;

		public override string ToString() => Text;
	}

	public class GroupsCollection : IEnumerable
	{
		private readonly UltraExplorerBar m_Owner;
		private readonly List<UltraExplorerBarGroup> m_Groups = new List<UltraExplorerBarGroup>();

		internal GroupsCollection(UltraExplorerBar owner)
		{
			m_Owner = owner;
		}

		public int Count => m_Groups.Count;

		public UltraExplorerBarGroup this[int index] => m_Groups[index];

		public UltraExplorerBarGroup this[string key]
		{
			get
			{
				UltraExplorerBarGroup group = m_Groups.FirstOrDefault(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase));
				if (group == null)
					throw new KeyNotFoundException("No group with key " + key);
				return group;
			}
		}

		public bool Exists(string key) => m_Groups.Any(g => string.Equals(g.Key, key, StringComparison.OrdinalIgnoreCase));

		public UltraExplorerBarGroup Add(UltraExplorerBarGroup group)
		{
			m_Groups.Add(group);
			m_Owner.OnGroupAdded(group);
			return group;
		}

		public void AddRange(UltraExplorerBarGroup[] groups)
		{
			foreach (UltraExplorerBarGroup group in groups)
				Add(group);
		}

		public IEnumerator GetEnumerator() => m_Groups.ToArray().GetEnumerator();
	}

	public class UltraExplorerBar : Panel, ISupportInitialize
	{
		private readonly Panel m_Headers = new Panel { Dock = DockStyle.Bottom, Height = 0 };
		private UltraExplorerBarGroup m_Selected;
		private AppearanceBase m_Appearance = new Appearance();

		public event SelectedGroupChangedEventHandler SelectedGroupChanged;
		/// <summary>
		/// ItemClick is never raised in this stub, since no items are shown, unlike Infragistics,
		/// which raises it when an item is clicked.
		/// </summary>
		public event ItemClickEventHandler ItemClick;

		public UltraExplorerBar()
		{
			Groups = new GroupsCollection(this);
			Controls.Add(m_Headers);
		}

		public GroupsCollection Groups { get; }
		public GroupSettings GroupSettings { get; } = new GroupSettings();
		/// <summary>
		/// Style is only stored; this stub always lays the bar out as a navigation pane whatever
		/// the value, while Infragistics lays it out by Style.
		/// </summary>
		public UltraExplorerBarStyle Style { get; set; }
		/// <summary>
		/// ShowDefaultContextMenu is only stored and no context menu is ever shown here, unlike
		/// Infragistics, which shows its default menu when this is true.
		/// </summary>
		public bool ShowDefaultContextMenu { get; set; }
		public DefaultableBoolean UseLargeGroupHeaderImages { get; set; }
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }
		public AppearanceBase NavigationSplitterAppearance { get; set; } = new Appearance();
		public AppearanceBase NavigationOverflowButtonAreaAppearance { get; set; } = new Appearance();

		/// <summary>The group whose container is shown.</summary>
		public UltraExplorerBarGroup SelectedGroup
		{
			get { return m_Selected; }
			set
			{
				if (value == m_Selected)
					return;
				m_Selected = value;
				ShowSelected();
				SelectedGroupChanged?.Invoke(this, new GroupEventArgs(value));
			}
		}

		public UltraExplorerBarGroup ActiveGroup { get; set; }

		internal void OnGroupAdded(UltraExplorerBarGroup group)
		{
			group.Owner = this;
			Button header = new Button
			{
				Text = group.Text,
				Dock = DockStyle.Top,
				Height = 26,
				TextAlign = ContentAlignment.MiddleLeft,
				ImageAlign = ContentAlignment.MiddleLeft,
				TextImageRelation = TextImageRelation.ImageBeforeText,
				Image = group.Settings.AppearancesSmall.HeaderAppearance.Image as Image,
			};
			header.Click += (s, e) =>
			{
				SelectedGroup = group;
				ActiveGroup = group;
			};
			group.Header = header;
			m_Headers.Controls.Add(header);
			m_Headers.Controls.SetChildIndex(header, 0);
			m_Headers.Height = m_Headers.Controls.Count * header.Height;
			if (m_Selected == null)
				m_Selected = group;
			ShowSelected();
		}

		private void ShowSelected()
		{
			SuspendLayout();
			foreach (UltraExplorerBarGroup group in Groups)
			{
				if (group.Header != null)
				{
					group.Header.Text = group.Text;
					group.Header.Font = new Font(Font, group == m_Selected ? FontStyle.Bold : FontStyle.Regular);
				}
				Control container = group.Container;
				if (container == null)
					continue;
				if (container.Parent != this)
					Controls.Add(container);
				container.Dock = DockStyle.Fill;
				container.Visible = group == m_Selected;
				if (group == m_Selected)
					container.BringToFront();
			}
			ResumeLayout();
		}

		/// <summary>Writes the order of the groups and the selected group.</summary>
		public void SaveAsXml(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("ExplorerBar");
			doc.AppendChild(root);
			if (m_Selected != null)
				root.SetAttribute("SelectedGroup", m_Selected.Key);
			foreach (UltraExplorerBarGroup group in Groups)
			{
				XmlElement element = doc.CreateElement("Group");
				element.SetAttribute("Key", group.Key);
				element.SetAttribute("Expanded", group.Expanded ? "true" : "false");
				root.AppendChild(element);
			}
			doc.Save(stream);
		}

		/// <summary>Reads what SaveAsXml wrote and selects the group named there.</summary>
		public void LoadFromXml(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "ExplorerBar")
				throw new XmlException("Not an explorer bar layout.");
			foreach (XmlElement element in root.SelectNodes("Group"))
			{
				string key = element.GetAttribute("Key");
				if (Groups.Exists(key))
					Groups[key].Expanded = element.GetAttribute("Expanded") == "true";
			}
			string selected = root.GetAttribute("SelectedGroup");
			if (!string.IsNullOrEmpty(selected) && Groups.Exists(selected))
				SelectedGroup = Groups[selected];
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { ShowSelected(); }
	}
}
