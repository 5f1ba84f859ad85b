using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Common.CommandManager;

namespace SyveTia.Publish.UserInterface.Commands
{
}
