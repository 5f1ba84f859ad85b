/*
 * Runs a build, a clean, a links report and a single-document preview on a project of two WIF
 * documents, checking the files each step leaves behind. NewWifProject writes both documents with
 * Wif, each holding a paragraph with its own text and link, puts them in the group "Guide" and
 * saves. Each test then drives one engine entry point and looks for output in a folder named after
 * that group. Each test uses a differently named folder in the shared fixture and closes its
 * project in finally.
 */
using System.IO;
using System.Linq;
using System.Xml;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Preview;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  // Generate, clean, report and preview through the shipped format, with documents that the
  // test adapter (WifAdapter) hands on as WIF.
  [Collection("Application")]
  public class WifGenerateTests
  {
    readonly ApplicationFixture mFixture;

    public WifGenerateTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    /// <summary>
    /// Text and URL are inserted unescaped into single-quoted attributes, so they must not contain
    /// apostrophes, ampersands or angle brackets. The link sits in its own run next to the text
    /// "more", and the report test reads that URL back.
    /// </summary>
    static string Wif(string text, string url)
    {
      return "<Document xmlns='urn:SyveTia-Document-Schema'><Content>" +
        "<Paragraph stylename='Normal'><TextRun stylename=''><Text value='" + text + "'/></TextRun>" +
        "<TextRun stylename=''><Link url='" + url + "'/><Text value='more'/></TextRun></Paragraph>" +
        "</Content></Document>";
    }

    // A project with one group "Guide" holding one.wifdoc and two.wifdoc, and a target in the
    // shipped format.
    CoreProject NewWifProject(string name, out FormatTarget target)
    {
      string dir = mFixture.NewDir(name);
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, name + ".wep"));
      target = project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
      Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, "Guide");
      // Names are built from WifAdapter.Extension so that the adapter registered for that
      // extension converts them. The files lie beside the project file, which the preview test
      // relies on when it looks one up by path.
      string[] documents = { Path.Combine(dir, "one" + WifAdapter.Extension), Path.Combine(dir, "two" + WifAdapter.Extension) };
      File.WriteAllText(documents[0], Wif("first", "http://example.com/one"));
      File.WriteAllText(documents[1], Wif("second", "http://example.com/two"));
      group.AddFiles(documents);
      project.Save();
      return project;
    }

    [Fact]
    public void Generate_TwoDocuments_OnePagePerDocumentListedForDeployment_ThenCleanRemovesThem()
    {
      FormatTarget target;
      CoreProject project = NewWifProject("wif-generate", out target);
      try
      {
        using (Progress progress = new Progress())
        {
          // GetAllDocuments(true) passes both documents, so one build produces both pages.
          project.TargetManager.BuildTarget(false, target, project.GroupManager.GetAllDocuments(true), progress);
        }

        // Pages are expected under the target's output folder, in a subfolder named after the
        // group, as the document's base name with .html: one.wifdoc becomes Guide\one.html.
        string[] pages = { Path.Combine(target.OutputPath, "Guide", "one.html"), Path.Combine(target.OutputPath, "Guide", "two.html") };
        Assert.Contains("first", File.ReadAllText(pages[0]));
        Assert.Contains("second", File.ReadAllText(pages[1]));
        // Both the listed paths and the expected ones go through GetFullPath, so relative and
        // absolute forms of the same file compare equal.
        string[] deployed = target.FilesInfoSearcher.GetDeploymentFiles().Select(entry => Path.GetFullPath(entry.Path)).ToArray();
        Assert.Contains(Path.GetFullPath(pages[0]), deployed);
        Assert.Contains(Path.GetFullPath(pages[1]), deployed);

        using (Progress progress = new Progress())
        {
          target.DeleteGeneratedFiles(progress);
        }
        Assert.False(File.Exists(pages[0]));
        Assert.False(File.Exists(pages[1]));
        // After the clean, files.info in the target's data folder must mark no file for
        // deployment, not just lack the deleted pages.
        Assert.DoesNotContain("deploy=\"true\"", File.ReadAllText(Path.Combine(target.DataDirectory, "files.info")));
      }
      finally
      {
        project.Close();
      }
    }

    [Fact]
    public void Report_WritesOneLinksReportPerDocument()
    {
      FormatTarget target;
      CoreProject project = NewWifProject("wif-report", out target);
      try
      {
        using (ReportTask task = new ReportTask(target))
        {
          task.Run();
          Assert.Equal(ProjectTaskStatus.Success, task.TaskStatus);
        }

        XmlDocument report = new XmlDocument();
        report.Load(Path.Combine(target.ReportsDirectoryPath, "Guide", "one.xml"));
        // The whole report text, trimmed, must equal one.wifdoc's single link URL. So the report
        // holds that link and none of the paragraph text ("first", "more").
        Assert.Equal("http://example.com/one", report.DocumentElement.InnerText.Trim());
        Assert.True(File.Exists(Path.Combine(target.ReportsDirectoryPath, "Guide", "two.xml")));
      }
      finally
      {
        project.Close();
      }
    }

    [Fact]
    public void Preview_OneDocument_WritesItsPreviewPage()
    {
      FormatTarget target;
      CoreProject project = NewWifProject("wif-preview", out target);
      try
      {
        // As the project window does: the preview target takes the preview factory's first format.
        FormatInfo previewFormat = null;
        // Takes the first format and stops. If the factory lists none, previewFormat stays null.
        foreach (FormatInfo info in SyveTiaContainerApplication.GetService<PreviewFormatFactory>().GetFormatInfoCollection())
        {
          previewFormat = info;
          break;
        }
        FormatTarget previewTarget = new FormatTarget("Preview", previewFormat, project.TargetManager);
        // The path is rebuilt from the project file's folder, the same folder NewWifProject wrote
        // the documents into.
        Document document = project.GroupManager.GetDocumentByPath(Path.Combine(Path.GetDirectoryName(project.Path), "one" + WifAdapter.Extension));
        PreviewDocument preview = document.GetPreviewDocument(target, previewTarget);
        using (Progress progress = new Progress())
        {
          preview.Generate(progress);
        }

        // The preview page must carry the first document's text, which reached it through the
        // adapter's copy steps.
        Assert.Contains("first", File.ReadAllText(preview.HTMLPath));
      }
      finally
      {
        project.Close();
      }
    }
  }
}
