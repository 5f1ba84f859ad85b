/*
 * Compiles a Sass file to CSS by running a Python script through the supplied ExecPython object,
 * with the input file's directory as the working directory. It also rewrites Sass variable
 * declarations in place from name/value pairs given as a node set.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Text.RegularExpressions;

namespace SyveTia.Common.Xsl.Extension
{
  public class Sass
  {
    private static readonly string CompileSassPyScript = @"compile_sass.py";

    public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Sass";

    private ExecPython execPyExtension;

    public Sass(ExecPython execExt)
    {
      execPyExtension = execExt;
    }

    public XPathNodeIterator SassToCss(string inputSassFilePath, string outputCssFilePath)
    {
      string inputdirectory = Path.GetDirectoryName(inputSassFilePath);
      return execPyExtension.ExecPyScriptInDirectory(inputdirectory, Path.Combine(execPyExtension.SyveTiaPyScriptsFolderPath, CompileSassPyScript), inputSassFilePath, outputCssFilePath);
    }

    /// <summary>
    /// Items are read for name and value attributes and the file is written back as a whole. Any
    /// exception is written to the console, and the file stays unchanged when it happens before the
    /// write.
    /// </summary>
    public void ReplaceAllVariablesInFile(string inputSassFilePath, object replacements)
    {
      try
      {
        if (replacements is XPathNodeIterator)
        {
          Encoding encoding = Encoding.GetEncoding("utf-8");

          string inputString = LongPathIO.ReadAllText(inputSassFilePath);

          XPathNodeIterator iterator = (replacements as XPathNodeIterator).Clone();
          while (iterator.MoveNext())
          {
            XPathNavigator current = iterator.Current;

            string name = current.GetAttribute("name", "");
            string value = current.GetAttribute("value", "");

            // Matches the declaration of the named variable with any value
            string regex = @"\$" + name + @"\s*:\s*(.*)?\s*;";
            Regex reg = new Regex(regex, RegexOptions.IgnoreCase);
            Match match = reg.Match(inputString);

            // Example: name "primary" and value "#fff" turn "$primary: red;" into "$primary:
            // #fff;"; every matching declaration is replaced, not only the first.
            if (match.Success)
            {
              string sassVaribale = @"$" + name + ": " + value + @";";
              // Dollar signs are doubled because in a regex replacement string "$" starts a group
              // reference.
              inputString = Regex.Replace(inputString, regex, sassVaribale.Replace("$", "$$"));
            }
          }

          LongPathIO.WriteAllText(inputSassFilePath, inputString);
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
    }
  }
}
