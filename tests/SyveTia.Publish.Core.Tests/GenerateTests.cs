/*
 * Tests of generation in the publishing engine, run in the "Application" collection, whose fixture
 * gives each test a fresh folder and the running application. Two tests build a project whose own
 * format library defines three chained pipelines. Each pipeline runs a marker stylesheet that
 * writes down the files that earlier pipelines recorded, so the run order and the file index can
 * be read back from the output. The same project also takes a plugin archive that is loaded into
 * the format's trait info. Other tests search a hand-written files.info by group, check a message
 * formatter, and hit the evaluation document limit during a build that ends in a licence
 * exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Resources;
using Xunit;
using CoreProject = SyveTia.Publish.Core.Project.Project;

namespace SyveTia.Publish.Core.Tests
{
  [Collection("Application")]
  public class GenerateTests
  {
    /// <summary>
    /// Shared fixture of the collection: NewDir gives each test its own folder, and Application is
    /// the application the projects open in.
    /// </summary>
    readonly ApplicationFixture mFixture;

    public GenerateTests(ApplicationFixture fixture)
    {
      mFixture = fixture;
    }

    // A stage that writes <output>/<pipeline>.txt listing the files the run has recorded so far
    // ($GlobalFiles), and returns that file as its result.
    const string MarkerStage =
      "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:msxsl='urn:schemas-microsoft-com:xslt'" +
      " xmlns:wwfiles='urn:SyveTia-Engine-Files-Schema' xmlns:wwexsldoc='urn:SyveTia-XSLT-Extension-Document'" +
      " xmlns:wwprojext='urn:SyveTia-XSLT-Extension-Project' xmlns:wwfilesystem='urn:SyveTia-XSLT-Extension-FileSystem'>" +
      "<xsl:param name='GlobalPipelineName'/><xsl:param name='GlobalFiles'/>" +
      "<xsl:template match='/'>" +
      "<xsl:variable name='path' select=\"wwfilesystem:Combine(wwprojext:GetTargetOutputDirectoryPath(), concat($GlobalPipelineName, '.txt'))\"/>" +
      "<xsl:variable name='seen'><seen><xsl:for-each select=\"$GlobalFiles//wwfiles:File[@type = 'marker']\"><xsl:value-of select='wwfilesystem:GetFileName(@path)'/><xsl:text> </xsl:text></xsl:for-each></seen></xsl:variable>" +
      "<xsl:value-of select=\"wwexsldoc:Document(msxsl:node-set($seen), $path, 'utf-8', 'xml')\"/>" +
      "<wwfiles:Files version='1.0'><wwfiles:File path='{$path}' displayname='' type='marker' checksum='{wwfilesystem:GetChecksum($path)}' projectchecksum='' groupID='' documentID='' actionchecksum='' category='' use='' deploy='true'/></wwfiles:Files>" +
      "</xsl:template></xsl:stylesheet>";

    // A project whose own format library holds "Order": pipelines listed Last, Middle, First, each
    // depending on the one named after it, and a format that generates without documents.
    CoreProject NewOrderProject(string name, out FormatTarget target)
    {
      string dir = mFixture.NewDir(name);
      // The format folder sits under the project's own Formats folder and is named after the
      // format; FormatType.Project on the target makes the format resolve from there.
      string formatDir = Path.Combine(dir, "Formats", "Order");
      Directory.CreateDirectory(formatDir);
      // The stages refer to this file as wwformat:marker.xsl, which is why it is written beside
      // format.wwfmt.
      File.WriteAllText(Path.Combine(formatDir, "marker.xsl"), MarkerStage);
      // generate-empty-project lets a build run with no documents. The pipelines are listed in the
      // reverse of their dependency order, so only the Depends links can produce First, Middle,
      // Last.
      File.WriteAllText(Path.Combine(formatDir, "format.wwfmt"),
        "<Format xmlns='urn:SyveTia-Engine-Format-Schema' version='1.0'>" +
        "<Capabilities><Capability name='generate-empty-project' value='true'/></Capabilities>" +
        "<TaskGroups><TaskGroup name='generate'><Task name='Generate' pipeline=''/></TaskGroup></TaskGroups>" +
        "<Pipelines>" +
        "<Pipeline name='Last'><Depends pipeline='Middle'/><Stage type='xsl' action='wwformat:marker.xsl'/></Pipeline>" +
        "<Pipeline name='Middle'><Depends pipeline='First'/><Stage type='xsl' action='wwformat:marker.xsl'/></Pipeline>" +
        "<Pipeline name='First'><Stage type='xsl' action='wwformat:marker.xsl'/></Pipeline>" +
        "</Pipelines></Format>");

      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, name + ".wep"));
      target = project.TargetManager.AddTarget("Out", new FormatInfo("Order", FormatType.Project));
      // The project is written to disk before the caller builds or changes it.
      project.Save();
      return project;
    }

    /// <summary>
    /// Reads the &lt;seen&gt; element that the marker stage wrote for a pipeline. Each recorded
    /// name is followed by a space, so Trim drops the last one: "First.txt Middle.txt " becomes
    /// "First.txt Middle.txt", and a pipeline that saw nothing gives "".
    /// </summary>
    static string Seen(FormatTarget target, string pipeline)
    {
      XmlDocument marker = new XmlDocument();
      marker.Load(Path.Combine(target.OutputPath, pipeline + ".txt"));
      return marker.DocumentElement.InnerText.Trim();
    }

    [Fact]
    public void Generate_RunsThePipelinesInDependencyOrder_AndIndexesTheirFiles()
    {
      FormatTarget target;
      CoreProject project = NewOrderProject("order", out target);
      try
      {
        using (Progress progress = new Progress())
        {
          // An empty NodeCollection builds with no documents, which only the format's
          // generate-empty-project capability allows.
          project.TargetManager.BuildTarget(false, target, new NodeCollection(), progress);
        }

        // First ran before anything was recorded; Middle saw only First's marker; Last saw both,
        // in run order. Together these show that each pipeline gets the files recorded so far.
        Assert.Equal("", Seen(target, "First"));
        Assert.Equal("First.txt", Seen(target, "Middle"));
        Assert.Equal("First.txt Middle.txt", Seen(target, "Last"));
        // The index records what the stages returned; those marked deploy="true" are what deployment ships.
        Assert.Equal(new[] { "First.txt", "Last.txt", "Middle.txt" },
          target.FilesInfoSearcher.GetDeploymentFiles().Select(entry => Path.GetFileName(entry.Path)).OrderBy(n => n).ToArray());
      }
      finally
      {
        // Closing in finally releases the project even when an assertion fails.
        project.Close();
      }
    }

    [Fact]
    public void UpdatePlugins_AfterAPluginIsInstalled_LoadsTheTraitInfoItBrings()
    {
      FormatTarget target;
      CoreProject project = NewOrderProject("plugin", out target);
      try
      {
        // Before the plugin exists, the format's trait info has no such group.
        Assert.False(target.FormatTraitInfo.Groups.Contains("plugged"));

        // A plugin for the format whose marker.fti, beside the stages' marker.xsl, names a group.
        Directory.CreateDirectory(target.FormatPluginsDirectory);
        // The archive goes in the format's plugins directory, named with Plugin.EXTENSION. Its
        // info.xml ties it to format Order and names its layer.
        using (ZipArchive archive = ZipFile.Open(Path.Combine(target.FormatPluginsDirectory, "extra" + Plugin.EXTENSION), ZipArchiveMode.Create))
        {
          using (StreamWriter writer = new StreamWriter(archive.CreateEntry("info.xml").Open()))
          {
            writer.Write("<Info><Plugin format='Order' version='1.0' layer='extra'/></Info>");
          }
          // The .fti is named after the stage file marker.xsl; its group "plugged" is what the
          // assertion below looks for.
          using (StreamWriter writer = new StreamWriter(archive.CreateEntry("plugin/marker.fti").Open()))
          {
            writer.Write("<FormatTraitInfo xmlns='urn:SyveTia-Engine-FormatTraitInfo-Schema'><Groups><Group name='plugged' stringid='plugged'/></Groups></FormatTraitInfo>");
          }
        }
        // The plugin is written after the target was created, so the plugins must be reloaded
        // before the new group can show.
        target.EngineTarget.UpdatePlugins();

        Assert.True(target.FormatTraitInfo.Groups.Contains("plugged"));
      }
      finally
      {
        project.Close();
      }
    }

    [Fact]
    public void SearchForGroup_WithoutACategory_FindsTheGroupsOwnFiles()
    {
      string dir = mFixture.NewDir("group-search");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "group-search.wep"));
      try
      {
        FormatTarget target = project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
        // The target has never been generated, so its data folder is created here before
        // files.info is written into it.
        Directory.CreateDirectory(target.DataDirectory);
        // Three entries: g1.html belongs to group g1 itself (empty documentID), d1.html is a
        // document of g1, and g2.html belongs to another group.
        File.WriteAllText(Path.Combine(target.DataDirectory, "files.info"),
          "<wwfiles:Files xmlns:wwfiles='urn:SyveTia-Engine-Files-Schema' version='1.0'>" +
          "<wwfiles:File path='g1.html' groupID='g1' documentID='' category='pages' use='external'/>" +
          "<wwfiles:File path='d1.html' groupID='g1' documentID='d1' category='pages' use='external'/>" +
          "<wwfiles:File path='g2.html' groupID='g2' documentID='' category='pages' use='external'/>" +
          "</wwfiles:Files>");

        // With FileCategory.Unknown, only g1.html matches. The document-level d1.html and the
        // other group's g2.html are left out.
        Assert.Equal(new[] { "g1.html" }, target.FilesInfoSearcher.SearchForGroup("g1", FileCategory.Unknown).Select(entry => entry.Path).ToArray());
      }
      finally
      {
        project.Close();
      }
    }

    [Fact]
    public void ReplaceAllInFileFailedMessage_NamesFileSearchReplaceAndStage()
    {
      // The arguments are file, search, replace, stage, and the message puts the search and
      // replace text before the file.
      Assert.Equal("Unable to perform search 'a' replace 'b' on file 'in.html' for stage 3.",
        Messages.ReplaceAllInFileFailedFormat("in.html", "a", "b", 3));
    }

    [Fact]
    public void Generate_MoreDocumentsThanTheEvaluationAllows_LeavesTheRestOut_AndStaysBehindTheLicence()
    {
      string dir = mFixture.NewDir("evaluation");
      CoreProject project = ProjectManager.Instance.NewProject(Path.Combine(dir, "evaluation.wep"));
      try
      {
        FormatTarget target = project.TargetManager.AddTarget("Web", new FormatInfo(ProjectTests.FormatName, FormatType.Application));
        Group group = project.GroupManager.NewGroup(project.GroupManager.Nodes, "Group");
        // Range(1, 9) gives doc1.docx to doc9.docx, one more than the limit of 8 that the log
        // reports.
        string[] documents = Enumerable.Range(1, 9).Select(i => Path.Combine(dir, "doc" + i + ".docx")).ToArray();
        foreach (string document in documents)
        {
          File.WriteAllText(document, "text");
        }
        group.AddFiles(documents);
        project.Save();

        // No licence key: the application runs as an evaluation, and the Word adapter refuses.
        Assert.True(mFixture.Application.EvaluationOnly());
        using (Progress progress = new Progress())
        {
          // The build throws once the Word adapter's licence check fails. By then the engine has
          // already logged the documents it left out.
          Assert.Throws<LicenseException>(() => project.TargetManager.BuildTarget(false, target, project.GroupManager.GetAllDocuments(true), progress));
        }

        // engine.log in the target's log directory is still written even though the build threw.
        string log = File.ReadAllText(Path.Combine(target.ProjectTargetLogDirectory, "engine.log"));
        // doc9 is the first document past the limit and is named; doc8 is within it, so no message
        // names it.
        Assert.Contains("'doc9.docx'. The evaluation document limit (8) has been exceeded", log);
        Assert.DoesNotContain("'doc8.docx'. The evaluation", log);
      }
      finally
      {
        project.Close();
      }
    }
  }
}
