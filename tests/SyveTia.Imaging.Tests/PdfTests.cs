using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SyveTia.Imaging.Pdf;
using Xunit;
using ImagingExtension = SyveTia.Imaging.Xsl.Extension.Imaging;

namespace SyveTia.Imaging.Tests
{
  public class PdfTests : IDisposable
  {
    private const string ImagingNameSpace = "urn:SyveTia-XSLT-Extension-Imaging";

    private readonly string mDir = NewDirectory();

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    internal static string NewDirectory()
    {
      string dir = Path.Combine(Path.GetTempPath(), "imaging-" + Path.GetRandomFileName());
      Directory.CreateDirectory(dir);
      return dir;
    }

    internal static XPathDocument EmptyFiles()
    {
      return Xml("<wwfiles:Files xmlns:wwfiles=\"urn:SyveTia-Engine-Files-Schema\" />");
    }

    internal static XPathDocument Xml(string xml)
    {
      using (StringReader reader = new StringReader(xml))
      {
        return new XPathDocument(reader);
      }
    }

    // Writes a PDF with one page per entry; each page holds the chunks given for it.
    private static void WritePdf(string path, string bookmark, params Chunk[][] pages)
    {
      Document document = new Document(new Rectangle(300, 200));
      using (FileStream stream = new FileStream(path, FileMode.Create))
      {
        PdfWriter writer = PdfWriter.GetInstance(document, stream);
        document.Open();
        for (int i = 0; i < pages.Length; i++)
        {
          if (i > 0)
          {
            document.NewPage();
          }
          if (i == 0 && bookmark != null)
          {
            new PdfOutline(writer.RootOutline, new PdfDestination(PdfDestination.FIT), bookmark);
          }
          foreach (Chunk chunk in pages[i])
          {
            document.Add(new Paragraph(chunk));
          }
        }
        document.Close();
      }
    }

    // Writes a two-page PDF: the first page links to the second through an explicit destination
    // of the given kind, and the second page holds a named destination of that kind.
    private static void WriteGotoPdf(string path, int destinationType)
    {
      Document document = new Document(new Rectangle(300, 200));
      using (FileStream stream = new FileStream(path, FileMode.Create))
      {
        PdfWriter writer = PdfWriter.GetInstance(document, stream);
        document.Open();
        document.Add(new Paragraph(new Chunk("to page 2").SetAction(PdfAction.GotoLocalPage(2, new PdfDestination(destinationType), writer))));
        document.NewPage();
        document.Add(new Paragraph("Page 2"));
        writer.DirectContent.LocalDestination("fit", new PdfDestination(destinationType));
        document.Close();
      }
    }

    private static List<PdfDictionary> Links(PdfReader reader, int page)
    {
      List<PdfDictionary> links = new List<PdfDictionary>();
      PdfArray annotations = reader.GetPageN(page).GetAsArray(PdfName.Annots);
      if (annotations != null)
      {
        foreach (PdfObject item in annotations.ArrayList)
        {
          PdfDictionary annotation = (PdfDictionary)PdfReader.GetPdfObject(item);
          if (PdfName.Link.Equals(annotation.GetAsName(PdfName.Subtype)))
          {
            links.Add(annotation);
          }
        }
      }
      return links;
    }

    // The page number a GoTo link of the given page leads to, or 0.
    private static List<int> GotoTargets(PdfReader reader, int page)
    {
      List<int> targets = new List<int>();
      foreach (PdfDictionary link in Links(reader, page))
      {
        PdfDictionary action = link.GetAsDict(PdfName.A);
        if (action != null && PdfName.Goto.Equals(action.GetAsName(PdfName.S)))
        {
          string pageRef = action.GetAsArray(PdfName.D).ArrayList[0].ToString();
          for (int i = 1; i <= reader.NumberOfPages; i++)
          {
            if (reader.GetPageOrigRef(i).ToString() == pageRef)
            {
              targets.Add(i);
            }
          }
        }
      }
      return targets;
    }

    // Merges the one PDF at the given path on its own and returns the merged file.
    private string MergeAlone(string pdf)
    {
      XPathDocument files = Xml(
        "<wwimaging:Files xmlns:wwimaging=\"" + ImagingNameSpace + "\">" +
        "<wwimaging:File path=\"" + pdf + "\" reference-path=\"" + Path.Combine(mDir, "a.doc") + "\" toclevel=\"1\" />" +
        "</wwimaging:Files>");
      XPathDocument linkTable = Xml("<wwimaging:Links xmlns:wwimaging=\"" + ImagingNameSpace + "\" />");
      string merged = Path.Combine(mDir, "out", "book.pdf");
      Assert.True(new ImagingExtension(EmptyFiles(), false).MergePDFs(files.CreateNavigator(), linkTable.CreateNavigator(), merged));
      return merged;
    }

    // Three PDFs that link to one another by file name and named destination are merged in
    // order: the result has all their pages, every link jumps to the merged page of its target,
    // and the second file's bookmarks sit under the first's (its TOC level is 2).
    [Fact]
    public void MergeJoinsPagesLinksAndBookmarks()
    {
      string dir = mDir;
      string a = Path.Combine(dir, "a.pdf"), b = Path.Combine(dir, "b.pdf"), c = Path.Combine(dir, "c.pdf");
      WritePdf(a, "A", new[] { new Chunk("to b").SetRemoteGoto("b.pdf", "sec") });
      WritePdf(b, "B", new[] { new Chunk("to c").SetRemoteGoto("c.pdf", "end") }, new[] { new Chunk("Section").SetLocalDestination("sec") });
      WritePdf(c, null, new[] { new Chunk("End").SetLocalDestination("end") });
      XPathDocument files = Xml(
        "<wwimaging:Files xmlns:wwimaging=\"" + ImagingNameSpace + "\">" +
        "<wwimaging:File path=\"" + a + "\" reference-path=\"" + Path.Combine(dir, "a.doc") + "\" toclevel=\"1\" />" +
        "<wwimaging:File path=\"" + b + "\" reference-path=\"" + Path.Combine(dir, "b.doc") + "\" toclevel=\"2\" />" +
        "<wwimaging:File path=\"" + c + "\" reference-path=\"" + Path.Combine(dir, "c.doc") + "\" toclevel=\"1\" />" +
        "</wwimaging:Files>");
      XPathDocument linkTable = Xml("<wwimaging:Links xmlns:wwimaging=\"" + ImagingNameSpace + "\" />");
      string merged = Path.Combine(dir, "out", "book.pdf");

      ImagingExtension imaging = new ImagingExtension(EmptyFiles(), false);
      Assert.True(imaging.MergePDFs(files.CreateNavigator(), linkTable.CreateNavigator(), merged));

      PdfReader reader = new PdfReader(merged);
      Assert.Equal(4, reader.NumberOfPages);
      Assert.Equal(new[] { 3 }, GotoTargets(reader, 1));
      Assert.Equal(new[] { 4 }, GotoTargets(reader, 2));
      IList<System.util.INullValueDictionary<string, object>> bookmarks = SimpleBookmark.GetBookmark(reader);
      Assert.Single(bookmarks);
      Assert.Equal("A", bookmarks[0]["Title"]);
      IList<System.util.INullValueDictionary<string, object>> kids = (IList<System.util.INullValueDictionary<string, object>>)bookmarks[0]["Kids"];
      Assert.Equal("B", kids[0]["Title"]);
      Assert.StartsWith("2 ", (string)kids[0]["Page"]);
    }

    // A PDF made from chap1.doc links to chap2.doc: the link is pointed at that document's PDF,
    // relative to the output.
    [Fact]
    public void MapPdfLinksPointsLinksAtTheOutputFiles()
    {
      string dir = mDir;
      string input = Path.Combine(dir, "chap1.pdf");
      WritePdf(input, null, new[] { new Chunk("to chap2").SetRemoteGoto("chap2.doc", "sec") });
      string src = Path.Combine(dir, "src"), output = Path.Combine(dir, "out");
      XPathDocument linkTable = Xml(
        "<wwimaging:Links xmlns:wwimaging=\"" + ImagingNameSpace + "\">" +
        "<wwimaging:LinkInfo source=\"" + Path.Combine(src, "chap2.doc") + "\" target=\"" + Path.Combine(output, "chap2.pdf") + "\" />" +
        "</wwimaging:Links>");
      string fixedPdf = Path.Combine(output, "chap1.pdf");

      ImagingExtension imaging = new ImagingExtension(EmptyFiles(), false);
      imaging.MapPDFLinks(linkTable.CreateNavigator(), input, fixedPdf, Path.Combine(src, "chap1.doc"), fixedPdf, false);

      PdfReader reader = new PdfReader(fixedPdf);
      List<string> uris = new List<string>();
      foreach (PdfDictionary link in Links(reader, 1))
      {
        PdfDictionary action = link.GetAsDict(PdfName.A);
        if (action != null && PdfName.Uri.Equals(action.GetAsName(PdfName.S)))
        {
          uris.Add(action.GetAsString(PdfName.Uri).ToString());
        }
      }
      Assert.Equal(new[] { "chap2.pdf" }, uris);
    }

    // The fixed PDF keeps each page's other annotations once and holds only the re-made links:
    // the original link is not left beside its fixed copy, and an unresolved link is left out.
    [Fact]
    public void MapPdfLinksReplacesTheOriginalLinks()
    {
      string dir = mDir;
      string input = Path.Combine(dir, "chap1.pdf");
      Document document = new Document(new Rectangle(300, 200));
      using (FileStream stream = new FileStream(input, FileMode.Create))
      {
        PdfWriter writer = PdfWriter.GetInstance(document, stream);
        document.Open();
        document.Add(new Paragraph(new Chunk("to chap2").SetRemoteGoto("chap2.doc", "sec")));
        writer.AddAnnotation(PdfAnnotation.CreateText(writer, new Rectangle(10, 10, 30, 30), "Note", "A note", false, "Comment"));
        document.NewPage();
        document.Add(new Paragraph(new Chunk("to nowhere").SetRemoteGoto("nowhere.doc", "sec")));
        document.Close();
      }
      string src = Path.Combine(dir, "src"), output = Path.Combine(dir, "out");
      XPathDocument linkTable = Xml(
        "<wwimaging:Links xmlns:wwimaging=\"" + ImagingNameSpace + "\">" +
        "<wwimaging:LinkInfo source=\"" + Path.Combine(src, "chap2.doc") + "\" target=\"" + Path.Combine(output, "chap2.pdf") + "\" />" +
        "</wwimaging:Links>");
      string fixedPdf = Path.Combine(output, "chap1.pdf");

      ImagingExtension imaging = new ImagingExtension(EmptyFiles(), false);
      imaging.MapPDFLinks(linkTable.CreateNavigator(), input, fixedPdf, Path.Combine(src, "chap1.doc"), fixedPdf, false);

      PdfReader reader = new PdfReader(fixedPdf);
      PdfArray annotations = reader.GetPageN(1).GetAsArray(PdfName.Annots);
      Assert.Equal(2, annotations.Size);
      PdfDictionary link = Assert.Single(Links(reader, 1));
      Assert.Equal(PdfName.Uri, link.GetAsDict(PdfName.A).GetAsName(PdfName.S));
      Assert.Empty(Links(reader, 2));
    }

    // A link to a fit-page destination and a named fit-page destination survive the merge.
    [Fact]
    public void MergeKeepsFitPageDestinations()
    {
      string a = Path.Combine(mDir, "a.pdf");
      WriteGotoPdf(a, PdfDestination.FIT);

      Assert.Equal(new[] { 2 }, GotoTargets(new PdfReader(MergeAlone(a)), 1));
    }

    // A link to a named destination of the same file, whose action holds its destination as an
    // indirect object, still jumps to that page after the merge.
    [Fact]
    public void MergeKeepsLocalGotoLinks()
    {
      string a = Path.Combine(mDir, "a.pdf");
      WritePdf(a, null, new[] { new Chunk("to 2").SetLocalGoto("sec") }, new[] { new Chunk("Section").SetLocalDestination("sec") });

      Assert.Equal(new[] { 2 }, GotoTargets(new PdfReader(MergeAlone(a)), 1));
    }

    // A link whose subtype name is stored as an indirect object is still mapped as a link.
    [Fact]
    public void LinkMapReadsAnIndirectLinkSubtype()
    {
      string plain = Path.Combine(mDir, "plain.pdf"), path = Path.Combine(mDir, "indirect.pdf");
      WriteGotoPdf(plain, PdfDestination.FIT);
      PdfReader source = new PdfReader(plain);
      using (FileStream stream = new FileStream(path, FileMode.Create))
      {
        PdfStamper stamper = new PdfStamper(source, stream);
        Links(source, 1)[0].Put(PdfName.Subtype, stamper.Writer.AddToBody(PdfName.Link).IndirectReference);
        stamper.Close();
      }

      PdfReader reader = new PdfReader(path);
      reader.Appendable = true;
      PdfLinkMap map = new PdfLinkMap(reader, null);

      ArrayList link = (ArrayList)Assert.Single(map.PagedLinks[0]);
      Assert.Equal(2, link[2]);
    }
  }
}
