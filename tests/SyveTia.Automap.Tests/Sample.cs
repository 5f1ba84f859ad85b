using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using SyveTia.Automap.Core;
using SyveTia.Publish.Core;
using Xunit;

namespace SyveTia.Automap.Tests
{
  /// <summary>
  /// Made before the first test and disposed after the last: the command line's machine-wide
  /// workspace list is put back as it was (or removed when it was not there), and the test run's
  /// folder is removed.
  /// </summary>
  public sealed class AutomapSession : IDisposable
  {
    readonly SavedFiles mSettings = new SavedFiles(Sample.WorkspaceList);

    public void Dispose()
    {
      mSettings.Dispose();
      try { Directory.Delete(Sample.Root, true); } catch { }
    }
  }

  [CollectionDefinition("Automap")]
  public class AutomapCollection : ICollectionFixture<AutomapSession>
  {
  }

  /// <summary>
  /// The program as a user starts it, and the job folders the tests give it, in a folder of the
  /// test run's own.
  /// </summary>
  internal static class Sample
  {
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "automap-" + Path.GetRandomFileName());

    static Sample()
    {
      Directory.CreateDirectory(Root);
      // Mono keeps the user's key for protected data (the notification password) there, for this
      // process and the program's processes alike.
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
    }

    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Sample).Assembly.Location), "../../../bin")); }
    }

    /// <summary>The workspace list that --addworkspace and --removeworkspace write, beside the program's machine-wide preferences.</summary>
    public static string WorkspaceList
    {
      get
      {
        return Path.Combine(PublisherPreferences.DetermineApplicationPreferencesRootPath(true, AutomapApplication.RELATIVE_APPLICATION_PREFERENCES_ROOT_PATH),
          AutomapApplication.PREVIOUS_VERSION_DIRECTORY_NAMES[0], AutomapWorkspaceRegistry.FileName);
      }
    }

    public static string NewFolder()
    {
      string folder = Path.Combine(Root, Path.GetRandomFileName());
      Directory.CreateDirectory(folder);
      return folder;
    }

    public sealed class Run
    {
      public int ExitCode;
      public string Output;
      public string Error;
      public override string ToString() { return Output + Error; }
    }

    /// <summary>
    /// Runs SyveTia.Automap.exe under mono with the user's preferences kept in a folder of the test's
    /// own (XDG_DATA_HOME), so runs do not share recent lists or mappings, and with that folder for
    /// home, where Mono keeps the user's registry that the program reads its notification settings from.
    /// </summary>
    public static Run Automap(string workingDirectory, params string[] args)
    {
      return Start(workingDirectory, workingDirectory, args);
    }

    /// <summary>The same in the user's own home, whose registry holds the notification settings a test has set.</summary>
    public static Run AutomapInUserHome(string workingDirectory, params string[] args)
    {
      return Start(workingDirectory, null, args);
    }

    static Run Start(string workingDirectory, string home, string[] args)
    {
      StringBuilder arguments = new StringBuilder("\"" + Path.Combine(ProductBin, "SyveTia.Automap.exe") + "\"");
      foreach (string arg in args)
        arguments.Append(" \"").Append(arg).Append('"');
      ProcessStartInfo info = new ProcessStartInfo("mono", arguments.ToString())
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        WorkingDirectory = workingDirectory
      };
      info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(workingDirectory, ".data");
      if (home != null)
        info.EnvironmentVariables["HOME"] = home;
      using (Process process = Process.Start(info))
      {
        var error = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return new Run { ExitCode = process.ExitCode, Output = output, Error = error.Result };
      }
    }

    /// <summary>A project with one target, Web, of the format named, and the groups named ("group:document:...").</summary>
    public static string WriteProject(string dir, string name, string formatName, string formatType, params string[] groups)
    {
      Directory.CreateDirectory(dir);
      StringBuilder xml = new StringBuilder();
      xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
      xml.Append("<Project Version=\"1.1.2.0\" ProjectID=\"P" + name + "\" ChangeID=\"C1\" RuntimeVersion=\"2026.1\" FormatVersion=\"{Current}\" xmlns=\"urn:SyveTia-Publish-Project\">\n");
      xml.Append(" <Formats><Format TargetName=\"Web\" Name=\"" + formatName + "\" Type=\"" + formatType + "\" TargetID=\"T1\"><OutputDirectory>Output/Web</OutputDirectory></Format></Formats>\n");
      xml.Append(" <Groups>\n");
      foreach (string entry in groups)
      {
        string[] parts = entry.Split(':');
        xml.Append("  <Group Name=\"" + parts[0] + "\" Type=\"normal\" Included=\"true\" GroupID=\"G" + parts[0] + "\" ChangeID=\"C1\">");
        for (int i = 1; i < parts.Length; i++)
          xml.Append("<Document Type=\"normal\" Included=\"true\" DocumentID=\"D" + i + "\" ChangeID=\"\" Path=\"" + parts[i] + "\" />");
        xml.Append("</Group>\n");
      }
      xml.Append(" </Groups>\n");
      xml.Append(" <FormatConfigurations><FormatConfiguration TargetID=\"T1\" ChangeID=\"C1\"><MergeSettings Title=\"\">");
      foreach (string entry in groups)
        xml.Append("<MergeGroup GroupID=\"G" + entry.Split(':')[0] + "\" />");
      xml.Append("</MergeSettings></FormatConfiguration></FormatConfigurations>\n</Project>\n");
      string path = Path.Combine(dir, name + ".wep");
      File.WriteAllText(path, xml.ToString());
      return path;
    }

    /// <summary>A .waj job on a project: its groups (each with the documents named), target Web, and any more elements.</summary>
    public static string WriteJob(string dir, string name, string project, string formatName, string formatType, string more, params string[] groupsAndDocuments)
    {
      StringBuilder xml = new StringBuilder();
      xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Job name=\"" + name + "\" version=\"1.0\">\n");
      xml.Append(" " + project + "\n <Files>\n");
      foreach (string entry in groupsAndDocuments)
      {
        string[] parts = entry.Split(':');
        xml.Append("  <Group name=\"" + parts[0] + "\">");
        for (int i = 1; i < parts.Length; i++)
          xml.Append("<Document path=\"" + parts[i] + "\" />");
        xml.Append("</Group>\n");
      }
      xml.Append(" </Files>\n <Targets><Target name=\"Web\" format=\"" + formatName + "\" formatType=\"" + formatType + "\" build=\"true\" /></Targets>\n");
      xml.Append(more ?? string.Empty);
      xml.Append("</Job>\n");
      string path = Path.Combine(dir, name + ".waj");
      File.WriteAllText(path, xml.ToString());
      return path;
    }

    /// <summary>A one-paragraph .docx package.</summary>
    public static string WriteDocx(string dir, string name)
    {
      string path = Path.Combine(dir, name);
      using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
      {
        Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
        Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        Entry(zip, "word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p><w:sectPr/></w:body></w:document>");
      }
      return path;
    }

    private static void Entry(ZipArchive zip, string name, string xml)
    {
      using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
        writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
    }
  }
}
