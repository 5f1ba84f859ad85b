// Command line parsing utility.
// This utility class parses command lines of the following forms:
// "ExeName -option1 -option2 option2_arg"
// "ExeName -option1=myarg1 --option2=myarg2"
// "ExeName /option1=myarg1 /option2=myarg2"
// "ExeName /option1:myarg1 /option2:myarg2"
//
// Within each option (and/or option=argument), the whitespace surrounding the "=" or ":" sign is allowed
// or omitted.  If the argument uses spaces, the argument must be contained in quotes, '' or "".

namespace SyveTia.Common.Util
{
    using System;
    using System.Collections.Specialized;
    using System.Text.RegularExpressions;


    /// <summary>
    /// Adds parsed options to a caller-supplied StringDictionary, whose keys are not
    /// case-sensitive.
    /// </summary>
    public class Arguments
    {
        /// <summary>
        /// A leading "/", "-" or "--" marks an option; the separator is optional, so "-name" and
        /// "-name=value" both match.
        /// </summary>
        private static Regex nameValueRegex = new Regex(
            "^([/-]|--){1}(?<name>\\w+)([:=])?(?<value>.+)?$",
            RegexOptions.Compiled);

        public static void Parse(string[] args, StringDictionary dict)
        {
            string currentOption = null;
            char[] stripArray = new char[2] {'"', '\''};
            foreach (string arg in args)
            {
                // Off Windows a leading "/" starts an absolute path, not an option.
                Match m = (!SyveTia.Common.Windows.Platform.IsWindows && arg.StartsWith("/")) ? Match.Empty : nameValueRegex.Match(arg);
                if (!m.Success)
                {
                    // A non-option token is the value of the preceding option, replacing the empty
                    // value added for it; otherwise it becomes a key with an empty value.
                    if (currentOption != null)
                    {
                        dict[currentOption] = arg.Trim(stripArray);
                        currentOption = null;
                    }
                    else
                    {
                        // Add throws if the same key was already given, even in a different case.
                        dict.Add(arg, string.Empty);
                    }
                }
                else
                {
                    // Remembered even when the option already carried a value, so the next bare
                    // token overwrites it.
                    currentOption = m.Groups["name"].Value;
                    dict.Add(currentOption, m.Groups["value"].Value.Trim(stripArray));
                }
            }
        }
    }
}
