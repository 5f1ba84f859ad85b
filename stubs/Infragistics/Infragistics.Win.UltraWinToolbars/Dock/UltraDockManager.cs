// Small replacement for the Infragistics toolbar, dock and tab controls over plain Windows Forms:
// the dock manager. Each dock area is a panel docked to an edge of the host form with a splitter
// beside it; its control panes are stacked in it (or are tabs of a TabControl for the TabGroup
// style), each with a caption bar and a close button. A pane marked IsMdiChild is shown as an MDI
// child form of the host instead. There is no floating, pinning or auto-hide: every pane is docked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDock
{
	public enum PropertyIds { Closed }
	public enum PaneDoubleClickAction { Default, None, ToggleDockedState, AutoHide }
	public enum DockedState { Docked, Floating }
	public enum ChildPaneStyle { Default, HorizontalSplit, VerticalSplit, TabGroup, SlidingGroup }
	public enum DockedLocation { Floating, DockedTop, DockedBottom, DockedLeft, DockedRight }
	public enum DragWindowStyle { Default, Layered, LayeredWithIndicators, Outline, OutlineWithIndicators, Invisible }

	public class PaneSettings
	{
		/// <summary>
		/// None of these appearances is ever applied. Captions are painted in the system
		/// active-caption colours whatever these objects hold, whereas Infragistics draws panes,
		/// tabs and captions with them.
		/// </summary>
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();
		private AppearanceBase m_TabAppearance = new Infragistics.Win.Appearance();
		private AppearanceBase m_ActiveCaptionAppearance = new Infragistics.Win.Appearance();
		private AppearanceBase m_ActivePaneAppearance = new Infragistics.Win.Appearance();

		/// <summary>
		/// Stored only: nothing here reads it, so double-clicking a pane caption has no effect.
		/// Infragistics carries out the chosen action on a double click, for example toggling the
		/// docked state.
		/// </summary>
		public PaneDoubleClickAction DoubleClickAction { get; set; }

		/// <summary>False hides the close button of the pane.</summary>
		public DefaultableBoolean AllowClose { get; set; }

		/// <summary>
		/// AllowFloating and AllowPin are stored but never read, because no pane can float or be
		/// unpinned here.
		/// </summary>
		public DefaultableBoolean AllowFloating { get; set; }
		public DefaultableBoolean AllowPin { get; set; }
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Infragistics.Win.Appearance(); } }
		public AppearanceBase TabAppearance { get { return m_TabAppearance; } set { m_TabAppearance = value ?? new Infragistics.Win.Appearance(); } }
		public AppearanceBase ActiveCaptionAppearance { get { return m_ActiveCaptionAppearance; } set { m_ActiveCaptionAppearance = value ?? new Infragistics.Win.Appearance(); } }
		public AppearanceBase ActivePaneAppearance { get { return m_ActivePaneAppearance; } set { m_ActivePaneAppearance = value ?? new Infragistics.Win.Appearance(); } }
	}

	public class DockablePaneBase : KeyedSubObjectBase
	{
		public DockablePaneBase(string key) : base(key)
		{
		}

		public PaneSettings Settings { get; } = new PaneSettings();
	}

	/// <summary>A pane that shows one control.</summary>
	public class DockableControlPane : DockablePaneBase
	{
		private Control m_Control;
		private string m_Text;
		private bool m_Closed;
		private bool m_IsMdiChild;
		private Form m_MdiForm;

		public DockableControlPane(string key) : this(key, key)
		{
		}

		public DockableControlPane(string key, string text) : base(key)
		{
			m_Text = text;
		}

		public DockAreaPane DockAreaPane { get; internal set; }

		internal UltraDockManager Manager => DockAreaPane?.Manager;

		public Control Control
		{
			get { return m_Control; }
			set
			{
				if (m_Control == value)
					return;
				if (m_Control != null && m_Control.Parent != null)
					m_Control.Parent.Controls.Remove(m_Control);
				m_Control = value;
				if (m_Control != null)
					m_Control.Dock = DockStyle.Fill;
				UpdateShown();
			}
		}

		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value;
				if (m_MdiForm != null)
					m_MdiForm.Text = value;
				UpdateShown();
			}
		}

		/// <summary>A closed pane is hidden; SubObjectPropChanged reports each change with PropertyIds.Closed.</summary>
		public bool Closed
		{
			get { return m_Closed; }
			set
			{
				if (m_Closed == value)
					return;
				m_Closed = value;
				if (m_Closed)
					CloseMdiForm();
				UpdateShown();
				NotifyPropChange(PropertyIds.Closed);
			}
		}

		/// <summary>Shown as an MDI child form of the host form rather than in its dock area.</summary>
		public bool IsMdiChild
		{
			get { return m_IsMdiChild; }
			set { m_IsMdiChild = value; UpdateShown(); }
		}

		public Size Size { get; set; }
		public Rectangle OriginalControlBounds { get; set; }
		/// <summary>
		/// Setting Pinned to false changes nothing in this stub; in Infragistics it unpins the pane
		/// into the auto-hide tab area at its edge.
		/// </summary>
		public bool Pinned { get; set; } = true;
		/// <summary>
		/// Always Docked in this stub, since no pane can float; in Infragistics this property
		/// reports whether the pane is docked or floating.
		/// </summary>
		public DockedState DockedState => DockedState.Docked;

		public bool IsVisible
		{
			get
			{
				if (m_Closed || Manager == null)
					return false;
				if (m_IsMdiChild)
					return m_MdiForm != null;
				return DockAreaPane.IsShown;
			}
		}

		/// <summary>Opens the pane (and selects its tab).</summary>
		public void Show()
		{
			Closed = false;
			DockAreaPane?.SelectPane(this);
		}

		/// <summary>
		/// Only opens the pane and, when activate is true, focuses it. The animate argument is
		/// ignored and nothing slides out. In Infragistics, Flyout slides an unpinned pane out from
		/// its edge.
		/// </summary>
		public void Flyout(bool activate, bool animate)
		{
			Show();
			if (activate)
				Activate();
		}

		/// <summary>Selects the pane and gives its control the focus.</summary>
		public void Activate()
		{
			if (m_Closed)
				return;
			if (m_MdiForm != null)
			{
				m_MdiForm.Activate();
			}
			else
			{
				DockAreaPane?.SelectPane(this);
				m_Control?.Focus();
			}
		}

		internal void UpdateShown()
		{
			UltraDockManager manager = Manager;
			if (manager == null || manager.HostControl == null)
				return;
			if (m_IsMdiChild)
			{
				if (!m_Closed && m_Control != null)
					ShowMdiForm(manager.HostControl as Form);
			}
			else
			{
				DockAreaPane.UpdateView();
			}
		}

		private void ShowMdiForm(Form host)
		{
			if (host == null || !host.IsMdiContainer)
				return;
			if (m_MdiForm == null)
			{
				m_MdiForm = new Form();
				m_MdiForm.Text = m_Text;
				m_MdiForm.MdiParent = host;
				m_MdiForm.FormClosing += MdiForm_FormClosing;
			}
			if (m_Control.Parent != m_MdiForm)
			{
				m_MdiForm.Controls.Add(m_Control);
				m_MdiForm.ActiveControl = m_Control;
			}
			m_MdiForm.Show();
			m_MdiForm.ActiveControl = m_Control;
		}

		private void MdiForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The control is taken out first, so closing the form does not dispose it.
			Form form = (Form)sender;
			if (m_Control != null && m_Control.Parent == form)
				form.Controls.Remove(m_Control);
			m_MdiForm = null;
			Closed = true;
		}

		private void CloseMdiForm()
		{
			Form form = m_MdiForm;
			if (form == null)
				return;
			m_MdiForm = null;
			form.FormClosing -= MdiForm_FormClosing;
			if (m_Control != null && m_Control.Parent == form)
				form.Controls.Remove(m_Control);
			form.Close();
		}
	}

	/// <summary>A docked area at one edge of the host, holding panes.</summary>
	public class DockAreaPane : DockablePaneBase
	{
		private readonly DockablePanesCollection m_Panes;
		private DockedLocation m_Location;
		private ChildPaneStyle m_ChildPaneStyle;
		private Size m_Size = new Size(200, 200);
		private Panel m_Panel;
		private Splitter m_Splitter;
		private TabControl m_TabControl;
		private readonly Dictionary<DockableControlPane, PaneFrame> m_Frames = new Dictionary<DockableControlPane, PaneFrame>();

		public DockAreaPane(DockedLocation location, string key) : base(key)
		{
			m_Location = location;
			m_Panes = new DockablePanesCollection(this);
		}

		internal UltraDockManager Manager { get; set; }

		public DockablePanesCollection Panes => m_Panes;

		public DockedLocation DockedLocation
		{
			get { return m_Location; }
			set { m_Location = value; RemoveView(); UpdateView(); }
		}

		public ChildPaneStyle ChildPaneStyle
		{
			get { return m_ChildPaneStyle; }
			set { m_ChildPaneStyle = value; RemoveView(); UpdateView(); }
		}

		/// <summary>The width (left and right areas) or height (top and bottom areas) of the area.</summary>
		public Size Size
		{
			get { return m_Panel != null ? m_Panel.Size : m_Size; }
			set
			{
				m_Size = value;
				if (m_Panel != null)
					ApplySize();
			}
		}

		public Point FloatingLocation { get; set; }

		/// <summary>
		/// Clears FloatingLocation, which nothing in this stub reads, since no area ever floats.
		/// </summary>
		public void ResetFloatingLocation()
		{
			FloatingLocation = Point.Empty;
		}

		private bool IsVertical => m_Location != DockedLocation.DockedTop && m_Location != DockedLocation.DockedBottom;

		internal bool IsShown => m_Panel != null && m_Panel.Visible;

		private IEnumerable<DockableControlPane> DockedPanes => m_Panes.Cast<DockablePaneBase>().OfType<DockableControlPane>().Where(p => !p.IsMdiChild);

		private void ApplySize()
		{
			if (IsVertical)
				m_Panel.Width = m_Size.Width;
			else
				m_Panel.Height = m_Size.Height;
		}

		internal void RemoveView()
		{
			if (m_Panel == null)
				return;
			foreach (PaneFrame frame in m_Frames.Values)
			{
				frame.ReleaseControl();
				frame.Dispose();
			}
			m_Frames.Clear();
			m_Size = m_Panel.Size;
			m_Panel.Parent?.Controls.Remove(m_Panel);
			m_Splitter.Parent?.Controls.Remove(m_Splitter);
			m_Panel.Dispose();
			m_Splitter.Dispose();
			m_Panel = null;
			m_Splitter = null;
			m_TabControl = null;
		}

		/// <summary>Shows the open panes in the area; the area is hidden when none is open.</summary>
		internal void UpdateView()
		{
			Control host = Manager?.HostControl;
			if (host == null || Manager.IsInitializing)
				return;
			if (m_Panel == null)
			{
				m_Panel = new Panel();
				m_Splitter = new Splitter();
				DockStyle dock;
				switch (m_Location)
				{
					case DockedLocation.DockedTop: dock = DockStyle.Top; break;
					case DockedLocation.DockedBottom: dock = DockStyle.Bottom; break;
					case DockedLocation.DockedLeft: dock = DockStyle.Left; break;
					default: dock = DockStyle.Right; break;
				}
				m_Panel.Dock = dock;
				m_Splitter.Dock = dock;
				ApplySize();
				host.Controls.Add(m_Panel);
				host.Controls.Add(m_Splitter);
				// Inside the toolbars and the areas added before; the splitter lies inside its panel.
				host.Controls.SetChildIndex(m_Panel, 0);
				host.Controls.SetChildIndex(m_Splitter, 0);
				HostLayout.BringInnerToFront(host);
			}

			List<DockableControlPane> open = DockedPanes.Where(p => !p.Closed).ToList();
			foreach (DockableControlPane pane in DockedPanes)
			{
				PaneFrame frame;
				if (!m_Frames.TryGetValue(pane, out frame))
				{
					frame = new PaneFrame(pane);
					m_Frames.Add(pane, frame);
				}
				frame.Update();
			}
			foreach (DockableControlPane gone in m_Frames.Keys.Where(p => p.DockAreaPane != this || p.IsMdiChild).ToList())
			{
				m_Frames[gone].ReleaseControl();
				m_Frames[gone].Dispose();
				m_Frames.Remove(gone);
			}

			m_Panel.SuspendLayout();
			if (m_ChildPaneStyle == ChildPaneStyle.TabGroup)
			{
				if (m_TabControl == null)
				{
					m_TabControl = new TabControl { Dock = DockStyle.Fill };
					m_Panel.Controls.Add(m_TabControl);
				}
				TabPage selected = m_TabControl.SelectedTab;
				List<TabPage> pages = open.Select(p => m_Frames[p].TabPage).ToList();
				foreach (TabPage page in m_TabControl.TabPages.Cast<TabPage>().ToArray())
				{
					if (!pages.Contains(page))
						m_TabControl.TabPages.Remove(page);
				}
				for (int i = 0; i < pages.Count; i++)
				{
					if (m_TabControl.TabPages.IndexOf(pages[i]) != i)
					{
						m_TabControl.TabPages.Remove(pages[i]);
						m_TabControl.TabPages.Insert(i, pages[i]);
					}
					m_Frames[open[i]].PutIn(pages[i]);
				}
				if (selected != null && pages.Contains(selected))
					m_TabControl.SelectedTab = selected;
			}
			else
			{
				foreach (Control old in m_Panel.Controls.Cast<Control>().ToArray())
				{
					if (!open.Any(p => m_Frames[p] == old))
						m_Panel.Controls.Remove(old);
				}
				// Stacked in order, sharing the area equally.
				for (int i = open.Count - 1; i >= 0; i--)
				{
					PaneFrame frame = m_Frames[open[i]];
					frame.PutIn(m_Panel);
					m_Panel.Controls.SetChildIndex(frame, 0);
				}
				LayoutStack(open);
				m_Panel.Layout -= Panel_Layout;
				m_Panel.Layout += Panel_Layout;
			}
			m_Panel.ResumeLayout(true);

			bool visible = open.Count > 0;
			m_Panel.Visible = visible;
			m_Splitter.Visible = visible;
		}

		private void Panel_Layout(object sender, LayoutEventArgs e)
		{
			if (m_ChildPaneStyle != ChildPaneStyle.TabGroup && !m_InLayout && m_Panel != null && !m_Panel.IsDisposed)
			{
				m_InLayout = true;
				try
				{
					LayoutStack(DockedPanes.Where(p => !p.Closed).ToList());
				}
				finally
				{
					m_InLayout = false;
				}
			}
		}

		private bool m_InLayout;

		private void LayoutStack(List<DockableControlPane> open)
		{
			if (m_Panel == null || open.Count == 0)
				return;
			Rectangle client = m_Panel.ClientRectangle;
			// Left and right areas stack their panes from top to bottom, top and bottom areas from left to right.
			bool stackDown = IsVertical;
			int total = stackDown ? client.Height : client.Width;
			int offset = 0;
			for (int i = 0; i < open.Count; i++)
			{
				int extent = i == open.Count - 1 ? total - offset : total / open.Count;
				PaneFrame frame = m_Frames[open[i]];
				frame.Bounds = stackDown
					? new Rectangle(client.X, client.Y + offset, client.Width, extent)
					: new Rectangle(client.X + offset, client.Y, extent, client.Height);
				offset += extent;
			}
		}

		internal void SelectPane(DockableControlPane pane)
		{
			PaneFrame frame;
			if (m_TabControl != null && m_Frames.TryGetValue(pane, out frame) && m_TabControl.TabPages.Contains(frame.TabPage))
				m_TabControl.SelectedTab = frame.TabPage;
		}

		/// <summary>A pane's caption bar with its close button, above the pane's control.</summary>
		private sealed class PaneFrame : Panel
		{
			private readonly DockableControlPane m_Pane;
			private readonly Label m_Caption;
			private readonly Label m_CloseButton;

			public PaneFrame(DockableControlPane pane)
			{
				m_Pane = pane;
				m_Caption = new Label { Dock = DockStyle.Top, Height = 20, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
				m_CloseButton = new Label { Text = "X", Dock = DockStyle.Right, Width = 18, TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand };
				m_CloseButton.Click += (s, e) =>
				{
					if (m_Pane.Settings.AllowClose != DefaultableBoolean.False)
						m_Pane.Closed = true;
					else
						m_CloseButton.Visible = false;
				};
				m_Caption.Controls.Add(m_CloseButton);
				Controls.Add(m_Caption);
				TabPage = new TabPage();
			}

			public TabPage TabPage { get; }

			public void Update()
			{
				m_Caption.Text = m_Pane.Text;
				TabPage.Text = m_Pane.Text;
				m_CloseButton.Visible = m_Pane.Settings.AllowClose != DefaultableBoolean.False;
				Control control = m_Pane.Control;
				if (control != null && control.Parent != this)
				{
					Controls.Add(control);
					control.BringToFront();
				}
			}

			/// <summary>Puts the frame in the area panel or in its tab page.</summary>
			public void PutIn(Control parent)
			{
				bool inTab = parent is TabPage;
				m_Caption.Visible = !inTab;
				if (inTab)
					Dock = DockStyle.Fill;
				else
					Dock = DockStyle.None;
				if (Parent != parent)
					parent.Controls.Add(this);
			}

			/// <summary>Takes the pane's control out, so disposing the frame leaves it alive.</summary>
			public void ReleaseControl()
			{
				if (m_Pane.Control != null && m_Pane.Control.Parent == this)
					Controls.Remove(m_Pane.Control);
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
					ReleaseControl();
				base.Dispose(disposing);
				// The tab page holds this frame; it is disposed here only when no tab control
				// is disposing it already.
				TabPage page = TabPage;
				if (disposing && !page.IsDisposed && !page.Disposing && page.Parent == null)
					page.Dispose();
			}
		}
	}

	public class DockablePanesCollection : IEnumerable
	{
		private readonly DockAreaPane m_Area;
		private readonly List<DockablePaneBase> m_Panes = new List<DockablePaneBase>();

		internal DockablePanesCollection(DockAreaPane area)
		{
			m_Area = area;
		}

		public int Count => m_Panes.Count;

		public DockablePaneBase this[int index] => m_Panes[index];

		public void Add(DockablePaneBase pane)
		{
			AddRange(new[] { pane });
		}

		public void AddRange(DockablePaneBase[] panes)
		{
			foreach (DockablePaneBase pane in panes)
				Insert(m_Panes.Count, pane);
			m_Area.UpdateView();
		}

		internal void Insert(int index, DockablePaneBase pane)
		{
			DockableControlPane controlPane = pane as DockableControlPane;
			if (controlPane != null)
			{
				DockAreaPane old = controlPane.DockAreaPane;
				if (old != null && old != m_Area)
				{
					old.Panes.m_Panes.Remove(pane);
					old.UpdateView();
				}
				else if (old == m_Area)
				{
					int current = m_Panes.IndexOf(pane);
					if (current >= 0)
					{
						m_Panes.RemoveAt(current);
						if (current < index)
							index--;
					}
				}
				controlPane.DockAreaPane = m_Area;
			}
			m_Panes.Insert(Math.Min(index, m_Panes.Count), pane);
			controlPane?.UpdateShown();
		}

		public IEnumerator GetEnumerator() => m_Panes.ToArray().GetEnumerator();
	}

	public class DockAreasCollection : IEnumerable
	{
		private readonly UltraDockManager m_Manager;
		private readonly List<DockAreaPane> m_Areas = new List<DockAreaPane>();

		internal DockAreasCollection(UltraDockManager manager)
		{
			m_Manager = manager;
		}

		public int Count => m_Areas.Count;

		public DockAreaPane this[int index] => m_Areas[index];

		internal DockAreaPane Find(string key) => m_Areas.Find(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));

		public DockAreaPane Add(DockedLocation location, string key)
		{
			DockAreaPane area = new DockAreaPane(location, key);
			AddRange(new[] { area });
			return area;
		}

		public void AddRange(DockAreaPane[] areas)
		{
			foreach (DockAreaPane area in areas)
			{
				area.Manager = m_Manager;
				m_Areas.Add(area);
				foreach (DockablePaneBase pane in area.Panes)
					(pane as DockableControlPane)?.UpdateShown();
				area.UpdateView();
			}
		}

		public IEnumerator GetEnumerator() => m_Areas.ToArray().GetEnumerator();
	}

	/// <summary>The control panes of every dock area, found by key.</summary>
	public class ControlPanesCollection : IEnumerable
	{
		private readonly UltraDockManager m_Manager;

		internal ControlPanesCollection(UltraDockManager manager)
		{
			m_Manager = manager;
		}

		private IEnumerable<DockableControlPane> All => m_Manager.DockAreas.Cast<DockAreaPane>().SelectMany(a => a.Panes.Cast<DockablePaneBase>()).OfType<DockableControlPane>();

		/// <summary>The pane with this key; throws when there is none.</summary>
		public DockableControlPane this[string key]
		{
			get
			{
				DockableControlPane pane = Find(key);
				if (pane == null)
					throw new KeyNotFoundException("No pane has the key '" + key + "'.");
				return pane;
			}
		}

		internal DockableControlPane Find(string key) => All.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

		public bool Exists(string key) => Find(key) != null;

		public IEnumerator GetEnumerator() => All.ToArray().GetEnumerator();
	}

	/// <summary>Holds the dock areas and panes of a host form.</summary>
	public partial class UltraDockManager : Component, ISupportInitialize
	{
		private Control m_HostControl;
		private int m_InitCount;

		public UltraDockManager()
		{
			DockAreas = new DockAreasCollection(this);
			ControlPanes = new ControlPanesCollection(this);
		}

		public UltraDockManager(IContainer container) : this()
		{
			container?.Add(this);
		}

		public DockAreasCollection DockAreas { get; }

		public ControlPanesCollection ControlPanes { get; }

		/// <summary>The form whose edges the dock areas are docked to.</summary>
		public Control HostControl
		{
			get { return m_HostControl; }
			set { m_HostControl = value; UpdateAll(); }
		}

		internal bool IsInitializing => m_InitCount > 0;

		public PaneSettings DefaultPaneSettings { get; } = new PaneSettings();
		/// <summary>
		/// UseOsThemes, ShowDisabledButtons, DragWindowStyle and DragWindowColor are stored but
		/// never read. Panes cannot be dragged in this stub, whereas Infragistics lets the user
		/// drag them to dock or float them.
		/// </summary>
		public DefaultableBoolean UseOsThemes { get; set; }
		public bool ShowDisabledButtons { get; set; }
		public DragWindowStyle DragWindowStyle { get; set; }
		public Color DragWindowColor { get; set; }

		public void BeginInit()
		{
			m_InitCount++;
		}

		public void EndInit()
		{
			if (m_InitCount > 0)
				m_InitCount--;
			if (m_InitCount == 0)
				UpdateAll();
		}

		private void UpdateAll()
		{
			foreach (DockAreaPane area in DockAreas)
			{
				foreach (DockablePaneBase pane in area.Panes)
					(pane as DockableControlPane)?.UpdateShown();
				area.UpdateView();
			}
		}
	}

	/// <summary>Placeholder for the strip of unpinned panes at an edge (panes are never unpinned here).</summary>
	public class UnpinnedTabArea : Control
	{
		public UnpinnedTabArea()
		{
			Visible = false;
			Size = Size.Empty;
		}

		public UltraDockManager Owner { get; set; }
	}

	/// <summary>Placeholder for the fly-out window of unpinned panes (panes are never unpinned here).</summary>
	public class AutoHideControl : Control
	{
		public AutoHideControl()
		{
			Visible = false;
			Size = Size.Empty;
		}

		public UltraDockManager Owner { get; set; }
	}
}
