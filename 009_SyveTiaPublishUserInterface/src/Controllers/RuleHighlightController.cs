using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.UserInterface.Controllers
{
}
