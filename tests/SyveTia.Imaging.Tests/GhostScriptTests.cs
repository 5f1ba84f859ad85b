using System;
using System.Drawing;
using System.IO;
using System.Xml.XPath;
using iTextSharp.text.pdf;
using Xunit;
using ImagingExtension = SyveTia.Imaging.Xsl.Extension.Imaging;

namespace SyveTia.Imaging.Tests
{
  public class GhostScriptTests : IDisposable
  {
    private readonly string mDir = PdfTests.NewDirectory();

    public void Dispose()
    {
      Directory.Delete(mDir, true);
    }

    // A 200 x 100 point page: blue bar; a black square in the middle only when the
    // DOWATERMARK flag is set, as the evaluation watermark program reads it.
    private const string PostScript =
      "%!PS\n<< /PageSize [200 100] >> setpagedevice\n" +
      "0 0 1 setrgbcolor 10 10 180 80 rectfill\n" +
      "/DOWATERMARK where { pop 0 setgray 90 40 20 20 rectfill } if\n" +
      "showpage\n";

    private static string WritePostScript(string dir)
    {
      string path = Path.Combine(dir, "page.ps");
      File.WriteAllText(path, PostScript);
      return path;
    }

    [Fact]
    public void PostScriptToPdf()
    {
      string dir = mDir;
      string pdf = Path.Combine(dir, "out", "page.pdf");

      Assert.True(new ImagingExtension(PdfTests.EmptyFiles(), false).PostScriptToPDF(WritePostScript(dir), "screen", pdf));

      PdfReader reader = new PdfReader(pdf);
      Assert.Equal(1, reader.NumberOfPages);
      Assert.Equal(200f, reader.GetPageSize(1).Width);
    }

    // PostScript that Ghostscript cannot run makes the conversion report false.
    [Fact]
    public void PostScriptToPdfReportsAGhostscriptFailure()
    {
      string dir = mDir;
      string ps = Path.Combine(dir, "broken.ps");
      File.WriteAllText(ps, "%!PS\nnosuchoperator\nshowpage\n");

      Assert.False(new ImagingExtension(PdfTests.EmptyFiles(), false).PostScriptToPDF(ps, "screen", Path.Combine(dir, "broken.pdf")));
    }

    // An 8-bit PNG goes through Ghostscript and then the palette reduction; the returned image
    // info describes the written file.
    [Fact]
    public void RasterizePostScriptToPng()
    {
      string dir = mDir;
      string png = Path.Combine(dir, "out", "page.png");

      XPathNodeIterator info = new ImagingExtension(PdfTests.EmptyFiles(), false)
        .RasterizePostScript(WritePostScript(dir), 72, 72, 200, 100, "png", 8, false, false, false, 75, png);

      Assert.True(info.MoveNext());
      Assert.Equal("ImageInfo", info.Current.LocalName);
      Assert.Equal("png", info.Current.GetAttribute("format", ""));
      Assert.Equal("200", info.Current.GetAttribute("width", ""));
      Assert.Equal("100", info.Current.GetAttribute("height", ""));
      Assert.Equal("8", info.Current.GetAttribute("bitdepth", ""));
      using (Bitmap bitmap = new Bitmap(png))
      {
        Color bar = bitmap.GetPixel(30, 50);
        Assert.True(bar.B > 200 && bar.R < 50 && bar.G < 50, bar.ToString());
      }
    }

    // The engine builds the imaging extension with the watermark on in evaluation mode; the
    // rendered page then carries the watermark, and without it does not.
    [Fact]
    public void EvaluationModeRendersTheWatermark()
    {
      string dir = mDir;
      string ps = WritePostScript(dir);
      string marked = Path.Combine(dir, "marked.png"), plain = Path.Combine(dir, "plain.png");

      new ImagingExtension(PdfTests.EmptyFiles(), true).RasterizePostScript(ps, 72, 72, 200, 100, "png", 24, false, false, false, 75, marked);
      new ImagingExtension(PdfTests.EmptyFiles(), false).RasterizePostScript(ps, 72, 72, 200, 100, "png", 24, false, false, false, 75, plain);

      using (Bitmap bitmap = new Bitmap(marked))
      {
        Assert.Equal(Color.FromArgb(255, 0, 0, 0), bitmap.GetPixel(100, 50));
      }
      using (Bitmap bitmap = new Bitmap(plain))
      {
        Assert.Equal(Color.FromArgb(255, 0, 0, 255), bitmap.GetPixel(100, 50));
      }
    }
  }
}
