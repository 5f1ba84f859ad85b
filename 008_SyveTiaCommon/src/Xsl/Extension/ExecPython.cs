/*
 * Lets an XSLT stylesheet run Python scripts through the Exec extension and copies the script's
 * reported output into the user log. The constructor resolves two locations through the IUriMapper
 * under wwhelper:python/: the interpreter python.exe and a SyveTia scripts folder. If either
 * cannot be mapped, the constructor throws FileNotFoundException. Each public method puts the
 * resolved interpreter path in front of the call and hands it to one of four Exec methods:
 * Execute, ExecuteCommand, ExecuteInDirectory or ExecuteCommandInDirectory. The returned node
 * iterator then goes to GetErrorsAndOutput, which logs each result entry as an error or an info
 * line, and the same iterator is given back to the caller. Fixed-arity overloads cover zero to
 * nineteen script arguments, with or without a working directory.
 */
using System.IO;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Xml.Resolver;
using System;
using System.Collections.Generic;

namespace SyveTia.Common.Xsl.Extension
{
    public class ExecPython
    {
        /// <summary>
        /// URN identifying this extension. As a public static readonly field rather than a const,
        /// its value is read at run time instead of being copied into other assemblies when they
        /// compile.
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-ExecPython";

        /// <summary>
        /// Helper name used in two places: as the first path segment of every wwhelper URI built in
        /// GetPythonHelperPath, and as the helper named in the not-found message.
        /// </summary>
        public static readonly string PythonHelperName = "python";

        /// <summary>
        /// Resolved relative to the helper, giving the interpreter URI wwhelper:python/python.exe.
        /// </summary>
        public static readonly string PythonExeName = "python.exe";

        /// <summary>
        /// Resolved the same way, to wwhelper:python/SyveTia, and its local path is stored in
        /// SyveTiaPyScriptsFolderPath.
        /// </summary>
        public static readonly string SyveTiaScriptsFolderName = "SyveTia";

        /// <summary>
        /// Exec instance that every public method delegates to; it is supplied by the constructor
        /// and produces the node iterator that is logged and returned.
        /// </summary>
        private Exec execExtension;

        /// <summary>
        /// Local file path of the interpreter, resolved once in the constructor and placed in front
        /// of every command this class builds.
        /// </summary>
        private string pythonExePath;

        /// <summary>
        /// Local path of the mapped scripts folder, set once in the constructor; internal, so other
        /// types in the same assembly can see it.
        /// </summary>
        internal string SyveTiaPyScriptsFolderPath;

        public ExecPython(Exec execExt, IUriMapper uriMapper)
        {
            execExtension = execExt;
            // The scripts folder is looked up before the interpreter, so when both are missing
            // only the folder appears in the exception. A lookup failure propagates out of the
            // constructor, so no instance exists with an unresolved path.
            SyveTiaPyScriptsFolderPath = GetPythonHelperPath(uriMapper, SyveTiaScriptsFolderName);
            pythonExePath = GetPythonHelperPath(uriMapper, PythonExeName);
        }

        private static string GetPythonHelperPath(IUriMapper uriMapper, string relativePath)
        {
            // Example: relativePath "python.exe" gives "wwhelper:python/python.exe"; the mapper
            // decides which real location that URI stands for.
            var uri = "wwhelper:" + PythonHelperName + "/" + relativePath;
            var uriMapped = uriMapper.MapUri(uri);

            // A null mapping means no location was found. Instead of returning null, the method
            // builds a message from every candidate the mapper reports for the same URI.
            if (uriMapped == null)
            {
                var searched = new List<string>();
                foreach (var possibleMappedUri in uriMapper.PossibleMappedUris(uri))
                {
                    // File URIs are listed as local paths, which read like ordinary paths in the
                    // message; any other URI keeps its full string form.
                    searched.Add(possibleMappedUri.IsFile ? possibleMappedUri.LocalPath : possibleMappedUri.ToString());
                }
                // Candidates are joined with "; ", so candidates A and B appear as "A; B". An
                // empty candidate sequence leaves that part of the message empty.
                throw new FileNotFoundException(Messages.HelperNotFoundFormat(PythonHelperName, String.Join("; ", searched)));
            }

            // LocalPath turns the mapped file URI into an operating-system path, which is the form
            // the command lines built below need.
            return uriMapped.LocalPath;
        }

        // Responsible for outputting convertor message and errors to the Log.User
        private void GetErrorsAndOutput(XPathNodeIterator nodeIterator)
        {
            // Steps from the result into its first child; the children of that node are the
            // individual output entries read below.
            nodeIterator.Current.MoveToFirstChild();
            XPathNodeIterator newNodeIterator = nodeIterator.Current.SelectChildren(XPathNodeType.All);
            // The count is taken once before the walk, and the loop body runs exactly that many
            // times, moving one sibling per pass.
            int resultCount = newNodeIterator.Count;
            // Puts the iterator's Current navigator on the first entry, so the loop can walk
            // siblings with MoveToNext instead of calling MoveNext on the iterator.
            newNodeIterator.Current.MoveToFirstChild();

            for (; resultCount > 0; resultCount--)
            {
                // Only an entry whose name attribute is exactly "Error" goes to the error log.
                // Everything else goes to info, including an entry without a name attribute, for
                // which GetAttribute returns an empty string.
                if (newNodeIterator.Current.GetAttribute("name", string.Empty) == "Error")
                {
                    // Whitespace-only entries are skipped and logged text is trimmed, so "  " logs
                    // nothing and " failed " logs "failed".
                    string output = newNodeIterator.Current.InnerXml;
                    if (string.IsNullOrEmpty(output.Trim()) == false)
                    {
                        SyveTia.Common.Logging.Log.User.Error(output.Trim());
                    }
                }
                else
                {
                    string output = newNodeIterator.Current.InnerXml;
                    if (string.IsNullOrEmpty(output.Trim()) == false)
                    {
                        SyveTia.Common.Logging.Log.User.Info(output.Trim());
                    }
                }
                // Moves to the next sibling entry; the counter, not this call's return value,
                // decides when the walk ends.
                newNodeIterator.Current.MoveToNext();
            }
        }

        //Execute a python script in command line
        //You can do transforms like the following (blob depicts original element content):
        /*
        <from-format1>blob</from-format1>
        <from-format2>blob</from-format2>
        <from-format3>blob</from-format3>
        ...
        */
        //into
        /*
        <to-format1>blob</to-format1>
        <to-format2>blob</to-format2>
        <to-format3>blob</to-format3>
        ...
        */
        //with commandLine= "script.py -i input.dat -s script.txt -o output.html"
        public XPathNodeIterator ExecutePyScriptInCommandLine(string commandLine)
        {
            // The interpreter path is wrapped in double quotes so a path containing spaces stays
            // one token, while commandLine is appended unchanged. For example, with interpreter
            // C:\Py\python.exe and commandLine "script.py -o out.html" the command is
            // "C:\Py\python.exe" script.py -o out.html. Quoting the script's own arguments is
            // therefore left to the caller.
            XPathNodeIterator nodeIterator = execExtension.Execute("\"" + pythonExePath + "\" " + commandLine);

            // Output is logged before the iterator is returned, so the user log shows it even if
            // the stylesheet ignores the returned nodes. If Execute throws, nothing is logged and
            // the exception reaches the caller.
            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        //Execute a python script with 19 arguments or less
        //You can do transforms like the following (blob depicts original element content):
        /*
        <from-format1>blob</from-format1>
        <from-format2>blob</from-format2>
        <from-format3>blob</from-format3>
        ...
        */
        //into
        /*
        <to-format1>blob</to-format1>
        <to-format2>blob</to-format2>
        <to-format3>blob</to-format3>
        ...
        */
        //with pyScriptPath="script.py" and the arguments pass through as string
        public XPathNodeIterator ExecPyScript(string pyScriptPath)
        {
            // Unlike the command-line form, the interpreter, the script and each argument reach
            // ExecuteCommand as separate values. With no script arguments, only the interpreter
            // and the script are passed.
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// Each further overload adds one argument and forwards it in the same position. A
        /// stylesheet call is matched to an overload by the number of arguments it passes, so this
        /// one serves a script with exactly one argument.
        /// </summary>
        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// Arguments keep their order: ExecPyScript("s.py", "a", "b") sends the interpreter, s.py,
        /// a and b to ExecuteCommand, in that order.
        /// </summary>
        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// With five arguments, seven values reach ExecuteCommand: the interpreter, the script and
        /// the five arguments. In this family the count passed is always the argument count plus
        /// two.
        /// </summary>
        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// From here on the overloads differ only in arity. All twenty bodies of this family run
        /// the same execute, log and return steps, so a change to those steps has to be repeated in
        /// each of them.
        /// </summary>
        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17, argument18);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// The largest arity in this family: nineteen arguments plus the interpreter and script
        /// make twenty-one values for ExecuteCommand. A stylesheet call with twenty arguments
        /// matches no overload.
        /// </summary>
        public XPathNodeIterator ExecPyScript(string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommand(pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17, argument18, argument19);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        //Execute a python script in directory in command line
        //You can do transforms like the following (blob depicts original element content):
        /*
        <from-format1>blob</from-format1>
        <from-format2>blob</from-format2>
        <from-format3>blob</from-format3>
        ...
        */
        //into
        /*
        <to-format1>blob</to-format1>
        <to-format2>blob</to-format2>
        <to-format3>blob</to-format3>
        ...
        */
        //with directoryPath="test/" and commandLine= "dosomething -i input.dat -s script.txt -o output.html"
        public XPathNodeIterator ExecutePyScriptInDirectoryInCommandLine(string directoryPath, string commandLine)
        {
            // The command string is built exactly as in ExecutePyScriptInCommandLine, with the
            // quoted interpreter followed by commandLine unchanged. directoryPath is passed to
            // ExecuteInDirectory as its own first parameter.
            XPathNodeIterator nodeIterator = execExtension.ExecuteInDirectory(directoryPath, "\"" + pythonExePath + "\" " + commandLine);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        //Execute a python script with 19 arguments or less
        //You can do transforms like the following (blob depicts original element content):
        /*
        <from-format1>blob</from-format1>
        <from-format2>blob</from-format2>
        <from-format3>blob</from-format3>
        ...
        */
        //into
        /*
        <to-format1>blob</to-format1>
        <to-format2>blob</to-format2>
        <to-format3>blob</to-format3>
        ...
        */
        //with directoryPath="Doc/" pyScriptPath="script.py" and the arguments pass through as string
        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath)
        {
            // Mirrors ExecPyScript with directoryPath placed first. ExecuteCommandInDirectory
            // receives the directory, the interpreter, the script and then the arguments in order.
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// Adds one forwarded argument per overload, exactly as in the ExecPyScript family; here
        /// the call carries the directory, interpreter, script and argument1.
        /// </summary>
        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// Example: ExecPyScriptInDirectory("Doc/", "s.py", "a", "b", "c", "d") passes Doc/, the
        /// interpreter, s.py, a, b, c and d.
        /// </summary>
        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// Like the other family, these twenty overloads share one body pattern and differ only in
        /// how many strings follow pyScriptPath.
        /// </summary>
        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17, argument18);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }

        /// <summary>
        /// The largest arity in this family: the directory, interpreter, script and nineteen
        /// arguments make twenty-two values for ExecuteCommandInDirectory.
        /// </summary>
        public XPathNodeIterator ExecPyScriptInDirectory(string directoryPath, string pyScriptPath, string argument1, string argument2, string argument3, string argument4, string argument5, string argument6, string argument7, string argument8, string argument9, string argument10, string argument11, string argument12, string argument13, string argument14, string argument15, string argument16, string argument17, string argument18, string argument19)
        {
            XPathNodeIterator nodeIterator = execExtension.ExecuteCommandInDirectory(directoryPath, pythonExePath, pyScriptPath, argument1, argument2, argument3, argument4, argument5, argument6, argument7, argument8, argument9, argument10, argument11, argument12, argument13, argument14, argument15, argument16, argument17, argument18, argument19);

            GetErrorsAndOutput(nodeIterator);

            return nodeIterator;
        }
    }
}
