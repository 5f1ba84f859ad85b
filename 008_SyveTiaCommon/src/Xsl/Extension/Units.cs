namespace SyveTia.Common.Xsl.Extension
{
  using System;
  using System.Text;

  using SyveTia.Common.Cache;
  using SyveTia.Common.Logging;
  using SyveTia.Common.Resources;

  /// <summary>
  /// Class defines the units tools that is used with the expressioneer.
  /// </summary>
  public class Units
  {
    /// <summary>
    /// String Namespace for expressioneer to reference
    /// </summary>
    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Units";

    /// <summary>
    /// Singleton for the Units object for the expressioneer
    /// </summary>
    private static Units smSingleton = new Units();

    /// <summary>
    /// Thread local buffer reused for speed to avoid allocating new StringBuilder objects
    /// </summary>
    [ThreadStatic] private static StringBuilder smBuffer;

    /// <summary>
    /// Cache for improving performance of RTF color conversions that are repeated
    /// </summary>
    [ThreadStatic] private static StringToStringCache smRTFColorCache;

    /// <summary>
    /// Cache for improving performance of CSSRGB color conversions that are repeated
    /// </summary>
    [ThreadStatic] private static StringToStringCache smCSSRGBColorCache;

    /// <summary>
    /// Properly getter for the singleton for the expressioneer
    /// </summary>
    public static Units Singleton
    {
      get
      {
        return smSingleton;
      }
    }

    /// <summary>
    /// Quick way to access the thread static buffer
    /// </summary>
    /// <returns>the thread static buffer</returns>
    private static StringBuilder GetBuffer()
    {
      if (smBuffer == null)
      {
        smBuffer = new StringBuilder(256);
      }
      return smBuffer;
    }

    /// <summary>
    /// Quick way to access the RTF color cache that improves performance of repeated calls
    /// to RTFColor.
    /// </summary>
    /// <returns>the RTF color cache</returns>
    private static StringToStringCache GetRTFColorCache()
    {
      if (smRTFColorCache == null)
      {
        smRTFColorCache = new StringToStringCache(1024);
      }
      return smRTFColorCache;
    }

    /// <summary>
    /// Quick way to access the CSS RGB color cache that improves performance of repeated calls
    /// to CSSRGBColor.
    /// </summary>
    /// <returns>the CSS RGB color cache</returns>
    private static StringToStringCache GetCSSRGBColorCache()
    {
      if (smCSSRGBColorCache == null)
      {
        smCSSRGBColorCache = new StringToStringCache(1024);
      }
      return smCSSRGBColorCache;
    }

    /// <summary>
    /// Please use the singleton object instead of creating new instances.
    /// The singleton is created automatically by the runtime since it is
    /// declared as a static field.
    /// </summary>
    public Units()
    {
    }

    /// <summary>
    /// Returns the numeric prefix from the specified int measure.
    /// </summary>
    /// <param name="value">string with an int operand and absolute units</param>
    /// <returns>the numeric portion of the specified string</returns>
    public string NumericPrefix(string value)
    {
      return SyveTia.Common.Util.Units.NumericPrefix(value);
    }

    /// <summary>
    /// Returns the suffix (typically the units) from the specified units.
    /// </summary>
    /// <param name="value">string with an int operand and absolute units</param>
    /// <returns>the string portion of the specified string</returns>
    public string UnitsSuffix(string value)
    {
      return SyveTia.Common.Util.Units.UnitsSuffix(value);
    }

    /// <summary>
    /// Converts one length into another
    /// </summary>
    /// <param name="sourceValue">value of source length</param>
    /// <param name="sourceUnits">units of source length</param>
    /// <param name="targetUnits">units to convert to</param>
    /// <returns>converted length</returns>
    public double Convert(double sourceValue, string sourceUnits, string targetUnits)
    {
      return SyveTia.Common.Util.Units.Convert(sourceValue, sourceUnits, targetUnits);
    }

    /// <summary>
    /// Convert an HTML hex color to RTF form
    /// </summary>
    /// <param name="htmlColor">HTML hex color</param>
    /// <returns>returns an RTF form of htmlColor</returns>
    public string RTFColor(string htmlColor)
    {
      string ret = String.Empty;
      try
      {
        StringToStringCache rtfColorCache = GetRTFColorCache();
        if (rtfColorCache.ContainsKey(htmlColor))
        {
          ret = rtfColorCache[htmlColor];
        }
        else
        {
          StringBuilder sb = GetBuffer();
          sb.Length = 0;
          System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(htmlColor);
          c = SyveTia.Common.Util.ColorConverter.FromNamedColor(c);
          sb.AppendFormat("\\red{0:D}\\blue{1:D}\\green{2:D}", c.R, c.B, c.G);
          ret = sb.ToString();
          rtfColorCache.Add(htmlColor, ret);
        }
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch
      {
        // No exception is thrown to prevent color parse errors from halting the entire transform
        // result will be css default instead of requested color
#if DEBUG
        Log.User.Warn(Messages.InvalidHTMLColorFormat(htmlColor));
#endif
      }
      return ret;
    }

    /// <summary>
    /// Convert an HTML hex color to CSS RGB form
    /// </summary>
    /// <param name="htmlColor">HTML hex color</param>
    /// <returns>returns a CSSRGB form of htmlColor</returns>
    public string CSSRGBColor(string htmlColor)
    {
      string ret = String.Empty;
      try
      {
        StringToStringCache cssRGBColorCache = GetCSSRGBColorCache();
        if (cssRGBColorCache.ContainsKey(htmlColor))
        {
          ret = cssRGBColorCache[htmlColor];
        }
        else
        {
          StringBuilder sb = GetBuffer();
          sb.Length = 0;
          System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(htmlColor);
          c = SyveTia.Common.Util.ColorConverter.FromNamedColor(c);
          sb.AppendFormat("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
          ret = sb.ToString();
          cssRGBColorCache.Add(htmlColor, ret);
        }
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch
      {
        // No exception is thrown to prevent color parse errors from halting the entire transform
        // result will be css default instead of requested color
#if DEBUG
        Log.User.Warn(Messages.InvalidHTMLColorFormat(htmlColor));
#endif
      }
      return ret;
    }

    /// <summary>
    /// Get the web name for the encoding for the specified code page
    /// </summary>
    /// <param name="codePage">code page ID;0 for ASCII, 1200 for UTF-16, 1201 for UTF-16 BE, 1202 for Unicode, 12000 for UTF-32, 12001 for UTF-32 BE, 20127 for US-ASCII, 65000 for UTF-7, and 65001 for UTF-8</param>
    /// <returns>string name of the encoding in a form suitable for xml, e.g. iso-8859-5</returns>
    public string EncodingFromCodePage(int codePage)
    {
      string encodingName = Encoding.UTF8.WebName;
      try
      {
        encodingName = Encoding.GetEncoding(codePage).WebName;
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch
      {
        Log.User.Warn(Strings.InvalidCodePageFormat(codePage.ToString()));
        Log.User.Warn(Strings.UsingDefaultEncodingFormat(encodingName));
      }
      return encodingName;
    }
  }
}
