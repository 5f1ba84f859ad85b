/*
 * Pairs a rules view with its controller, and each holds the other through the View and Controller
 * properties. The view shows a RuleCollection and handles selection, renaming and reparenting by
 * string rule key. The controller creates, deletes, reparents and duplicates rules by name.
 */
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Controls
{
    public interface IRulesView
    {
        Rule[] SelectedRules { get; }
        IRulesViewController Controller { get; set; }
        /// <summary>
        /// Set-only; the RuleHighlightController decides which rules to emphasize, based on the
        /// overrides of the target configuration.
        /// </summary>
        UserInterface.Controllers.RuleHighlightController RuleHighlightController { set; }

        void SetRules( RuleCollection rules );
        void SelectRule( string ruleKey );
        void SelectRule( string ruleKey, bool addToSelection );
        void AddRule( Rule rule );
        void RemoveRule( string ruleKey );
        void RenameRule( string ruleName, string newName );
        void ReparentRule( string rule, Rule newParent );
    }

    public interface IRulesViewController
    {
        IRulesView View { get; set; }
        RuleCollection Rules { get;  set;}

        Rule CreateNewRule();
        void DeleteRule( string rule );
        void ReparentRule( string rule, string newParent );
        void DuplicateRule( string ruleName );
    }
}
