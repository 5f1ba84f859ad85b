// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the tools of a toolbars manager. A tool in the manager's Tools is the root tool of its key; the
// tools in toolbars and menus are instances of it and share its SharedProps (and a menu's Tools).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
	public delegate void ToolEventHandler(object sender, ToolEventArgs e);
	public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

	public class ToolClickEventArgs : EventArgs
	{
		public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem)
		{
			Tool = tool;
			ListToolItem = listToolItem;
		}

		/// <summary>The tool instance that was clicked (its Key is the command key).</summary>
		public ToolBase Tool { get; }

		/// <summary>The clicked item when the tool is a ListTool, else null.</summary>
		public ListToolItem ListToolItem { get; }
	}

	public class ToolEventArgs : EventArgs
	{
		public ToolEventArgs(ToolBase tool)
		{
			Tool = tool;
		}

		public ToolBase Tool { get; }
	}

	public class BeforeToolDropdownEventArgs : CancelEventArgs
	{
		public BeforeToolDropdownEventArgs(ToolBase tool)
		{
			Tool = tool;
		}

		public ToolBase Tool { get; }
	}

	/// <summary>Properties shared by every instance of a tool key.</summary>
	public class SharedProps
	{
		private readonly ToolBase m_Owner;
		private string m_Caption;
		private bool m_Enabled = true;
		private bool m_Visible = true;
		private string m_ToolTipText;
		private AppearancesHolder m_AppearancesSmall = new AppearancesHolder();

		internal SharedProps(ToolBase owner)
		{
			m_Owner = owner;
		}

		public string Caption
		{
			get { return m_Caption; }
			set { if (m_Caption != value) { m_Caption = value; Changed(); } }
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; Changed(); } }
		}

		public bool Visible
		{
			get { return m_Visible; }
			set { if (m_Visible != value) { m_Visible = value; Changed(); } }
		}

		public string ToolTipText
		{
			get { return m_ToolTipText; }
			set { if (m_ToolTipText != value) { m_ToolTipText = value; Changed(); } }
		}

		/// <summary>The small icon is AppearancesSmall.Appearance.Image.</summary>
		public AppearancesHolder AppearancesSmall
		{
			get { return m_AppearancesSmall; }
			set { m_AppearancesSmall = value ?? new AppearancesHolder(); Changed(); }
		}

		public object Tag { get; set; }
		public bool Spring { get; set; }
		public string StatusText { get; set; }
		public string Category { get; set; }
		public string CustomizerCaption { get; set; }
		public string CustomizerDescription { get; set; }
		public bool ShowInCustomizer { get; set; } = true;

		private void Changed()
		{
			m_Owner.ToolbarsManager?.RefreshTool(m_Owner.Key);
		}
	}

	/// <summary>Properties of one instance of a tool (in one toolbar or menu).</summary>
	public class InstanceProps
	{
		private readonly ToolBase m_Owner;
		private bool m_IsFirstInGroup;
		private string m_Caption;
		private DefaultableBoolean m_Visible = DefaultableBoolean.Default;

		internal InstanceProps(ToolBase owner)
		{
			m_Owner = owner;
		}

		/// <summary>A separator is shown before this instance.</summary>
		public bool IsFirstInGroup
		{
			get { return m_IsFirstInGroup; }
			set
			{
				m_IsFirstInGroup = value;
				// A separator is added or removed, so a toolbar showing this instance is rebuilt.
				UltraToolbar toolbar = m_Owner.ParentCollection?.OwnerToolbar;
				toolbar?.Manager?.ToolbarChanged(toolbar);
			}
		}

		/// <summary>When set, shown instead of SharedProps.Caption for this instance.</summary>
		public string Caption
		{
			get { return m_Caption; }
			set { m_Caption = value; Changed(); }
		}

		/// <summary>False hides this instance whatever SharedProps.Visible says.</summary>
		public DefaultableBoolean Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; Changed(); }
		}

		private void Changed()
		{
			m_Owner.ToolbarsManager?.RefreshTool(m_Owner.Key);
		}
	}

	/// <summary>Base of all tools. A tool is found by its Key.</summary>
	public class ToolBase : IDisposable
	{
		private readonly string m_Key;
		private readonly SharedProps m_SharedProps;
		private readonly InstanceProps m_InstanceProps;
		private bool m_Disposed;

		public ToolBase(string key)
		{
			m_Key = key ?? string.Empty;
			m_SharedProps = new SharedProps(this);
			m_InstanceProps = new InstanceProps(this);
		}

		public event ToolClickEventHandler ToolClick;

		public string Key => m_Key;

		/// <summary>The collection (manager, toolbar or menu) that holds this tool.</summary>
		internal ToolsCollectionBase ParentCollection { get; set; }

		public UltraToolbarsManager ToolbarsManager => ParentCollection?.Manager;

		/// <summary>The tool with this key in the manager's Tools, or null when there is none yet.</summary>
		internal ToolBase RootTool
		{
			get
			{
				UltraToolbarsManager manager = ToolbarsManager;
				if (manager == null)
					return null;
				if (ReferenceEquals(ParentCollection, manager.Tools))
					return this;
				int index = manager.Tools.IndexOf(m_Key);
				return index >= 0 ? manager.Tools[index] : null;
			}
		}

		public SharedProps SharedProps
		{
			get
			{
				ToolBase root = RootTool;
				return root != null ? root.m_SharedProps : m_SharedProps;
			}
		}

		/// <summary>Same as SharedProps (the designer code sets it under this name).</summary>
		public SharedProps SharedPropsInternal => SharedProps;

		public InstanceProps InstanceProps => m_InstanceProps;

		/// <summary>The menu whose Tools hold this tool, or null.</summary>
		public PopupMenuTool OwningMenu => ParentCollection?.OwnerTool as PopupMenuTool;

		public int Index => ParentCollection != null ? ParentCollection.IndexOf(this) : -1;

		public string ForceApplyResources { get; set; }

		/// <summary>The caption shown for this instance.</summary>
		public string CaptionResolved => m_InstanceProps.Caption ?? SharedProps.Caption ?? m_Key;

		internal bool IsShown => SharedProps.Visible && m_InstanceProps.Visible != DefaultableBoolean.False;

		internal bool IsDisposed => m_Disposed;

		/// <summary>A new instance of this tool (same type and key) for a toolbar or menu.</summary>
		internal ToolBase CreateInstance()
		{
			return (ToolBase)Activator.CreateInstance(GetType(), m_Key);
		}

		internal void RaiseToolClick(ToolClickEventArgs e)
		{
			ToolClick?.Invoke(this, e);
		}

		public void Dispose()
		{
			if (m_Disposed)
				return;
			m_Disposed = true;
			ToolClick = null;
			OnDispose();
		}

		protected virtual void OnDispose()
		{
		}

		public override string ToString() => m_Key;
	}

	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key)
		{
		}
	}

	public class LabelTool : ToolBase
	{
		public LabelTool(string key) : base(key)
		{
		}
	}

	/// <summary>A menu: shown as a drop-down in toolbars and menus, or as a context menu.</summary>
	public class PopupMenuTool : ToolBase
	{
		private readonly ToolsCollection m_Tools;
		private bool m_IsOpen;

		public PopupMenuTool(string key) : base(key)
		{
			m_Tools = new ToolsCollection(this);
		}

		/// <summary>The menu's tools; every instance of the menu shows the root tool's list.</summary>
		public ToolsCollection Tools
		{
			get
			{
				PopupMenuTool root = RootTool as PopupMenuTool;
				return root != null ? root.m_Tools : m_Tools;
			}
		}

		public DropDownArrowStyle DropDownArrowStyle { get; set; }

		/// <summary>True while a drop-down of this menu is open.</summary>
		public bool IsOpen
		{
			get
			{
				PopupMenuTool root = RootTool as PopupMenuTool;
				return root != null && root != this ? root.m_IsOpen || m_IsOpen : m_IsOpen;
			}
		}

		internal void SetOpen(bool open)
		{
			m_IsOpen = open;
		}

		/// <summary>Opens this menu's drop-down; throws when the menu is not shown anywhere.</summary>
		public void DropDown()
		{
			UltraToolbarsManager manager = ToolbarsManager;
			if (manager == null || !manager.DropDownTool(this))
				throw new InvalidOperationException("The menu '" + Key + "' is not shown in a toolbar.");
		}

		public void ClosePopup()
		{
			ToolbarsManager?.ClosePopup(this);
		}
	}

	/// <summary>A combo box whose items are its ValueList; Value is the selected item's DataValue.</summary>
	public class ComboBoxTool : ToolBase
	{
		private ValueList m_ValueList = new ValueList();
		private object m_Value;

		public ComboBoxTool(string key) : base(key)
		{
		}

		public event ToolEventHandler ToolValueChanged;

		private ComboBoxTool Root => (RootTool as ComboBoxTool) ?? this;

		public ValueList ValueList
		{
			get { return Root.m_ValueList; }
			set { Root.m_ValueList = value ?? new ValueList(); ToolbarsManager?.RefreshTool(Key); }
		}

		public object Value
		{
			get { return Root.m_Value; }
			set { Root.m_Value = value; ToolbarsManager?.RefreshTool(Key); }
		}

		/// <summary>Called when the user picks an item: stores the value and raises ToolValueChanged.</summary>
		internal void SetValueFromUser(object value)
		{
			ComboBoxTool root = Root;
			root.m_Value = value;
			ToolEventArgs e = new ToolEventArgs(this);
			root.ToolValueChanged?.Invoke(root, e);
			if (root != this)
				ToolValueChanged?.Invoke(this, e);
			ToolbarsManager?.RefreshTool(Key);
		}
	}

	/// <summary>A list of items shown as menu entries; a click gives the item in ToolClickEventArgs.ListToolItem.</summary>
	public class ListTool : ToolBase
	{
		private readonly ListToolItemsCollection m_Items = new ListToolItemsCollection();

		public ListTool(string key) : base(key)
		{
		}

		public ListToolItemsCollection ListToolItems => ((RootTool as ListTool) ?? this).m_Items;
	}

	public class ListToolItem
	{
		public ListToolItem(string key, string text)
		{
			Key = key;
			Text = text;
		}

		public string Key { get; }
		public string Text { get; set; }
		public object Value { get; set; }
	}

	public class ListToolItemsCollection : IEnumerable
	{
		private readonly List<ListToolItem> m_Items = new List<ListToolItem>();

		public ListToolItem Add(string key, string text)
		{
			ListToolItem item = new ListToolItem(key, text);
			m_Items.Add(item);
			return item;
		}

		public void Clear() => m_Items.Clear();

		public IEnumerator GetEnumerator() => m_Items.ToArray().GetEnumerator();
	}

	/// <summary>
	/// An ordered list of tools. The manager's list holds the root tools (one per key); the lists of
	/// toolbars and menus hold instances, made by AddTool from the root tool of the key.
	/// </summary>
	public class ToolsCollectionBase : IEnumerable
	{
		private readonly List<ToolBase> m_Tools = new List<ToolBase>();

		internal ToolsCollectionBase(UltraToolbarsManager manager, UltraToolbar toolbar, ToolBase ownerTool)
		{
			OwnerManager = manager;
			OwnerToolbar = toolbar;
			OwnerTool = ownerTool;
		}

		internal UltraToolbarsManager OwnerManager { get; }
		internal UltraToolbar OwnerToolbar { get; }
		internal ToolBase OwnerTool { get; }

		internal UltraToolbarsManager Manager => OwnerManager ?? OwnerToolbar?.Manager ?? OwnerTool?.ToolbarsManager;

		internal bool IsRootList => OwnerManager != null;

		public int Count => m_Tools.Count;

		public ToolBase this[int index] => m_Tools[index];

		/// <summary>The tool with this key, or null when there is none.</summary>
		public ToolBase this[string key]
		{
			get
			{
				// A missing key gives null, as the callers expect.
				int index = IndexOf(key);
				return index < 0 ? null : m_Tools[index];
			}
		}

		/// <summary>The items as an array, in order.</summary>
		public object[] All => m_Tools.ToArray();

		public int IndexOf(string key)
		{
			if (key == null)
				return -1;
			return m_Tools.FindIndex(t => string.Equals(t.Key, key, StringComparison.OrdinalIgnoreCase));
		}

		public int IndexOf(ToolBase tool) => m_Tools.IndexOf(tool);

		public ToolBase Add(ToolBase tool)
		{
			Insert(m_Tools.Count, tool);
			return tool;
		}

		public void AddRange(ToolBase[] tools)
		{
			foreach (ToolBase tool in tools)
				Insert(m_Tools.Count, tool, false);
			Changed();
		}

		/// <summary>Adds an instance of the manager's tool with this key.</summary>
		public ToolBase AddTool(string key) => InsertTool(m_Tools.Count, key);

		/// <summary>Inserts an instance of the manager's tool with this key.</summary>
		public ToolBase InsertTool(int index, string key)
		{
			UltraToolbarsManager manager = Manager;
			if (manager == null)
				throw new InvalidOperationException("The tools are not in a toolbars manager.");
			ToolBase root = manager.Tools[key];
			ToolBase tool = IsRootList ? root : root.CreateInstance();
			if (!IsRootList)
				Insert(index, tool);
			return tool;
		}

		private void Insert(int index, ToolBase tool, bool notify = true)
		{
			if (tool == null)
				throw new ArgumentNullException(nameof(tool));
			if (IsRootList && IndexOf(tool.Key) >= 0)
				throw new ArgumentException("A tool with the key '" + tool.Key + "' already exists.", "key");
			m_Tools.Insert(index, tool);
			// A root tool also put in a menu as it is stays the manager's tool.
			if (tool.ParentCollection == null || !tool.ParentCollection.IsRootList || tool.ParentCollection.IndexOf(tool) < 0)
				tool.ParentCollection = this;
			if (notify)
				Changed();
		}

		public void Remove(ToolBase tool)
		{
			int index = m_Tools.IndexOf(tool);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>Removes the tool; removing a root tool also removes its instances from every toolbar and menu.</summary>
		public void RemoveAt(int index)
		{
			ToolBase tool = m_Tools[index];
			m_Tools.RemoveAt(index);
			if (tool.ParentCollection == this)
				tool.ParentCollection = null;
			if (IsRootList)
				OwnerManager.RemoveInstances(tool.Key);
			Changed();
		}

		internal void Clear()
		{
			foreach (ToolBase tool in m_Tools)
			{
				if (tool.ParentCollection == this)
					tool.ParentCollection = null;
			}
			m_Tools.Clear();
		}

		/// <summary>Removes every instance with this key from this list and from the menus it holds.</summary>
		internal bool RemoveKey(string key)
		{
			bool removed = false;
			for (int i = m_Tools.Count - 1; i >= 0; i--)
			{
				if (string.Equals(m_Tools[i].Key, key, StringComparison.OrdinalIgnoreCase))
				{
					if (m_Tools[i].ParentCollection == this)
						m_Tools[i].ParentCollection = null;
					m_Tools.RemoveAt(i);
					removed = true;
				}
			}
			return removed;
		}

		public void CopyTo(ToolBase[] array, int index) => m_Tools.CopyTo(array, index);

		public IEnumerator GetEnumerator() => m_Tools.ToArray().GetEnumerator();

		private void Changed()
		{
			if (OwnerToolbar != null)
				OwnerToolbar.Manager?.ToolbarChanged(OwnerToolbar);
		}
	}

	public class ToolsCollection : ToolsCollectionBase
	{
		internal ToolsCollection(UltraToolbarsManager manager) : base(manager, null, null)
		{
		}

		internal ToolsCollection(UltraToolbar toolbar) : base(null, toolbar, null)
		{
		}

		internal ToolsCollection(ToolBase ownerTool) : base(null, null, ownerTool)
		{
		}
	}

	public enum MenuAnimationStyle { Default, None, Random, Unfold, Slide, Fade }
	public enum DockedPosition { Top, Bottom, Left, Right, Floating }
	public enum DropDownArrowStyle { Default, None, Standard, Segmented }
	public enum GrabHandleStyle { Default, None, Standard, Office2000, Office2003, VisualStudio2005, Hidden }
	[Flags]
	public enum RuntimeCustomizationOptions { None = 0, AllowAltClickToolDragging = 1, AllowCustomizeDialog = 2, AllowToolbarCustomization = 4, AllowImageEditing = 8, Default = 15, All = 15 }
	public enum ToolDisplayStyle { Default, DefaultForToolType, ImageOnlyOnToolbars, ImageAndText, TextOnlyAlways, TextOnlyInMenus }
	public enum ToolbarStyle { Default, Office2000, Office2003, OfficeXP, VisualStudio2005, Office2007 }
}
