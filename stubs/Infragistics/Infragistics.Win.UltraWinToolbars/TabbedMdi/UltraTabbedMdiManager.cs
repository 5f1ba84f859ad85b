// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the tabbed MDI manager. The MDI children of the parent form are shown maximized, without a
// border, and a tab strip above the MDI client area has a tab per child (clicking one activates
// the child). Tabs are kept in groups, as the code moves them; all groups share the one strip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public enum MdiTabPosition { Before, After }
	public enum ViewStyle { Default, Standard, Office2003, VisualStudio2005, Office2007 }

	public class MdiTabSettings
	{
		private AppearanceBase m_TabAppearance = new Infragistics.Win.Appearance();
		private AppearanceBase m_ActiveTabAppearance = new Infragistics.Win.Appearance();

		/// <summary>TabAppearance.Image is the tab's icon.</summary>
		public AppearanceBase TabAppearance { get { return m_TabAppearance; } set { m_TabAppearance = value ?? new Infragistics.Win.Appearance(); } }
		public AppearanceBase ActiveTabAppearance { get { return m_ActiveTabAppearance; } set { m_ActiveTabAppearance = value ?? new Infragistics.Win.Appearance(); } }
	}

	public class MdiTabGroupSettings
	{
		private AppearanceBase m_TabAreaAppearance = new Infragistics.Win.Appearance();

		public int MaxTabWidth { get; set; }
		public AppearanceBase TabAreaAppearance { get { return m_TabAreaAppearance; } set { m_TabAreaAppearance = value ?? new Infragistics.Win.Appearance(); } }
		public TabStyle TabStyle { get; set; }
	}

	/// <summary>The tab of one MDI child form.</summary>
	public class MdiTab
	{
		internal MdiTab(UltraTabbedMdiManager manager, Form form)
		{
			Manager = manager;
			Form = form;
			Settings.TabAppearance.ImageChanged += (s, e) => Manager.Changed();
		}

		internal UltraTabbedMdiManager Manager { get; }

		internal MdiTabGroup Group { get; set; }

		public Form Form { get; }

		public MdiTabSettings Settings { get; } = new MdiTabSettings();

		public int Index => Group != null ? Group.Tabs.IndexOf(this) : -1;

		/// <summary>Moves this tab before or after another tab (into that tab's group).</summary>
		public void Reposition(MdiTab relativeTab, MdiTabPosition position)
		{
			MdiTabGroup group = relativeTab.Group;
			Group?.Tabs.Remove(this);
			int index = group.Tabs.IndexOf(relativeTab);
			group.Tabs.Insert(position == MdiTabPosition.After ? index + 1 : index, this);
			Group = group;
			Manager.Changed();
		}

		public void MoveToGroup(MdiTabGroup group)
		{
			Manager.MoveToGroup(this, group);
		}
	}

	public class MdiTabGroup
	{
		internal MdiTabGroup()
		{
			Tabs = new MdiTabsCollection();
		}

		public MdiTabsCollection Tabs { get; }

		/// <summary>The width (or height) given to the group.</summary>
		public int Extent { get; set; }
	}

	public class MdiTabsBaseCollection : IEnumerable
	{
		private readonly List<MdiTab> m_Tabs = new List<MdiTab>();

		public int Count => m_Tabs.Count;

		public MdiTab this[int index] => m_Tabs[index];

		internal int IndexOf(MdiTab tab) => m_Tabs.IndexOf(tab);
		internal void Insert(int index, MdiTab tab) => m_Tabs.Insert(Math.Max(0, Math.Min(index, m_Tabs.Count)), tab);
		internal void Add(MdiTab tab) => m_Tabs.Add(tab);
		internal void Remove(MdiTab tab) => m_Tabs.Remove(tab);

		public MdiTabEnumerator GetEnumerator() => new MdiTabEnumerator(m_Tabs.ToArray());

		IEnumerator IEnumerable.GetEnumerator() => m_Tabs.ToArray().GetEnumerator();

		public class MdiTabEnumerator : IDisposable
		{
			private readonly MdiTab[] m_Tabs;
			private int m_Index = -1;

			internal MdiTabEnumerator(MdiTab[] tabs)
			{
				m_Tabs = tabs;
			}

			public MdiTab Current => m_Tabs[m_Index];

			public bool MoveNext() => ++m_Index < m_Tabs.Length;

			public void Dispose()
			{
			}
		}
	}

	public class MdiTabsCollection : MdiTabsBaseCollection
	{
	}

	public class MdiTabGroupsCollection : IEnumerable
	{
		private readonly List<MdiTabGroup> m_Groups = new List<MdiTabGroup>();

		public int Count => m_Groups.Count;

		public MdiTabGroup this[int index] => m_Groups[index];

		internal List<MdiTabGroup> List => m_Groups;

		public MdiTabGroupEnumerator GetEnumerator() => new MdiTabGroupEnumerator(m_Groups.ToArray());

		IEnumerator IEnumerable.GetEnumerator() => m_Groups.ToArray().GetEnumerator();

		public class MdiTabGroupEnumerator : IDisposable
		{
			private readonly MdiTabGroup[] m_Groups;
			private int m_Index = -1;

			internal MdiTabGroupEnumerator(MdiTabGroup[] groups)
			{
				m_Groups = groups;
			}

			public MdiTabGroup Current => m_Groups[m_Index];

			public bool MoveNext() => ++m_Index < m_Groups.Length;

			public void Dispose()
			{
			}
		}
	}

	/// <summary>Shows the MDI children of MdiParent as tabs.</summary>
	public class UltraTabbedMdiManager : Component, ISupportInitialize
	{
		private readonly MdiTabGroupsCollection m_TabGroups = new MdiTabGroupsCollection();
		private Form m_MdiParent;
		private MdiClient m_MdiClient;
		private HostLayout.MdiTabStrip m_Strip;
		private bool m_Syncing;

		public UltraTabbedMdiManager()
		{
		}

		public UltraTabbedMdiManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		public MdiTabGroupsCollection TabGroups => m_TabGroups;

		public MdiTabSettings TabSettings { get; } = new MdiTabSettings();
		public MdiTabGroupSettings TabGroupSettings { get; } = new MdiTabGroupSettings();
		public AppearanceBase Appearance { get; set; } = new Infragistics.Win.Appearance();
		public ViewStyle ViewStyle { get; set; }

		/// <summary>How tab groups are placed side by side.</summary>
		public Orientation Orientation { get; set; }

		public Form MdiParent
		{
			get { return m_MdiParent; }
			set
			{
				if (m_MdiParent != null)
				{
					m_MdiParent.MdiChildActivate -= MdiParent_Changed;
					m_MdiParent.Load -= MdiParent_Changed;
				}
				m_MdiParent = value;
				if (m_MdiParent != null)
				{
					m_MdiParent.MdiChildActivate += MdiParent_Changed;
					m_MdiParent.Load += MdiParent_Changed;
					Sync();
				}
			}
		}

		/// <summary>The tab of the active MDI child, or null.</summary>
		public MdiTab ActiveTab
		{
			get
			{
				Sync();
				Form active = m_MdiParent?.ActiveMdiChild;
				return active == null ? null : AllTabs.FirstOrDefault(t => t.Form == active);
			}
		}

		private IEnumerable<MdiTab> AllTabs => m_TabGroups.List.SelectMany(g => Enumerable.Range(0, g.Tabs.Count).Select(i => g.Tabs[i]));

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Sync();
		}

		public void MoveToGroup(MdiTab tab, MdiTabGroup group)
		{
			tab.Group?.Tabs.Remove(tab);
			group.Tabs.Add(tab);
			tab.Group = group;
			Changed();
		}

		/// <summary>Makes a new group next to the given one and moves the tab into it.</summary>
		public MdiTabGroup MoveToNewGroup(MdiTab tab, MdiTabGroup relativeGroup, RelativePosition position)
		{
			MdiTabGroup group = new MdiTabGroup();
			int index = m_TabGroups.List.IndexOf(relativeGroup);
			bool before = position == RelativePosition.Above || position == RelativePosition.Left;
			m_TabGroups.List.Insert(index < 0 ? m_TabGroups.Count : before ? index : index + 1, group);
			MoveToGroup(tab, group);
			return group;
		}

		private void MdiParent_Changed(object sender, EventArgs e)
		{
			Sync();
		}

		private void MdiClient_ControlsChanged(object sender, ControlEventArgs e)
		{
			Sync();
		}

		/// <summary>Adds tabs for new MDI children, drops those of closed ones, and shows the strip.</summary>
		private void Sync()
		{
			if (m_MdiParent == null || !m_MdiParent.IsMdiContainer || m_Syncing)
				return;
			m_Syncing = true;
			try
			{
				if (m_MdiClient == null)
				{
					m_MdiClient = m_MdiParent.Controls.OfType<MdiClient>().FirstOrDefault();
					if (m_MdiClient != null)
					{
						m_MdiClient.ControlAdded += MdiClient_ControlsChanged;
						m_MdiClient.ControlRemoved += MdiClient_ControlsChanged;
					}
				}
				if (m_Strip == null)
				{
					m_Strip = new HostLayout.MdiTabStrip();
					m_Strip.Dock = DockStyle.Top;
					m_Strip.GripStyle = ToolStripGripStyle.Hidden;
					m_Strip.Visible = false;
					m_MdiParent.Controls.Add(m_Strip);
					HostLayout.BringInnerToFront(m_MdiParent);
				}

				Form[] children = m_MdiParent.MdiChildren;
				foreach (MdiTab tab in AllTabs.ToList())
				{
					if (!children.Contains(tab.Form) || tab.Form.IsDisposed)
					{
						tab.Group.Tabs.Remove(tab);
						tab.Form.TextChanged -= Form_TextChanged;
						tab.Form.Resize -= Form_Resize;
					}
				}
				foreach (Form child in children)
				{
					if (AllTabs.Any(t => t.Form == child))
						continue;
					if (m_TabGroups.Count == 0)
						m_TabGroups.List.Add(new MdiTabGroup());
					MdiTab tab = new MdiTab(this, child);
					tab.Group = m_TabGroups[0];
					m_TabGroups[0].Tabs.Add(tab);
					child.TextChanged += Form_TextChanged;
					child.FormBorderStyle = FormBorderStyle.None;
					child.WindowState = FormWindowState.Maximized;
					child.Resize += Form_Resize;
				}
				// A group left without tabs goes away.
				m_TabGroups.List.RemoveAll(g => g.Tabs.Count == 0);
			}
			finally
			{
				m_Syncing = false;
			}
			UpdateStrip();
		}

		private void Form_TextChanged(object sender, EventArgs e)
		{
			UpdateStrip();
		}

		/// <summary>The active child restored or minimized (by the buttons Mono puts in the menu bar) is maximized again; not another, which Mono restores as it activates one, since maximizing it would activate it.</summary>
		private void Form_Resize(object sender, EventArgs e)
		{
			Form form = (Form)sender;
			if (form.WindowState != FormWindowState.Maximized && form == form.MdiParent?.ActiveMdiChild)
				form.WindowState = FormWindowState.Maximized;
		}

		internal void Changed()
		{
			m_TabGroups.List.RemoveAll(g => g.Tabs.Count == 0);
			UpdateStrip();
		}

		private void UpdateStrip()
		{
			if (m_Strip == null)
				return;
			Form active = m_MdiParent.ActiveMdiChild;
			m_Strip.SuspendLayout();
			foreach (ToolStripItem old in m_Strip.Items.Cast<ToolStripItem>().ToArray())
			{
				m_Strip.Items.Remove(old);
				old.Dispose();
			}
			bool first = true;
			foreach (MdiTabGroup group in m_TabGroups.List)
			{
				if (!first)
					m_Strip.Items.Add(new ToolStripSeparator());
				first = false;
				for (int i = 0; i < group.Tabs.Count; i++)
				{
					MdiTab tab = group.Tabs[i];
					ToolStripButton button = new ToolStripButton(tab.Form.Text);
					button.Image = tab.Settings.TabAppearance.Image as Image;
					button.Checked = tab.Form == active;
					button.AutoToolTip = false;
					button.ToolTipText = tab.Form.Text;
					if (TabGroupSettings.MaxTabWidth > 0 && button.GetPreferredSize(Size.Empty).Width > TabGroupSettings.MaxTabWidth)
					{
						button.AutoSize = false;
						button.Width = TabGroupSettings.MaxTabWidth;
					}
					Form form = tab.Form;
					button.Click += (s, e) => form.Activate();
					m_Strip.Items.Add(button);
				}
			}
			m_Strip.ResumeLayout(true);
			m_Strip.Visible = m_Strip.Items.Count > 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				MdiParent = null;
			base.Dispose(disposing);
		}
	}
}

namespace Infragistics.Win
{
	using System.Windows.Forms;

	/// <summary>Keeps the z-order of a host form: docked panels outside, then the MDI tab strip, then the filling control.</summary>
	internal static class HostLayout
	{
		internal sealed class MdiTabStrip : ToolStrip
		{
		}

		/// <summary>Moves the MDI tab strip, then the Fill-docked controls (the MDI client), to the front.</summary>
		public static void BringInnerToFront(Control host)
		{
			foreach (Control control in host.Controls.Cast<Control>().ToArray())
			{
				if (control is MdiTabStrip)
					host.Controls.SetChildIndex(control, 0);
			}
			foreach (Control control in host.Controls.Cast<Control>().ToArray())
			{
				if (control.Dock == DockStyle.Fill || control is MdiClient)
					host.Controls.SetChildIndex(control, 0);
			}
		}
	}
}
