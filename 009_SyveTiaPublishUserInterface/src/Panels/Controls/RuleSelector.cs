/*
 * Property editor that picks a rule from a read-only rules combo. Initialize loads the stored
 * value and fills the combo with the project's global rule collection for the rule type implied by
 * the format trait's classes. Combo changes made outside initialization raise ValueChanged and
 * then save the value to the owning panel. The control's height is kept equal to the combo's.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
	/// <summary>
	/// Summary description for RuleSelector.
	/// </summary>
	public class RuleSelector : InheritedPropertyControl
	{
		#region  Component Designer generated code

		private RulesCombo mRuleCombo;
		private System.ComponentModel.IContainer components;

		#endregion

		#region IPropertyControl Members

		public override string PropertyValue
		{
			get
			{
				string value = string.Empty;
				// A null combo value reads back as an empty string.
				if (mRuleCombo.Value != null)
				{
					value = mRuleCombo.Value.ToString();
				}
				return value;
			}
			set
			{
				mRuleCombo.Value = value;
			}
		}

		#endregion

		[Category("Publisher"), DefaultValue(false)]
		public bool AllowToClear
		{
			get { return this.mRuleCombo.AllowToClear; }
			set { this.mRuleCombo.AllowToClear = value; }
		}

		public RuleSelector()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Dispose of unmanaged resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mRuleCombo.RuleCollection = null;

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.mRuleCombo = new SyveTia.Publish.UserInterface.Controls.RulesCombo();
			((System.ComponentModel.ISupportInitialize)(this.mRuleCombo)).BeginInit();
			this.SuspendLayout();
			// 
			// mRuleSelector
			// 
			this.mRuleCombo.AlwaysInEditMode = true;
			appearance1.BackColor = System.Drawing.Color.White;
			this.mRuleCombo.Appearance = appearance1;
			this.mRuleCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mRuleCombo.Location = new System.Drawing.Point(0, 0);
			this.mRuleCombo.Name = "mRuleSelector";
			this.mRuleCombo.ReadOnly = true;
			this.mRuleCombo.Size = new System.Drawing.Size(128, 22);
			this.mRuleCombo.TabIndex = 0;
			this.mRuleCombo.ValueChanged += new System.EventHandler(this.RuleSelector_ValueChanged);
			// 
			// RuleSelector
			// 
			this.Controls.Add(this.mRuleCombo);
			this.Name = "RuleSelector";
			this.Size = new System.Drawing.Size(128, 22);
			((System.ComponentModel.ISupportInitialize)(this.mRuleCombo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private RuleType GetRuleType(IRuleTrait ruleTrait)
		{
			RuleType ruleType = RuleType.Unknown;
			// Classes are tested in a fixed order and the first match wins, e.g. a trait with both
			// paragraph-rule and page-rule maps to Paragraph. A trait with none of the six maps to
			// Unknown.
			if (ruleTrait.Classes.Contains("paragraph-rule"))
			{
				ruleType = RuleType.Paragraph;
			}
			else if (ruleTrait.Classes.Contains("character-rule"))
			{
				ruleType = RuleType.Character;
			}
			else if (ruleTrait.Classes.Contains("page-rule"))
			{
				ruleType = RuleType.Page;
			}
			else if (ruleTrait.Classes.Contains("marker-rule"))
			{
				ruleType = RuleType.Marker;
			}
			else if (ruleTrait.Classes.Contains("graphic-rule"))
			{
				ruleType = RuleType.Graphic;
			}
			else if (ruleTrait.Classes.Contains("table-rule"))
			{
				ruleType = RuleType.Table;
			}
			return ruleType;
		}

		public override bool Initialize(IDictionary values)
		{
			base.Initialize(values);
			string value = string.Empty;
			if (values.Contains(PropertyKeys.Value))
			{
				value = values[PropertyKeys.Value].ToString();
			}
			// Setting the combo value raises its ValueChanged; the handler skips notifying and
			// saving only if the caller has called BeginInitialize.
			this.PropertyValue = value;

			Project p = values[PropertyKeys.Project] as Project;
			IRuleTrait ruleTrait = values[PropertyKeys.FormatTrait] as IRuleTrait;
			// If either entry is absent or of another type, the as-casts give null and the combo
			// is left with no rule collection.
			if ((p != null) && (ruleTrait != null))
			{
				RuleType type = GetRuleType(ruleTrait);
				mRuleCombo.RuleCollection = p.TargetManager.GlobalTarget.GlobalConfiguration.GetRuleCollection(type);
			}
			else
			{
				mRuleCombo.RuleCollection = null;
			}

			return true;
		}

		private void RuleSelector_ValueChanged(object sender, EventArgs e)
		{
			if (!this.InInitialize)
			{
				// Subscribers are notified before the value is saved.
				this.NotifyValueChanged();
				this.Save();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// The control's height is pinned to the combo's. Setting Height re-enters this method,
			// but the heights then match, so it stops after one pass.
			if ((mRuleCombo != null) && (this.Height != mRuleCombo.Height))
			{
				this.Height = mRuleCombo.Height;
			}
			base.OnSizeChanged(e);
		}
	}
}
