using System;

namespace SyveTia.Publish.UserInterface.Dialogs
{
   /// <summary>
   /// Window behaviour for temporary Express projects (".wrtp"): the Express project window, with
   /// its own saved toolbar and dock layouts; the defaults are those of ".wrp".
   /// </summary>
   [ProjectWindowBehavior(".wrtp")]
   public class WrtpBehavior : WrpBehavior
   {
      protected override string ToolbarPrefFile
      {
         get { return "toolbar-wrtp.pref"; }
      }

      protected override string DockPrefFile
      {
         get { return "dockstate-wrtp.pref"; }
      }
   }
}
