/*
 * Applies a set of search/replace pairs to a file or to a string. The pairs come from XSLT
 * node-set arguments as elements named "entry" in NameSpace, each with a match attribute and
 * either a replacement attribute or element text. Instances on the same thread share one byte
 * replacer and one string replacer through the thread-static fields. Each public call clears the
 * shared replacer and refills it before replacing, so pairs never carry over between calls. For
 * files, the input is first recoded into the output encoding in a temporary file, and the
 * replacements then run from that file into the output path.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;

using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xsl.Extension
{
  /// <summary>
  /// XSLT extension object whose public methods take node sets (iterator or navigator) describing
  /// the replacement entries.
  /// </summary>
  public class MultiSearchReplaceExtension
  {
    /// <summary>
    /// Lazily creates this thread's byte replacer; later calls on the same thread return the same
    /// instance.
    /// </summary>
    private static MultiSearchReplaceBytes GetMultiSearchReplaceBytes()
    {
      if (smMultiSearchReplaceBytes == null)
      {
        smMultiSearchReplaceBytes = new MultiSearchReplaceBytes();
      }

      return smMultiSearchReplaceBytes;
    }

    private static MultiSearchReplaceStrings GetMultiSearchReplaceStrings()
    {
      if (smMultiSearchReplaceStrings == null)
      {
        smMultiSearchReplaceStrings = new MultiSearchReplaceStrings();
      }

      return smMultiSearchReplaceStrings;
    }

    /// <summary>
    /// Captures this thread's shared replacers, so an instance used from another thread still works
    /// on the creating thread's objects.
    /// </summary>
    public MultiSearchReplaceExtension()
    {
      mMultiSearchReplaceBytes = GetMultiSearchReplaceBytes();
      mMultiSearchReplaceStrings = GetMultiSearchReplaceStrings();
    }

    /// <summary>
    /// Unknown or invalid encoding names fall back to ASCII with two warnings instead of failing;
    /// only OutOfMemoryException is let through.
    /// </summary>
    private Encoding GetEncoding(string encodingAsString)
    {
      Encoding encoding = Encoding.ASCII;

      try
      {
        encoding = Encoding.GetEncoding(encodingAsString);
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch
      {
        Log.User.Warn(Strings.InvalidEncodingFormat(encodingAsString));
        Log.User.Warn(Strings.UsingDefaultEncodingFormat(encoding.EncodingName));
      }

      return encoding;
    }

    /// <summary>
    /// Walks the given node and then each following sibling, turning every matching "entry" element
    /// into a byte pair encoded in the target encoding.
    /// </summary>
    private void AddByteEntries(Encoding encoding, XPathNavigator navigator)
    {
      XPathNavigator source = navigator.Clone();

      do
      {
        // The element name is compared ignoring case, but the namespace must match exactly and the
        // attribute names below are case-sensitive.
        if (string.Compare(source.LocalName, "entry", StringComparison.OrdinalIgnoreCase) == 0 && source.NamespaceURI.Equals(NameSpace))
        {
          byte[] match = null;
          byte[] replacement = null;

          XPathNavigator attribute = source.Clone();

          if (attribute.MoveToFirstAttribute())
          {
            do
            {
              if (attribute.LocalName == "match")
              {
                // The text is converted from UTF-16 into the target encoding so the byte pattern
                // lines up with the recoded temporary file.
                match = Encoding.Convert(Encoding.Unicode, encoding, Encoding.Unicode.GetBytes(attribute.Value));
              }
              else if (attribute.LocalName == "replacement")
              {
                replacement = Encoding.Convert(Encoding.Unicode, encoding, Encoding.Unicode.GetBytes(attribute.Value));
              }

              // Stops reading attributes as soon as both values are known.
              if (match != null && replacement != null)
              {
                break;
              }
            }
            while (attribute.MoveToNextAttribute());
          }

          // Without a replacement attribute the element's text content is used; an empty
          // replacement attribute is non-null and so removes the match.
          if (match != null && replacement == null)
          {
            replacement = Encoding.Convert(Encoding.Unicode, encoding, Encoding.Unicode.GetBytes(source.Value));
          }

          // Entries with no match attribute are skipped.
          if (match != null && replacement != null)
          {
            var entry = new SearchReplaceBytesEntry(match, replacement);
            mMultiSearchReplaceBytes.Add(entry);
          }
        }
      }
      while (source.MoveToNext());
    }

    /// <summary>
    /// Errors other than OutOfMemoryException are logged, with every inner exception message, and
    /// not rethrown, so the transform carries on.
    /// </summary>
    private void ReplaceAllInFileAction(Encoding inputEncoding, string inputFilePath, Encoding outputEncoding, string outputFilePath)
    {
      try
      {
        string temporaryFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
        FileEncoding.Recode(inputEncoding, inputFilePath, outputEncoding, temporaryFilePath);

        // Creates the output directory when missing so the replacer can write the output file.
        if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(outputFilePath)))
        {
          LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(outputFilePath));
        }

        mMultiSearchReplaceBytes.ReplaceAllInFile(8192, temporaryFilePath, outputFilePath);

        LongPathIO.DeleteFile(temporaryFilePath);
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch (Exception exception)
      {
        Log.User.Warn(Messages.ReplaceAllInFileFailedFormat(inputFilePath, outputFilePath));

        for (Exception exc = exception; exc != null; exc = exc.InnerException)
        {
          Log.User.Warn(exc.Message);
        }
      }
    }

    /// <summary>
    /// Uses the same encoding for reading and writing.
    /// </summary>
    public void ReplaceAllInFile(string inputEncodingAsString, string inputFilePath, string outputFilePath, object replacements)
    {
      ReplaceAllInFile(inputEncodingAsString, inputFilePath, inputEncodingAsString, outputFilePath, replacements);
    }

    /// <summary>
    /// Entries are encoded with the output encoding because the replacements run on data already
    /// recoded to it. Any other argument type does nothing and writes no file.
    /// </summary>
    public void ReplaceAllInFile(string inputEncodingAsString, string inputFilePath, string outputEncodingAsString, string outputFilePath, object replacements)
    {
      Encoding inputEncoding = GetEncoding(inputEncodingAsString);
      Encoding outputEncoding = GetEncoding(outputEncodingAsString);

      if (replacements is XPathNodeIterator)
      {
        // Cloned so the caller's iterator position is left unchanged.
        XPathNodeIterator iterator = (replacements as XPathNodeIterator).Clone();

        mMultiSearchReplaceBytes.Clear();

        while (iterator.MoveNext())
        {
          AddByteEntries(outputEncoding, iterator.Current);
        }

        ReplaceAllInFileAction(inputEncoding, inputFilePath, outputEncoding, outputFilePath);
      }
      else if (replacements is XPathNavigator)
      {
        XPathNavigator navigator = (replacements as XPathNavigator).Clone();

        mMultiSearchReplaceBytes.Clear();

        AddByteEntries(outputEncoding, navigator);

        ReplaceAllInFileAction(inputEncoding, inputFilePath, outputEncoding, outputFilePath);
      }
    }

    private void AddStringEntries(XPathNavigator navigator)
    {
      XPathNavigator source = navigator.Clone();

      do
      {
        if (string.Compare(source.LocalName, "entry", StringComparison.OrdinalIgnoreCase) == 0 && source.NamespaceURI.Equals(NameSpace))
        {
          string match = null;
          string replacement = null;

          XPathNavigator attribute = source.Clone();

          if (attribute.MoveToFirstAttribute())
          {
            do
            {
              if (attribute.LocalName == "match")
              {
                match = attribute.Value;
              }
              else if (attribute.LocalName == "replacement")
              {
                replacement = attribute.Value;
              }

              if (match != null && replacement != null)
              {
                break;
              }
            }
            while (attribute.MoveToNextAttribute());
          }

          if (match != null && replacement == null)
          {
            replacement = source.Value;
          }

          if (match != null && replacement != null)
          {
            var entry = new SearchReplaceStringsEntry(match, replacement);
            mMultiSearchReplaceStrings.Add(entry);
          }
        }
      }
      while (source.MoveToNext());
    }

    /// <summary>
    /// Each node in the iterator is a starting point whose following siblings are also scanned.
    /// </summary>
    private string ReplaceAllInString(string input, XPathNodeIterator replacements)
    {
      mMultiSearchReplaceStrings.Clear();

      while (replacements.MoveNext())
      {
        AddStringEntries(replacements.Current);
      }

      return mMultiSearchReplaceStrings.ReplaceAll(input);
    }

    private string ReplaceAllInString(string input, XPathNavigator replacements)
    {
      mMultiSearchReplaceStrings.Clear();

      AddStringEntries(replacements);

      return mMultiSearchReplaceStrings.ReplaceAll(input);
    }

    /// <summary>
    /// Returns the input unchanged when replacements is neither an iterator nor a navigator.
    /// </summary>
    public string ReplaceAllInString(string input, object replacements)
    {
      string output = input;

      if (replacements is XPathNodeIterator)
      {
        output = ReplaceAllInString(input, (replacements as XPathNodeIterator).Clone());
      }
      else if (replacements is XPathNavigator)
      {
        output = ReplaceAllInString(input, (replacements as XPathNavigator).Clone());
      }

      return output;
    }

    /// <summary>
    /// Namespace URI that entry elements must carry to be read.
    /// </summary>
    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-MultiSearchReplace";

    [ThreadStatic]
    private static MultiSearchReplaceBytes smMultiSearchReplaceBytes;

    [ThreadStatic]
    private static MultiSearchReplaceStrings smMultiSearchReplaceStrings;

    private MultiSearchReplaceBytes mMultiSearchReplaceBytes;
    private MultiSearchReplaceStrings mMultiSearchReplaceStrings;
  }
}
