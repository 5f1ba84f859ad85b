/*
 * Checks that saved settings can reach the wiki. Execute builds a ConfluenceClient from the
 * configuration and asks for the space's pages. It returns true if nothing threw; otherwise it
 * logs every nested exception message and returns false.
 */
using System;

using CookComputing.XmlRpc;

using SyveTia.Deploy.Confluence.Configuration;
using SyveTia.Deploy.Confluence.Log;
using SyveTia.Deploy.Confluence.XML_RPC;

namespace SyveTia.Deploy.Confluence.Actions
{
   using Configuration = SyveTia.Deploy.Confluence.Configuration.Configuration;

   public class TestAction : IAction
   {
      public TestAction(Configuration configuration)
      {
         mConfiguration = configuration;           
      }

      public bool Execute()
      {
         bool success = false;

         // Build a Client Object
         try
         {
            ConfluenceClient client = new ConfluenceClient(mConfiguration.WikiLocation, mConfiguration.SpaceKey, mConfiguration.ParentPage, mConfiguration.UserName, mConfiguration.UserPassword, mConfiguration.UseNameAndPassword);
            // The returned pages are discarded; the call serves only as a round-trip check against
            // the server.
            client.GetAllPages();
            success = true;
         }
         catch (Exception ex)
         {
            for (Exception currEx = ex; currEx != null; currEx = currEx.InnerException)
            {
               Logger.Error(currEx.Message);
            }
         }
         return success;
      }

      private Configuration mConfiguration;
   }
}
