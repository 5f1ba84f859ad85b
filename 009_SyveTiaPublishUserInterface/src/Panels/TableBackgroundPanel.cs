/*
 * Panel tagged "tbody-background" whose constructor lays out color, image, position, repeat,
 * attachment, period and context editors for the table body background and its alternate
 * background, each keyed by a PropertyName string.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinStatusBar;
using SyveTia.Publish.UserInterface.Panels.Controls;
using SyveTia.Publish.Core;
using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Panels
{
    [PropertyPanel("tbody-background")]
    public partial class TableBackgroundPanel : UserInterface.Panels.PanelBase
    {
        /// <summary>
        /// Overrides PanelBase to report this panel under the "Background" category.
        /// </summary>
        public override string Category
        {
            get { return "Background"; }
        }

        public TableBackgroundPanel()
        {
            // Creates and places every editor and label; the control fields remain null until this
            // call.
            InitializeComponent();
        }

    }
}
