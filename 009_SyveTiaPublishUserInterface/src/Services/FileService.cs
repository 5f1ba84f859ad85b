/*
 * Opens Windows Explorer with a given file selected, and does nothing when the file is absent;
 * callers reach it through a shared singleton instance.
 */
using System.Diagnostics;
using System.Windows.Forms;

using SyveTia.Common;

namespace SyveTia.Publish.UserInterface.Services
{
    public sealed class FileService
    {
        
        public static FileService Instance
        {
            get 
            {
                return Singleton<FileService>.Instance; 
            }
        }
        
        public void DisplayFileLocation(string filePath)
        {
            // Any failure while starting Explorer is swallowed, so callers get no sign of success
            // or failure.
            try
            {
                if (!LongPathIO.FileExists(filePath))
                {
                    return;
                }
                
                ProcessStartInfo curStartInfo = new ProcessStartInfo();
                
                curStartInfo.FileName = "explorer.exe";
                // The /select switch makes Explorer highlight the file in its folder, and the
                // quotes keep paths with spaces intact.
                curStartInfo.Arguments = string.Format("/e,/select,\"{0}\"", filePath);
                using (Process curProcess = Process.Start(curStartInfo))
                { }
            }
            catch
            {
            }
        }
    }
}
