namespace SyveTia.Common.Xsl.Extension
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Security.Cryptography;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Threading;
  using System.Web;

  using SyveTia.Common.Cache;
  using SyveTia.Common.Logging;
  using SyveTia.Common.Resources;

  /// <summary>
  /// Class defines the set of string utility tools that is used with the expressioneer.
  /// </summary>
  public class StringUtilities
  {
    /// <summary>
    /// String Namespace for expressioneer to reference
    /// </summary>
    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-StringUtilities";

    /// <summary>
    /// Singleton for the String Utilities
    /// </summary>
    private static StringUtilities smSingleton = new StringUtilities();

    /// <summary>
    /// Unicode ecoder used to encode strings into bytes
    /// </summary>
    private static UnicodeEncoding smUnicodeEncoding = new UnicodeEncoding();

    /// <summary>
    /// Hashing/Checksum object for MD5 (reusable)
    /// </summary>
    private static HashAlgorithm smMD5HashAlgorithm = null;

    /// <summary>
    /// Hashing/Checksum object for SHA-1 (reusable)
    /// </summary>
    private static HashAlgorithm smSHA1HashAlgorithm = new SHA1CryptoServiceProvider();

    /// <summary>
    /// Characters that are not allowed in help context or help topic identifiers
    /// </summary>
    private static Regex smSyveTiaHelpInvalidCharacters = new Regex("[ '\"\\\\/]");

    /// <summary>
    /// Text info used for title casing
    /// </summary>
    private static TextInfo smTextInfo = new CultureInfo("en-US", false).TextInfo;

    /// <summary>
    /// Thread local buffer reused for speed to avoid allocating new StringBuilder objects
    /// </summary>
    [ThreadStatic] private static StringBuilder smBuffer;

    /// <summary>
    /// Cache for improving performance on looking up regex objects
    /// </summary>
    [ThreadStatic] private static StringToRegexCache smRegexCache;

    /// <summary>
    /// Cache for improving performance of NCNAME conversion, which can be used
    /// for CSS class names
    /// </summary>
    [ThreadStatic] private static StringToStringCache smNCNAMECache;

    /// <summary>
    /// Cache for improving performance of OEBClassName conversion, which can be used
    /// for Dotnet class names (but not much more than that)
    /// </summary>
    [ThreadStatic] private static StringToStringCache smOEBClassNameCache;

    /// <summary>
    /// Cache for improving performance of conversion
    /// </summary>
    [ThreadStatic] private static StringToStringCache smSyveTiaHelpContextOrTopicCache;

    /// <summary>
    /// Cache for improving performance of FromFile
    /// </summary>
    [ThreadStatic] private static StringArrayToStringCache smFromFileCache;

    /// <summary>
    /// Key used when computing the Blake2b hashes
    /// </summary>
    private static readonly byte[] smBlake2Key = Encoding.ASCII.GetBytes("ww-landmark-v1");

    /// <summary>
    /// Ensure we have an MD5 hash algorithm if one is available
    /// </summary>
    static StringUtilities()
    {
      try
      {
        // If construction throws, MD5Checksum and Checksum fall back to SHA-1, so their output
        // changes length and algorithm.
        smMD5HashAlgorithm = new MD5CryptoServiceProvider();
      }
      catch
      {
        // If MD5 is unavailable, let's fall back on SHA-1 instead
        smMD5HashAlgorithm = null;
      }
    }

    /// <summary>
    /// Properly getter for the singleton for the expressioneer
    /// </summary>
    public static StringUtilities Singleton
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
        smBuffer = new StringBuilder();
      }
      return smBuffer;
    }

    /// <summary>
    /// Releases the thread static buffer if it is too large.
    /// This ensures we don't hang on to memory that is potentially not needed anymore
    /// </summary>
    private static void ReleaseBuffer()
    {
      // A buffer that grew past 8192 characters is dropped, so that one large call does not keep a
      // big buffer alive for the rest of the thread's life. Smaller buffers are kept for reuse.
      if (smBuffer != null && smBuffer.Capacity > 8192)
      {
        // If the buffer is too large, we'll release it so we aren't hanging on to it forever
        smBuffer = null;
      }
    }

    /// <summary>
    /// Quick way to access the compiled regex cache that helps with performance of repeatedly
    /// used regex patterns when using MatchExpression and ReplaceWithExpression
    /// </summary>
    /// <returns>the compiled regex cache</returns>
    private static StringToRegexCache GetRegexCache()
    {
      if (smRegexCache == null)
      {
        // Each thread gets its own cache, so no locking is needed. The same pattern may be
        // compiled once per thread.
        smRegexCache = new StringToRegexCache(512);
      }
      return smRegexCache;
    }

    /// <summary>
    /// Quick way to access the NCNAME cache that improves performance of repeated
    /// calls to NCNAME to convert identifiers to CSS class name compatible formats.
    /// </summary>
    /// <returns>the NCNAME cache</returns>
    private static StringToStringCache GetNCNAMECache()
    {
      if (smNCNAMECache == null)
      {
        smNCNAMECache = new StringToStringCache(512);
      }
      return smNCNAMECache;
    }

    /// <summary>
    /// Quick way to access the OEBClassName cache that improves performance of repeated calls
    /// to OEBClassName to convert names to .Net compatible names (which happen to work well
    /// for generating CSS class names too).
    /// </summary>
    /// <returns>the OEBClassName cache</returns>
    private static StringToStringCache GetOEBClassNameCache()
    {
      if (smOEBClassNameCache == null)
      {
        smOEBClassNameCache = new StringToStringCache(512);
      }
      return smOEBClassNameCache;
    }

    /// <summary>
    /// Quick way to access the SyveTiaHelpContextOrTopic cache that improves
    /// performance of repeated calls to SyveTiaHelpContextOrTopic
    /// to convert identifiers to help context/topics compatible formats.
    /// </summary>
    /// <returns>the SyveTiaHelpContextOrTopic cache</returns>
    private static StringToStringCache GetSyveTiaHelpContextOrTopicCache()
    {
      if (smSyveTiaHelpContextOrTopicCache == null)
      {
        smSyveTiaHelpContextOrTopicCache = new StringToStringCache(256);
      }
      return smSyveTiaHelpContextOrTopicCache;
    }

    /// <summary>
    /// Quick way to access the FromFile cache that improves performance and
    /// reduces work in repeated calls to FromFile.
    /// </summary>
    /// <returns>the FromFile cache</returns>
    private static StringArrayToStringCache GetFromFileCache()
    {
      if (smFromFileCache == null)
      {
        // The FromFile cache holds at most 8 entries per thread.
        smFromFileCache = new StringArrayToStringCache(8);
      }
      return smFromFileCache;
    }

    /// <summary>
    /// Converts an internal style name into a name that would be suitable to use for
    /// CSS classes.
    /// </summary>
    /// <param name="identifier">string to convert to an NCNAME</param>
    /// <returns>NCNAME formatted string</returns>
    private static string ConvertToNCNAME(string identifier)
    {
      StringBuilder temp = GetBuffer();
      // The buffer is shared by every method on this thread, so it must be cleared before use. The
      // result must also be taken out with ToString before ReleaseBuffer can drop it.
      temp.Length = 0;
      for (int i = 0; i < identifier.Length; i++)
      {
        char c = identifier[i];
        bool encode = true;
        if ((c >= 'A') && (c <= 'Z')) { encode = false; }
        else if ((c >= 'a') && (c <= 'z')) { encode = false; }
        else
        {
          // NCNAME rules state not to start with a digit and is not allow to contain
          // anything other than: letters (A-Z, a-z), digits (0-9), '.', '_' and '-'
          if ((c >= '0') && (c <= '9')) { encode = false; }
          else if (c == '.') { encode = false; c = '_'; }
          else if (c == '_') { encode = false; }
          else if (c == '-') { encode = false; }
          else if (c == ' ') { encode = false; c = '_'; }

          // Always start with a letter to meet NCNAME specification
          if (i == 0) { temp.Append('N'); }
        }

        if (encode)
        {
          // A character that is not allowed becomes an underscore followed by four lowercase hex
          // digits. For example, '#' becomes "_0023", so "#x" becomes "N_0023x" once the leading
          // 'N' is added.
          temp.AppendFormat("_{0:x4}", Convert.ToInt32(c));
        }
        else
        {
          temp.Append(c);
        }
      }
      string ncname = temp.ToString();
      // ReleaseBuffer is called only after ToString has copied the text out.
      ReleaseBuffer();
      return ncname;
    }

    /// <summary>
    /// Converts an internal style name to a style name that would be suitable
    /// for a given file name or for use in SyveTia OEB.
    /// In practice, this method simply needs to purge spaces and other wonky
    /// characters from the name, which is what ConvertToNCNAME does;
    /// the underscores it produces are then replaced with hyphens.
    /// </summary>
    /// <param name="styleName">A style name string</param>
    /// <returns>Converted string</returns>
    private static string ConvertToOEBClassName(string styleName)
    {
      // Every underscore becomes a hyphen, including those in escapes and those that came from '.'
      // or ' '. For example, "#x" becomes "N-0023x", so two different inputs can end up with the
      // same class name.
      return ConvertToNCNAME(styleName).Replace('_', '-');
    }

    /// <summary>
    /// Converts an internal style name into a name that would be suitable to use for
    /// Eclipse-based CustomHelpViewer IDs. This matches the behavior of the CustomIDs
    /// routine in the builder which is the only part that is allowed to generate
    /// Eclipse-based Custom Help IDs within SyveTia AP.
    /// </summary>
    /// <param name="identifier">string to convert to an Eclipse ID</param>
    /// <returns>NCNAME formatted string</returns>
    private static string ConvertToEclipseId(string identifier)
    {
      StringBuilder temp = GetBuffer();
      temp.Length = 0;
      for (int i = 0; i < identifier.Length; i++)
      {
        char c = identifier[i];
        bool encode = true;
        if ((c >= 'A') && (c <= 'Z')) { encode = false; }
        else if ((c >= 'a') && (c <= 'z')) { encode = false; }
        else
        {
          // Digits, '.' and '_' are kept; a trailing '.' becomes '_'
          if ((c >= '0') && (c <= '9')) { encode = false; }
          else if (c == '.') { encode = false; if (i == (identifier.Length - 1)) { c = '_'; } }
          else if (c == '_') { encode = false; }
        }

        if (encode)
        {
          // The escape is uppercase hex with no padding, so its width varies. For example, ' '
          // becomes "_20" and 'é' becomes "_E9". This method adds no leading letter.
          temp.AppendFormat("_{0}", Convert.ToInt64(c).ToString("X"));
        }
        else
        {
          temp.Append(c);
        }
      }
      string eclipseId = temp.ToString();
      ReleaseBuffer();
      return eclipseId;
    }

    /// <summary>
    /// Escape characters that are not allowed to appear verbatim in a blake2b hash element.
    /// Specifically backslash and colon need to be escaped since the colon is used
    /// as the delimiter in the final hash element.
    /// </summary>
    /// <param name="s">string to escape for hashing</param>
    /// <returns>results of escaping the parameter</returns>
    private static string EscapeForJoin(string s)
    {
      // A null part is treated like an empty string, so null and "" in the same position produce
      // the same hash.
      s = (s ?? string.Empty);
      return s.Replace(@"\", @"\\").Replace(":", @"\:");
    }

    /// <summary>
    /// Direct creation of the utility object from outside this class is not allowed.
    /// Please use the singleton object instead. The singleton is created automatically
    /// by the runtime since it is declared as a static field.  This constructor must
    /// be declared internal instead of private because the singleton is assigned to
    /// the static field before the Utilities are registered with the expressioneer.
    /// In this case, the assignment results in a direct call to the constructor.
    /// </summary>
    internal StringUtilities()
    {
    }

    /// <summary>
    ///  Converts a string to the lower case version.
    ///  The results are culture-specific.
    /// </summary>
    /// <param name="value">String to convert</param>
    /// <returns>lower case version of the specified string</returns>
    public string ToLower(string value)
    {
      return value.ToLower();
    }

    /// <summary>
    ///  Converts a string to an uppercase version.
    ///  The results are culture-specific.
    /// </summary>
    /// <param name="value">String to convert</param>
    /// <returns>upper case version of the specified string</returns>
    public string ToUpper(string value)
    {
      return value.ToUpper();
    }

    /// <summary>
    /// Converts a string to a camel-cased version.
    /// The results are culture-specific.
    /// </summary>
    /// <param name="value">String to convert</param>
    /// <returns>camel-cased string</returns>
    public string ToCamel(string value)
    {
      // Leading white space is trimmed so that the character lowercased below is the first letter
      // of a word. For example, "  hello world" becomes "hello World". ToTitleCase leaves words in
      // all capitals unchanged.
      string camel = smTextInfo.ToTitleCase(value.TrimStart());
      if (camel.Length > 0)
      {
        StringBuilder localizedName = new StringBuilder(camel);
        localizedName[0] = char.ToLower(camel[0]);
        camel = localizedName.ToString();
      }
      return camel;
    }

    /// <summary>
    /// Converts a string to a pascal-cased version.
    /// The results are culture-specific.
    /// </summary>
    /// <param name="value">String to convert</param>
    /// <returns>pascal-cased string</returns>
    public string ToPascal(string value)
    {
      // This uses the fixed en-US TextInfo, so the result does not depend on the thread culture.
      // Words in all capitals are left as they are.
      return smTextInfo.ToTitleCase(value);
    }

    /// <summary>
    /// Performs normalization on the quote characters that appear in a string
    /// </summary>
    /// <param name="value">String to operate on</param>
    /// <returns>a copy of the string with normalized quotes</returns>
    public string NormalizeQuotes(string value)
    {
      return value.Replace('‘', '\'').Replace('’', '\'').Replace('“', '"').Replace('”', '"');
    }

    /// <summary>
    /// Replace all instances within the input string the searched pattern with the
    /// specified replacement string.
    /// </summary>
    /// <param name="input">String to operate on</param>
    /// <param name="search">String to search for</param>
    /// <param name="replacement">String to replace with</param>
    /// <returns>a copy of the string with matches replaced</returns>
    public string Replace(string input, string search, string replacement)
    {
      string ret = input;
      // String.Replace throws on an empty search string, so an empty search returns the input
      // unchanged instead.
      if (search.Length > 0)
      {
        ret = input.Replace(search, replacement);
      }
      return ret;
    }

    #region MatchExpression(string input, string matchExpressionAsString)
    /// <summary>
    /// Regular Expression Wrapper.  This method will return a
    /// Boolean value of true if the specified regular expression matches
    /// at least one substring of the input.
    /// If there is an issue with the expression, the error
    /// will be logged and the return value will default to false.
    /// </summary>
    /// <param name="input">input string</param>
    /// <param name="matchExpression">Regular expression to match against input</param>
    /// <returns>true if matched; false otherwise</returns>
    public bool MatchExpression(string input, string matchExpressionAsString)
    {
      bool ret = false;
      try
      {
        StringToRegexCache regexCache = GetRegexCache();
        Regex matchExpression;
        // Compiled patterns are cached per thread, keyed by the exact pattern text, so each thread
        // builds a given pattern once (within the 512-entry cache).
        if (regexCache.ContainsKey(matchExpressionAsString))
        {
          matchExpression = regexCache[matchExpressionAsString];
        }
        else
        {
          matchExpression = new Regex(matchExpressionAsString);
          regexCache.Add(matchExpressionAsString, matchExpression);
        }
        ret = matchExpression.Match(input).Success;

        matchExpression = null;
      }
      catch (OutOfMemoryException)
      {
        // OutOfMemoryException is rethrown; every other failure, including a bad pattern or a null
        // input, is logged and gives false.
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch (Exception e)
      {
        Log.User.Warn(Messages.MatchExpressionFailedFormat(input, matchExpressionAsString));
        // Each inner exception's message is logged as well, so the root cause of a failure shows
        // up in the log.
        while (e != null)
        {
          Log.User.Warn(e.Message);
          e = e.InnerException;
        }
      }
      return ret;
    }
    #endregion

    #region MatchExpressionValue(string input, string matchExpressionAsString)
    /// <summary>
    /// Regular Expression Wrapper.
    /// Searches an input string for the first substring that matches the specified
    /// regular expression.
    /// If there is no match, or the pattern is not valid, an empty string is returned.
    /// </summary>
    /// <param name="input">input string</param>
    /// <param name="matchExpression">Regular expression to match against input</param>
    /// <returns>matched string; empty string if no match</returns>
    public string MatchExpressionValue(string input, string matchExpressionAsString)
    {
      string ret = String.Empty;
      try
      {
        StringToRegexCache regexCache = GetRegexCache();
        Regex matchExpression;
        if (regexCache.ContainsKey(matchExpressionAsString))
        {
          matchExpression = regexCache[matchExpressionAsString];
        }
        else
        {
          matchExpression = new Regex(matchExpressionAsString);
          regexCache.Add(matchExpressionAsString, matchExpression);
        }
        Match matches = matchExpression.Match(input);
        if (matches.Success)
        {
          ret = matches.Value;
        }
        matchExpression = null;
      }
      catch (OutOfMemoryException)
      {
        // OutOfMemoryException is rethrown; any other failure gives an empty string, which looks
        // the same as no match.
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch (Exception e)
      {
        Log.User.Warn(Messages.MatchExpressionValueFailedFormat(input, matchExpressionAsString));
        while (e != null)
        {
          Log.User.Warn(e.Message);
          e = e.InnerException;
        }
      }
      return ret;
    }
    #endregion

    #region ReplaceWithExpressionForCountAction(string input, string matchExpressionAsString, string replacement, int count)
    /// <summary>
    /// Return a new string in which the the input string was
    /// transformed such that all instances of
    /// given match expression are replaced with the given
    /// replacement
    ///
    /// If there is an issue with the expression, the error
    /// will be logged and a copy of the input will
    /// be returned
    ///
    /// You can use this method to execute a case insensitive search
    /// by using the appropriate RegExOption (construct the regular
    /// expression accordingly
    /// </summary>
    /// <param name="input">String to operate on</param>
    /// <param name="searchExpressionAsString">Regular expression to match against input</param>
    /// <param name="replacement">string to place in input where expression matches</param>
    /// <param name="count">number of replacements to perform or 0 for all</param>
    /// <returns>a new string in which the the input string has been modified as requested</returns>
    private string ReplaceWithExpressionForCountAction(string input, string searchExpressionAsString, string replacement, int count)
    {
      string ret = input;
      try
      {
        StringToRegexCache regexCache = GetRegexCache();
        Regex searchExpression;
        if (regexCache.ContainsKey(searchExpressionAsString))
        {
          searchExpression = regexCache[searchExpressionAsString];
        }
        else
        {
          searchExpression = new Regex(searchExpressionAsString);
          regexCache.Add(searchExpressionAsString, searchExpression);
        }
        // A count of 0 means replace all. It is routed to the overload without a count because
        // Regex.Replace with a count of 0 would replace nothing.
        if (count == 0)
        {
          ret = searchExpression.Replace(input, replacement);
        }
        else
        {
          ret = searchExpression.Replace(input, replacement, count);
        }
        searchExpression = null;
      }
      catch (OutOfMemoryException)
      {
        // On failure the unchanged input is returned after the warning is logged.
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch (Exception e)
      {
        Log.User.Warn(Messages.ReplaceWithExpressionFailedFormat(input, searchExpressionAsString, replacement));
        while (e != null)
        {
          Log.User.Warn(e.Message);
          e = e.InnerException;
        }
      }
      return ret;
    }
    #endregion

    #region ReplaceWithExpression(string input, string searchExpressionAsString, string replacement)
    /// <summary>
    /// Return a new string in which the the input string was
    /// transformed such that all instances of
    /// given match expression are replaced with the given
    /// replacement
    ///
    /// If there is an issue with the expression, the error
    /// will be logged and a copy of the input will
    /// be returned
    ///
    /// You can use this method to execute a case insensitive search
    /// by using the appropriate RegExOption (construct the regular
    /// expression accordingly
    ///
    /// The doc states that if the expression does not match, then the
    /// return value of a call to replace is thread safe as it returns
    /// the source string.
    ///
    /// </summary>
    /// <param name="input">String to operate on</param>
    /// <param name="searchExpressionAsString">Regular expression to match against input</param>
    /// <param name="replacement">string to place in input where expression matches</param>
    /// <returns>a new string in which the the input string has been modified as requested</returns>
    public string ReplaceWithExpression(string input, string searchExpressionAsString, string replacement)
    {
      return ReplaceWithExpressionForCountAction(input, searchExpressionAsString, replacement, 0);
    }
    #endregion

    #region ReplaceWithExpressionForCount(string input, string searchExpressionAsString, string replacement, int count)
    /// <summary>
    /// Return a new string in which the the input string was
    /// transformed such that character positions matched by a
    /// given match expression are replaced with the given
    /// replacement up to (as a maximum) the given count of
    /// matches.  If the count is 0 all matches are replaced.
    ///
    /// If there is an issue with the expression, the error
    /// will be logged and a copy of the input will
    /// be returned
    ///
    /// You can use this method to execute a case insensitive search
    /// by using the appropriate RegExOption (construct the regular
    /// expression accordingly
    ///
    /// The doc states that if the expression does not match, then the
    /// return value of a call to replace is thread safe as it returns
    /// the source string.
    ///
    /// </summary>
    /// <param name="input">String to operate on</param>
    /// <param name="searchExpressionAsString">expression to match against input</param>
    /// <param name="replacement">string to place in input where expression matches</param>
    /// <param name="count">number of replacements to perform (0 for all)</param>
    /// <returns>the new string in which the the input string has been modified as requested</returns>
    public string ReplaceWithExpressionForCount(string input, string searchExpressionAsString, string replacement, int count)
    {
      return ReplaceWithExpressionForCountAction(input, searchExpressionAsString, replacement, count);
    }
    #endregion

    /// <summary>
    /// Tests whether input string ends with suffix
    /// </summary>
    /// <param name="input">input String</param>
    /// <param name="suffix">Suffix to search for</param>
    /// <returns>true if input ends with suffix; false otherwise</returns>
    public bool EndsWith(string input, string suffix)
    {
      return input.EndsWith(suffix);
    }

    /// <summary>
    /// ID conversion method which produces a valid NCNAME.
    /// The algorithm is guaranteed to generate unique id's, but will not
    /// generate the best id if any two character's are in close proximity
    /// as order and case will not be taken into account.
    /// In the case of a collision try the function with mixed case or better
    /// yet specify attributes in the style definition larger than just 2 characters in length..
    /// In the case of CSS the default classnames can end up with multiple underscores
    /// for example: CAUTION,caution,CaUtiOn =>NCNAME=> N_0043_0041_0055_0054_0049_0054_0045,
    /// n_0063_0061_0075_0074_0069_0063_0065,N_0043_0061_0055_0074_0049_0074_0045
    /// The maximum length will be without period/dot in the input is in general
    /// length of the input times 5
    /// </summary>
    /// <param name="identifier">String to convert into an NCNAME</param>
    /// <returns>NCName equivalent of the identifier</returns>
    public string NCNAME(string identifier)
    {
      string ret;
      StringToStringCache ncNameCache = GetNCNAMECache();

      // Results are cached per thread by input, since the conversion always gives the same output
      // for the same input.
      if (ncNameCache.ContainsKey(identifier))
      {
        ret = ncNameCache[identifier];
      }
      else
      {
        string ncname = ConvertToNCNAME(identifier);
        ncNameCache.Add(identifier, ncname);
        ret = ncname;
      }
      return ret;
    }

    /// <summary>
    /// ID conversion method which produces a valid CSS class name.
    /// This method simply calls NCNAME for the time being.
    /// </summary>
    /// <param name="styleName">String to use as a CSS class name</param>
    /// <returns>the equivalent CSS class name for the specified string</returns>
    public string CSSClassName(string styleName)
    {
      return NCNAME(styleName);
    }

    /// <summary>
    /// Converts an identifier into a string suitable for use as an eclipseID
    /// </summary>
    /// <param name="identifier">input string</param>
    /// <returns>eclipse ID equivalent</returns>
    public string EclipseId(string identifier)
    {
      return ConvertToEclipseId(identifier);
    }

    /// <summary>
    /// ID conversion method which produces a valid OEB class name.
    /// Note this is actually based on the NCNAME conversion.
    /// </summary>
    /// <param name="styleName">String to use as an OEB class name</param>
    /// <returns>the equivalent OEB class name for the specified string</returns>
    public string OEBClassName(string styleName)
    {
      string ret;
      StringToStringCache oebClassNameCache = GetOEBClassNameCache();
      if (oebClassNameCache.ContainsKey(styleName))
      {
        ret = oebClassNameCache[styleName];
      }
      else
      {
        string classname = ConvertToOEBClassName(styleName);
        oebClassNameCache.Add(styleName, classname);
        ret = classname;
      }
      return ret;
    }

    /// <summary>
    /// Contructs a blake2b hash of the specified length using the list of
    /// parts passed into this function. The parts of the hash are concatenated
    /// using a colon as the delimiter with colons and backslashes in the string
    /// entries escaped using the backslash character.
    /// </summary>
    /// <param name="hashLength">length of hash to generate</param>
    /// <param name="parts">list of string components for landmark</param>
    /// <returns>constructed hash string</returns>
    public string CreateBlake2bHash(int hashLength, string[] parts)
    {
      // A non-positive length, a null array or an empty array gives an empty string instead of a
      // hash.
      if ((hashLength < 1) || (parts == null) || (parts.Length < 1))
      {
        return string.Empty;
      }

      // Each hash byte becomes two hex characters, so the byte count is half the requested length,
      // rounded up. For example, hashLength 5 gives 3 bytes, which is 6 hex characters, and the
      // result is then cut to 5.
      int halfLengthRoundedUp = (hashLength + 1) / 2;
      StringBuilder combined = new StringBuilder();
      for (int i = 0; i < parts.Length; ++i)
      {
        // The escaping in EscapeForJoin keeps different splits apart. For example, { "a:b" } joins
        // to "a\:b" while { "a", "b" } joins to "a:b", so they hash differently.
        if (i > 0) { combined.Append(":"); }
        combined.Append(EscapeForJoin(parts[i]));
      }

      // Make sure theres no culture affects on the masked
      // characters, ensure UTF-8 encoding for transcoding to handle
      // additional languages (above those found in ASCII)
      byte[] salted = Encoding.UTF8.GetBytes(combined.ToString());

      // Keyed hash producing half as many bytes as hex characters requested
      byte[] hash = Blake2Fast.Blake2b.ComputeHash(halfLengthRoundedUp, smBlake2Key, salted);

      combined = new StringBuilder(hash.Length * 2);
      for (int i = 0; i < hash.Length; ++i)
      {
        combined.Append(hash[i].ToString("x2"));
      }
      // This trims the odd extra character that appears when hashLength is odd, so the result is
      // always exactly hashLength characters long.
      return combined.ToString(0, hashLength);
    }

    /// <summary>
    /// Contructs a blake2b hash of the specified length using the list of
    /// parts passed into this function. The parts of the hash are concatenated
    /// using a colon as the delimiter with colons and backslashes in the string
    /// entries escaped using the backslash character.
    /// </summary>
    /// <param name="hashLength">length of hash to generate</param>
    /// <param name="part1">first string component for landmark</param>
    /// <returns>constructed hash string</returns>
    public string CreateBlake2bHash(int hashLength, string part1)
    {
      return CreateBlake2bHash(hashLength, new string[] { part1 });
    }

    /// <summary>
    /// Contructs a blake2b hash of the specified length using the list of
    /// parts passed into this function. The parts of the hash are concatenated
    /// using a colon as the delimiter with colons and backslashes in the string
    /// entries escaped using the backslash character.
    /// </summary>
    /// <param name="hashLength">length of hash to generate</param>
    /// <param name="part1">first string component for landmark</param>
    /// <param name="part2">second string component for landmark</param>
    /// <returns>constructed hash string</returns>
    public string CreateBlake2bHash(int hashLength, string part1, string part2)
    {
      return CreateBlake2bHash(hashLength, new string[] { part1, part2 });
    }

    /// <summary>
    /// Contructs a blake2b hash of the specified length using the list of
    /// parts passed into this function. The parts of the hash are concatenated
    /// using a colon as the delimiter with colons and backslashes in the string
    /// entries escaped using the backslash character.
    /// </summary>
    /// <param name="hashLength">length of hash to generate</param>
    /// <param name="part1">first string component for landmark</param>
    /// <param name="part2">second string component for landmark</param>
    /// <param name="part3">third string component for landmark</param>
    /// <returns>constructed hash string</returns>
    public string CreateBlake2bHash(int hashLength, string part1, string part2, string part3)
    {
      return CreateBlake2bHash(hashLength, new string[] { part1, part2, part3 });
    }

    #region SyveTiaHelpContextOrTopic(string key)
    /// <summary>
    /// ID conversion method which guarantees a valid identifier for the
    /// Help Context or Help Topic attribute for SyveTia.
    /// Spaces, quotes, forward slash, and backward slash are replaced
    /// with underscores.
    ///
    /// The allows SyveTia Application Package authors to use
    /// any filename and heading text they want as their key name
    /// for the mapping
    /// </summary>
    /// <param name="key">input/unmungled string</param>
    /// <returns>munged string</returns>
    public string SyveTiaHelpContextOrTopic(string key)
    {
      string ret;
      StringToStringCache helpContextOrTopicCache = GetSyveTiaHelpContextOrTopicCache();
      if (helpContextOrTopicCache.ContainsKey(key))
      {
        ret = helpContextOrTopicCache[key];
      }
      else
      {
        // For example, "my file's/x" becomes "my_file_s_x". Different keys can map to the same
        // identifier.
        ret = smSyveTiaHelpInvalidCharacters.Replace(key, "_");
        helpContextOrTopicCache.Add(key, ret);
      }
      return ret;
    }
    #endregion

    /// <summary>
    /// Returns a base64 encoded MD5 checksum unless MD5 is not
    /// avaliable in which case we'll fall back on SHA-1
    /// </summary>
    /// <param name="value">value of which a checksum should be calculated</param>
    /// <returns>a base64 encoded MD5 or alternatively SHA-1 checksum</returns>
    public string MD5Checksum(string value)
    {
      string ret;
      // This field is null only when the MD5 constructor threw in the static constructor; in that
      // case SHA-1 is used.
      if (smMD5HashAlgorithm != null)
      {
        // Convert the input strings to a byte array.
        byte[] dataToHash = smUnicodeEncoding.GetBytes(value);

        // Return the base64 encoded hashed string.
        lock (smMD5HashAlgorithm)
        {
          ret = Convert.ToBase64String(smMD5HashAlgorithm.ComputeHash(dataToHash));
        }
      }
      else
      {
        ret = SHA1Checksum(value);
      }
      return ret;
    }

    /// <summary>
    /// Calculates the SHA1 checksum of the string passed
    /// </summary>
    /// <param name="value">value of which a checksum should be calculated</param>
    /// <returns>a base64 encoded SHA checksum</returns>
    public string SHA1Checksum(string value)
    {
      // Convert the input string to a byte array and compute the hash.
      byte[] dataToHash = smUnicodeEncoding.GetBytes(value);

      // Return the base64 encoded hashed string.
      lock (smSHA1HashAlgorithm)
      {
        return Convert.ToBase64String(smSHA1HashAlgorithm.ComputeHash(dataToHash));
      }
    }

    /// <summary>
    /// Calculates the ideal checksum of the string passed; currently MD5
    /// </summary>
    /// <param name="value">value of which a checksum should be calculated</param>
    /// <returns>a base64 encoded MD5 checksum</returns>
    public string Checksum(string value)
    {
      string ret;
      if (smMD5HashAlgorithm != null)
      {
        ret = MD5Checksum(value);
      }
      else
      {
        ret = SHA1Checksum(value);
      }
      return ret;
    }

    /// <summary>
    /// Declared to ensure that this function is not accidently performed unless the
    /// string is going to be used directly as an XML attribute within the DTD. Note
    /// that the built-in attribs like href must already be escaped. There are
    /// other string like entities which should also be escaped but escaping them for
    /// every attribute introduces potential issues because callers of this function
    /// cannot always be certain that the strings been escaped are actually going to
    /// be dumped to an attribute value and not some other section of the DTD which
    /// may be using the callers data and placing it into another attribute.
    /// </summary>
    /// <param name="value">string to escape for XMLAttribute</param>
    /// <returns>copy of the string with appropriate escapes performed</returns>
    public string EscapeForXMLAttribute(string value)
    {
      StringBuilder sb = GetBuffer();
      sb.Length = 0;
      // Only &, ", < and > are escaped. An apostrophe is left as it is, so the output is meant for
      // attribute values delimited by double quotes.
      for (int i = 0; i < value.Length; i++)
      {
        char c = value[i];
        switch (c)
        {
          case '&': sb.Append("&amp;"); break;
          case '"': sb.Append("&quot;"); break;
          case '<': sb.Append("&lt;"); break;
          case '>': sb.Append("&gt;"); break;
          default: sb.Append(c); break;
        }
      }
      string encoded = sb.ToString();
      ReleaseBuffer();
      return encoded;
    }

    /// <summary>
    /// Encodes the specified string as a complete Uniform Resource Identifier (URI)
    /// using RFC 2396-style escapes. See MSDN for complete API reference.
    /// This method is used in place of ".Net"'s Uri.Escape()
    /// which does not properly handle the encoding of special characters such
    /// as accents.
    /// </summary>
    /// <param name="value">string to encode out of UTF-8/UTF-32</param>
    /// <returns>the RFC 2396 encoded string</returns>
    public string EncodeURI(string value)
    {
      // Uri.EscapeUriString leaves reserved characters such as '/', '?' and '#' as they are.
      // EncodeURIComponent escapes them.
      return Uri.EscapeUriString(value);
    }

    /// <summary>
    /// Decodes a string encoded with the EncodeURI() function into its original form.
    /// This method is used in place of ".Net"'s Uri.Unescape()
    /// which does not properly handle the encoding of special characters such
    /// as accents.
    /// </summary>
    /// <param name="value">string encoded with EncodeURI to decode into UTF-8/UTF-32</param>
    /// <returns>the decoded string</returns>
    public string DecodeURI(string value)
    {
      // Uri.UnescapeDataString leaves '+' as it is, so text from EncodeURI decodes to its
      // original form.
      return Uri.UnescapeDataString(value);
    }

    /// <summary>
    /// Encodes the specified string using RFC 2396-style escaping.
    /// This method is used in place of ".Net"'s Uri.Escape()
    /// which does not properly handle the encoding of special characters such
    /// as accents.
    /// </summary>
    /// <param name="value">string to encode out of UTF-8/UTF-32</param>
    /// <returns>the RFC 2396 encoded string</returns>
    public string EncodeURIComponent(string value)
    {
      return Uri.EscapeDataString(value);
    }

    /// <summary>
    /// Decodes a string encoded with the EncodeURIComponent() function into
    /// its original form. This method is used in place of ".Net"'s Uri.Unescape()
    /// which does not properly handle the encoding of special characters such
    /// as accents.
    /// </summary>
    /// <param name="value">string encoded with EncodeURIComponent to decode into UTF-8/UTF-32</param>
    /// <returns>the decoded string</returns>
    public string DecodeURIComponent(string value)
    {
      return Uri.UnescapeDataString(value);
    }

    /// <summary>
    /// Escapes a string so that it can be safely used with JavaScript.
    /// </summary>
    /// <param name="value">string</param>
    /// <returns>string escaped for use with JavaScript</returns>
    public string JavaScriptEncoding(string value)
    {
      StringBuilder sb = GetBuffer();
      sb.Length = 0;
      if (value.Length > 0)
      {
        for (int i = 0; i < value.Length; i++)
        {
          char character = value[i];
          int codePoint = Convert.ToInt32(character);

          // Escape all characters outside the range 32..127, encode the quote, slash and backslash characters
          if ((codePoint < 32) || (codePoint > 127))
          {
            sb.AppendFormat(@"\u{0:X4}", Convert.ToInt32(value[i]));
          }
          else if (codePoint == 34)
          {
            sb.Append(@"\u0022");
          }
          else if (codePoint == 39)
          {
            sb.Append(@"\u0027");
          }
          else if (codePoint == 47)
          {
            // Escaping '/' means a value containing "</" cannot end up with that pair of
            // characters spelled out in the output.
            sb.Append(@"\u002F");
          }
          else if (codePoint == 92)
          {
            sb.Append(@"\u005C");
          }
          else
          {
            sb.Append(character);
          }
        }
      }
      string encoded = sb.ToString();
      ReleaseBuffer();
      return encoded;
    }

    /// <summary>
    /// Encode the value according to the specified encoding
    /// </summary>
    /// <param name="encodingName">string name of encoding, ex "iso8859-1"</param>
    /// <param name="value">string value to encode</param>
    /// <returns>the specified string value encoded with the specified encoding</returns>
    public string PalmReaderEncoding(string encodingName, string value)
    {
      StringBuilder sb = GetBuffer();
      sb.Length = 0;
      if (value.Length > 0)
      {
        // If the encoding name is unknown, the loop uses ASCII after two warnings are logged.
        Encoding encoding = Encoding.ASCII;
        try
        {
          encoding = Encoding.GetEncoding(encodingName);
        }
        catch (OutOfMemoryException)
        {
          throw; // We can't do anything of use here, we're totally out of memory
        }
        catch
        {
          Log.User.Warn(Strings.InvalidEncodingFormat(encodingName));
          Log.User.Warn(Strings.UsingDefaultEncodingFormat(encoding.EncodingName));
        }
        byte[] encodedCharBytes = new byte[8];
        for (int i = 0; i < value.Length; i++)
        {
          // && binds tighter than ||. GetBytes runs first and fills the buffer, so when the
          // character is itself '?' the buffer already holds its single byte. A '?' in the buffer
          // for any other character means the encoding could not map it, so that character falls
          // through to the \U escape.
          if (encoding.GetBytes(value, i, 1, encodedCharBytes, 0) == 1 && encodedCharBytes[0] != (byte)'?' ||
               Convert.ToInt32(value[i]) == (int)'?')
          {
            // The character encodes to a single byte: bytes below 127 are appended
            // directly, all others in the \aNNN format
            if (encodedCharBytes[0] < 127)
            {
              // Bytes below 127 are written as the character itself; 127 and above go to the \a
              // form.
              sb.Append(Convert.ToChar(encodedCharBytes[0]));
            }
            else
            {
              // The byte is written in decimal, for example \a233.
              sb.AppendFormat(@"\a{0:D}", encodedCharBytes[0]);
            }
          }
          else
          {
            // Otherwise, we will escape the character in the \UNNNN format
            sb.AppendFormat(@"\U{0:X4}", Convert.ToInt32(value[i]));
          }
        }
        encodedCharBytes = null;
      }
      string encoded = sb.ToString();
      ReleaseBuffer();
      return encoded;
    }

    /// <summary>
    /// Internal method to perform the actual format of a string using the C# string.Format rules
    /// and specified arguments
    /// </summary>
    /// <param name="format">format to use</param>
    /// <param name="arguments">any arguments which fit the format</param>
    /// <returns>the formatted string</returns>
    private string FormatWithVariableArguments(string format, params string[] arguments)
    {
      string ret = String.Empty;
      try
      {
        // Any formatting failure, such as a placeholder index beyond the arguments given, gives an
        // empty string and logs a warning.
        ret = String.Format(format, arguments);
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch
      {
        Log.User.Warn(Messages.StringFormatInvalidFormat(format, String.Join(", ", arguments)));
      }
      return ret;
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1)
    {
      return FormatWithVariableArguments(format, argument1);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2)
    {
      return FormatWithVariableArguments(format, argument1, argument2);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <param name="argument6">Sixth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5, argument6);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <param name="argument6">Sixth Argument</param>
    /// <param name="argument7">Seventh Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5, argument6, argument7);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <param name="argument6">Sixth Argument</param>
    /// <param name="argument7">Seventh Argument</param>
    /// <param name="argument8">Eighth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <param name="argument6">Sixth Argument</param>
    /// <param name="argument7">Seventh Argument</param>
    /// <param name="argument8">Eighth Argument</param>
    /// <param name="argument9">Ninth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);
    }

    /// <summary>
    /// Formats the specified string replacing the placeholders with the specified arguments
    /// </summary>
    /// <param name="format">format to apply to the string</param>
    /// <param name="argument1">First Argument</param>
    /// <param name="argument2">Second Argument</param>
    /// <param name="argument3">Third Argument</param>
    /// <param name="argument4">Fourth Argument</param>
    /// <param name="argument5">Fifth Argument</param>
    /// <param name="argument6">Sixth Argument</param>
    /// <param name="argument7">Seventh Argument</param>
    /// <param name="argument8">Eighth Argument</param>
    /// <param name="argument9">Ninth Argument</param>
    /// <param name="argument10">Tenth Argument</param>
    /// <returns>String formatted appropriately</returns>
    public string Format(string format, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
    {
      return FormatWithVariableArguments(format, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);
    }

    /// <summary>
    /// Loads the contents of the specified file into a string and returns the result
    /// </summary>
    /// <param name="sourceFilePath">path of file</param>
    /// <param name="sourceFileEncodingName">encoding name or empty</param>
    /// <returns>a string containing the source file</returns>
    private string FromFileAction(string sourceFilePath, string sourceFileEncodingName)
    {
      string fromFileText = String.Empty;
      Encoding encoding = Encoding.UTF8;
      try
      {
        // An empty or unknown encoding name throws here, which leaves UTF-8 in place and logs two
        // warnings.
        encoding = Encoding.GetEncoding(sourceFileEncodingName);
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch
      {
        Log.User.Warn(Strings.InvalidEncodingFormat(sourceFileEncodingName));
        Log.User.Warn(Strings.UsingDefaultEncodingFormat(encoding.EncodingName));
      }

      try
      {
        // Any read failure is logged and leaves the result empty. That empty text is short enough
        // to be cached under the same key.
        using (StreamReader fromFileReader = new StreamReader(sourceFilePath, encoding))
        {
          fromFileText = fromFileReader.ReadToEnd();
        }
      }
      catch (OutOfMemoryException)
      {
        throw; // We can't do anything of use here, we're totally out of memory
      }
      catch (Exception e)
      {
        Log.User.Warn(Messages.FromFileFailedFormat(sourceFilePath));
        while (e != null)
        {
          Log.User.Warn(e.Message);
          e = e.InnerException;
        }
      }

      return fromFileText;
    }

    /// <summary>
    /// Loads the contents of the specified file into a string and returns the result
    /// </summary>
    /// <param name="sourceFilePath">path of file</param>
    /// <param name="sourceFileEncodingName">encoding name or empty</param>
    /// <returns>a string containing the source file</returns>
    public string FromFile(string sourceFilePath, string sourceFileEncodingName)
    {
      string fromFileText = String.Empty;

      StringArrayToStringCache FromFileCache = GetFromFileCache();
      // The file checksum is part of the key, so a file whose contents change gets a cache miss
      // instead of stale text. The checksum is computed on every call, even when the key is found.
      string[] fromFileKey = { sourceFilePath, sourceFileEncodingName, FileUtil.GetChecksum(sourceFilePath) };
      if (FromFileCache.ContainsKey(fromFileKey))
      {
        fromFileText = FromFileCache[fromFileKey];
      }
      else
      {
        fromFileText = FromFileAction(sourceFilePath, sourceFileEncodingName);
        // Only texts of up to 8192 characters are cached, which keeps the 8-entry per-thread cache
        // small. Larger files are read again on every call.
        if (fromFileText.Length <= 8192)
        {
          FromFileCache.Add(fromFileKey, fromFileText);
        }
      }

      return fromFileText;
    }
  }
}
