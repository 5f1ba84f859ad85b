/*
 * A property panel marked PropertyPanel("Table"). Its designer part lays out group boxes of
 * padding, spacing, border, alignment and layout editors, each tagged with a property name such as
 * "border-collapse".
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinListView;

namespace SyveTia.Publish.UserInterface.Panels.Table
{
    [PropertyPanel("Table")]
    public partial class TablePanel : PanelBase
    {
        public TablePanel()
        {
            // Creates every child editor and applies its resource layout. The editor fields stay
            // null until this call runs.
            InitializeComponent();
        }
    }
}
