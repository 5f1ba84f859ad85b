/*
 * Lets the user edit the stored wiki deployment settings in a Windows Forms dialog and save the
 * result. InvokeAction loads the input file if it exists and otherwise starts from blank settings.
 * Execute then shows ConfigurationForm over a ConfigurationUpdate and blocks until its message
 * loop ends. That update object is the only way back from the form: a non-null Update is saved to
 * the output path, while null writes nothing and returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SyveTia.Deploy.MoinMoin.Configuration;
using SyveTia.Deploy.MoinMoin.UI;

namespace SyveTia.Deploy.MoinMoin.Actions
{
  internal class ConfigureAction
  {
    public static bool InvokeAction(string inputConfigurationPath, string outputConfigurationPath)
    {
      bool result = false;
      try
      {
        Configuration.Configuration original = null;
        if (File.Exists(inputConfigurationPath))
        {
          original = Configuration.Configuration.Load(inputConfigurationPath);
        }

        // Load prints its error and returns null when the file cannot be read or decrypted, so a
        // missing file and a bad file both end in default settings.
        if (original == null)
        {
          original = new Configuration.Configuration();
        }

        ConfigureAction action = new ConfigureAction(original);
        if (action.Execute() && action.UpdatedConfiguration != null)
        {
          result = Configuration.Configuration.Save(action.UpdatedConfiguration, outputConfigurationPath);
        }
      }
      catch (Exception e)
      {
        for (Exception i = e; i != null; i = i.InnerException)
          Console.Error.WriteLine(i.Message);
      }

      return result;
    }

    public ConfigureAction(Configuration.Configuration originalConfiguration)
    {
      mOriginalConfiguration = originalConfiguration;
      mUpdatedConfiguration = null;
    }

    public Configuration.Configuration OriginalConfiguration
    {
      get { return mOriginalConfiguration; }
    }

    public Configuration.Configuration UpdatedConfiguration
    {
      get { return mUpdatedConfiguration; }
    }

    public bool Execute()
    {
      bool result = false;

      ConfigurationUpdate update = new ConfigurationUpdate(mOriginalConfiguration);

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new ConfigurationForm(update));

      if (update.Update != null)
      {
        mUpdatedConfiguration = update.Update;
        result = true;
      }

      return result;
    }

    private Configuration.Configuration mOriginalConfiguration;
    private Configuration.Configuration mUpdatedConfiguration;
  }
}
