/*
 * Declares a grid controller contract: a value column key, rule traits by index, and the rule
 * trait dictionary.
 */
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;

namespace AutomapAdmin.UI.Controllers
{
    public partial interface IFormatTraitGridController
    {
        string ValueColumnKey { get; }
        IRuleTrait this[int index] { get; }
        IRuleTraitDictionary RuleTraits { get; }
    }
}
