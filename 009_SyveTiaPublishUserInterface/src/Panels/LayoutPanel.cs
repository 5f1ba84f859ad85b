/*
 * Property panel tagged "layout" with the same controls as the html panel, built by the base
 * constructor that the empty constructor calls implicitly.
 */
namespace SyveTia.Publish.UserInterface.Panels
{
    [PropertyPanel("layout")]
    public class LayoutPanel : HtmlPanel
    {
        public LayoutPanel()
        {
        }
    }

}
