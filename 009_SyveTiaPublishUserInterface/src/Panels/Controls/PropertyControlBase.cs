/*
 * Base user control for an editor of one named property. It keeps a list of inner controls that
 * are enabled or disabled together, and a nesting counter that marks initialization. Subclasses
 * override PropertyValue, raise ValueChanged through NotifyValueChanged, and call Save. Save
 * writes the value to the nearest IPropertyPanel ancestor unless the control is initializing or
 * PersistValue is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Summary description for PropertyControlBase.
	/// </summary>
	public class PropertyControlBase : UserControl, IPropertyControl
	{
		protected string mPropertyName = string.Empty;
		private IFormatTraitInfo mFormatTraitInfo;

		private bool mInnerControlsEnabled = true;
		private int mInInitializeCount;
		private bool mPersistValue = true;
		/// <summary>
		/// Subclasses add their editors here in their own constructors, which run after this base
		/// constructor has created the list.
		/// </summary>
		protected System.Collections.Generic.List<Control> mInnerControls;
		private IPropertyPanel mPanel;
		private event EventHandler mValueChanged;

		public PropertyControlBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			mInnerControls = new System.Collections.Generic.List<Control>();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		private void InitializeComponent()
		{
			//
			// PropertyControlBase
			//
			this.Font = new Font("Tahoma", 8);
			this.Name = "PropertyControlBase";
			this.Size = new System.Drawing.Size(136, 32);
		}

		#region IPropertyControl Members

		[Browsable(true), Category("Publisher"), DefaultValue("")]
		public string PropertyName
		{
			get { return mPropertyName; }
			set { mPropertyName = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFormatTraitInfo IFormatTraitInfo
		{
			get { return mFormatTraitInfo; }
			set { mFormatTraitInfo = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string PropertyValue
		{
			// The base value is always empty and setting it does nothing; each editor overrides
			// both accessors to read and write its own inner control.
			get { return string.Empty; }
			set { }
		}

		[Browsable(true), Category("Publisher"), DefaultValue(true)]
		public bool PersistValue
		{
			get { return mPersistValue; }
			set { mPersistValue = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPropertyPanel Panel
		{
			get
			{
				// The panel is found lazily by walking up the Parent chain and is then cached. If
				// no ancestor is an IPropertyPanel the field stays null, so the walk is retried on
				// the next access, e.g. once the control has been added to a panel.
				if (mPanel == null)
				{
					Control c = this.Parent;
					while (c != null)
					{
						if (c is IPropertyPanel)
						{
							break;
						}
						c = c.Parent;
					}
					mPanel = c as IPropertyPanel;
				}
				return mPanel;
			}
		}

		[DefaultValue(true)]
		public virtual bool InnerControlsEnabled
		{
			get { return mInnerControlsEnabled; }
			set
			{
				mInnerControlsEnabled = value;
				// Only the inner controls are toggled; the control's own Enabled, which
				// IPropertyControl.Enabled maps to, is left as it is.
				EnableInnerControls(value);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected bool InInitialize
		{
			// This is true while any BeginInitialize is unmatched: Begin, Begin, End leaves the
			// count at 1, so the control is still initializing. Change handlers check it to skip
			// notifying and saving.
			get { return mInInitializeCount > 0; }
		}

		public virtual bool Initialize(IDictionary values)
		{
			string value = string.Empty;
			// A missing Value entry gives an empty string, which is still assigned so that an
			// earlier value is cleared.
			if (values.Contains(PropertyKeys.Value))
			{
				value = values[PropertyKeys.Value].ToString();
			}
			this.PropertyValue = value;
			return true;
		}

		public virtual void Reset()
		{
		}

		public virtual void BeginInitialize()
		{
			mInInitializeCount++;
		}

		public virtual void EndInitialize()
		{
			mInInitializeCount--;
		}
		#endregion IpropertyControl

		[Category("Publisher")]
		[Browsable(true)]
		public event EventHandler ValueChanged
		{
			add { mValueChanged += value; }
			remove { mValueChanged -= value; }
		}

		/// <summary>
		/// Persist the value based on what the Publisher site has chosen the ValueSource be during design.
		/// Can optionally not persist the value of the property.
		/// </summary>
		protected virtual void Save()
		{
			// An IPropertyPanel ancestor is required whenever neither guard stops the call,
			// because Panel is used directly.
			if (!this.InInitialize && this.PersistValue)
			{
				this.Panel.SetProperty(this.mPropertyName, this.PropertyValue, ValueSource.NotSet);
			}
		}

		private void EnableInnerControls(bool value)
		{
			foreach (Control c in mInnerControls)
			{
				c.Enabled = value;
			}
		}

		/// <summary>
		/// Notify subscribers of a value changed event.
		/// </summary>
		protected void NotifyValueChanged()
		{
			if (mValueChanged != null)
			{
				mValueChanged(this, EventArgs.Empty);
			}
		}

		bool IPropertyControl.Enabled
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}
	}
}
