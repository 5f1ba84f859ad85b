using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using Xunit;

namespace SyveTia.License.Tests
{
  public class LicenseTests : IDisposable
  {
    readonly string mDir = NewDir();

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    internal static string NewDir()
    {
      string dir = Path.Combine(Path.GetTempPath(), "license-" + Path.GetRandomFileName());
      Directory.CreateDirectory(dir);
      return dir;
    }

    internal static string Text(string name)
    {
      return new ResourceManager("SyveTia.License.Resources.Strings", typeof(SyveTiaLicenseCollection).Assembly).GetString(name);
    }

    // With no key the application runs as an evaluation: not licensed, no exec, and a licensed
    // plugin refuses to run.
    [Fact]
    public void NoKeyLeavesTheApplicationUnlicensed()
    {
      LicensedApplication app = new LicensedApplication(mDir, new Uri("http://127.0.0.1:1/"));

      Assert.Equal(0, app.GetLicenseCollection().Count);
      Assert.False(app.Licensed);
      Assert.True(app.EvaluationOnly());
      Assert.False(app.ExecAllowed());
      Assert.Throws<LicenseException>(() => new WordPlugin(app).Validate());
    }

    // The key store is written encrypted, opens again only with its password, and refuses a
    // malformed key without storing it.
    [Fact]
    public void KeyStoreRoundTrip()
    {
      LicensedApplication app = new LicensedApplication(mDir, new Uri("http://127.0.0.1:1/"));
      ISyveTiaLicenseCollection store = app.GetLicenseCollection();
      Assert.True(File.Exists(app.LicensePath));
      Assert.Equal(0, SyveTiaLicenseCollection.CreateEncrypted(app.LicensePath, LicensedApplication.Password).Count);

      // A capability key is not a licence: its date field is empty.
      string capability = new SyveTiaCapability(app.ID, app.Version, (int)PluginIds.WordToolAdapter, 1).KeyValue;
      LicenseException refused = Assert.Throws<LicenseException>(() => store.AddLicense(app, "Word", capability));
      Assert.Equal(Text("Invalid"), refused.Message);
      Assert.Equal(0, SyveTiaLicenseCollection.CreateEncrypted(app.LicensePath, LicensedApplication.Password).Count);

      store.AddCapability(app, "Word", capability);
      Assert.DoesNotContain("SyveTiaLicenses", File.ReadAllText(app.LicensePath));
      ISyveTiaLicenseCollection reopened = SyveTiaLicenseCollection.CreateEncrypted(app.LicensePath, LicensedApplication.Password);
      Assert.Equal(1, reopened.Count);
      string stored = null;
      foreach (ISyveTiaLicense key in store) stored = key.KeyValue;
      foreach (ISyveTiaLicense key in reopened)
      {
        Assert.Equal(stored, key.KeyValue);
        Assert.False(key.IsValid);
      }
      Assert.Equal(0, SyveTiaLicenseCollection.CreateEncrypted(app.LicensePath, "other:password").Count);
      Assert.False(app.Licensed);
    }

    // The licensing info file keeps every field; the contract ID decides network licensing.
    [Fact]
    public void LicenseInfoFileRoundTrip()
    {
      string path = Path.Combine(mDir, "SyveTia.licinfo");
      SyveTiaLicenseInfo missing = new SyveTiaLicenseInfo();
      missing.Load(path);
      Assert.Equal(string.Empty, missing.GroupID);
      Assert.False(missing.ValidUserInfo);

      new SyveTiaLicenseInfo { GroupID = "C-1001", Email = "user@example.com", MachineName = "build-1", Location = "loc/7" }.Serialize(path);
      SyveTiaLicenseInfo info = new SyveTiaLicenseInfo();
      info.Load(path);
      Assert.Equal("C-1001", info.GroupID);
      Assert.Equal("user@example.com", info.Email);
      Assert.Equal("build-1", info.MachineName);
      Assert.Equal("loc/7", info.Location);
      Assert.True(info.ValidUserInfo);
      Assert.True(info.ValidLocation);
      Assert.True(info.Online);

      info.GroupID = string.Empty;
      Assert.True(info.ValidUserInfo);
      Assert.False(info.Online);
      info.Email = "user";
      Assert.False(info.ValidUserInfo);
    }

    // Registration and the key store password need a machine identity; on Linux it comes from
    // /etc/machine-id and stays the same.
    [Fact]
    public void MachineIdIsStable()
    {
      string id = SyveTiaLicenseInfo.MachineID;
      Assert.False(string.IsNullOrEmpty(id));
      Assert.Equal(id, SyveTiaLicenseInfo.MachineID);
    }
  }
}
