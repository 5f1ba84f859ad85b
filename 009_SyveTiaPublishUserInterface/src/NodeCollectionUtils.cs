/*
 * Queues a ScanDocumentsTask for the given nodes on the project's task queue, first deciding
 * whether its condition, style, variable and cross-reference scans should run. The decision uses
 * the application's AllowDocumentScans flag, the forceFullScan argument and the ScanDocuments
 * preference, and may ask the user. The task is queued in every case, with the completion handler
 * attached only when one is given.
 */
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Common.IO;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.UserInterface
{
   public class NodeCollectionUtils
   {
      public static void ScanNodes(Project project, FormatTarget activeTarget, INodeCollection nodes, bool forceFullScan, ProjectTaskCompletedEventHandler taskCompletedHandler)
      {
         // May be a full scan with user prompting
         bool skipScan;

         // The rules are: if scans are disabled in the application, they are skipped;
         // forceFullScan runs them without asking. Otherwise Never skips, Always asks with Yes as
         // the default button and skips on any other answer, and any other setting runs without
         // asking.
         if (PublisherApplication.Application.AllowDocumentScans)
         {
            if (forceFullScan)
            {
               skipScan = false;
            }
            else
            {
               skipScan = false;
               ScanSetting setting = GuiPreferences.ScanDocuments;
               if (setting == ScanSetting.Never)
               {
                  skipScan = true;
               }
               else
               {
                  if (setting == ScanSetting.Always)
                  {
                     DialogResult result = MessageBox.Show(Resources.ErrorsAndAlerts.DocumentsScan, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                     if (result != DialogResult.Yes)
                     {
                        skipScan = true;
                     }
                  }
               }
            }
         }
         else
         {
            skipScan = true;
         }

         ScanDocumentsTask scanTask = new ScanDocumentsTask(project, activeTarget, nodes, false);

         // avoid unnecessary test runs where particular flags not required
         scanTask.ScanConditions = !skipScan;
         scanTask.ScanStyles = !skipScan;
         scanTask.ScanVariables = !skipScan;
         scanTask.ScanXrefs = !skipScan;

         if (taskCompletedHandler != null)
            scanTask.Completed += taskCompletedHandler;

         project.TaskQueue.QueueTask(scanTask);
      }
   }
}
