// Small replacement for the Infragistics control library over plain Windows Forms:
// the buttons at the right of a text editor, among them the drop-down button that shows a
// control below the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

	public class EditorButtonEventArgs : EventArgs
	{
		public EditorButtonEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
	}

	public class BeforeEditorButtonDropDownEventArgs : EventArgs
	{
		public BeforeEditorButtonDropDownEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
		public bool Cancel { get; set; }
	}

	/// <summary>A button shown at the right of a text editor; a click raises the editor's EditorButtonClick.</summary>
	public class EditorButton
	{
		private string m_Text = string.Empty;

		public EditorButton()
		{
		}

		public EditorButton(string key)
		{
			Key = key;
		}

		public string Key { get; set; }

		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? string.Empty;
				if (ButtonControl != null)
					ButtonControl.Image = UltraTextEditor.Glyph(ShownText);
			}
		}

		public object Tag { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
		public string AccessibleName { get; set; }
		public string AccessibleDescription { get; set; }

		/// <summary>The editor of the control the button belongs to.</summary>
		public virtual EmbeddableEditorBase Editor => Owner?.Editor;

		internal UltraTextEditor Owner { get; set; }

		internal Button ButtonControl { get; set; }

		internal virtual string ShownText => m_Text.Length > 0 ? m_Text : "...";

		/// <summary>What a click on the button does.</summary>
		internal virtual void OnButtonClick()
		{
			Owner?.RaiseEditorButtonClick(this);
		}
	}

	/// <summary>A button that shows its Control below the editor until CloseUp.</summary>
	public class DropDownEditorButton : EditorButton
	{
		private static readonly ConditionalWeakTable<Control, DropDownEditorButton> s_ByControl = new ConditionalWeakTable<Control, DropDownEditorButton>();
		private Control m_Control;
		private ToolStripDropDown m_Popup;
		private ToolStripControlHost m_Host;

		public DropDownEditorButton()
		{
		}

		public DropDownEditorButton(string key) : base(key)
		{
		}

		/// <summary>The control shown in the drop-down.</summary>
		public Control Control
		{
			get { return m_Control; }
			set
			{
				if (m_Control != null)
					s_ByControl.Remove(m_Control);
				CloseUp();
				if (m_Popup != null)
				{
					m_Popup.Dispose();
					m_Popup = null;
					m_Host = null;
				}
				m_Control = value;
				if (m_Control != null)
				{
					s_ByControl.Remove(m_Control);
					s_ByControl.Add(m_Control, this);
				}
			}
		}

		/// <summary>The drop-down button that shows the control, or null.</summary>
		public static DropDownEditorButton FromControl(Control control)
		{
			DropDownEditorButton button;
			return control != null && s_ByControl.TryGetValue(control, out button) ? button : null;
		}

		public bool IsDroppedDown => m_Popup != null && m_Popup.Visible;

		internal override string ShownText => Text.Length > 0 ? Text : "\u25BC";

		internal override void OnButtonClick()
		{
			if (IsDroppedDown)
				CloseUp();
			else
				DropDown();
		}

		/// <summary>Shows the control below the editor, unless BeforeEditorButtonDropDown cancels it.</summary>
		public void DropDown()
		{
			UltraTextEditor owner = Owner;
			if (owner == null || m_Control == null || IsDroppedDown)
				return;
			BeforeEditorButtonDropDownEventArgs args = new BeforeEditorButtonDropDownEventArgs(this);
			owner.RaiseBeforeEditorButtonDropDown(args);
			if (args.Cancel)
				return;
			if (m_Popup == null)
			{
				m_Host = new ToolStripControlHost(m_Control) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
				m_Popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
				m_Popup.Items.Add(m_Host);
			}
			m_Control.Visible = true;
			m_Host.Size = m_Control.Size;
			m_Popup.Size = new Size(m_Control.Width + 2, m_Control.Height + 2);
			m_Popup.Show(owner, new Point(0, owner.Height));
			m_Control.Focus();
		}

		public void CloseUp()
		{
			if (IsDroppedDown)
				m_Popup.Close();
		}
	}

	/// <summary>The buttons at the right of a text editor, found by index or key.</summary>
	public class EditorButtonsCollection : IEnumerable
	{
		private readonly List<EditorButton> m_Buttons = new List<EditorButton>();
		private readonly UltraTextEditor m_Owner;

		internal EditorButtonsCollection(UltraTextEditor owner)
		{
			m_Owner = owner;
		}

		public int Count => m_Buttons.Count;

		public EditorButton this[int index] => m_Buttons[index];

		public EditorButton this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new KeyNotFoundException("No button with key " + key);
				return m_Buttons[index];
			}
		}

		public int Add(EditorButton button)
		{
			if (!string.IsNullOrEmpty(button.Key) && IndexOf(button.Key) >= 0)
				throw new ArgumentException("Key already exists: " + button.Key);
			m_Buttons.Add(button);
			button.Owner = m_Owner;
			m_Owner.AddButtonControl(button);
			return m_Buttons.Count - 1;
		}

		public int IndexOf(string key) => m_Buttons.FindIndex(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));

		public int IndexOf(EditorButton button) => m_Buttons.IndexOf(button);

		public void Remove(EditorButton button)
		{
			if (m_Buttons.Remove(button))
				m_Owner.RemoveButtonControl(button);
		}

		public IEnumerator GetEnumerator() => m_Buttons.ToArray().GetEnumerator();
	}
}
