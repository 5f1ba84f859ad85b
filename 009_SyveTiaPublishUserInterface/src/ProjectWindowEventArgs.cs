/*
 * Carries the IProjectWindow given at construction to window-list event handlers such as
 * WindowAdded, read-only.
 */
using System;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface
{
   public sealed class ProjectWindowEventArgs : EventArgs
   {
      public IProjectWindow Window
      {
         get { return mWindow; }
      }

      public ProjectWindowEventArgs(IProjectWindow window)
      {
         mWindow = window;
      }

      private IProjectWindow mWindow;
   }

}
