// Small replacement for the Infragistics control library over plain Windows Forms:
// label, button, group box, drop-down button and flow layout manager of Infragistics.Win.Misc.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Layout;

namespace Infragistics.Win.Misc
{
	public enum GroupBoxBorderStyle { Default, None, Rectangular3D, RectangularSolid, RectangularInset, Rounded1, Rounded2, Rounded3, Rounded4, RoundedSolid, HeaderSolid, HeaderDouble, HeaderDoubleSolid, HeaderRaised, Etched, Flat, IDE, Material, RectangularShadow, Rounded, RoundedFlatLeft, RoundedRaised, System, Top }
	public enum GroupBoxCaptionAlignment { Default, Near, Center, Far }
	public enum GroupBoxHeaderPosition { Default, TopInsideBorder, TopOnBorder, TopOutsideBorder, BottomInsideBorder, BottomOnBorder, LeftInsideBorder, OutsideTopRightCorner }
	public enum SplitButtonDisplayStyle { Default, DropDownButtonOnly, Split }

	/// <summary>Appearance whose Image is shown by the control it belongs to.</summary>
	internal static class AppearanceImage
	{
		public static Image Of(AppearanceBase appearance) => appearance?.Image as Image;
	}

	/// <summary>A Label; the appearance's image is shown beside the text.</summary>
	public class UltraLabel : Label, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public UltraLabel()
		{
			m_Appearance.ImageChanged += Appearance_ImageChanged;
		}

		public AppearanceBase Appearance
		{
			get { return m_Appearance; }
			set
			{
				m_Appearance.ImageChanged -= Appearance_ImageChanged;
				m_Appearance = value ?? new Infragistics.Win.Appearance();
				m_Appearance.ImageChanged += Appearance_ImageChanged;
				base.Image = AppearanceImage.Of(m_Appearance);
			}
		}

		private void Appearance_ImageChanged(object sender, EventArgs e) => base.Image = AppearanceImage.Of(m_Appearance);

		public bool WrapText { get; set; } = true;
		public Size ImageSize { get; set; }
		public UIElementBorderStyle BorderStyleOuter { get; set; }
		public UIElementBorderStyle BorderStyleInner { get; set; }
		public Color BackColorInternal { get; set; }

		/// <summary>The space around the text: Width left and right, Height top and bottom.</summary>
		public new Size Padding
		{
			get { return new Size(base.Padding.Left, base.Padding.Top); }
			set { base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); }
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { base.Image = AppearanceImage.Of(m_Appearance); }
	}

	/// <summary>A Button (and so an IButtonControl for AcceptButton/CancelButton).</summary>
	public class UltraButton : Button, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public UltraButton()
		{
			m_Appearance.ImageChanged += Appearance_ImageChanged;
		}

		public AppearanceBase Appearance
		{
			get { return m_Appearance; }
			set
			{
				m_Appearance.ImageChanged -= Appearance_ImageChanged;
				m_Appearance = value ?? new Infragistics.Win.Appearance();
				m_Appearance.ImageChanged += Appearance_ImageChanged;
				base.Image = AppearanceImage.Of(m_Appearance);
			}
		}

		private void Appearance_ImageChanged(object sender, EventArgs e) => base.Image = AppearanceImage.Of(m_Appearance);

		/// <summary>
		/// ButtonStyle and UseOsThemes are only stored here, and the Windows Forms Button draws
		/// itself as usual; the library's button is drawn in the chosen style.
		/// </summary>
		public UIElementButtonStyle ButtonStyle { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public Color BackColorInternal { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { base.Image = AppearanceImage.Of(m_Appearance); }
	}

	public class GroupBoxContentPadding
	{
		public int Top { get; set; }
		public int Bottom { get; set; }
		public int Left { get; set; }
		public int Right { get; set; }
	}

	/// <summary>A GroupBox.</summary>
	public class UltraGroupBox : GroupBox, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Infragistics.Win.Appearance(); } }
		public GroupBoxBorderStyle BorderStyle { get; set; }
		public GroupBoxCaptionAlignment CaptionAlignment { get; set; }
		public GroupBoxHeaderPosition HeaderPosition { get; set; }
		public UIElementBorderStyle HeaderBorderStyle { get; set; }
		public GroupBoxContentPadding ContentPadding { get; } = new GroupBoxContentPadding();
		public bool SupportThemes { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public TextRenderingMode TextRenderingMode { get; set; }
		public Color BackColorInternal { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>
	/// A button that drops down the popup menu PopupItemKey of its PopupItemProvider (a toolbars
	/// manager; its ShowPopup(string, Point) is called with the point below the button).
	/// </summary>
	public class UltraDropDownButton : Button, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Infragistics.Win.Appearance();

		public UltraDropDownButton()
		{
			m_Appearance.ImageChanged += Appearance_ImageChanged;
		}

		public event CancelEventHandler DroppingDown;
		public event EventHandler ClosedUp;

		public AppearanceBase Appearance
		{
			get { return m_Appearance; }
			set
			{
				m_Appearance.ImageChanged -= Appearance_ImageChanged;
				m_Appearance = value ?? new Infragistics.Win.Appearance();
				m_Appearance.ImageChanged += Appearance_ImageChanged;
				base.Image = AppearanceImage.Of(m_Appearance);
			}
		}

		private void Appearance_ImageChanged(object sender, EventArgs e) => base.Image = AppearanceImage.Of(m_Appearance);

		public object PopupItemProvider { get; set; }
		public string PopupItemKey { get; set; }
		public SplitButtonDisplayStyle Style { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }

		/// <summary>
		/// Every click drops down, whatever Style is; in Infragistics a Split button raises Click
		/// from its main part and drops down only from its arrow part.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			DropDown();
		}

		/// <summary>
		/// Shows the popup below the button unless DroppingDown cancels it: the context menu the
		/// provider attached to the button (ClosedUp is raised when it closes), else the provider's
		/// ShowPopup(PopupItemKey, point).
		/// </summary>
		public void DropDown()
		{
			CancelEventArgs args = new CancelEventArgs();
			DroppingDown?.Invoke(this, args);
			if (args.Cancel)
				return;
			Point below = new Point(0, Height);
			ContextMenuStrip menu = ContextMenuStrip;
			if (menu != null)
			{
				ToolStripDropDownClosedEventHandler closed = null;
				closed = (s, e) =>
				{
					menu.Closed -= closed;
					ClosedUp?.Invoke(this, EventArgs.Empty);
				};
				menu.Closed += closed;
				menu.Show(this, below);
				return;
			}
			if (PopupItemProvider == null || string.IsNullOrEmpty(PopupItemKey))
				return;
			MethodInfo show = PopupItemProvider.GetType().GetMethod("ShowPopup", new[] { typeof(string), typeof(Point) });
			if (show != null)
				show.Invoke(PopupItemProvider, new object[] { PopupItemKey, PointToScreen(below) });
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { base.Image = AppearanceImage.Of(m_Appearance); }
	}

	/// <summary>Lays the child controls of ContainerControl out in rows, left to right, like a FlowLayoutPanel.</summary>
	public class UltraFlowLayoutManager : Component, ISupportInitialize
	{
		private Control m_Container;
		private bool m_Initializing;

		public UltraFlowLayoutManager()
		{
		}

		public UltraFlowLayoutManager(IContainer container)
		{
			container?.Add(this);
		}

		public Control ContainerControl
		{
			get { return m_Container; }
			set
			{
				if (m_Container != null)
				{
					m_Container.Layout -= Container_Layout;
					m_Container.ControlAdded -= Container_Changed;
					m_Container.ControlRemoved -= Container_Changed;
				}
				m_Container = value;
				if (m_Container != null)
				{
					m_Container.Layout += Container_Layout;
					m_Container.ControlAdded += Container_Changed;
					m_Container.ControlRemoved += Container_Changed;
				}
			}
		}

		public int HorizontalGap { get; set; } = 5;
		public int VerticalGap { get; set; } = 5;
		/// <summary>
		/// Neither alignment is read by Container_Layout, which always starts each row at the left
		/// and stacks rows from the top; the library's manager aligns the items and rows by these
		/// settings.
		/// </summary>
		public DefaultableFlowLayoutAlignment HorizontalAlignment { get; set; }
		public DefaultableFlowLayoutAlignment VerticalAlignment { get; set; }

		private void Container_Changed(object sender, ControlEventArgs e) => m_Container.PerformLayout();

		private void Container_Layout(object sender, LayoutEventArgs e)
		{
			if (m_Initializing || m_Container == null)
				return;
			Rectangle area = m_Container.DisplayRectangle;
			int x = area.Left, y = area.Top, rowHeight = 0;
			foreach (Control child in m_Container.Controls)
			{
				if (!child.Visible)
					continue;
				if (x > area.Left && x + child.Width > area.Right)
				{
					x = area.Left;
					y += rowHeight + VerticalGap;
					rowHeight = 0;
				}
				child.Location = new Point(x, y);
				x += child.Width + HorizontalGap;
				rowHeight = Math.Max(rowHeight, child.Height);
			}
		}

		void ISupportInitialize.BeginInit() { m_Initializing = true; }

		void ISupportInitialize.EndInit()
		{
			m_Initializing = false;
			m_Container?.PerformLayout();
		}
	}
}
