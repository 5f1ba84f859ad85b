using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using System.Windows.Forms;

namespace SyveTia.Publish.UserInterface.Controllers
{
}
