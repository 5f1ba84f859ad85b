/*
 * Property panel tagged "html", whose editing controls are created by InitializeComponent in its
 * constructor.
 */
namespace SyveTia.Publish.UserInterface.Panels
{
    [PropertyPanel("html")]
    public partial class HtmlPanel : PanelBase
    {
        public HtmlPanel()
        {
            InitializeComponent();
        }
    }
}
