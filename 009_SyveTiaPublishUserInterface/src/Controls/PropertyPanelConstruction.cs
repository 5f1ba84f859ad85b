using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Controllers;
using SyveTia.Publish.UserInterface.Properties;

namespace SyveTia.Publish.UserInterface.Controls
{
}
