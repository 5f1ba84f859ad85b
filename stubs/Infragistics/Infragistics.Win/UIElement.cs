// Small replacement for the Infragistics control library over plain Windows Forms:
// UI elements (rectangles of a control with the object they show, used for hit-testing)
// and the draw and creation filter interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>A rectangle of a control and the object (context) it shows; children lie inside it.</summary>
	public class UIElement
	{
		private readonly UIElementsCollection m_ChildElements = new UIElementsCollection();

		public UIElement(UIElement parent) : this(parent, Rectangle.Empty, null)
		{
		}

		public UIElement(UIElement parent, Rectangle rect, object context)
		{
			Parent = parent;
			Rect = rect;
			Context = context;
		}

		public UIElement Parent { get; }

		/// <summary>The object this element shows (a node, row, cell ...), found by GetContext.</summary>
		public object Context { get; protected set; }

		public virtual Rectangle Rect { get; set; }

		public virtual Rectangle RectInsideBorders => Rect;

		public UIElementsCollection ChildElements => m_ChildElements;

		public virtual bool Enabled { get; set; } = true;

		/// <summary>The control this element belongs to.</summary>
		public virtual Control Control => Parent?.Control;

		/// <summary>The element the mouse last entered in this element's control.</summary>
		public virtual UIElement LastElementEntered
		{
			get
			{
				UIElement root = this;
				while (root.Parent != null)
					root = root.Parent;
				return (root as ControlUIElementBase)?.EnteredElement;
			}
		}

		public UIElement ElementFromPoint(Point point) => ElementFromPoint(point, false);

		/// <summary>The innermost element containing the point (client coordinates), or null.</summary>
		public virtual UIElement ElementFromPoint(Point point, bool ignoreDisabled)
		{
			if (!Rect.Contains(point) || (ignoreDisabled && !Enabled))
				return null;
			for (int i = m_ChildElements.Count - 1; i >= 0; i--)
			{
				UIElement hit = m_ChildElements[i].ElementFromPoint(point, ignoreDisabled);
				if (hit != null)
					return hit;
			}
			return this;
		}

		/// <summary>The nearest context of the given type on this element or its ancestors.</summary>
		public virtual object GetContext(Type type)
		{
			for (UIElement e = this; e != null; e = e.Parent)
			{
				if (e.Context != null && (type == null || type.IsInstanceOfType(e.Context)))
					return e.Context;
			}
			return null;
		}

		public object GetContext() => GetContext(null);

		/// <summary>The nearest ancestor (or this element) of the given type.</summary>
		public UIElement GetAncestor(Type type)
		{
			for (UIElement e = this; e != null; e = e.Parent)
			{
				if (type.IsInstanceOfType(e))
					return e;
			}
			return null;
		}

		/// <summary>Clicks this element (the control calls it when the mouse is released over it).</summary>
		public void PerformClick()
		{
			if (Enabled)
				OnClick();
		}

		protected virtual void OnClick()
		{
		}

		public void Dispose()
		{
			foreach (UIElement child in m_ChildElements)
				child.Dispose();
			OnDispose();
		}

		protected virtual void OnDispose()
		{
		}
	}

	/// <summary>The element that covers a whole control; tracks the element the mouse is over.</summary>
	public class ControlUIElementBase : UIElement
	{
		private readonly Control m_Control;
		private UIElement m_Entered;

		public ControlUIElementBase(Control control) : base(null)
		{
			m_Control = control;
			control.MouseMove += (s, e) => SetEntered(ElementFromPoint(e.Location));
			control.MouseLeave += (s, e) => SetEntered(null);
			control.MouseUp += (s, e) =>
			{
				if (e.Button == MouseButtons.Left)
					ElementFromPoint(e.Location)?.PerformClick();
			};
		}

		public override Control Control => m_Control;

		public override Rectangle Rect
		{
			get { return m_Control != null ? m_Control.ClientRectangle : Rectangle.Empty; }
			set { }
		}

		internal UIElement EnteredElement => m_Entered;

		public override UIElement ElementFromPoint(Point point, bool ignoreDisabled)
		{
			PositionChildElements();
			return base.ElementFromPoint(point, ignoreDisabled);
		}

		/// <summary>Builds the child elements for the control's current state (called before hit-testing).</summary>
		protected virtual void PositionChildElements()
		{
		}

		private void SetEntered(UIElement element)
		{
			if (ReferenceEquals(element, m_Entered))
				return;
			UIElement left = m_Entered;
			m_Entered = element;
			if (left != null)
				OnElementLeft(left);
			if (element != null)
				OnElementEntered(element);
		}

		protected virtual void OnElementEntered(UIElement element)
		{
		}

		protected virtual void OnElementLeft(UIElement element)
		{
		}
	}

	public class UIElementsCollection : IEnumerable<UIElement>
	{
		private readonly List<UIElement> m_Items = new List<UIElement>();

		public int Count => m_Items.Count;

		public UIElement this[int index] => m_Items[index];

		public void Add(UIElement element) => m_Items.Add(element);

		public void Remove(UIElement element) => m_Items.Remove(element);

		public void Clear() => m_Items.Clear();

		public IEnumerator<UIElement> GetEnumerator() => m_Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class UIElementEventArgs : EventArgs
	{
		public UIElementEventArgs(UIElement element)
		{
			Element = element;
		}

		public UIElement Element { get; }
	}

	public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

	/// <summary>What a draw filter is given: the element being drawn and the graphics to draw on.</summary>
	public struct UIElementDrawParams
	{
		public UIElementDrawParams(UIElement element, Graphics graphics)
		{
			Element = element;
			Graphics = graphics;
		}

		public UIElement Element { get; }
		public Graphics Graphics { get; }
	}

	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	public interface IUIElementCreationFilter
	{
		void AfterCreateChildElements(UIElement parent);
		bool BeforeCreateChildElements(UIElement parent);
	}
}
