/*
 * Hands subscribers the node collection that became the new selection; the constructor is
 * internal, so only code in this assembly can raise it.
 */
using System;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.UserInterface
{
   public class DocumentSelectionChangedEventArgs : EventArgs
   {
      public INodeCollection NewSelectionList
      {
         get { return mSelectionList; }
      }

      internal DocumentSelectionChangedEventArgs(INodeCollection selectedNodes)
      {
         mSelectionList = selectedNodes;
      }

      private INodeCollection mSelectionList;
   }
}
