using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using SyveTia.Designer.Tests;
using Xunit;

namespace SyveTia.Publisher.Tests
{
  public class PublisherTests : IClassFixture<LicenseServer>
  {
    const string Program = "SyveTia.Publisher.exe";

    // --version answers without a window and ends.
    [Fact]
    public void VersionIsPrintedAndTheProgramEnds()
    {
      int exitCode;
      string output = Desktop.Run(Desktop.NewHome(), Program, out exitCode, "--version");
      Assert.Equal(0, exitCode);
      Assert.Matches(new Regex(@"^\d+\.\d+"), output);
    }

    // A project named on the command line opens in its window; the licence check on the first
    // idle finds no licence and the program goes on with the project open.
    [Fact]
    public void AProjectGivenOnTheCommandLineOpensInItsWindow()
    {
      string home = Desktop.NewHome();
      string project = Desktop.WriteProject(Path.Combine(home, "Guide"), "Guide.wep", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      Process process = Desktop.Start(home, Program, project);
      try
      {
        Assert.NotNull(Desktop.WaitForWindow("Guide - ", process));
        Assert.True(Desktop.DismissLicensingPrompt(process));
        Assert.NotNull(Desktop.WaitForWindow("Guide - ", process));
      }
      finally
      {
        Desktop.Stop(process);
      }
    }

    // A second start hands its project to the running program and ends; the first opens it.
    [Fact]
    public void ASecondStartHandsItsProjectToTheFirst()
    {
      string home = Desktop.NewHome();
      string first = Desktop.WriteProject(Path.Combine(home, "Guide"), "Guide.wep", "SyveTia Reverb", "Application", "Chapters", "intro.docx");
      string second = Desktop.WriteProject(Path.Combine(home, "Manual"), "Manual.wep", "SyveTia Reverb", "Application", "Chapters", "usage.docx");
      Process process = Desktop.Start(home, Program, first);
      try
      {
        Assert.NotNull(Desktop.WaitForWindow("Guide - ", process));
        Assert.True(Desktop.DismissLicensingPrompt(process));
        int exitCode;
        string output = Desktop.Run(home, Program, out exitCode, second);
        Assert.True(exitCode == 0, output);
        Assert.NotNull(Desktop.WaitForWindow("Manual - ", process));
      }
      finally
      {
        Desktop.Stop(process);
      }
    }

    // An option the program does not know is passed over: it starts with a new, empty project.
    [Fact]
    public void AnUnknownOptionIsPassedOver()
    {
      string home = Desktop.NewHome();
      Process process = Desktop.Start(home, Program, "-nosuchoption");
      try
      {
        Assert.NotNull(Desktop.WaitForWindow("Licensing info", process));
        Assert.False(process.HasExited);
      }
      finally
      {
        Desktop.Stop(process);
      }
    }
  }
}
