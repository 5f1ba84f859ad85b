// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the toolbars manager. Toolbars are shown as a MenuStrip (the main menu bar) or ToolStrips inside
// the dock area controls; menus are drop-downs filled when they open (after BeforeToolDropdown);
// context menus are ContextMenuStrips. Every shown item keeps its tool, so SharedProps changes
// reach the items of that key, and a click raises ToolClick with the tool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Each toolbar change rebuilds every strip from scratch, but the rebuild waits while BeginInit
	/// is pending (until the matching EndInit) or while loading. Of the ToolbarSettings, only the
	/// text-only ToolDisplayStyle is read. The other settings are only stored, unlike Infragistics,
	/// where they govern docking, floating, hiding, customizing, grab handles and large images.
	/// </summary>
	public class ToolbarSettings
	{
		public DefaultableBoolean AllowCustomize { get; set; }
		public DefaultableBoolean AllowDockBottom { get; set; }
		public DefaultableBoolean AllowDockLeft { get; set; }
		public DefaultableBoolean AllowDockRight { get; set; }
		public DefaultableBoolean AllowDockTop { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean AllowHiding { get; set; }
		public DefaultableBoolean FillEntireRow { get; set; }
		public GrabHandleStyle GrabHandleStyle { get; set; }
		public DefaultableBoolean UseLargeImages { get; set; }
		public UIElementBorderStyle BorderStyleDocked { get; set; }
		public ToolDisplayStyle ToolDisplayStyle { get; set; }
	}

	/// <summary>A toolbar (or the main menu bar) holding instances of the manager's tools.</summary>
	public class UltraToolbar
	{
		private readonly ToolsCollection m_Tools;
		private DockedPosition m_DockedPosition = DockedPosition.Top;

		public UltraToolbar(string key)
		{
			Key = key ?? string.Empty;
			m_Tools = new ToolsCollection(this);
		}

		public string Key { get; }

		internal UltraToolbarsManager Manager { get; set; }

		public ToolsCollection Tools => m_Tools;

		/// <summary>The same list as Tools.</summary>
		public ToolsCollection NonInheritedTools => m_Tools;

		public string Text { get; set; }
		public bool ShowInToolbarList { get; set; } = true;
		public ToolbarSettings Settings { get; } = new ToolbarSettings();
		public bool IsMainMenuBar { get; set; }
		/// <summary>
		/// DockedRow and DockedColumn only set the order in which toolbars are added. Every strip
		/// docks across its whole edge, so each toolbar takes a row of its own, unlike
		/// Infragistics, which can place several toolbars side by side in one row.
		/// </summary>
		public int DockedRow { get; set; }
		public int DockedColumn { get; set; }

		public DockedPosition DockedPosition
		{
			get { return m_DockedPosition; }
			set { m_DockedPosition = value; Manager?.ToolbarChanged(this); }
		}

		public override string ToString() => Key;
	}

	public class ToolbarsCollection : IEnumerable
	{
		private readonly UltraToolbarsManager m_Manager;
		private readonly List<UltraToolbar> m_Toolbars = new List<UltraToolbar>();

		internal ToolbarsCollection(UltraToolbarsManager manager)
		{
			m_Manager = manager;
		}

		public int Count => m_Toolbars.Count;

		public UltraToolbar this[int index] => m_Toolbars[index];

		public UltraToolbar this[string key]
		{
			get
			{
				UltraToolbar toolbar = m_Toolbars.Find(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));
				if (toolbar == null)
					throw new KeyNotFoundException("No toolbar has the key '" + key + "'.");
				return toolbar;
			}
		}

		public bool Exists(string key) => m_Toolbars.Exists(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));

		public UltraToolbar Add(UltraToolbar toolbar)
		{
			AddRange(new[] { toolbar });
			return toolbar;
		}

		public void AddRange(UltraToolbar[] toolbars)
		{
			foreach (UltraToolbar toolbar in toolbars)
			{
				if (Exists(toolbar.Key))
					throw new ArgumentException("A toolbar with the key '" + toolbar.Key + "' already exists.", "key");
				toolbar.Manager = m_Manager;
				m_Toolbars.Add(toolbar);
			}
			m_Manager.ToolbarsChanged();
		}

		internal void Clear()
		{
			foreach (UltraToolbar toolbar in m_Toolbars)
				toolbar.Manager = null;
			m_Toolbars.Clear();
		}

		public IEnumerator GetEnumerator() => m_Toolbars.ToArray().GetEnumerator();
	}

	/// <summary>The strip of a container edge in which the toolbars docked at that edge are shown.</summary>
	public class UltraToolbarsDockArea : Panel
	{
		private DockedPosition m_DockedPosition = DockedPosition.Top;
		private UltraToolbarsManager m_ToolbarsManager;

		public UltraToolbarsDockArea()
		{
			Dock = DockStyle.Top;
			Height = 0;
		}

		public DockedPosition DockedPosition
		{
			get { return m_DockedPosition; }
			set
			{
				m_DockedPosition = value;
				switch (value)
				{
					case DockedPosition.Bottom: Dock = DockStyle.Bottom; break;
					case DockedPosition.Left: Dock = DockStyle.Left; break;
					case DockedPosition.Right: Dock = DockStyle.Right; break;
					default: Dock = DockStyle.Top; break;
				}
				FitToStrips();
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return m_ToolbarsManager; }
			set
			{
				if (m_ToolbarsManager == value)
					return;
				m_ToolbarsManager?.UnregisterDockArea(this);
				m_ToolbarsManager = value;
				m_ToolbarsManager?.RegisterDockArea(this);
			}
		}

		private bool IsVertical => m_DockedPosition == DockedPosition.Left || m_DockedPosition == DockedPosition.Right;

		/// <summary>Shows these strips, the first at the container edge; the area takes their size.</summary>
		internal void SetStrips(IList<ToolStrip> strips)
		{
			SuspendLayout();
			foreach (Control old in Controls.Cast<Control>().ToArray())
				Controls.Remove(old);
			// The last control added is docked first, so the first strip is added last.
			for (int i = strips.Count - 1; i >= 0; i--)
			{
				ToolStrip strip = strips[i];
				strip.Dock = Dock;
				if (IsVertical)
					strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
				strip.SizeChanged -= Strip_SizeChanged;
				strip.SizeChanged += Strip_SizeChanged;
				Controls.Add(strip);
			}
			ResumeLayout(true);
			FitToStrips();
		}

		private void Strip_SizeChanged(object sender, EventArgs e)
		{
			FitToStrips();
		}

		private void FitToStrips()
		{
			int extent = 0;
			foreach (Control strip in Controls)
				extent += IsVertical ? strip.Width : strip.Height;
			if (IsVertical)
				Width = extent;
			else
				Height = extent;
		}
	}

	/// <summary>Holds the tools (by key) and toolbars of a form or control, and shows them.</summary>
	public partial class UltraToolbarsManager : Component, ISupportInitialize
	{
		private readonly ToolsCollection m_Tools;
		private readonly ToolbarsCollection m_Toolbars;
		private readonly List<UltraToolbarsDockArea> m_DockAreas = new List<UltraToolbarsDockArea>();
		private readonly Dictionary<UltraToolbar, ToolStrip> m_Strips = new Dictionary<UltraToolbar, ToolStrip>();
		private readonly HashSet<ToolStripItem> m_Items = new HashSet<ToolStripItem>();
		private readonly Dictionary<string, ContextMenuStrip> m_ContextMenus = new Dictionary<string, ContextMenuStrip>(StringComparer.OrdinalIgnoreCase);
		private Control m_DockWithinContainer;
		private int m_InitCount;
		private bool m_LayoutPending;
		private bool m_Enabled = true;
		private bool m_Visible = true;
		private bool m_FillingCombo;
		private bool m_Loading;

		public UltraToolbarsManager()
		{
			m_Tools = new ToolsCollection(this);
			m_Toolbars = new ToolbarsCollection(this);
		}

		public UltraToolbarsManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		public event ToolClickEventHandler ToolClick;
		public event BeforeToolDropdownEventHandler BeforeToolDropdown;

		/// <summary>The root tools, one per key.</summary>
		public ToolsCollection Tools => m_Tools;

		public ToolbarsCollection Toolbars => m_Toolbars;

		/// <summary>The form or control whose edges the toolbars dock to.</summary>
		public Control DockWithinContainer
		{
			get { return m_DockWithinContainer; }
			set { m_DockWithinContainer = value; ToolbarsChanged(); }
		}

		public Type DockWithinContainerBaseType { get; set; }

		/// <summary>False disables every toolbar, menu and context menu of this manager.</summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				foreach (ToolStrip strip in m_Strips.Values)
					strip.Enabled = value;
				foreach (ContextMenuStrip menu in m_ContextMenus.Values)
				{
					if (!value)
						menu.Close();
				}
			}
		}

		/// <summary>False hides every toolbar of this manager.</summary>
		public bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; ToolbarsChanged(); }
		}

		/// <summary>
		/// These properties, from Appearance down to AlwaysShowMenusExpanded, are stored but never
		/// read here, so they change neither drawing nor menu behaviour, unlike Infragistics, where
		/// they set the look, animation, delay and customizing of menus.
		/// </summary>
		public AppearanceBase Appearance { get; set; } = new Infragistics.Win.Appearance();
		public ToolbarStyle Style { get; set; }
		public int ShowFullMenusDelay { get; set; }
		public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
		public MenuAnimationStyle MenuAnimationStyle { get; set; }
		public object DesignerFlags { get; set; }
		public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }

		#region ISupportInitialize
		public void BeginInit()
		{
			m_InitCount++;
		}

		public void EndInit()
		{
			if (m_InitCount > 0)
				m_InitCount--;
			if (m_InitCount == 0 && m_LayoutPending)
				BuildToolbars();
		}
		#endregion

		#region Menus shown by code
		/// <summary>Shows the menu tool with this key as a context menu of the control.</summary>
		public void SetContextMenuUltra(Control control, string popupMenuKey)
		{
			if (control == null)
				return;
			control.ContextMenuStrip = string.IsNullOrEmpty(popupMenuKey) ? null : GetContextMenu(popupMenuKey);
		}

		/// <summary>Opens the menu tool with this key at a screen point.</summary>
		public void ShowPopup(string popupMenuKey, Point screenPoint)
		{
			if (!(m_Tools[popupMenuKey] is PopupMenuTool))
				throw new ArgumentException("The tool '" + popupMenuKey + "' is not a menu.", nameof(popupMenuKey));
			GetContextMenu(popupMenuKey).Show(screenPoint);
		}

		private ContextMenuStrip GetContextMenu(string key)
		{
			ContextMenuStrip menu;
			if (!m_ContextMenus.TryGetValue(key, out menu))
			{
				menu = new ContextMenuStrip();
				menu.Items.Add(NewPlaceholder());
				menu.Opening += (s, e) =>
				{
					PopupMenuTool popup = m_Tools.IndexOf(key) >= 0 ? m_Tools[key] as PopupMenuTool : null;
					e.Cancel = !m_Enabled || popup == null || !FillDropDown(popup, menu.Items);
				};
				menu.Opened += (s, e) => SetOpen(key, null, true);
				menu.Closed += (s, e) => SetOpen(key, null, false);
				m_ContextMenus.Add(key, menu);
			}
			return menu;
		}
		#endregion

		#region Layout and reset
		/// <summary>Removes every tool and toolbar (the manager has no tools of its own at design time).</summary>
		public void ResetState()
		{
			ClearAll();
			BuildToolbars();
		}

		internal void ClearAll()
		{
			m_Toolbars.Clear();
			foreach (ToolBase tool in m_Tools)
				tool.Dispose();
			m_Tools.Clear();
		}
		#endregion

		#region Called by the tools, toolbars and dock areas
		internal void RegisterDockArea(UltraToolbarsDockArea area)
		{
			if (!m_DockAreas.Contains(area))
				m_DockAreas.Add(area);
			ToolbarsChanged();
		}

		internal void UnregisterDockArea(UltraToolbarsDockArea area)
		{
			m_DockAreas.Remove(area);
		}

		internal void ToolbarChanged(UltraToolbar toolbar)
		{
			ToolbarsChanged();
		}

		internal void ToolbarsChanged()
		{
			// The dock areas made while building register themselves; they are filled by that build.
			if (m_Building)
				return;
			if (m_InitCount > 0 || m_Loading)
			{
				m_LayoutPending = true;
				return;
			}
			BuildToolbars();
		}

		/// <summary>Removes the instances of a removed root tool from every toolbar and menu.</summary>
		internal void RemoveInstances(string key)
		{
			bool toolbarChanged = false;
			foreach (UltraToolbar toolbar in m_Toolbars)
				toolbarChanged |= toolbar.Tools.RemoveKey(key);
			foreach (ToolBase tool in m_Tools)
			{
				PopupMenuTool menu = tool as PopupMenuTool;
				if (menu != null)
					menu.Tools.RemoveKey(key);
			}
			if (toolbarChanged)
				ToolbarsChanged();
		}

		/// <summary>Copies the tool's shared and instance properties onto its shown items.</summary>
		internal void RefreshTool(string key)
		{
			foreach (ToolStripItem item in m_Items.ToArray())
			{
				ToolBase tool = item.Tag as ToolBase;
				if (tool != null && string.Equals(tool.Key, key, StringComparison.OrdinalIgnoreCase))
					ApplyProps(item, tool);
			}
		}

		internal bool DropDownTool(PopupMenuTool menu)
		{
			foreach (ToolStripItem item in m_Items)
			{
				ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
				if (dropDownItem != null && (item.Tag == menu || IsSameKey(item.Tag as ToolBase, menu) && IsRoot(menu)))
				{
					if (dropDownItem.Owner == null || !dropDownItem.Available)
						continue;
					dropDownItem.ShowDropDown();
					return true;
				}
			}
			return false;
		}

		internal void ClosePopup(PopupMenuTool menu)
		{
			foreach (ToolStripItem item in m_Items.ToArray())
			{
				ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
				if (dropDownItem != null && IsSameKey(item.Tag as ToolBase, menu) && dropDownItem.DropDown.Visible)
					dropDownItem.HideDropDown();
			}
			ContextMenuStrip contextMenu;
			if (m_ContextMenus.TryGetValue(menu.Key, out contextMenu) && contextMenu.Visible)
				contextMenu.Close();
			SetOpen(menu.Key, null, false);
		}
		#endregion

		#region Building the shown items
		private static bool IsSameKey(ToolBase a, ToolBase b) => a != null && b != null && string.Equals(a.Key, b.Key, StringComparison.OrdinalIgnoreCase);

		private bool IsRoot(ToolBase tool) => ReferenceEquals(tool.ParentCollection, m_Tools);

		private UltraToolbarsDockArea GetDockArea(DockedPosition position)
		{
			UltraToolbarsDockArea area = m_DockAreas.Find(a => a.DockedPosition == position && !a.IsDisposed);
			if (area == null && m_DockWithinContainer != null && position != DockedPosition.Floating)
			{
				area = new UltraToolbarsDockArea();
				area.DockedPosition = position;
				m_DockWithinContainer.Controls.Add(area);
				area.ToolbarsManager = this;
			}
			return area;
		}

		/// <summary>Builds the strips of all toolbars and puts them in the dock areas.</summary>
		private void BuildToolbars()
		{
			m_Building = true;
			try
			{
				BuildToolbarsCore();
			}
			finally
			{
				m_Building = false;
			}
		}

		private bool m_Building;

		private void BuildToolbarsCore()
		{
			m_LayoutPending = false;
			foreach (ToolStrip strip in m_Strips.Values)
			{
				DisposeItems(strip.Items);
				strip.Dispose();
			}
			m_Strips.Clear();

			var byPosition = new Dictionary<DockedPosition, List<ToolStrip>>();
			foreach (UltraToolbar toolbar in m_Toolbars.Cast<UltraToolbar>().OrderBy(t => t.DockedRow).ThenBy(t => t.DockedColumn))
			{
				ToolStrip strip = toolbar.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
				strip.Name = toolbar.Key;
				strip.Text = toolbar.Text;
				// The grip is always hidden, so users cannot drag toolbars to another edge or
				// float them, unlike Infragistics toolbars, which can be moved when their settings
				// allow it.
				strip.GripStyle = ToolStripGripStyle.Hidden;
				strip.Enabled = m_Enabled;
				strip.ShowItemToolTips = true;
				AddItems(strip.Items, toolbar.Tools, !toolbar.IsMainMenuBar, toolbar.Settings.ToolDisplayStyle == ToolDisplayStyle.TextOnlyAlways);
				m_Strips.Add(toolbar, strip);
				// When the manager is hidden, the toolbars are built but not put in a dock area.
				if (!m_Visible)
					continue;
				List<ToolStrip> list;
				// A floating toolbar is shown docked at the top edge in this stub, unlike
				// Infragistics, which shows it in a separate floating window.
				DockedPosition position = toolbar.DockedPosition == DockedPosition.Floating ? DockedPosition.Top : toolbar.DockedPosition;
				if (!byPosition.TryGetValue(position, out list))
					byPosition[position] = list = new List<ToolStrip>();
				list.Add(strip);
				if (toolbar.IsMainMenuBar && m_DockWithinContainer is Form form)
					form.MainMenuStrip = (MenuStrip)strip;
			}

			foreach (DockedPosition position in new[] { DockedPosition.Top, DockedPosition.Bottom, DockedPosition.Left, DockedPosition.Right })
			{
				List<ToolStrip> strips;
				byPosition.TryGetValue(position, out strips);
				UltraToolbarsDockArea area = strips != null ? GetDockArea(position) : m_DockAreas.Find(a => a.DockedPosition == position);
				area?.SetStrips(strips ?? new List<ToolStrip>());
			}
		}

		private static ToolStripItem NewPlaceholder()
		{
			return new ToolStripMenuItem { Available = false, Name = "placeholder" };
		}

		/// <summary>Adds items for these tools; a separator goes before each IsFirstInGroup instance.</summary>
		private void AddItems(ToolStripItemCollection items, IEnumerable tools, bool inToolbar, bool textOnly)
		{
			foreach (ToolBase tool in tools)
			{
				ToolStripSeparator separator = null;
				if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
				{
					separator = new ToolStripSeparator();
					items.Add(separator);
				}

				ListTool listTool = tool as ListTool;
				if (listTool != null && !inToolbar)
				{
					foreach (ListToolItem listItem in listTool.ListToolItems)
					{
						ToolStripMenuItem entry = new ToolStripMenuItem(listItem.Text);
						entry.Enabled = tool.SharedProps.Enabled;
						entry.Available = tool.IsShown;
						ListToolItem clicked = listItem;
						entry.Click += (s, e) => OnToolClick(tool, clicked);
						items.Add(entry);
					}
					continue;
				}

				ToolStripItem item = CreateItem(tool, inToolbar);
				item.Tag = tool;
				if (textOnly)
					item.DisplayStyle = ToolStripItemDisplayStyle.Text;
				if (separator != null)
					item.AvailableChanged += (s, e) => separator.Available = ((ToolStripItem)s).Available;
				m_Items.Add(item);
				item.Disposed += (s, e) => m_Items.Remove((ToolStripItem)s);
				ApplyProps(item, tool);
				items.Add(item);
			}
		}

		private ToolStripItem CreateItem(ToolBase tool, bool inToolbar)
		{
			if (tool is PopupMenuTool || tool is ListTool)
			{
				ToolStripDropDownItem dropDownItem = inToolbar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
				dropDownItem.DropDownItems.Add(NewPlaceholder());
				dropDownItem.DropDown.Opening += (s, e) =>
				{
					e.Cancel = !m_Enabled || !FillDropDown(tool, dropDownItem.DropDownItems);
				};
				dropDownItem.DropDownOpened += (s, e) => SetOpen(tool.Key, tool as PopupMenuTool, true);
				dropDownItem.DropDownClosed += (s, e) => SetOpen(tool.Key, tool as PopupMenuTool, false);
				return dropDownItem;
			}
			if (tool is LabelTool)
				return new ToolStripLabel();
			ComboBoxTool comboTool = tool as ComboBoxTool;
			if (comboTool != null)
			{
				ToolStripComboBox combo = new ToolStripComboBox();
				combo.DropDownStyle = ComboBoxStyle.DropDownList;
				combo.SelectedIndexChanged += (s, e) =>
				{
					if (m_FillingCombo)
						return;
					ValueListItem selected = combo.SelectedItem as ValueListItem;
					if (selected != null && !Equals(selected.DataValue, comboTool.Value))
						comboTool.SetValueFromUser(selected.DataValue);
				};
				return combo;
			}
			ToolStripItem button = inToolbar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
			button.Click += (s, e) => OnToolClick(tool, null);
			return button;
		}

		/// <summary>Raises BeforeToolDropdown, then fills the drop-down from the menu's tools; false when nothing is shown.</summary>
		private bool FillDropDown(ToolBase tool, ToolStripItemCollection items)
		{
			BeforeToolDropdownEventArgs args = new BeforeToolDropdownEventArgs(tool);
			BeforeToolDropdown?.Invoke(this, args);
			if (args.Cancel)
				return false;
			DisposeItems(items);
			PopupMenuTool menu = tool as PopupMenuTool;
			if (menu != null)
			{
				AddItems(items, menu.Tools, false, false);
			}
			else
			{
				AddItems(items, new[] { tool }, false, false);
			}
			bool any = items.Cast<ToolStripItem>().Any(i => i.Available && !(i is ToolStripSeparator));
			if (items.Count == 0)
				items.Add(NewPlaceholder());
			return any;
		}

		private void DisposeItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items.Cast<ToolStripItem>().ToArray())
			{
				ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
				if (dropDownItem != null)
					DisposeItems(dropDownItem.DropDownItems);
				items.Remove(item);
				m_Items.Remove(item);
				item.Dispose();
			}
		}

		private static Image GetImage(ToolBase tool)
		{
			// Only the small image is used, even when UseLargeImages is set, unlike Infragistics,
			// which then shows the large image.
			object image = tool.SharedProps.AppearancesSmall?.Appearance?.Image;
			if (image is Icon)
				return ((Icon)image).ToBitmap();
			return image as Image;
		}

		private void ApplyProps(ToolStripItem item, ToolBase tool)
		{
			SharedProps shared = tool.SharedProps;
			item.Enabled = shared.Enabled;
			item.Available = tool.IsShown;
			item.ToolTipText = shared.ToolTipText;
			ToolStripComboBox combo = item as ToolStripComboBox;
			if (combo != null)
			{
				FillCombo(combo, (ComboBoxTool)tool);
				return;
			}
			item.Text = tool.CaptionResolved;
			item.Image = GetImage(tool);
			// A toolbar button with an icon shows only the icon (its caption is the tooltip).
			if (item is ToolStripButton && item.DisplayStyle != ToolStripItemDisplayStyle.Text)
				item.DisplayStyle = item.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
		}

		private void FillCombo(ToolStripComboBox combo, ComboBoxTool tool)
		{
			m_FillingCombo = true;
			try
			{
				combo.Items.Clear();
				ValueListItem selected = null;
				foreach (ValueListItem listItem in tool.ValueList.SortedItems)
				{
					combo.Items.Add(listItem);
					if (Equals(listItem.DataValue, tool.Value))
						selected = listItem;
				}
				combo.SelectedItem = selected;
			}
			finally
			{
				m_FillingCombo = false;
			}
		}

		private void SetOpen(string key, PopupMenuTool instance, bool open)
		{
			instance?.SetOpen(open);
			if (m_Tools.IndexOf(key) >= 0)
				(m_Tools[key] as PopupMenuTool)?.SetOpen(open);
		}

		/// <summary>Raises ToolClick on the root tool, on the clicked instance and on the manager.</summary>
		private void OnToolClick(ToolBase tool, ListToolItem listItem)
		{
			if (!m_Enabled)
				return;
			ToolClickEventArgs args = new ToolClickEventArgs(tool, listItem);
			ToolBase root = tool.RootTool;
			if (root != null && root != tool)
				root.RaiseToolClick(args);
			tool.RaiseToolClick(args);
			ToolClick?.Invoke(this, args);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (ToolStrip strip in m_Strips.Values)
					strip.Dispose();
				m_Strips.Clear();
				foreach (ContextMenuStrip menu in m_ContextMenus.Values)
					menu.Dispose();
				m_ContextMenus.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
