using System;
using Infragistics.Win.UltraWinTabControl;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controls;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controllers
{
	/// <summary>
	/// Tells the rule trees which rules the active target overrides: a rule is emphasized when the
	/// target configuration of the <see cref="RuleSetControl"/> holds a rule of the same type and
	/// name with properties or options of its own.
	/// </summary>
	public class RuleHighlightController
	{
		private RuleSetControl mRuleSetControl;
		private IProjectWindow mProjectWindow;

		/// <summary>
		/// Raised when the designer state that decides the highlighting has changed.
		/// </summary>
		public event EventHandler DesignerChangedEvent;

		public RuleHighlightController(RuleSetControl ruleSetControl)
		{
			mRuleSetControl = ruleSetControl;
		}

		public RuleSetControl RuleSetControl
		{
			get { return mRuleSetControl; }
			set { mRuleSetControl = value; }
		}

		public UltraTabControl TabControl { get; set; }

		public RulePropertyEditorPanel PropertyEditorPanel { get; set; }

		public RulePropertyEditorPanel TargetPropertyEditorPanel { get; set; }

		public OptionsGridController OptionsController { get; set; }

		public OptionsGridController TargetOptionsController { get; set; }

		public void Initialize(IProjectWindow projectWindow)
		{
			mProjectWindow = projectWindow;
			Update();
		}

		/// <summary>
		/// The target configuration changed: every tree redraws the highlights of its selected rules.
		/// </summary>
		public void Update()
		{
			OnDesignerChanged();
		}

		/// <summary>
		/// The selected rules changed or were edited: their highlights are redrawn.
		/// </summary>
		public void UpdateActiveRule()
		{
			OnDesignerChanged();
		}

		public bool EmphasizeRuleName(RuleType ruleType, string ruleName)
		{
			Configuration targetConfiguration = mRuleSetControl != null ? mRuleSetControl.TargetConfiguration : null;
			if (targetConfiguration == null || ruleName == null)
			{
				return false;
			}
			RuleCollection rules = targetConfiguration.GetRuleCollection(ruleType);
			Rule targetRule = rules != null ? rules.GetRule(ruleName) : null;
			return targetRule != null &&
				((targetRule.Properties != null && targetRule.Properties.Count > 0) ||
				 (targetRule.Options != null && targetRule.Options.Count > 0));
		}

		/// <summary>
		/// Renames the rule, and the rule of the same name in the target configuration, so the
		/// target's overrides stay with it.
		/// </summary>
		public void ChangeRuleName(Rule rule, string newName)
		{
			Configuration targetConfiguration = mRuleSetControl != null ? mRuleSetControl.TargetConfiguration : null;
			Rule targetRule = null;
			if (targetConfiguration != null && targetConfiguration != rule.Configuration)
			{
				RuleCollection rules = targetConfiguration.GetRuleCollection(rule.RuleType);
				targetRule = rules != null ? rules.GetRule(rule.Name) : null;
			}
			rule.Name = newName;
			if (targetRule != null)
			{
				targetRule.Name = newName;
			}
			OnDesignerChanged();
		}

		private void OnDesignerChanged()
		{
			if (DesignerChangedEvent != null)
			{
				DesignerChangedEvent(this, EventArgs.Empty);
			}
		}
	}
}
