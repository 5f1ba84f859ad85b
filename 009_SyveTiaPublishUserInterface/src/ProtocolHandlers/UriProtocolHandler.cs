/*
 * Opens a URI carried in a link's "Uri" entry. http, https and file addresses go to the command
 * registered for HTTP under HKEY_CLASSES_ROOT, with the URI inserted as an argument. If that
 * command cannot be used, the URI itself is started through the shell. Other absolute URIs that
 * are neither file nor UNC paths are started directly. Anything else is ignored.
 */
using SyveTia.Publish.Core.PluginSDK;
using SyveTia.Publish.Core.Reports;
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace SyveTia.Publish.UserInterface.ProtocolHandlers
{
    /// <summary>Handles general uri request for navigation.</summary>
    public class UriProtocolHandler : IProtocolHandler
    {
        private const string UriKey = "Uri";

        /// <summary>Gets the keyword used for this handler.</summary>
        /// <value>The protocol keyword.</value>
        public string Protocol
        {
            // The protocol keyword and the dictionary key read in Navigate are the same string.
            get { return UriKey; }
        }

        /// <summary>Provide an implementation of this method to handle the navigation request.</summary>
        /// <param name="dictionary">The dictionary of parsed key-value pairs.</param>
        public void Navigate(ILinkDataCollection dictionary)
        {
            if (dictionary.ContainsKey(UriKey))
            {
                var uri = dictionary[UriKey];
                // The prefix check runs first, so file: addresses take the browser path;
                // IsProtocolUri would reject them. Relative or unparsable strings match neither
                // branch and are dropped.
                if (IsHttpUri(uri))
                {
                    HandleHttpUri(uri);
                }
                else if (IsProtocolUri(uri))
                {
                    RunCommand(uri, string.Empty);
                }
            }
        }

        private static bool IsProtocolUri(string uriString)
        {
            Uri parsed;
            // Uri.TryCreate fails without an exception on bad input, so a malformed string only
            // makes this false.
            return Uri.TryCreate(uriString, UriKind.Absolute, out parsed) && !parsed.IsFile && !parsed.IsUnc;
        }

        private void HandleHttpUri(string uriString)
        {
            var handlerCommand = GetHttpHandler();
            bool executed = false;
            if (handlerCommand != null)
            {
                string exe;
                string parameters;
                // Splits the registered command into the program and its argument template.
                Parse(handlerCommand, out exe, out parameters);

                if (!string.IsNullOrEmpty(exe))
                {
                    // quotes are encoded so the uri cannot break out of its argument
                    string safeUri = uriString.Replace("\"", "%22");
                    if (parameters.IndexOf("%1") >= 0)
                    {
                        parameters = parameters.Replace("%1", safeUri);
                    }
                    else
                    {
                        if (parameters.Length > 0)
                        {
                            parameters += " ";
                        }
                        parameters += string.Format("\"{0}\"", safeUri);
                    }

                    executed = RunCommand(exe, parameters);
                }
            }

            // Reached when no handler is registered, when its command yielded no program name, or
            // when Process.Start threw.
            if (!executed)
            {
                this.RunCommand(uriString, String.Empty);
            }
        }

        private void Parse(string command, out string exe, out string parameters)
        {
            exe = string.Empty;
            parameters = string.Empty;

            // A quoted program ends at the next quote. For "C:\b.exe" -a %1 this gives exe
            // C:\b.exe and parameters " -a %1", keeping the leading space. An unclosed quote
            // leaves exe empty. An unquoted command splits at its first space.
            if (command.StartsWith("\""))
            {
                var end = command.IndexOf("\"", 1);
                if (end >= 1)
                {
                    exe = command.Substring(1, end - 1);
                    if (command.Length > end + 1)
                    {
                        end++;
                        parameters = command.Substring(end, command.Length - end);
                    }
                }
            }
            else
            {
                var split = command.IndexOf(" ");
                if (split >= 0)
                {
                    exe = command.Substring(0, split);
                    if (command.Length > split + 1)
                    {
                        split++;
                        parameters = command.Substring(split, command.Length - split);
                    }
                }
                else
                {
                    exe = command;
                }
            }
        }

        private string GetHttpHandler()
        {
            string strHandler = null;
            using (RegistryKey handler = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command"))
            {
                if (handler != null)
                {
                    // The empty value name reads the key's default value.
                    strHandler = (string)handler.GetValue("");
                }
            }

            return strHandler;
        }

        private bool IsHttpUri(string uriString)
        {
            return uriString.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                uriString.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                uriString.StartsWith(Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false only when Process.Start throws; a started process is not waited for.
        /// </summary>
        private bool RunCommand(string command, string arguments)
        {
            bool result = true;
            try
            {
                Process.Start(command, arguments);
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
