/*
 * Runs the licensing client against a licence server process that is started once per test class,
 * and against a loopback port where nothing listens. The fixture picks a free port, starts the
 * server under mono, waits for its "Listening" line and keeps every output line, so tests can
 * match request lines such as "POST /register/... -> 403". Each test writes a licensing info file
 * into its own temporary folder through LicensedApplication and builds a Client from that
 * application's paths. It then checks the ClientResult, the info file, the downloaded key file and
 * whether the application counts as licensed. The server process serves every test in the class
 * and is killed when the fixture is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SyveTia.Common.Logging;
using SyveTia.License.Client;
using Xunit;

namespace SyveTia.License.Tests
{
  // Runs the licence-server stand-in from the product bin folder on a free loopback port.
  public sealed class LicenseServerFixture : IDisposable
  {
    /// <summary>
    /// The server process, alive from the constructor until Dispose kills it.
    /// </summary>
    readonly Process mProcess;
    /// <summary>
    /// Every non-null output line of the server, including the "Listening" line. It is locked on
    /// each access because OutputDataReceived fires on a reader thread while tests read Requests.
    /// </summary>
    readonly List<string> mRequests = new List<string>();

    public LicenseServerFixture()
    {
      // Binding to port 0 lets the system pick a free port; the listener is stopped at once so the
      // server can bind that same port.
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Uri = new Uri(string.Format("http://127.0.0.1:{0}/", port));

      // The bin folder is found three levels above the folder holding the test assembly.
      string bin = Path.Combine(Path.GetDirectoryName(typeof(LicenseServerFixture).Assembly.Location), "../../../bin");
      ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(bin, "LicenseServer.exe") + " " + Uri)
      {
        UseShellExecute = false,
        RedirectStandardOutput = true
      };
      // Set by the output handler once the server reports that it is listening; the constructor
      // waits on it.
      ManualResetEvent listening = new ManualResetEvent(false);
      mProcess = new Process { StartInfo = info };
      mProcess.OutputDataReceived += (sender, e) =>
      {
        // A null line marks the end of the redirected output stream, so there is nothing to
        // record.
        if (e.Data == null) return;
        lock (mRequests) mRequests.Add(e.Data);
        if (e.Data.StartsWith("Listening")) listening.Set();
      };
      mProcess.Start();
      mProcess.BeginOutputReadLine();
      // Blocks for at most 30 seconds; without the "Listening" line the constructor throws and the
      // class's tests do not run against a server that never started.
      if (!listening.WaitOne(TimeSpan.FromSeconds(30)))
      {
        throw new InvalidOperationException("The licence server stand-in did not start.");
      }
    }

    public Uri Uri { get; private set; }

    public string Requests
    {
      // Lines are joined with newlines, so a test's regular expression can match any one request
      // line in the whole log.
      get { lock (mRequests) return string.Join("\n", mRequests); }
    }

    public void Dispose()
    {
      // WaitForExit after Kill makes sure the process has ended before the process object is
      // disposed.
      mProcess.Kill();
      mProcess.WaitForExit();
      mProcess.Dispose();
    }
  }

  /// <summary>
  /// IClassFixture gives all tests one shared server. xUnit makes a new instance for each test, so
  /// each test gets its own mDir, and that folder is deleted in Dispose.
  /// </summary>
  public class ClientTests : IClassFixture<LicenseServerFixture>, IDisposable
  {
    readonly LicenseServerFixture mServer;
    readonly string mDir = LicenseTests.NewDir();

    public ClientTests(LicenseServerFixture server)
    {
      mServer = server;
    }

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    static Client.Client NewClient(LicensedApplication app)
    {
      // Loads the capabilities first, which writes the capabilities file with its Word capability
      // when it is empty, so the file exists before the client is given CapabilitiesPath.
      app.GetCapabilitiesCollection();
      return new Client.Client(app.LicenseServerUri, app.ID.ToString(), () => new SyveTiaLicenseInfo(),
        app.CapabilitiesPath, app.InfoPath, app.PayloadPath);
    }

    /// <summary>
    /// An empty location stands for a machine that has not registered yet (ValidLocation false); a
    /// non-empty one for a machine registered before. The group ID is non-empty, so the info counts
    /// as online.
    /// </summary>
    static void WriteInfo(LicensedApplication app, string location)
    {
      new SyveTiaLicenseInfo { GroupID = "C-1001", Email = "user@example.com", MachineName = "build-1", Location = location }.Serialize(app.InfoPath);
    }

    // A new installation asks to register; the server holds no licence and refuses, so no
    // location is kept and no keys arrive.
    [Fact]
    public void RegistrationIsRefused()
    {
      LicensedApplication app = new LicensedApplication(mDir, mServer.Uri);
      WriteInfo(app, string.Empty);
      Client.Client client = NewClient(app);
      Assert.True(client.CanUseLicensingInfo().Success);
      Assert.True(client.ShouldRefreshKeys().Success);

      // The downloaded key file goes next to the info file, inside the test's own folder.
      string keys = Path.Combine(Path.GetDirectoryName(app.InfoPath), "keys");
      ClientResult result;
      using (Progress progress = new Progress())
      {
        result = client.GetKeys(progress, keys);
      }

      Assert.False(result.Success);
      Assert.Equal(LicenseTests.Text("LicenseRegistrationInvalid"), result.Message);
      // The server must have logged a register request that it answered with 403.
      Assert.Matches(@"POST /register/\w+ -> 403", mServer.Requests);
      SyveTiaLicenseInfo info = new SyveTiaLicenseInfo();
      info.Load(app.InfoPath);
      Assert.False(info.ValidLocation);
      // After a refused registration, no location is saved and no key file is written.
      Assert.False(File.Exists(keys));
      Assert.False(app.Licensed);
    }

    // A machine registered earlier refreshes its keys: the server answers as for an unlicensed
    // product, the result asks for the keys to be removed, and the downloaded key file holds none.
    [Fact]
    public void RefreshLeavesNoKeys()
    {
      LicensedApplication app = new LicensedApplication(mDir, mServer.Uri);
      WriteInfo(app, "registered-earlier");
      Client.Client client = NewClient(app);

      string keys = Path.Combine(Path.GetDirectoryName(app.InfoPath), "keys");
      ClientResult result;
      using (Progress progress = new Progress())
      {
        result = client.RefreshKeys(progress, keys);
      }

      Assert.False(result.Success);
      Assert.Equal(ClientResult.UnlicensedProduct, result.Message);
      Assert.True(result.RemoveKeys);
      // The payload file is not active after the refresh.
      Assert.False(new SyveTiaLicensePayload(app.PayloadPath).Active);
      // The key file was written and, opened with the application password, holds zero keys.
      Assert.Equal(0, SyveTiaLicenseCollection.CreateEncrypted(keys, LicensedApplication.Password).Count);
      // The client still asks for a refresh, since no keys arrived.
      Assert.True(client.ShouldRefreshKeys().Success);
      Assert.False(app.Licensed);
    }

    // An unreachable server only leaves the keys as they were.
    [Fact]
    public void UnreachableServerIsReported()
    {
      // A port is picked and released again, so nothing listens there and the refresh cannot
      // connect.
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      LicensedApplication app = new LicensedApplication(mDir, new Uri(string.Format("http://127.0.0.1:{0}/", port)));
      WriteInfo(app, "registered-earlier");

      ClientResult result;
      using (Progress progress = new Progress())
      {
        result = NewClient(app).RefreshKeys(progress, Path.Combine(Path.GetDirectoryName(app.InfoPath), "keys"));
      }

      Assert.False(result.Success);
      Assert.Equal(LicenseTests.Text("LicenseServerUnavailable"), result.Message);
      // A connection failure must not tell the caller to drop the keys it already has.
      Assert.False(result.RemoveKeys);
    }
  }
}
