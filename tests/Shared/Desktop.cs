using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SyveTia.Designer.Tests
{
  /// <summary>
  /// The program as a user starts it on the test's display: under mono, with its own home folder
  /// (preferences, Documents) and temporary folder (the single-instance lock), next to the
  /// refusing licence-server stand-in the program's config names (127.0.0.1:8099).
  /// </summary>
  internal static class Desktop
  {
    public static string ProductBin
    {
      get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Desktop).Assembly.Location), "../../../bin")); }
    }

    public static string NewHome()
    {
      string home = Path.Combine(Path.GetTempPath(), "desktop-" + Path.GetRandomFileName());
      Directory.CreateDirectory(Path.Combine(home, "tmp"));
      return home;
    }

    /// <summary>The program under mono, with the home folder's own preferences, Documents and temporary folder.</summary>
    static ProcessStartInfo StartInfo(string home, string program, string[] args)
    {
      StringBuilder arguments = new StringBuilder("--debug \"" + Path.Combine(ProductBin, program) + "\"");
      foreach (string arg in args)
        arguments.Append(" \"").Append(arg).Append('"');
      ProcessStartInfo info = new ProcessStartInfo("mono", arguments.ToString())
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true,
        WorkingDirectory = home
      };
      info.EnvironmentVariables["HOME"] = home;
      info.EnvironmentVariables["TMPDIR"] = Path.Combine(home, "tmp");
      info.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
      info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
      return info;
    }

    public static Process Start(string home, string program, params string[] args)
    {
      Process process = Process.Start(StartInfo(home, program, args));
      process.OutputDataReceived += (s, e) => { };
      process.ErrorDataReceived += (s, e) => { };
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();
      return process;
    }

    /// <summary>Runs the program to its end and returns its exit code and output.</summary>
    public static string Run(string home, string program, out int exitCode, params string[] args)
    {
      ProcessStartInfo info = StartInfo(home, program, args);
      using (Process process = Process.Start(info))
      {
        var error = process.StandardError.ReadToEndAsync();
        string output = process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(120000))
        {
          process.Kill();
          throw new TimeoutException(program + " did not exit: " + output);
        }
        exitCode = process.ExitCode;
        return output + error.Result;
      }
    }

    public static void Stop(Process process)
    {
      try
      {
        if (!process.HasExited)
        {
          process.Kill();
          process.WaitForExit(10000);
        }
      }
      catch (InvalidOperationException)
      {
      }
    }

    /// <summary>The titles of the windows on the display, as xwininfo lists them.</summary>
    public static List<string> WindowTitles()
    {
      return Regex.Matches(Tool("xwininfo", "-root -tree"), "^\\s*0x[0-9a-f]+ \"(.*)\":", RegexOptions.Multiline)
        .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    }

    /// <summary>Waits for a window whose title contains text; returns its title, or null.</summary>
    public static string WaitForWindow(string text, Process process, int seconds = 120)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (DateTime.Now < end && !process.HasExited)
      {
        string title = WindowTitles().FirstOrDefault(t => t.Contains(text));
        if (title != null)
          return title;
        Thread.Sleep(500);
      }
      return null;
    }

    /// <summary>
    /// Answers the first-start licensing prompt as a user without a licence does: Cancel, then OK
    /// on the notice that the product is unlicensed (captioned with the program's product name,
    /// "SyveTia ..."). Until then the prompt holds the licensing lock that a second start waits for.
    /// </summary>
    public static bool DismissLicensingPrompt(Process process)
    {
      return Click("Licensing info", "Cancel", process) && Click("SyveTia ", "OK", process);
    }

    /// <summary>
    /// Waits for the button named text in the window whose title starts with window (each control
    /// is an X window named by its text) and clicks it.
    /// </summary>
    public static bool Click(string window, string text, Process process, int seconds = 120)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (DateTime.Now < end && !process.HasExited)
      {
        foreach (Match top in Regex.Matches(Tool("xwininfo", "-root -tree"), "^\\s*(0x[0-9a-f]+) \"" + Regex.Escape(window) + ".*\":", RegexOptions.Multiline))
        {
          Match button = Regex.Match(Tool("xwininfo", "-tree -id " + top.Groups[1].Value), "^\\s*(0x[0-9a-f]+) \"" + Regex.Escape(text) + "\":", RegexOptions.Multiline);
          if (button.Success)
          {
            Tool("xdotool", "mousemove --window " + button.Groups[1].Value + " 5 5 click 1");
            return true;
          }
        }
        Thread.Sleep(500);
      }
      return false;
    }

    private static string Tool(string program, string arguments)
    {
      ProcessStartInfo info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
      using (Process process = Process.Start(info))
      {
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
      }
    }

    /// <summary>
    /// A project with one target of the format named and one group holding the documents named
    /// (written as one-paragraph .docx files beside it).
    /// </summary>
    public static string WriteProject(string dir, string file, string formatName, string formatType, string group, params string[] documents)
    {
      Directory.CreateDirectory(dir);
      StringBuilder xml = new StringBuilder();
      xml.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n");
      xml.Append("<Project Version=\"1.1.2.0\" ProjectID=\"P1\" ChangeID=\"C1\" RuntimeVersion=\"2026.1\" FormatVersion=\"{Current}\" xmlns=\"urn:SyveTia-Publish-Project\">\n");
      xml.Append(" <Formats><Format TargetName=\"Web\" Name=\"" + formatName + "\" Type=\"" + formatType + "\" TargetID=\"T1\"><OutputDirectory>Output/Web</OutputDirectory></Format></Formats>\n");
      xml.Append(" <Groups>\n  <Group Name=\"" + group + "\" Type=\"normal\" Included=\"true\" GroupID=\"G1\" ChangeID=\"C1\">");
      for (int i = 0; i < documents.Length; i++)
      {
        WriteDocx(dir, documents[i]);
        xml.Append("<Document Type=\"normal\" Included=\"true\" DocumentID=\"D" + i + "\" ChangeID=\"\" Path=\"" + documents[i] + "\" />");
      }
      xml.Append("</Group>\n </Groups>\n");
      xml.Append(" <FormatConfigurations><FormatConfiguration TargetID=\"T1\" ChangeID=\"C1\"><MergeSettings Title=\"\"><MergeGroup GroupID=\"G1\" /></MergeSettings></FormatConfiguration></FormatConfigurations>\n</Project>\n");
      string path = Path.Combine(dir, file);
      File.WriteAllText(path, xml.ToString());
      return path;
    }

    private static void WriteDocx(string dir, string name)
    {
      using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, name), ZipArchiveMode.Create))
      {
        Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
        Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        Entry(zip, "word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p><w:sectPr/></w:body></w:document>");
      }
    }

    private static void Entry(ZipArchive zip, string name, string xml)
    {
      using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
        writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
    }
  }
}
