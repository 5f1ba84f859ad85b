// Small replacement for the Infragistics control library over plain Windows Forms:
// the editor objects behind editor controls and grid cells, and the editor data filter.
using System;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>The editor of a control or cell: its value and, while editing, the text typed so far.</summary>
	public class EmbeddableEditorBase
	{
		private readonly Func<object> m_GetValue;
		private readonly Action<object> m_SetValue;
		private readonly Func<string> m_GetText;

		public EmbeddableEditorBase()
		{
		}

		/// <summary>An editor that reads and writes its value and edit text through its owner.</summary>
		public EmbeddableEditorBase(Func<object> getValue, Action<object> setValue, Func<string> getText)
		{
			m_GetValue = getValue;
			m_SetValue = setValue;
			m_GetText = getText;
		}

		private object m_Value;

		public virtual object Value
		{
			get { return m_GetValue != null ? m_GetValue() : m_Value; }
			set
			{
				if (m_SetValue != null)
					m_SetValue(value);
				else
					m_Value = value;
			}
		}

		public virtual string CurrentEditText
		{
			get { return m_GetText != null ? m_GetText() : Value?.ToString() ?? string.Empty; }
		}

		public IEditorDataFilter DataFilter { get; set; }
	}

	/// <summary>Editor of a check box.</summary>
	public class CheckEditor : EmbeddableEditorBase
	{
		private readonly Func<CheckState> m_GetState;

		public CheckEditor()
		{
		}

		public CheckEditor(Func<CheckState> getState, Action<object> setValue)
			: base(() => getState() == CheckState.Checked, setValue, () => getState().ToString())
		{
			m_GetState = getState;
		}

		private CheckState m_State;

		public CheckState CheckState
		{
			get { return m_GetState != null ? m_GetState() : m_State; }
			set
			{
				if (m_GetState != null)
					Value = value == CheckState.Checked;
				else
					m_State = value;
			}
		}
	}

	public class EditorValidationEventArgs : EventArgs
	{
		public EditorValidationEventArgs(EmbeddableEditorBase editor)
		{
			Editor = editor;
		}

		public EmbeddableEditorBase Editor { get; }
	}

	public class EditorDataFilterConvertArgs
	{
		public EditorDataFilterConvertArgs(object value, ConversionDirection direction)
		{
			Value = value;
			Direction = direction;
		}

		public object Value { get; set; }
		public ConversionDirection Direction { get; }
		public bool Handled { get; set; }
	}

	/// <summary>Converts values between an editor and its owner.</summary>
	public interface IEditorDataFilter
	{
		object Convert(EditorDataFilterConvertArgs conversionArgs);
	}
}
