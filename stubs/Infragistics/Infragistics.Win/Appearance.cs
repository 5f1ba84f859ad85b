// Small replacement for the Infragistics control library over plain Windows Forms:
// appearance settings. They are stored and copied; only Image is shown by the controls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
	public class FontData
	{
		public string Name { get; set; }
		public float SizeInPoints { get; set; }
		public DefaultableBoolean Bold { get; set; }
		public DefaultableBoolean Italic { get; set; }
		public DefaultableBoolean Underline { get; set; }

		public string BoldAsString
		{
			get { return Bold.ToString(); }
			set { Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
		}

		internal FontData Clone() => (FontData)MemberwiseClone();
	}

	public class AppearanceBase
	{
		private FontData m_FontData = new FontData();

		public AppearanceBase()
		{
		}

		public AppearanceBase(string key)
		{
			Key = key;
		}

		public string Key { get; set; }

		private object m_Image;

		/// <summary>Raised when Image changes, so that the control showing it can update.</summary>
		public event EventHandler ImageChanged;

		/// <summary>An Image, or the index or key of an image in the control's image list.</summary>
		public object Image
		{
			get { return m_Image; }
			set
			{
				m_Image = value;
				ImageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Setting these raises no change notice in this stub; in Infragistics a change to an
		/// appearance property is reported to the control using it, which repaints.
		/// </summary>
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public Color ForeColor { get; set; }
		public Color BorderColor { get; set; }
		public Color BorderColor3DBase { get; set; }
		public Alpha BorderAlpha { get; set; }
		public Alpha ForegroundAlpha { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public BackHatchStyle BackHatchStyle { get; set; }
		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public HAlign ImageHAlign { get; set; }
		public VAlign ImageVAlign { get; set; }
		public TextTrimming TextTrimming { get; set; }

		public FontData FontData
		{
			get { return m_FontData; }
			set { m_FontData = value ?? new FontData(); }
		}

		public string TextHAlignAsString
		{
			get { return TextHAlign.ToString(); }
			set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
		}

		public string TextVAlignAsString
		{
			get { return TextVAlign.ToString(); }
			set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); }
		}

		public virtual object Clone()
		{
			AppearanceBase copy = (AppearanceBase)MemberwiseClone();
			copy.ImageChanged = null;
			copy.m_FontData = m_FontData.Clone();
			return copy;
		}
	}

	public class Appearance : AppearanceBase
	{
		public Appearance()
		{
		}

		public Appearance(string key) : base(key)
		{
		}
	}

	/// <summary>Named appearances of a control, found by key.</summary>
	public class AppearancesCollection : IEnumerable<Appearance>
	{
		private readonly List<Appearance> m_Items = new List<Appearance>();

		public int Count => m_Items.Count;

		public Appearance this[int index] => m_Items[index];

		/// <summary>The appearance with this key; throws when there is none.</summary>
		public Appearance this[string key]
		{
			get
			{
				int index = IndexOf(key);
				if (index < 0)
					throw new KeyNotFoundException("No appearance with key " + key);
				return m_Items[index];
			}
		}

		/// <summary>
		/// Add accepts an appearance whose key is already in the collection, and the string indexer
		/// and IndexOf then return the first such one; Infragistics' keyed collections throw on a
		/// duplicate key instead.
		/// </summary>
		public Appearance Add(Appearance appearance)
		{
			m_Items.Add(appearance);
			return appearance;
		}

		public Appearance Add(string key) => Add(new Appearance(key));

		public int IndexOf(string key) => m_Items.FindIndex(a => string.Equals(a.Key, key, StringComparison.OrdinalIgnoreCase));

		public IEnumerator<Appearance> GetEnumerator() => m_Items.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>The appearances of an item in its states.</summary>
	public class AppearancesHolder
	{
		private AppearanceBase m_Appearance = new Appearance();
		private AppearanceBase m_ActiveAppearance = new Appearance();
		private AppearanceBase m_HeaderAppearance = new Appearance();
		private AppearanceBase m_ActiveHeaderAppearance = new Appearance();

		public AppearanceBase Appearance { get { return m_Appearance; } set { m_Appearance = value ?? new Appearance(); } }
		public AppearanceBase ActiveAppearance { get { return m_ActiveAppearance; } set { m_ActiveAppearance = value ?? new Appearance(); } }
		public AppearanceBase HeaderAppearance { get { return m_HeaderAppearance; } set { m_HeaderAppearance = value ?? new Appearance(); } }
		public AppearanceBase ActiveHeaderAppearance { get { return m_ActiveHeaderAppearance; } set { m_ActiveHeaderAppearance = value ?? new Appearance(); } }
	}
}
