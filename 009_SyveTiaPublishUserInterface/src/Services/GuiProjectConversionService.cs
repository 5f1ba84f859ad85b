/*
 * Asks the user in a Yes/No box whether to convert a project file, naming the backup as the file
 * name plus ".bk", so "a.proj" gives "a.proj.bk".
 */
using System.IO;
using System.Windows.Forms;

using SyveTia.Common;
using SyveTia.Common.WinUI;
using SyveTia.Publish.Core.Services;

namespace SyveTia.Publish.UserInterface.Services
{
    public class GuiProjectConversionService : Singleton<GuiProjectConversionService>, IProjectConversionService
    {

        public bool AskConvert(string projectFile)
        {
            string fileName = Path.GetFileName(projectFile);
            string bkFileName = fileName + ".bk";
            // Only an explicit Yes returns true.
            return MessageBoxUtil.Show(SyveTia.Publish.Core.Resources.Strings.ProjectConversionFormat(fileName, bkFileName), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }
    }
}
