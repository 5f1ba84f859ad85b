/*
 * Opens the deploy editor as a modal dialog while the FormatTarget service is withdrawn from the
 * container application, so any lookup of that service during the dialog finds none. The finally
 * block puts the saved target back only if there was one and no new target was registered
 * meanwhile; a target added during the dialog therefore wins. The command is always enabled.
 */
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.CommandManager;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Commands
{
    public class LocalDeployTargetsCommand : ICommandInvoker
    {
        private string[] m_Commands = new string[] { "Local Deploy Targets" };

        public string[] Commands
        {
            get { return m_Commands; }
        }

        public void GetCommandStatus(CommandStatusEventArgs eventArgs)
        {
            eventArgs.Enabled = true;
        }

        public void Execute(ICommand command)
        {
            FormatTarget target = SyveTiaContainerApplication.GetService<FormatTarget>();

            SyveTiaContainerApplication.RemoveService<FormatTarget>();

            try
            {
                using (DeployEditorForm deployEditor = new DeployEditorForm())
                {
                    deployEditor.ShowDialog(Form.ActiveForm);
                }
            }
            finally
            {
                if (target != null && SyveTiaContainerApplication.GetService<FormatTarget>() == null)
                {
                    SyveTiaContainerApplication.AddService<FormatTarget>(target);
                }
            }
        }
    }
}
