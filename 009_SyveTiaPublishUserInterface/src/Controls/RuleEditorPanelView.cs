/*
 * Declares two override kinds, Format and Target, and four handler delegates for category, preview
 * context, rule selection and rule-type selection changes. Each delegate takes only its event
 * args, with no sender.
 */
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.UserInterface.Controllers;

using Infragistics.Win.UltraWinToolbars;

namespace SyveTia.Publish.UserInterface.Controls
{
	public enum OverrideType
	{
		Format,
		Target
	}

	public delegate void CategoryChangedEventHandler( CategoryChangedEventArgs args );
	public delegate void PreviewContextChangedEventHandler( PreviewContextChangedEventArgs args );
	public delegate void RuleSelectionChangedEventHandler( RuleSelectionChangedEventArgs args );
	public delegate void RuleTypeSelectionChangedEventHandler( RuleTypeSelectionChanged args );
}
