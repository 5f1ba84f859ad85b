// Small replacement for the Infragistics control library over plain Windows Forms:
// the status bar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinStatusBar
{
	public enum PanelSizingMode { Fixed, Adjustable, Automatic, Spring }
	public enum PanelStyle { Text, AutoStatusText, Button, StateButton, Control, ControlContainer, Date, Time, Progress, Marquee, MDIList, KeyState, CursorPosition, ResizeHandle }

	public class UltraStatusPanel
	{
		private bool m_Visible = true;
		private PanelSizingMode m_SizingMode;

		internal StatusBarPanel View { get; } = new StatusBarPanel { AutoSize = StatusBarPanelAutoSize.Contents };
		internal UltraStatusBar Owner { get; set; }

		public string Key { get; set; }
		/// <summary>
		/// Apart from AutoStatusText and ResizeHandle, the style has no effect in this stub: a
		/// Date, Time or KeyState panel shows only its Text, whereas Infragistics fills such panels
		/// itself.
		/// </summary>
		public PanelStyle Style { get; set; }
		/// <summary>
		/// WrapText and Appearance are only stored and never reach the shown panel, unlike
		/// Infragistics, where they change how the panel's text is drawn.
		/// </summary>
		public DefaultableBoolean WrapText { get; set; }
		public AppearanceBase Appearance { get; set; } = new Appearance();

		public string Text
		{
			get { return View.Text; }
			set { View.Text = value ?? string.Empty; }
		}

		public PanelSizingMode SizingMode
		{
			get { return m_SizingMode; }
			set
			{
				m_SizingMode = value;
				View.AutoSize = value == PanelSizingMode.Spring ? StatusBarPanelAutoSize.Spring
					: value == PanelSizingMode.Fixed ? StatusBarPanelAutoSize.None : StatusBarPanelAutoSize.Contents;
			}
		}

		public bool Visible
		{
			get { return m_Visible; }
			set
			{
				m_Visible = value;
				Owner?.RebuildPanels();
			}
		}
	}

	public class StatusPanelsCollection : IEnumerable
	{
		private readonly UltraStatusBar m_Owner;
		internal readonly List<UltraStatusPanel> List = new List<UltraStatusPanel>();

		internal StatusPanelsCollection(UltraStatusBar owner)
		{
			m_Owner = owner;
		}

		public int Count => List.Count;

		public UltraStatusPanel this[int index] => List[index];

		public UltraStatusPanel this[string key] => List.First(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

		public UltraStatusPanel Add(UltraStatusPanel panel)
		{
			panel.Owner = m_Owner;
			List.Add(panel);
			m_Owner.RebuildPanels();
			return panel;
		}

		public void AddRange(UltraStatusPanel[] panels)
		{
			foreach (UltraStatusPanel panel in panels)
			{
				panel.Owner = m_Owner;
				List.Add(panel);
			}
			m_Owner.RebuildPanels();
		}

		public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
	}

	/// <summary>
	/// A StatusBar with panels. Status texts are kept per component; the AutoStatusText panels
	/// show the text last set, and the text of a control when the mouse enters it or it gets the focus.
	/// </summary>
	public class UltraStatusBar : StatusBar, ISupportInitialize
	{
		private readonly Dictionary<Component, string> m_Texts = new Dictionary<Component, string>();

		public UltraStatusBar()
		{
			Panels = new StatusPanelsCollection(this);
			ShowPanels = true;
		}

		public new StatusPanelsCollection Panels { get; }

		internal void RebuildPanels()
		{
			base.Panels.Clear();
			foreach (UltraStatusPanel panel in Panels.List)
			{
				if (panel.Visible && panel.Style != PanelStyle.ResizeHandle)
					base.Panels.Add(panel.View);
			}
			SizingGrip = Panels.List.Any(p => p.Visible && p.Style == PanelStyle.ResizeHandle);
		}

		/// <summary>Sets the status text of a component; empty text forgets the component.</summary>
		public void SetStatusBarText(Component component, string text)
		{
			if (component == null)
				return;
			bool known = m_Texts.ContainsKey(component);
			if (string.IsNullOrEmpty(text))
			{
				m_Texts.Remove(component);
				Control gone = component as Control;
				if (gone != null && known)
				{
					gone.MouseEnter -= Component_Entered;
					gone.Enter -= Component_Entered;
				}
				return;
			}
			m_Texts[component] = text;
			Control control = component as Control;
			if (control != null && !known)
			{
				control.MouseEnter += Component_Entered;
				control.Enter += Component_Entered;
			}
			ShowAutoStatusText(text);
		}

		private void Component_Entered(object sender, EventArgs e)
		{
			string text;
			if (m_Texts.TryGetValue((Component)sender, out text))
				ShowAutoStatusText(text);
		}

		private void ShowAutoStatusText(string text)
		{
			foreach (UltraStatusPanel panel in Panels.List)
			{
				if (panel.Style == PanelStyle.AutoStatusText)
					panel.Text = text;
			}
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { RebuildPanels(); }
	}
}
