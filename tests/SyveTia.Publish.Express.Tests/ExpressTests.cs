using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using SyveTia.Designer.Tests;
using Xunit;

namespace SyveTia.Publish.Express.Tests
{
  public class ExpressTests : IClassFixture<LicenseServer>
  {
    const string Program = "SyveTia.Publish.Express.exe";

    // --version answers without a window and ends.
    [Fact]
    public void VersionIsPrintedAndTheProgramEnds()
    {
      int exitCode;
      string output = Desktop.Run(Desktop.NewHome(), Program, out exitCode, "--version");
      Assert.Equal(0, exitCode);
      Assert.Matches(new Regex(@"^\d+\.\d+"), output);
    }

    // A document that is in no open project is offered a project from stationery: the wizard.
    [Fact]
    public void GeneratingADocumentOfNoOpenProjectAsksForStationery()
    {
      string home = Desktop.NewHome();
      Desktop.WriteProject(Path.Combine(home, "Guide"), "Guide.wrp", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      Process process = Desktop.Start(home, Program, "-f", Path.Combine(home, "Guide", "intro.docx"), "-g");
      try
      {
        Assert.NotNull(Desktop.WaitForWindow("New Project Wizard", process));
      }
      finally
      {
        Desktop.Stop(process);
      }
    }

    // A second start hands its command to the running program and ends. Here it asks to generate
    // a document of the project the first has open: the generate task is queued and runs until
    // the Word adapter's licence check stops it, as it stops every unlicensed copy.
    [Fact]
    public void ASecondStartHandsAGenerateToTheFirst()
    {
      string home = Desktop.NewHome();
      string dir = Path.Combine(home, "Guide");
      string project = Desktop.WriteProject(dir, "Guide.wrp", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      Process process = Desktop.Start(home, Program, project);
      try
      {
        Assert.NotNull(Desktop.WaitForWindow("Guide - ", process));
        Assert.True(Desktop.DismissLicensingPrompt(process));
        int exitCode;
        string output = Desktop.Run(home, Program, out exitCode, "-f", Path.Combine(dir, "intro.docx"), "-g");
        Assert.True(exitCode == 0, output);
        string log = Path.Combine(dir, "Logs", "Web", "engine.log");
        for (int i = 0; i < 240 && !(File.Exists(log) && File.ReadAllText(log).Contains("not licensed")); i++)
          System.Threading.Thread.Sleep(500);
        Assert.True(File.Exists(log), "no engine log");
        string text = File.ReadAllText(log);
        Assert.Contains("Generation started", text);
        Assert.Contains("The Microsoft Word adapter is not licensed.", text);
      }
      finally
      {
        Desktop.Stop(process);
      }
    }

    // An argument that is neither an option nor a project names no project to open: the program
    // ends without a window.
    [Fact]
    public void AnUnknownOptionEndsTheProgram()
    {
      int exitCode;
      string output = Desktop.Run(Desktop.NewHome(), Program, out exitCode, "--nosuchoption");
      Assert.True(exitCode == 0, output);
    }
  }
}
