// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the tab control. Each tab has a page control; the selected tab's page fills the control and the
// others are hidden. The headers are a strip of buttons above the page, the selected one checked
// (none in the Wizard style, where code moves between pages with PerformAction). The controls of the shared controls
// page are shown on whichever page is selected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabControl
{
	/// <summary>
	/// Implements a tab control over Windows Forms: UltraTabsCollection holds the tabs in order,
	/// links each tab to the control, and adds each tab's page as a child docked to fill.
	/// ShowSelected hides all pages but the selected tab's page, moves the controls of the shared
	/// controls page onto that page, and rebuilds the ToolStrip header buttons, giving one button
	/// per visible tab that selects it when clicked. SelectTab raises SelectedTabChanging, and a
	/// cancel only redraws the headers; otherwise it stores the tab, shows it and raises
	/// SelectedTabChanged and ActiveTabChanged. When the selected tab is removed or hidden, the
	/// next visible tab takes its place, else the previous one, while TabsChanged picks the first
	/// visible tab without raising events. VisibleTabs is rebuilt from the Visible flags on each
	/// access, the Wizard style hides the header strip, and PerformAction moves between visible
	/// tabs.
	/// </summary>
	public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);
	public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);
	public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

	public enum UltraTabControlAction { SelectNextTab, SelectPreviousTab, SelectNextTabPage, SelectNextVisibleTab, SelectPreviousVisibleTab, SelectPrevVisibleTab, SelectPriorTabPage }
	public enum UltraTabControlStyle { Default, Flat, Office2003, Office2007Ribbon, PropertyPage, PropertyPage2003, StateButtons, VisualStudio, VisualStudio2005, Wizard, Excel, Notebook, Standard, VisualStudio2003 }

	public class ActiveTabChangedEventArgs : EventArgs
	{
		public ActiveTabChangedEventArgs(UltraTab tab)
		{
			Tab = tab;
		}

		public UltraTab Tab { get; }
	}

	public class SelectedTabChangedEventArgs : EventArgs
	{
		public SelectedTabChangedEventArgs(UltraTab tab)
		{
			Tab = tab;
		}

		public UltraTab Tab { get; }
	}

	/// <summary>Raised before a tab is selected; Cancel keeps the current one.</summary>
	public class SelectedTabChangingEventArgs : CancelEventArgs
	{
		public SelectedTabChangingEventArgs(UltraTab tab)
		{
			Tab = tab;
		}

		public UltraTab Tab { get; }
	}

	public class TabPageMargins
	{
		public bool ForceSerialization { get; set; }
		public int Bottom { get; set; }
		public int Left { get; set; }
		public int Right { get; set; }
		public int Top { get; set; }
	}

	/// <summary>The page of one tab.</summary>
	public class UltraTabPageControl : Panel
	{
		public UltraTabPageControl()
		{
			Dock = DockStyle.Fill;
		}

		public UltraTab Tab { get; internal set; }
	}

	/// <summary>The page whose controls are shown on every tab.</summary>
	public class UltraTabSharedControlsPage : Panel
	{
		public UltraTabSharedControlsPage()
		{
			Visible = false;
		}
	}

	public class UltraTab : IDisposable
	{
		private string m_Text;
		private bool m_Visible = true;
		private UltraTabPageControl m_TabPage;
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public UltraTab()
		{
		}

		internal UltraTabControl TabControl { get; set; }

		public string Key { get; set; }

		public object Tag { get; set; }

		public string Text
		{
			get { return m_Text; }
			set { m_Text = value; TabControl?.UpdateHeaders(); }
		}

		public UltraTabPageControl TabPage
		{
			get { return m_TabPage; }
			set
			{
				if (m_TabPage != null)
					m_TabPage.Tab = null;
				m_TabPage = value;
				if (m_TabPage != null)
				{
					m_TabPage.Tab = this;
					TabControl?.AddPage(m_TabPage);
				}
			}
		}

		/// <summary>A hidden tab has no header and is skipped by the next/previous actions.</summary>
		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				m_Visible = value;
				TabControl?.TabVisibilityChanged(this);
			}
		}

		public bool Selected
		{
			get { return TabControl != null && TabControl.SelectedTab == this; }
			set
			{
				if (value && TabControl != null)
					TabControl.SelectedTab = this;
			}
		}

		/// <summary>The active tab is the selected one.</summary>
		public bool Active
		{
			get { return Selected; }
			set { Selected = value; }
		}

		public int Index => TabControl != null ? TabControl.Tabs.IndexOf(this) : -1;

		/// <summary>The position among the visible tabs, or -1 when hidden.</summary>
		public int VisibleIndex => TabControl != null ? TabControl.VisibleTabs.IndexOf(this) : -1;

		public string ForceApplyResources { get; set; }

		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Infragistics.Win.Appearance(); } }

		public void Dispose()
		{
			TabControl?.Tabs.Remove(this);
			m_TabPage?.Dispose();
		}

		public override string ToString() => m_Text ?? Key;
	}

	public class UltraTabsCollection : IEnumerable
	{
		private readonly UltraTabControl m_Control;
		private readonly List<UltraTab> m_Tabs = new List<UltraTab>();

		internal UltraTabsCollection(UltraTabControl control)
		{
			m_Control = control;
		}

		internal List<UltraTab> List => m_Tabs;

		public int Count => m_Tabs.Count;

		public UltraTab this[int index] => m_Tabs[index];

		/// <summary>The tab with this key; throws when there is none.</summary>
		public UltraTab this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new KeyNotFoundException("No tab has the key '" + key + "'.");
				return m_Tabs[index];
			}
		}

		public int IndexOf(string key) => m_Tabs.FindIndex(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));

		public int IndexOf(UltraTab tab) => m_Tabs.IndexOf(tab);

		public UltraTab Add() => Insert(m_Tabs.Count);

		public UltraTab Add(string key)
		{
			UltraTab tab = Insert(m_Tabs.Count);
			tab.Key = key;
			tab.Text = key;
			return tab;
		}

		/// <summary>Inserts a new tab with its own page.</summary>
		public UltraTab Insert(int index)
		{
			UltraTab tab = new UltraTab();
			tab.TabPage = new UltraTabPageControl();
			Insert(index, tab);
			return tab;
		}

		public void AddRange(UltraTab[] tabs)
		{
			foreach (UltraTab tab in tabs)
				Insert(m_Tabs.Count, tab);
		}

		private void Insert(int index, UltraTab tab)
		{
			m_Tabs.Insert(index, tab);
			tab.TabControl = m_Control;
			if (tab.TabPage != null)
				m_Control.AddPage(tab.TabPage);
			m_Control.TabsChanged();
		}

		public void Remove(UltraTab tab)
		{
			int index = m_Tabs.IndexOf(tab);
			if (index >= 0)
				RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			UltraTab tab = m_Tabs[index];
			m_Tabs.RemoveAt(index);
			m_Control.TabRemoved(tab, index);
			tab.TabControl = null;
		}

		public IEnumerator GetEnumerator() => m_Tabs.ToArray().GetEnumerator();
	}

	public class VisibleTabsCollection : IEnumerable
	{
		private readonly UltraTabControl m_Control;

		internal VisibleTabsCollection(UltraTabControl control)
		{
			m_Control = control;
		}

		private List<UltraTab> Tabs => m_Control.Tabs.List.Where(t => t.Visible).ToList();

		public int Count => Tabs.Count;

		public UltraTab this[int index] => Tabs[index];

		internal int IndexOf(UltraTab tab) => Tabs.IndexOf(tab);

		public IEnumerator GetEnumerator() => Tabs.ToArray().GetEnumerator();
	}

	/// <summary>Tabs, each showing its page; SelectedTab is the one shown.</summary>
	public class UltraTabControl : Control, ISupportInitialize
	{
		private readonly UltraTabsCollection m_Tabs;
		private readonly VisibleTabsCollection m_VisibleTabs;
		private readonly ToolStrip m_Headers;
		private readonly List<Control> m_SharedControls = new List<Control>();
		private UltraTabSharedControlsPage m_SharedControlsPage;
		private UltraTabControlStyle m_Style;
		private UltraTab m_SelectedTab;
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public UltraTabControl()
		{
			m_Tabs = new UltraTabsCollection(this);
			m_VisibleTabs = new VisibleTabsCollection(this);
			m_Headers = new ToolStrip();
			m_Headers.Dock = DockStyle.Top;
			m_Headers.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(m_Headers);
		}

		public event SelectedTabChangingEventHandler SelectedTabChanging;
		public event SelectedTabChangedEventHandler SelectedTabChanged;
		public event ActiveTabChangedEventHandler ActiveTabChanged;

		public UltraTabsCollection Tabs => m_Tabs;

		public VisibleTabsCollection VisibleTabs => m_VisibleTabs;

		public UltraTabSharedControlsPage SharedControlsPage
		{
			get { return m_SharedControlsPage; }
			set
			{
				m_SharedControlsPage = value;
				if (value != null)
				{
					value.Visible = false;
					if (value.Parent != this)
						Controls.Add(value);
				}
				ShowSelected();
			}
		}

		/// <summary>The Wizard style shows no headers.</summary>
		public UltraTabControlStyle Style
		{
			get { return m_Style; }
			set { m_Style = value; m_Headers.Visible = value != UltraTabControlStyle.Wizard; }
		}

		/// <summary>The shown tab. Setting it raises SelectedTabChanging (which may cancel) and then SelectedTabChanged.</summary>
		public UltraTab SelectedTab
		{
			get { return m_SelectedTab; }
			set { SelectTab(value); }
		}

		public TabPageMargins TabPageMargins { get; } = new TabPageMargins();
		public Size TabPadding { get; set; }
		public TabLayoutStyle TabLayoutStyle { get; set; }
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Infragistics.Win.Appearance(); } }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			TabsChanged();
		}

		/// <summary>Selects the next or previous visible tab; false when there is none.</summary>
		public bool PerformAction(UltraTabControlAction action)
		{
			List<UltraTab> visible = m_Tabs.List.Where(t => t.Visible).ToList();
			int index = m_SelectedTab != null ? visible.IndexOf(m_SelectedTab) : -1;
			switch (action)
			{
				case UltraTabControlAction.SelectNextTab:
				case UltraTabControlAction.SelectNextTabPage:
				case UltraTabControlAction.SelectNextVisibleTab:
					index++;
					break;
				default:
					index = index < 0 ? visible.Count - 1 : index - 1;
					break;
			}
			if (index < 0 || index >= visible.Count)
				return false;
			return SelectTab(visible[index]);
		}

		private bool SelectTab(UltraTab tab)
		{
			if (tab == m_SelectedTab)
				return true;
			if (tab != null && tab.TabControl != this)
				throw new ArgumentException("The tab does not belong to this control.", nameof(tab));
			SelectedTabChangingEventArgs changing = new SelectedTabChangingEventArgs(tab);
			SelectedTabChanging?.Invoke(this, changing);
			if (changing.Cancel)
			{
				UpdateHeaders();
				return false;
			}
			m_SelectedTab = tab;
			ShowSelected();
			SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(tab));
			ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(tab));
			return true;
		}

		internal void AddPage(UltraTabPageControl page)
		{
			page.Dock = DockStyle.Fill;
			if (page.Parent != this)
				Controls.Add(page);
			ShowSelected();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// The headers are docked before the page that fills the rest.
			if (e.Control != m_Headers)
				m_Headers.SendToBack();
			UltraTabPageControl page = e.Control as UltraTabPageControl;
			if (page != null)
				page.Visible = page.Tab != null && page.Tab == m_SelectedTab;
		}

		internal void TabsChanged()
		{
			// Without a selection the first visible tab is shown (no events are raised for it).
			if (m_SelectedTab == null || m_SelectedTab.TabControl != this || !m_SelectedTab.Visible)
				m_SelectedTab = m_Tabs.List.FirstOrDefault(t => t.Visible);
			ShowSelected();
		}

		internal void TabVisibilityChanged(UltraTab tab)
		{
			if (tab == m_SelectedTab && !tab.Visible)
			{
				List<UltraTab> tabs = m_Tabs.List;
				UltraTab next = tabs.Skip(tabs.IndexOf(tab) + 1).FirstOrDefault(t => t.Visible) ?? tabs.Take(tabs.IndexOf(tab)).LastOrDefault(t => t.Visible);
				if (next == null || !SelectTab(next))
					TabsChanged();
			}
			else
			{
				TabsChanged();
			}
		}

		internal void TabRemoved(UltraTab tab, int index)
		{
			if (tab.TabPage != null && tab.TabPage.Parent == this)
			{
				foreach (Control shared in m_SharedControls.Where(c => c.Parent == tab.TabPage).ToArray())
					shared.Parent = null;
				Controls.Remove(tab.TabPage);
			}
			if (tab == m_SelectedTab)
			{
				// The next visible tab takes its place, else the one before it.
				List<UltraTab> tabs = m_Tabs.List;
				UltraTab next = tabs.Skip(index).FirstOrDefault(t => t.Visible) ?? tabs.Take(index).LastOrDefault(t => t.Visible);
				if (next == null)
				{
					m_SelectedTab = null;
					SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(null));
				}
				else if (!SelectTab(next))
				{
					TabsChanged();
				}
			}
			ShowSelected();
		}

		/// <summary>Shows the selected tab's page (with the shared controls) and hides the others.</summary>
		private void ShowSelected()
		{
			SuspendLayout();
			foreach (UltraTab tab in m_Tabs.List)
			{
				if (tab.TabPage != null && tab != m_SelectedTab)
					tab.TabPage.Visible = false;
			}
			UltraTabPageControl page = m_SelectedTab?.TabPage;
			if (page != null)
			{
				if (m_SharedControlsPage != null)
				{
					foreach (Control control in m_SharedControlsPage.Controls.Cast<Control>().ToArray())
					{
						m_SharedControls.Add(control);
						m_SharedControlsPage.Controls.Remove(control);
					}
				}
				foreach (Control control in m_SharedControls)
				{
					if (!control.IsDisposed && control.Parent != page)
					{
						page.Controls.Add(control);
						control.BringToFront();
					}
				}
				page.Visible = true;
				page.BringToFront();
			}
			ResumeLayout(true);
			UpdateHeaders();
		}

		internal void UpdateHeaders()
		{
			m_Headers.SuspendLayout();
			foreach (ToolStripItem old in m_Headers.Items.Cast<ToolStripItem>().ToArray())
			{
				m_Headers.Items.Remove(old);
				old.Dispose();
			}
			foreach (UltraTab tab in m_Tabs.List.Where(t => t.Visible))
			{
				ToolStripButton button = new ToolStripButton(tab.Text ?? tab.Key ?? string.Empty);
				button.Checked = tab == m_SelectedTab;
				UltraTab clicked = tab;
				button.Click += (s, e) => SelectTab(clicked);
				m_Headers.Items.Add(button);
			}
			m_Headers.ResumeLayout(true);
		}
	}
}
