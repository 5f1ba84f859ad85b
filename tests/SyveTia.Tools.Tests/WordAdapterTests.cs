/*
 * Tests for the Word adapter. They hand-build a small .docx package with ZipArchive, convert it
 * through WordDocxHandler into WIF XML, and check the result with XPath: paragraphs, runs, a
 * picture frame, a table and styles. Other tests cover the scan through Word, refusal without a
 * licence key, a package without its main document, and the pair-string round trip.
 * TestApplication is one lazily created container shared by the tests, and it registers the
 * "wwadapter" mapper on first use. xUnit builds a new WordAdapterTests for each test, so each test
 * gets its own temp folder, which Dispose deletes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml.Resolver;
using Xunit;

namespace SyveTia.Tools.Tests
{
  // The process's application container, with the URI mapper the engine registers for a target:
  // "wwadapter:" resolves to the adapters folder.
  public sealed class TestApplication : SyveTiaContainerApplication
  {
    /// <summary>
    /// Holds the one shared container; it stays null until Instance is first read.
    /// </summary>
    private static TestApplication smInstance;

    public static TestApplication Instance
    {
      get
      {
        // The lock makes the null check and the creation one step, so two threads reading Instance
        // at once cannot both build a container and register the mapper twice.
        lock (typeof(TestApplication))
        {
          if (smInstance == null)
          {
            smInstance = new TestApplication();
            // The base URI names a file inside the adapters folder, and relative URI resolution
            // drops that last segment, so "wwadapter:" paths resolve within the folder itself.
            UriSchemeMapper mapper = new UriSchemeMapper(null);
            mapper.RegisterSchemeBaseUris("wwadapter", new List<Uri> { new Uri(Path.Combine(ToolFactory.AdaptersDirectoryPath, "dummy.component")) });
            // The mapper is registered inside the lock and only on creation, so later reads of
            // Instance reuse it unchanged.
            AddService<IUriMapper>(mapper);
          }
          return smInstance;
        }
      }
    }

    /// <summary>
    /// Fixed ID and version; both preference folders map to the system temp folder, and no help
    /// service is supplied.
    /// </summary>
    public override int ID { get { return 1; } }
    public override int Version { get { return 10; } }
    public override string FamilyPreferencesDirectoryPath { get { return Path.GetTempPath(); } }
    public override string ApplicationPreferencesDirectoryPath { get { return Path.GetTempPath(); } }
    public override ISyveTiaHelp Help { get { return null; } }
  }

  public class WordAdapterTests : IDisposable
  {
    /// <summary>
    /// The WordprocessingML main namespace, bound to the "w" prefix in styles.xml and document.xml
    /// below.
    /// </summary>
    private const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    /// <summary>
    /// The initializer runs once per test instance, so every test writes into a folder of its own.
    /// </summary>
    private readonly string mDir = NewDirectory();

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    internal static string NewDirectory()
    {
      // The "N" format writes the Guid as 32 hex digits without hyphens, so folder names from
      // different runs do not collide.
      string dir = Path.Combine(Path.GetTempPath(), "syvetia-tools-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    private static void Entry(ZipArchive zip, string name, string xml)
    {
      // UTF8Encoding(false) writes no byte-order mark, so each entry begins exactly with its XML
      // declaration. Disposing the writer closes the entry; in Create mode only one entry may be
      // open at a time.
      using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
      {
        writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
      }
    }

    // A .docx as Word writes it: a built-in heading (aliased with its display name, as the
    // adapter does when it prepares the copy), a paragraph in the default style with a bold run,
    // a picture and a two-cell table.
    internal static string WriteDocx(string dir)
    {
      // ZipArchiveMode.Create refuses an existing file, so this is called at most once per folder.
      string path = Path.Combine(dir, "sample.docx");
      using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
      {
        Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/><Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/></Types>");
        Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        // rId2 is the relationship that the picture's blip points to through r:embed.
        Entry(zip, "word/_rels/document.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/><Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/image\" Target=\"media/image1.png\"/></Relationships>");
        using (Stream png = zip.CreateEntry("word/media/image1.png").Open())
        {
          // Only four bytes are written; the test later reads the extracted image back and
          // compares it with these same four.
          png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, 0, 4);
        }
        // Normal is the default paragraph style and has no base; Heading1 is based on Normal, so
        // the WIF and the scan report Normal as its base.
        Entry(zip, "word/styles.xml", "<w:styles xmlns:w=\"" + W + "\">" +
          "<w:docDefaults><w:rPrDefault><w:rPr><w:sz w:val=\"22\"/></w:rPr></w:rPrDefault></w:docDefaults>" +
          "<w:style w:type=\"paragraph\" w:default=\"1\" w:styleId=\"Normal\"><w:name w:val=\"Normal\"/></w:style>" +
          "<w:style w:type=\"paragraph\" w:styleId=\"Heading1\"><w:name w:val=\"heading 1\"/><w:aliases w:val=\"E_P_U_B_L_I_S_H_E_R_Heading 1\"/><w:basedOn w:val=\"Normal\"/></w:style>" +
          "</w:styles>");
        // The body has three top-level paragraphs (heading, mixed run, picture) and then a table
        // whose two cells each hold one paragraph.
        Entry(zip, "word/document.xml", "<w:document xmlns:w=\"" + W + "\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"><w:body>" +
          "<w:p><w:pPr><w:pStyle w:val=\"Heading1\"/></w:pPr><w:r><w:t>Overview</w:t></w:r></w:p>" +
          "<w:p><w:r><w:t xml:space=\"preserve\">Hello </w:t></w:r><w:r><w:rPr><w:b/></w:rPr><w:t>world</w:t></w:r></w:p>" +
          "<w:p><w:r><w:drawing><wp:inline><wp:extent cx=\"1270000\" cy=\"635000\"/><a:graphic><a:graphicData><a:blip r:embed=\"rId2\"/></a:graphicData></a:graphic></wp:inline></w:drawing></w:r></w:p>" +
          "<w:tbl><w:tblGrid><w:gridCol/><w:gridCol/></w:tblGrid><w:tr>" +
          "<w:tc><w:p><w:r><w:t>A</w:t></w:r></w:p></w:tc><w:tc><w:p><w:r><w:t>B</w:t></w:r></w:p></w:tc>" +
          "</w:tr></w:tbl>" +
          "<w:sectPr/></w:body></w:document>");
      }
      return path;
    }

    /// <summary>
    /// Binds the wwdoc prefix so the XPath queries below can address WIF elements.
    /// </summary>
    private static XmlNamespaceManager Wif(XmlDocument wif)
    {
      XmlNamespaceManager ns = new XmlNamespaceManager(wif.NameTable);
      ns.AddNamespace("wwdoc", "urn:SyveTia-Document-Schema");
      return ns;
    }

    // The conversion the adapter runs after its licence check: the .docx package through
    // WordDocxHandler and generate-wif.xsl into WIF.
    [Fact]
    public void DocxBecomesWif()
    {
      // Reading Instance makes sure the container and its URI mapper exist before the conversion
      // runs.
      TestApplication application = TestApplication.Instance;
      string dir = mDir;
      string docx = WriteDocx(dir);
      string wifPath = Path.Combine(dir, "sample.wif");

      using (WordAdapter adapter = new WordAdapter())
      {
        // Returns true only when the conversion succeeded and the WIF file was written.
        Assert.True(new WordDocxHandler(adapter).GenerateXml(new Progress(), docx, docx, wifPath));
      }

      XmlDocument wif = new XmlDocument();
      wif.Load(wifPath);
      XmlNamespaceManager ns = Wif(wif);
      // The path takes only direct children of Content, so the paragraphs inside table cells are
      // not counted: 3, not 5.
      XmlNodeList paragraphs = wif.SelectNodes("/wwdoc:Document/wwdoc:Content/wwdoc:Paragraph", ns);
      Assert.Equal(3, paragraphs.Count);
      Assert.Equal("Heading 1", ((XmlElement)paragraphs[0]).GetAttribute("stylename"));
      Assert.Equal("Overview", Text(paragraphs[0], ns));
      Assert.Equal("Normal", ((XmlElement)paragraphs[1]).GetAttribute("stylename"));
      Assert.Equal("Hello world", Text(paragraphs[1], ns));
      // The bold w:b on the second run must turn into a font-weight attribute on the run whose
      // text is "world".
      Assert.NotNull(paragraphs[1].SelectSingleNode("wwdoc:TextRun[wwdoc:Text/@value = 'world']/wwdoc:Style/wwdoc:Attribute[@name = 'font-weight'][@value = 'bold']", ns));

      // The picture becomes a frame of its size (1270000 x 635000 EMU) whose document facet
      // says how the adapter finds it again.
      XmlElement frame = (XmlElement)paragraphs[2].SelectSingleNode("wwdoc:TextRun/wwdoc:Frame", ns);
      // At 12700 EMU per point, 1270000 EMU gives 100pt and 635000 EMU gives 50pt.
      Assert.Equal("100pt", frame.GetAttribute("width"));
      Assert.Equal("50pt", frame.GetAttribute("height"));
      Assert.NotNull(frame.SelectSingleNode("wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'image-index'][@value = '1']", ns));

      // The descendant step between Table and TableRow matches rows under any element nested in
      // the table.
      XmlNodeList cells = wif.SelectNodes("/wwdoc:Document/wwdoc:Content/wwdoc:Table//wwdoc:TableRow/wwdoc:TableCell", ns);
      Assert.Equal(2, cells.Count);
      Assert.Equal("B", Text(cells[1].SelectSingleNode("wwdoc:Paragraph", ns), ns));
      Assert.NotNull(wif.SelectSingleNode("/wwdoc:Document/wwdoc:Styles/wwdoc:ParagraphStyles/wwdoc:ParagraphStyle[@name = 'Heading 1'][@basedon = 'Normal']", ns));

      // The unpacked copy beside the document is removed again; the picture's file named in the
      // frame outlives it, so a later stage of the format can copy it into the output.
      Assert.False(Directory.Exists(Path.Combine(dir, "sample")));
      // The source attribute holds the path of the extracted picture, which must still hold the
      // four bytes written above.
      XmlElement source = (XmlElement)frame.SelectSingleNode("wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']", ns);
      Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(source.GetAttribute("value")));
    }

    // A package without its main document relationship is not converted.
    [Fact]
    public void DocxWithoutMainDocumentFails()
    {
      TestApplication application = TestApplication.Instance;
      string dir = mDir;
      string docx = Path.Combine(dir, "broken.docx");
      using (ZipArchive zip = ZipFile.Open(docx, ZipArchiveMode.Create))
      {
        // The relationships part is empty, so there is no officeDocument relationship and no
        // document.xml to follow.
        Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"/>");
      }

      using (WordAdapter adapter = new WordAdapter())
      {
        // A missing main document is reported by a false result, not by an exception.
        Assert.False(new WordDocxHandler(adapter).GenerateXml(new Progress(), docx, docx, Path.Combine(dir, "broken.wif")));
      }
    }

    /// <summary>
    /// Joins the value of every Text under the paragraph's runs in order; "Hello " keeps its space
    /// through xml:space, so the two runs read "Hello world".
    /// </summary>
    private static string Text(XmlNode paragraph, XmlNamespaceManager ns)
    {
      StringBuilder text = new StringBuilder();
      foreach (XmlElement t in paragraph.SelectNodes("wwdoc:TextRun/wwdoc:Text", ns))
      {
        text.Append(t.GetAttribute("value"));
      }
      return text.ToString();
    }

    // Scanning runs through Word (here its stand-in host), which reports the styles in use with
    // the style each is based on.
    [Fact]
    public void ScanFindsTypeAndStylesInUse()
    {
      string dir = mDir;
      string docx = WriteDocx(dir);

      using (WordAdapter adapter = new WordAdapter())
      {
        // The adapter must be created on the container with its default configuration before it
        // can type or scan documents.
        Assert.True(adapter.Create(TestApplication.Instance, adapter.DefaultConfiguration));
        Assert.Equal(DocumentEntry.DocumentType.Normal, adapter.GetDocumentType(new Progress(), docx));

        Hashtable styles = new Hashtable();
        // Only the styles table is supplied; the other collections are passed as null.
        Assert.True(adapter.GetDocumentComponents(new Progress(), new ArrayList { docx }, null, null, null, styles, null, null, null, null, null, null));
        Assert.Equal("Normal", styles["Heading 1"]);
        // Each used style maps to its base style; Normal has none and maps to the empty string.
        Assert.Equal("", styles["Normal"]);
        Assert.Equal(2, styles.Count);
      }
    }

    // Without a licence key the adapter refuses the conversion before it starts.
    [Fact]
    public void UnlicensedConversionIsRefused()
    {
      string dir = mDir;
      string docx = WriteDocx(dir);

      using (WordAdapter adapter = new WordAdapter())
      {
        // The licence check comes before any conversion, so the call throws before the handler
        // runs.
        Assert.Throws<LicenseException>(() => adapter.GenerateXML(new Progress(), docx, docx, Path.Combine(dir, "sample.wif")));
      }
      // The refused call leaves no partial WIF file behind.
      Assert.False(File.Exists(Path.Combine(dir, "sample.wif")));
    }

    // Word's macros hand lists back as pair strings; a value whose last line is a single E stays
    // whole and the next entry is still read.
    [Fact]
    public void PairStringsKeepMultiLineValues()
    {
      // The first value spans two lines and its last line is the single letter E.
      Hashtable values = new Hashtable { { "Reference", "Appendix\nE" }, { "Title", "Plan" } };
      Hashtable read = new Hashtable();
      // Serialises the table to a pairs string and reads it back into a new table; both entries
      // and no extra ones must survive.
      CollectionSerializers.PairsStringToDictionary(CollectionSerializers.DictionaryToPairsString(values), read);
      Assert.Equal("Appendix\nE", read["Reference"]);
      Assert.Equal("Plan", read["Title"]);
      Assert.Equal(2, read.Count);
    }
  }
}
