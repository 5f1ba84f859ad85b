/*
 * Builds a minimal WordprocessingML package on disk, adds it to a new project's group and runs a
 * style scan over the project's documents. It then reopens the saved project and checks that the
 * scanned styles came back as paragraph rules. WriteDocx assembles the .docx, using Entry to write
 * each zip part as UTF-8 XML. The project is saved before the scan and closed before it is
 * reopened, so the checks run against a project loaded again from its path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Tasks;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  /// <summary>
  /// Joining the "Application" collection gives this class the shared ApplicationFixture host.
  /// xUnit also keeps these tests from running in parallel with other classes in that collection.
  /// </summary>
  [Collection("Application")]
  public class ScanTests
  {
    /// <summary>
    /// WordprocessingML main namespace, bound to the w: prefix in both the styles part and the
    /// document part.
    /// </summary>
    const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    readonly ApplicationFixture mFixture;

    public ScanTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    /// <summary>
    /// The declaration is prepended to the given XML, and the writer uses UTF-8 without a
    /// byte-order mark, which matches the declaration. Disposing the writer closes the entry
    /// stream. That must happen before the next CreateEntry, because an archive in Create mode
    /// allows only one open entry at a time.
    /// </summary>
    static void Entry(ZipArchive zip, string name, string xml)
    {
      using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
      {
        writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
      }
    }

    // A .docx with a heading based on the default paragraph style.
    static string WriteDocx(string path)
    {
      // ZipFile.Open in Create mode throws if the file already exists, so each call needs a fresh
      // path. The archive is written out when the using block disposes it.
      using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
      {
        Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/><Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/></Types>");
        Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        Entry(zip, "word/_rels/document.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
        // Heading1 names Normal as its basedOn style. The test expects that link to come back as a
        // child rule under Normal.
        Entry(zip, "word/styles.xml", "<w:styles xmlns:w=\"" + W + "\">" +
          "<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/></w:style>" +
          "<w:style w:type=\"paragraph\" w:styleId=\"Heading1\"><w:name w:val=\"heading 1\"/><w:basedOn w:val=\"Normal\"/></w:style></w:styles>");
        // The first paragraph refers to Heading1 by style ID. The second has no pPr, so it takes
        // the default Normal style.
        Entry(zip, "word/document.xml", "<w:document xmlns:w=\"" + W + "\"><w:body>" +
          "<w:p><w:pPr><w:pStyle w:val=\"Heading1\"/></w:pPr><w:r><w:t>Overview</w:t></w:r></w:p>" +
          "<w:p><w:r><w:t>Hello</w:t></w:r></w:p><w:sectPr/></w:body></w:document>");
      }
      return path;
    }

    [Fact]
    public void Scan_AddsTheDocumentStylesToTheProjectRules()
    {
      string dir = mFixture.NewDir("scan");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "scan.wep"));
      FormatTarget target = project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
      Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, "Group");
      group.AddFiles(new[] { WriteDocx(Path.Combine(dir, "styles.docx")) });
      project.Save();

      // GetAllDocuments(false) supplies the documents added above, including styles.docx.
      // ScanStyles is set before Run so that this pass collects styles.
      using (ScanDocumentsTask task = new ScanDocumentsTask(project, target, project.GroupManager.GetAllDocuments(false), true))
      {
        task.ScanStyles = true;
        task.Run();
        Assert.Equal(ProjectTaskStatus.Success, task.TaskStatus);
      }
      string path = project.Path;
      project.Close();

      // Reading the rules from a project opened afresh means the assertions depend on the scan's
      // results having been saved with the project.
      CoreProject reopened = ProjectManager.Instance.OpenProject(path, false);
      try
      {
        RuleCollection paragraphs = reopened.TargetManager.GlobalTarget.Configuration.GetRuleCollection(RuleType.Paragraph);
        Rule normal = paragraphs["Normal"];
        Assert.NotNull(normal);
        // The child rule key is "Heading 1", taken from the style's w:name value "heading 1" with
        // its first letter raised, not from the styleId "Heading1".
        Assert.NotNull(normal.ChildRules["Heading 1"]);
      }
      finally
      {
        // Closing in finally releases the reopened project even when an assertion throws.
        reopened.Close();
      }
    }
  }
}
