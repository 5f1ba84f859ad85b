using SyveTia.Common;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Resources;
using System.Windows.Forms;
using System.IO;

namespace AutomapAdmin.UI.Services
{
	/// <summary>
	/// GUI implementation of the Project conversion service.
	/// </summary>
    public class GuiProjectConversionService : Singleton<GuiProjectConversionService>, IProjectConversionService
    {
        #region IProjectConversionService Members

        /// <summary>
        /// Asks the user whether or not to convert.
        /// </summary>
        /// <param name="projectFile">The project being converted.</param>
        /// <returns><c>true</c> if the user wants to convert</returns>
        public bool AskConvert(string projectFile)
        {
            return AskToConvert(projectFile);
        }

        /// <summary>
        /// Displays a dialog asking the user whether or not they would like to convert the project.
        /// </summary>
		private bool AskToConvert( string projectFile )
		{
			// Only the file name goes into the message; for "Plan.apj" the backup is named
			// "Plan.apj.bk".
			string name = Path.GetFileName(projectFile);
			string newname = name + ".bk";

			// Yes is the default button, so pressing Enter accepts the conversion.
			DialogResult result = MessageBox.Show( Strings.ProjectConversionFormat( name, newname ),
													"",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button1);
			// Closing the box or choosing No both count as declining.
			return ( result == DialogResult.Yes );
        }

        #endregion
    }
}
