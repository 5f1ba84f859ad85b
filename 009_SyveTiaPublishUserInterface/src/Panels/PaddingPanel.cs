/*
 * Padding property panel that reports the category "Padding" and, through its designer part, lays
 * out four unit controls bound to padding-left, padding-top, padding-right and padding-bottom.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.Panels
{
    [PropertyPanel("Padding")]
    public partial class PaddingPanel : PanelBase
    {
        public override string Category
        {
            get
            {
                return "Padding";
            }
        }

        public PaddingPanel() : base()
        {
            // Runs after the PanelBase constructor, so the designer's resource values can override
            // the base size and font.
            InitializeComponent();
        }
    }
}
