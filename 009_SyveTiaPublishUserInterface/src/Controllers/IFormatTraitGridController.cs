/*
 * Defines a format-trait grid controller: the key of its value column, indexed and dictionary
 * access to the rule traits it holds, and two setup calls, Initialize and InitializeValues.
 */
using System;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.UserInterface.Controls;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using SyveTia.Publish.Core;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Project;
using Infragistics.Win;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controllers
{
	public interface IFormatTraitGridController
	{
		String ValueColumnKey { get; }
		IRuleTrait this[ int index ] { get; }
		IRuleTraitDictionary RuleTraits { get; }
		void Initialize();
		void InitializeValues();
	}
}
