/*
 * Checks that the configured wiki is reachable. GetClient authenticates and verifies the RPC
 * version, then one getAllPages call must complete. Any exception along the way is printed with
 * its inner exceptions and yields false.
 */
using System;
using SyveTia.Deploy.MoinMoin.Configuration;
using SyveTia.Deploy.MoinMoin.UI;
using SyveTia.Deploy.MoinMoin.XML_RPC;

namespace SyveTia.Deploy.MoinMoin.Actions
{
  public class TestAction : IAction
  {
    public TestAction(Configuration.Configuration configuration)
    {
      mConfiguration = configuration;
    }

    public bool Execute()
    {
      bool result = false;
      try
      {
        XML_RPC.MoinMoin client = mConfiguration.GetClient();
        client.getAllPages();
        result = true;
      }
      catch (Exception e)
      {
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);
      }

      return result;
    }

    private Configuration.Configuration mConfiguration;
  }
}
