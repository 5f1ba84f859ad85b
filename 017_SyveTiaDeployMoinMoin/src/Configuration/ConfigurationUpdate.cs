/*
 * Carries settings between ConfigureAction and the configuration form: Original is the starting
 * point, and a non-null Update is what gets saved.
 */
namespace SyveTia.Deploy.MoinMoin.Configuration
{
  public class ConfigurationUpdate
  {
    public ConfigurationUpdate(Configuration original)
    {
      mOriginal = original;
      mUpdate = null;
    }

    public Configuration Original
    {
      get { return mOriginal; }
    }

    public Configuration Update
    {
      get { return mUpdate; }
      set { mUpdate = value; }
    }

    private Configuration mOriginal;
    private Configuration mUpdate;
  }
}
