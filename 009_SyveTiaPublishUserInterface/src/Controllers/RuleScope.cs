/*
 * Two scopes a rule setting can belong to: global or target.
 */
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;
using Infragistics.Win.UltraWinToolbars;

namespace SyveTia.Publish.UserInterface.Controllers
{
	internal enum RuleScope
	{
		Global,
		Target
	}
}
