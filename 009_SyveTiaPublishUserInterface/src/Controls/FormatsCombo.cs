using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Publish.Core.Format;

namespace SyveTia.Publish.UserInterface.Controls
{
	/// <summary>
	/// Drop-down list of the formats a factory offers; FormatInfo is the selected format.
	/// </summary>
	public class FormatsCombo : UltraComboEditor
	{
		private IFormatInfoCollection mFormats;

		/// <summary>
		/// The formats listed; setting it refills the list and clears the selection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFormatInfoCollection Formats
		{
			get { return mFormats; }
			set
			{
				mFormats = value;
				Items.Clear();
				if (mFormats != null)
				{
					for (int i = 0; i < mFormats.Count; i++)
					{
						Items.Add(mFormats[i], mFormats[i].Name);
					}
				}
			}
		}

		/// <summary>
		/// The selected format, or null; setting a format not in the list clears the selection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FormatInfo FormatInfo
		{
			get { return SelectedItem != null ? SelectedItem.DataValue as FormatInfo : null; }
			set
			{
				ValueListItem selected = null;
				foreach (ValueListItem item in Items)
				{
					if (value != null && value.Equals(item.DataValue))
					{
						selected = item;
						break;
					}
				}
				SelectedItem = selected;
			}
		}

		/// <summary>
		/// A read-only combo only lets the user pick from the list.
		/// </summary>
		public bool ReadOnly
		{
			get { return DropDownStyle == Infragistics.Win.DropDownStyle.DropDownList; }
			set { DropDownStyle = value ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown; }
		}

		public bool AlwaysInEditMode { get; set; }

		public bool WordWrap { get; set; }
	}
}
