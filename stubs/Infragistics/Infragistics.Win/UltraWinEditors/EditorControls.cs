// Small replacement for the Infragistics control library over plain Windows Forms:
// the editor controls of Infragistics.Win.UltraWinEditors over TextBox, ComboBox, CheckBox,
// NumericUpDown and PictureBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>A TextBox whose Value is its text, with optional buttons at its right.</summary>
	public class UltraTextEditor : TextBox, ISupportInitialize
	{
		private readonly EditorButtonsCollection m_ButtonsRight;
		private EmbeddableEditorBase m_Editor;
		private AppearanceBase m_Appearance = new Appearance();

		public event EventHandler ValueChanged;
		public event EditorButtonEventHandler EditorButtonClick;

		public UltraTextEditor()
		{
			m_ButtonsRight = new EditorButtonsCollection(this);
		}

		public EditorButtonsCollection ButtonsRight => m_ButtonsRight;

		/// <summary>
		/// Appearance is only stored in this stub and never applied to the text box's colours or
		/// font, unlike Infragistics, where the appearance changes how the editor is drawn.
		/// </summary>
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }

		/// <summary>
		/// AlwaysInEditMode is only stored here and changes nothing, while Infragistics uses it to
		/// keep the control in edit mode.
		/// </summary>
		public bool AlwaysInEditMode { get; set; }

		public ScrollBars Scrollbars
		{
			get { return ScrollBars; }
			set { ScrollBars = value; }
		}

		/// <summary>The text; setting null empties it.</summary>
		[Bindable(true)]
		public virtual object Value
		{
			get { return Text; }
			set { Text = value?.ToString() ?? string.Empty; }
		}

		/// <summary>The editor object behind the control: its value and the text being edited.</summary>
		public EmbeddableEditorBase Editor
		{
			get
			{
				if (m_Editor == null)
				{
					m_Editor = new EmbeddableEditorBase(() => Value, v => Value = v, () => Text);
					OnEditorCreated(m_Editor, true);
				}
				return m_Editor;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			OnValueChanged(EventArgs.Empty);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			ValueChanged?.Invoke(this, e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			EmbeddableEditorBase editor = Editor;
		}

		protected virtual void OnEditorCreated(EmbeddableEditorBase editor, bool controlEditor)
		{
		}

		protected virtual void OnBeforeEditorButtonDropDown(BeforeEditorButtonDropDownEventArgs e)
		{
		}

		protected virtual void OnEditorButtonClick(EditorButtonEventArgs e)
		{
			EditorButtonClick?.Invoke(this, e);
		}

		protected virtual void OnBeginInit()
		{
		}

		protected virtual void OnEndInit()
		{
		}

		void ISupportInitialize.BeginInit() => OnBeginInit();

		void ISupportInitialize.EndInit() => OnEndInit();

		internal void RaiseBeforeEditorButtonDropDown(BeforeEditorButtonDropDownEventArgs e) => OnBeforeEditorButtonDropDown(e);

		internal void RaiseEditorButtonClick(EditorButton button) => OnEditorButtonClick(new EditorButtonEventArgs(button));

		internal void AddButtonControl(EditorButton button)
		{
			Button control = new Button
			{
				Image = Glyph(button.ShownText),
				Dock = DockStyle.Right,
				Width = 20,
				Padding = Padding.Empty,
				Cursor = Cursors.Default,
				TabStop = false,
				AccessibleName = button.AccessibleName,
				AccessibleDescription = button.AccessibleDescription,
			};
			control.Click += (s, e) => button.OnButtonClick();
			button.ButtonControl = control;
			Controls.Add(control);
		}

		/// <summary>The button's text as a small image, so that it shows on a button as low as the text box.</summary>
		internal static Image Glyph(string text)
		{
			Bitmap bitmap = new Bitmap(14, 10);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				if (text == "\u25BC")
				{
					g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(3, 3), new Point(11, 3), new Point(7, 7) });
				}
				else
				{
					using (Font font = new Font(FontFamily.GenericSansSerif, 6f))
					using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
						g.DrawString(text, font, SystemBrushes.ControlText, new RectangleF(0, 0, 14, 10), format);
				}
			}
			return bitmap;
		}

		internal void RemoveButtonControl(EditorButton button)
		{
			if (button.ButtonControl != null)
			{
				Controls.Remove(button.ButtonControl);
				button.ButtonControl.Dispose();
				button.ButtonControl = null;
			}
			button.Owner = null;
		}
	}

	/// <summary>A ComboBox over a list of ValueListItems; Value is the selected item's DataValue.</summary>
	public class UltraComboEditor : ComboBox, ISupportInitialize
	{
		private readonly ValueListItemsCollection m_Items = new ValueListItemsCollection();
		private AppearanceBase m_Appearance = new Appearance();
		private DropDownStyle m_DropDownStyle = Infragistics.Win.DropDownStyle.Default;
		private ValueListSortStyle m_SortStyle;
		private object m_LastValue;
		private bool m_Filling;

		public event EventHandler ValueChanged;
		public event EventHandler SelectionChanged;

		public UltraComboEditor()
		{
			m_Items.Changed += (s, e) => Refill();
		}

		public new ValueListItemsCollection Items => m_Items;

		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }

		public new DropDownStyle DropDownStyle
		{
			get { return m_DropDownStyle; }
			set
			{
				m_DropDownStyle = value;
				base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public ValueListSortStyle SortStyle
		{
			get { return m_SortStyle; }
			set
			{
				m_SortStyle = value;
				Refill();
			}
		}

		/// <summary>When true, text that matches no item is not accepted.</summary>
		public bool LimitToList { get; set; }

		public int DropDownListWidth
		{
			get { return DropDownWidth; }
			set
			{
				if (value > 0)
					DropDownWidth = value;
			}
		}

		public new ValueListItem SelectedItem
		{
			get { return base.SelectedItem as ValueListItem; }
			set
			{
				if (value == null)
					base.SelectedIndex = -1;
				else
					base.SelectedItem = value;
			}
		}

		/// <summary>The index in Items of the selected item, or -1.</summary>
		public new int SelectedIndex
		{
			get
			{
				ValueListItem item = SelectedItem;
				return item == null ? -1 : m_Items.IndexOf(item);
			}
			set { SelectedItem = value >= 0 ? m_Items[value] : null; }
		}

		/// <summary>The DataValue of the selected item; with DropDown style, typed text that matches no item.</summary>
		[Bindable(true)]
		public object Value
		{
			get
			{
				ValueListItem item = SelectedItem ?? FindByText(Text);
				if (item != null)
					return item.DataValue;
				if (base.DropDownStyle == ComboBoxStyle.DropDown && Text.Length > 0)
					return Text;
				return null;
			}
			set
			{
				ValueListItem item = FindByValue(value);
				if (item != null)
				{
					base.SelectedItem = item;
				}
				else
				{
					base.SelectedIndex = -1;
					if (base.DropDownStyle == ComboBoxStyle.DropDown)
						Text = value?.ToString() ?? string.Empty;
				}
				CheckValueChanged();
			}
		}

		/// <summary>Empties the value (the items stay).</summary>
		public void Clear()
		{
			base.SelectedIndex = -1;
			if (base.DropDownStyle == ComboBoxStyle.DropDown)
				Text = string.Empty;
			CheckValueChanged();
		}

		private ValueListItem FindByValue(object value)
		{
			if (value == null)
				return null;
			foreach (ValueListItem item in m_Items)
			{
				if (Equals(item.DataValue, value))
					return item;
			}
			string text = value as string;
			if (text != null)
			{
				foreach (ValueListItem item in m_Items)
				{
					if (item.DataValue != null && item.DataValue.ToString() == text)
						return item;
				}
			}
			return null;
		}

		private ValueListItem FindByText(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			foreach (ValueListItem item in m_Items)
			{
				if (string.Equals(item.DisplayText, text, StringComparison.CurrentCultureIgnoreCase))
					return item;
			}
			return null;
		}

		private void Refill()
		{
			ValueListItem selected = SelectedItem;
			m_Filling = true;
			try
			{
				BeginUpdate();
				base.Items.Clear();
				ValueList sorted = new ValueList { SortStyle = m_SortStyle };
				foreach (ValueListItem item in m_Items)
					sorted.ValueListItems.Add(item);
				foreach (ValueListItem item in sorted.SortedItems)
					base.Items.Add(item);
				if (selected != null && m_Items.IndexOf(selected) >= 0)
					base.SelectedItem = selected;
				EndUpdate();
			}
			finally
			{
				m_Filling = false;
			}
			CheckValueChanged();
		}

		private void CheckValueChanged()
		{
			object value = Value;
			if (Equals(value, m_LastValue))
				return;
			m_LastValue = value;
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (m_Filling)
				return;
			SelectionChanged?.Invoke(this, EventArgs.Empty);
			CheckValueChanged();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!m_Filling)
				CheckValueChanged();
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
			if (LimitToList && base.DropDownStyle == ComboBoxStyle.DropDown && Text.Length > 0 && SelectedItem == null && FindByText(Text) == null)
				e.Cancel = true;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>A CheckBox.</summary>
	public class UltraCheckEditor : CheckBox, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Appearance();

		/// <summary>
		/// As in the text editor, this Appearance is only stored and never drawn, unlike
		/// Infragistics, whose check editor renders its appearance.
		/// </summary>
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }
		public Color BackColorInternal { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>A NumericUpDown whose Value is an int (a double with decimal places in MaskInput), or null when empty and Nullable.</summary>
	public class UltraNumericEditor : NumericUpDown
	{
		private bool m_IsNull;
		private bool m_Updating;
		private string m_MaskInput;

		public UltraNumericEditor()
		{
			Minimum = int.MinValue;
			Maximum = int.MaxValue;
		}

		public bool Nullable { get; set; }
		/// <summary>
		/// AlwaysInEditMode, PromptChar, MaskDisplayMode, SpinButtonDisplayStyle and TabNavigation
		/// are only stored in this stub and have no effect, whereas in Infragistics they shape how
		/// the masked number is shown, edited and tabbed through.
		/// </summary>
		public bool AlwaysInEditMode { get; set; }
		public char PromptChar { get; set; }
		public MaskMode MaskDisplayMode { get; set; }
		public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
		public MaskedEditTabNavigation TabNavigation { get; set; }

		public object MinValue
		{
			get { return ToValue(Minimum); }
			set { Minimum = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
		}

		public object MaxValue
		{
			get { return ToValue(Maximum); }
			set { Maximum = Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
		}

		/// <summary>The input mask: 'n' for a digit, '.' before the decimal places, '-' for a sign; it sets the range and the decimal places.</summary>
		public string MaskInput
		{
			get { return m_MaskInput; }
			set
			{
				m_MaskInput = value;
				if (string.IsNullOrEmpty(value))
					return;
				// Only the count of 'n' characters before and after the first '.' and whether a
				// '-' appears are read; typed text is not held to the mask as it is in
				// Infragistics. For "nnn.nn" this gives 3 whole digits and 2 places, so Maximum is
				// 1000 - 0.01 = 999.99, and with no '-' the starting Minimum of int.MinValue is
				// raised to 0.
				string mask = value.Replace(",", string.Empty);
				int point = mask.IndexOf('.');
				string whole = point >= 0 ? mask.Substring(0, point) : mask;
				string fraction = point >= 0 ? mask.Substring(point + 1) : string.Empty;
				int wholeDigits = whole.Split('n').Length - 1;
				int places = fraction.Split('n').Length - 1;
				decimal max = (decimal)Math.Pow(10, wholeDigits) - (decimal)Math.Pow(10, -places);
				DecimalPlaces = places;
				Maximum = max;
				if (!mask.Contains("-") && Minimum < 0)
					Minimum = 0;
				else if (mask.Contains("-"))
					Minimum = -max;
			}
		}

		private object ToValue(decimal value) => DecimalPlaces == 0 ? (object)(int)value : (object)(double)value;

		[Bindable(true)]
		public new object Value
		{
			get { return m_IsNull ? null : ToValue(base.Value); }
			set
			{
				if (value == null || value is DBNull)
				{
					if (!Nullable)
					{
						base.Value = Math.Max(Minimum, Math.Min(Maximum, 0));
						return;
					}
					if (m_IsNull)
						return;
					m_IsNull = true;
					UpdateEditText();
					OnValueChanged(EventArgs.Empty);
					return;
				}
				decimal number = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value, CultureInfo.CurrentCulture)));
				bool wasNull = m_IsNull;
				m_IsNull = false;
				if (base.Value != number)
					base.Value = number;
				else if (wasNull)
				{
					UpdateEditText();
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>Setting the text sets the value: empty text gives no value, other text is read as a number.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				decimal number;
				if (string.IsNullOrWhiteSpace(value))
					Value = null;
				else if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
					Value = number;
				else
					base.Text = value;
			}
		}

		protected override void UpdateEditText()
		{
			if (m_IsNull)
			{
				m_Updating = true;
				try
				{
					base.Text = string.Empty;
				}
				finally
				{
					m_Updating = false;
				}
				return;
			}
			m_Updating = true;
			try
			{
				base.UpdateEditText();
			}
			finally
			{
				m_Updating = false;
			}
		}

		protected override void ValidateEditText()
		{
			if (Nullable && string.IsNullOrWhiteSpace(base.Text))
			{
				Value = null;
				return;
			}
			if (m_IsNull)
			{
				decimal number;
				if (decimal.TryParse(base.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
					Value = number;
				return;
			}
			base.ValidateEditText();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (m_Updating)
				return;
			decimal number;
			if (Nullable && string.IsNullOrWhiteSpace(base.Text))
				Value = null;
			else if (decimal.TryParse(base.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number) && number >= Minimum && number <= Maximum)
			{
				m_Updating = true;
				try
				{
					Value = number;
				}
				finally
				{
					m_Updating = false;
				}
			}
		}

		public override void UpButton()
		{
			if (m_IsNull)
				Value = Math.Max(Minimum, Math.Min(Maximum, 0));
			else
				base.UpButton();
		}

		public override void DownButton()
		{
			if (m_IsNull)
				Value = Math.Max(Minimum, Math.Min(Maximum, 0));
			else
				base.DownButton();
		}
	}

	/// <summary>A TextBox showing a colour as HTML text, with a button that opens a ColorDialog.</summary>
	public class UltraColorPicker : TextBox, ISupportInitialize
	{
		private Color m_Color = Color.Empty;
		private bool m_Setting;

		public event EventHandler ValueChanged;

		public UltraColorPicker()
		{
			Button button = new Button { Image = UltraTextEditor.Glyph("..."), Dock = DockStyle.Right, Width = 20, Cursor = Cursors.Default, TabStop = false };
			button.Click += (s, e) => ChooseColor();
			Controls.Add(button);
		}

		[Bindable(true)]
		public Color Color
		{
			get { return m_Color; }
			set
			{
				bool changed = m_Color != value;
				m_Color = value;
				m_Setting = true;
				try
				{
					Text = ColorHtml;
				}
				finally
				{
					m_Setting = false;
				}
				if (changed)
					ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>The colour as HTML text (a name or #RRGGBB); empty for no colour.</summary>
		public string ColorHtml
		{
			get { return m_Color.IsEmpty ? string.Empty : ColorTranslator.ToHtml(m_Color); }
			set { Color = string.IsNullOrEmpty(value) ? Color.Empty : ColorTranslator.FromHtml(value); }
		}

		private void ChooseColor()
		{
			using (ColorDialog dialog = new ColorDialog { Color = m_Color.IsEmpty ? Color.Black : m_Color, FullOpen = true })
			{
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
					Color = dialog.Color;
			}
		}

		protected override void OnValidated(EventArgs e)
		{
			base.OnValidated(e);
			if (m_Setting || Text == ColorHtml)
				return;
			try
			{
				ColorHtml = Text.Trim();
			}
			catch (Exception)
			{
				Text = ColorHtml;
			}
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	/// <summary>A PictureBox; Image takes an Image.</summary>
	public class UltraPictureBox : PictureBox, ISupportInitialize
	{
		private AppearanceBase m_Appearance = new Appearance();
		private ScaleImage m_ScaleImage;

		public new object Image
		{
			get { return base.Image; }
			set { base.Image = value as Image; UpdateSizeMode(); }
		}

		public ScaleImage ScaleImage
		{
			get { return m_ScaleImage; }
			set { m_ScaleImage = value; UpdateSizeMode(); }
		}

		private void UpdateSizeMode()
		{
			Image image = base.Image;
			bool scale = m_ScaleImage == ScaleImage.Always
				|| (m_ScaleImage == ScaleImage.OnlyWhenNeeded && image != null && (image.Width > Width || image.Height > Height));
			SizeMode = scale ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.CenterImage;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateSizeMode();
		}

		/// <summary>
		/// Appearance, BorderStyle, BorderShadowColor, AlphaBlendMode and UseOsThemes are only
		/// stored here and never drawn, unlike Infragistics, where they change the picture box's
		/// look. The new BorderStyle hides PictureBox.BorderStyle, so setting it leaves the base
		/// border unchanged.
		/// </summary>
		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }
		public new UIElementBorderStyle BorderStyle { get; set; }
		public Color BorderShadowColor { get; set; }
		public AlphaBlendMode AlphaBlendMode { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
