/*
 * Keeps weak references to LogControl instances, so registering a control does not keep it alive.
 * Preference changes are pushed to every control that is still alive. Dead references are pruned
 * only in UpdatePreferences, while Unregister removes one entry by identity.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface
{
   public sealed class LogControlRegistry
   {
      public LogControlRegistry()
      {
         mLogControls = new List<WeakReference>();
      }

      public static LogControlRegistry Instance
      {
         get { return Singleton<LogControlRegistry>.Instance; }
      }

      public void Register(LogControl control)
      {
         mLogControls.Add(new WeakReference(control));
      }

      /// <summary>
      /// If a control was registered more than once, each call removes only the last matching
      /// entry, because the loop keeps overwriting reference.
      /// </summary>
      public void Unregister(LogControl control)
      {
         WeakReference reference = null;
         foreach (WeakReference control2 in mLogControls)
         {
            if (control2.Target == control)
            {
               reference = control2;
            }
         }
         if (reference != null)
         {
            mLogControls.Remove(reference);
         }
      }

      public void UpdatePreferences()
      {
         // Dead entries are gathered first and removed after the loop, since removing from a List
         // inside foreach throws InvalidOperationException.
         List<WeakReference> deleteList = new List<WeakReference>();
         foreach (WeakReference logControlReference in mLogControls)
         {
            if (logControlReference.IsAlive)
            {
               LogControl logControl = logControlReference.Target as LogControl;
               if (logControl != null)
               {
                  logControl.UpdateLogSettings();
               }
            }
            else
            {
               deleteList.Add(logControlReference);
            }
         }

         foreach (WeakReference logControl in deleteList)
         {
            mLogControls.Remove(logControl);
         }
      }

      private List<WeakReference> mLogControls;
   }
}
