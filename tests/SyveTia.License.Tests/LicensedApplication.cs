/*
 * Implements the licensed-application contract over one folder holding four files: the
 * capabilities in plain text, the licence keys encrypted with Password, the licensing info and the
 * payload. Both collections are loaded on first use and then cached. The capabilities are seeded
 * with one Word capability when the file holds none. Licensed checks the licence store against
 * those capabilities, and UpdateLicenseCollection swaps the stored licences for those in a
 * downloaded key file. WordPlugin is checked through the component-model LicenseManager, which
 * hands the check to the provider named in its attribute.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace SyveTia.License.Tests
{
  // An application wired to the licence store as the publisher applications are: the capabilities in
  // plain text, the keys encrypted with MachineID:UserID, both in one preferences folder.
  class LicensedApplication : ISyveTiaLicensedApplication
  {
    readonly string mDir;
    /// <summary>
    /// Cached by GetLicenseCollection; null until first use.
    /// </summary>
    ISyveTiaLicenseCollection mLicenses;
    /// <summary>
    /// Cached by GetCapabilitiesCollection; null until first use.
    /// </summary>
    ISyveTiaLicenseCollection mCapabilities;

    public LicensedApplication(string dir, Uri licenseServerUri)
    {
      mDir = dir;
      LicenseServerUri = licenseServerUri;
    }

    /// <summary>
    /// Built from the machine and user IDs, so a key file written under one machine or user opens
    /// as empty under another, as the wrong-password check in LicenseTests shows.
    /// </summary>
    public static string Password
    {
      get { return string.Format("{0}:{1}", SyveTiaLicenseInfo.MachineID, SyveTiaLicenseInfo.UserID); }
    }

    public string LicensePath { get { return Path.Combine(mDir, "SyveTia.lic"); } }
    public string CapabilitiesPath { get { return Path.Combine(mDir, "SyveTia.liccap"); } }
    public string InfoPath { get { return Path.Combine(mDir, "SyveTia.licinfo"); } }
    public string PayloadPath { get { return Path.Combine(mDir, "SyveTia.licpay"); } }

    public int ID { get { return ApplicationID.SyveTiaPublisherPro; } }
    public int Version { get { return 10; } }
    public string ApplicationName { get { return "Publisher"; } }
    /// <summary>
    /// Only the Word adapter plugin has a name; every other plugin ID gets null.
    /// </summary>
    public string GetPluginName(int pluginID) { return pluginID == (int)PluginIds.WordToolAdapter ? "Word" : null; }
    public Uri LicenseServerUri { get; private set; }

    public bool Licensed { get { return GetLicenseCollection().Licensed(ID, Version, GetCapabilitiesCollection()); } }
    public bool EvaluationOnly() { return GetLicenseCollection().EvaluationOnly(ID, Version); }
    public bool ExecAllowed() { return GetLicenseCollection().ExecAllowed(ID, Version); }
    /// <summary>
    /// DumpKeys and UpdateLicensed are required by the interface but do nothing here.
    /// </summary>
    public void DumpKeys() { }
    public void UpdateLicensed() { }

    public ISyveTiaLicenseCollection GetCapabilitiesCollection()
    {
      if (mCapabilities == null)
      {
        mCapabilities = SyveTiaLicenseCollection.CreatePlainText(CapabilitiesPath);
        // The Word capability is seeded only when the file is empty, so a later load keeps
        // whatever the file already holds.
        if (mCapabilities.Count == 0)
        {
          SyveTiaCapability word = new SyveTiaCapability(ID, Version, (int)PluginIds.WordToolAdapter, 1);
          mCapabilities.AddCapability(this, "Word", word.KeyValue);
        }
      }
      return mCapabilities;
    }

    public ISyveTiaLicenseCollection GetLicenseCollection()
    {
      if (mLicenses == null)
      {
        mLicenses = SyveTiaLicenseCollection.CreateEncrypted(LicensePath, Password);
      }
      return mLicenses;
    }

    public void UpdateLicenseCollection(string keyFilePath)
    {
      ISyveTiaLicenseCollection keys = SyveTiaLicenseCollection.CreateEncrypted(keyFilePath, Password);
      // The store is emptied first, so it ends up holding exactly the keys from the downloaded
      // file, each added under its own name and value.
      GetLicenseCollection().RemoveAll();
      foreach (ISyveTiaLicense key in keys)
      {
        GetLicenseCollection().AddLicense(this, key.KeyName, key.KeyValue);
      }
    }
  }

  // A plugin licensed through the licence provider, as the document adapters are.
  [LicenseProvider(typeof(SyveTiaLicenseProvider))]
  class WordPlugin : ISyveTiaLicensedProduct
  {
    /// <summary>
    /// The LicenseProvider attribute above routes LicenseManager.Validate for this type to
    /// SyveTiaLicenseProvider.
    /// </summary>
    public WordPlugin(ISyveTiaLicensedApplication application) { Application = application; }

    public ISyveTiaLicensedApplication Application { get; private set; }
    public string Name { get { return "Word"; } }
    public string ProductName { get { return "Word"; } }
    public int PluginID { get { return (int)PluginIds.WordToolAdapter; } }
    public int PluginVersion { get { return 1; } }

    public bool Validate()
    {
      // Throws LicenseException when the plugin is not licensed, as the no-key test expects; true
      // is returned only when it does not throw.
      LicenseManager.Validate(typeof(WordPlugin), this);
      return true;
    }
  }
}
