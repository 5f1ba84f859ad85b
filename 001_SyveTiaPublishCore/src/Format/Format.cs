/*
 * Represents a loaded format definition: its version, capabilities, task groups and pipelines,
 * plus the URI mapper used to find the format's files. Read parses XML from a TextReader and hands
 * the root element to Deserialize, which sets the version and then gives each part its own
 * navigator clone. Write produces the same structure through Serialize. CopyFormatToStationery
 * asks the mapper for candidate directories of the wwformat and wwtransform schemes, drops the
 * ignored ones with RemoveIgnoredPaths, and copies their files with CopyPossibleFiles, never
 * overwriting a file already present in the target.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Collections.Generic;
using SyveTia.Common;
using SyveTia.Common.IO;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Format
{
    public class Format : IFormat
    {
        private string mFormatDefinitionPath;
        private FormatInfo mInfo;
        private IUriMapper mUriMapper;

        /// <summary>
        /// Defaults to 1.0 and is replaced only by a version attribute that parses. Serialize
        /// always writes it.
        /// </summary>
        private System.Version mVersion;
        private Capabilities mCapabilities;
        private FormatTaskGroupList mTaskGroups;
        private Pipelines mPipelines;

        /// <summary>
        /// Only the second constructor sets this field. With the first constructor it stays null,
        /// so LoadExceptionMessage can return null.
        /// </summary>
        private List<string> mLoadExceptionMessage;

        internal Format(string formatDefinitionPath, FormatInfo formatInfo, IUriMapper uriMapper)
        {
            this.mFormatDefinitionPath = formatDefinitionPath;
            this.mInfo = formatInfo;
            this.mUriMapper = uriMapper;
            this.mVersion = new System.Version("1.0");
            this.mCapabilities = new Capabilities();
            this.mTaskGroups = new FormatTaskGroupList();
            this.mPipelines = new Pipelines();
        }

        internal Format(string formatDefinitionPath, List<string> loadExceptionMessage, FormatInfo formatInfo, IUriMapper uriMapper)
        {
            this.mFormatDefinitionPath = formatDefinitionPath;
            this.mInfo = formatInfo;
            this.mUriMapper = uriMapper;
            this.mVersion = new System.Version("1.0");
            this.mCapabilities = new Capabilities();
            this.mTaskGroups = new FormatTaskGroupList();
            this.mPipelines = new Pipelines();
            this.mLoadExceptionMessage = loadExceptionMessage;
         }
        #region IFormat Members

        public string FormatDefinitionPath
        {
            get { return this.mFormatDefinitionPath; }
        }

        public FormatInfo Info
        {
            get { return this.mInfo; }
        }

        public IUriMapper UriMapper
        {
            get { return this.mUriMapper; }
        }

        public ICapabilities Capabilities
        {
            get { return this.mCapabilities; }
        }

        public IFormatTaskGroupList TaskGroups
        {
            get { return this.mTaskGroups; }
        }

        public IPipelines Pipelines
        {
            get { return this.mPipelines; }
        }

        public List<string> LoadExceptionMessage
        {
            get { return this.mLoadExceptionMessage; }
        }

        /// <summary>
        /// Looks up the task group keyed "generate", then the task keyed "Generate" inside it; the
        /// two keys differ in capitalisation. Returns null when either lookup gives null.
        /// </summary>
        public IFormatTask GetGenerateTask()
        {
            FormatTaskGroup generateTaskGroup = this.mTaskGroups["generate"];
            if (generateTaskGroup != null)
            {
                IFormatTask generateTask = generateTaskGroup.Tasks["Generate"];
                if (generateTask != null)
                {
                    return generateTask;
                }
            }
            return null;
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Any exception except OutOfMemoryException is caught and logged as a user warning,
        /// leaving the object partly filled. Parts read before the failure keep their values, and
        /// later parts stay empty.
        /// </summary>
        private void Deserialize(XPathNavigator navigator)
        {
            try
            {
                string versionStr = navigator.GetAttribute(FormatElements.VersionAttribute, string.Empty);
                // A value like "2.1" is taken as is. "3" makes the Version constructor throw
                // ArgumentException (fewer than two parts), so it is read as the integer 3 and
                // stored as 3.0. "0" keeps 1.0, and "x" keeps 1.0 because the failed integer
                // conversion is swallowed. "a.b" throws FormatException, which reaches the outer
                // handler and skips the rest of the read.
                if (versionStr != string.Empty)
                {
                    try
                    {
                        this.mVersion = new Version(versionStr);
                    }
                    catch(ArgumentException)
                    {
                        // could happen if the Format Definition has an invalid Version value
                        // in which case we should further to try to convert it to an int
                        try
                        {
                            int intVersion = Convert.ToInt32(versionStr);
                            if (intVersion > 0)
                            {
                                this.mVersion = new Version(string.Format("{0}.0", intVersion));
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Each part gets its own clone, so one part's cursor movement cannot shift where
                // the next part starts. All three scan the children of the format element.
                this.mCapabilities.Deserialize(navigator.Clone());
                this.mTaskGroups.Deserialize(navigator.Clone());
                this.mPipelines.Deserialize(navigator.Clone());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // an exception means the file wasn't serialized properly
                // notify the user and continue with publishing (probably resulting in source content)
                Log.User.Warn(Messages.ErrorLoadingFileInfo);
            }
        }

        /// <summary>
        /// Writes the format element with its version attribute, then the capabilities, task groups
        /// and pipelines in that order, all nested inside the open format element.
        /// </summary>
        private void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.Format, FormatElements.Namespace);
            xmlWriter.WriteAttributeString(FormatElements.VersionAttribute, string.Empty, this.mVersion.ToString());
            this.mCapabilities.Serialize(xmlWriter);
            this.mTaskGroups.Serialize(xmlWriter);
            this.mPipelines.Serialize(xmlWriter);
            xmlWriter.WriteEndElement();
        }
        
        #endregion

        /// <summary>
        /// Copies every file under each URI that is a file URI naming an existing directory into
        /// targetDirectoryPath, keeping paths relative to that directory. Existing files are
        /// skipped, so for any relative path the first URI in the list that supplies it wins, and
        /// files already in the target are kept. Non-file URIs and missing directories are skipped
        /// but still consume their progress step.
        /// </summary>
        private void CopyPossibleFiles(IProgress progress, List<Uri> uris, string targetDirectoryPath)
        {
            // The outer step is sized to the URI count and each URI takes one child step, so
            // progress advances per directory, not per file.
            using (IProgressStep step = progress.CreateStep(uris.Count))
            {
                // for each possible mapped uri
                foreach (Uri uri in uris)
                {
                    using (IProgressStep uriStep = progress.CreateStep(1))
                    {
                        if (uri.IsFile)
                        {
                            // convert the local path to a base directory path
                            string basePath = uri.LocalPath;
                            if (LongPathIO.DirectoryExists(basePath))
                            {
                                IWalkFilter filter = AllowAllFilter.ALLOWALLFILTER;
                                // The directory callback does nothing. Directories are created
                                // only as files need them, so empty source directories are not
                                // reproduced in the target.
                                Walk.Traverse(basePath,
                                    filter,
                                    // for each file traversed from that directory
                                    delegate(string filePath)
                                    {
                                        string outputRelativePath = FileUtil.RelativePath(basePath, FileAttributes.Directory, filePath, FileAttributes.Normal);
                                        string outputPath = PathWithCaching.Combine(targetDirectoryPath, outputRelativePath);
                                        // if the file does not already exist, copy it
                                        if (LongPathIO.FileExists(outputPath) == false)
                                        {
                                            string outputDirectory = FileUtil.GetDirectoryName(outputPath);
                                            if (LongPathIO.DirectoryExists(outputDirectory) == false)
                                            {
                                                LongPathIO.CreateDirectory(outputDirectory);
                                            }
                                            // Rechecked after the create call; the file is copied
                                            // only when the directory is really there.
                                            if (LongPathIO.DirectoryExists(outputDirectory))
                                            {
                                                // The overwrite argument is true, but the existence
                                                // check above means only files missing from the
                                                // target reach this call.
                                                LongPathIO.CopyFile(filePath, outputPath, true);
                                            }
                                        }
                                    },
                                    delegate(string directoryPath)
                                    {
                                    });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Malformed XML throws from the XPathDocument constructor, outside the error handling in
        /// Deserialize, so the exception reaches the caller.
        /// </summary>
        internal void Read(TextReader reader)
        {
            XPathDocument xpathDocument = new XPathDocument(reader);
            // "/*" selects the root element, which is taken as the format element. A
            // document with no root element leaves the defaults.
            XPathNodeIterator iterator = xpathDocument.CreateNavigator().Select("/*");

            if (iterator.MoveNext())
            {
                Deserialize(iterator.Current);
            }
        }

        /// <summary>
        /// CloseOutput is false, so disposing the XmlWriter flushes it but leaves the caller's
        /// TextWriter open; the caller keeps ownership of it.
        /// </summary>
        internal void Write(TextWriter writer)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = false;
            settings.Indent = true;

            using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
            {
                xmlWriter.WriteStartDocument();
                Serialize(xmlWriter);
                xmlWriter.WriteEndDocument();
            }
        }

        /// <summary>
        /// Each path must be absolute: the Uri constructor throws UriFormatException for a relative
        /// path. That aborts CopyFormatToStationery before any file is copied.
        /// </summary>
        private List<Uri> DirectoryPathsToUris(string[] directoryPaths)
        {
            List<Uri> result = new List<Uri>();
            foreach (string directoryPath in directoryPaths)
            {
                Uri uri = new Uri(directoryPath);
                result.Add(uri);
            }
            return result;
        }

        /// <summary>
        /// For each ignore path, removes only the first candidate whose local path begins with the
        /// ignore path's, compared case-insensitively. With candidates C:\F\a and C:\F\b and ignore
        /// path C:\F, only C:\F\a is removed. A candidate shorter than the ignore path is compared
        /// whole, so it matches only by being equal.
        /// </summary>
        private void RemoveIgnoredPaths(List<Uri> possiblePaths, List<Uri> ignorePaths)
        {
            foreach (Uri ignorePath in ignorePaths)
            {
                // a trick to take advantage of the Predicate stuff
                Predicate<Uri> comparer = delegate(Uri entry)
                {
                    bool match = false;
                    string entryLocalPath = entry.LocalPath;
                    string ignoreLocalPath = ignorePath.LocalPath;
                    if (entryLocalPath.Length > ignoreLocalPath.Length)
                    {
                        entryLocalPath = entryLocalPath.Remove(ignoreLocalPath.Length);
                    }
                    if (string.Compare(entryLocalPath, ignoreLocalPath, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        match = true;
                    }
                    return match;
                };
                int index = possiblePaths.FindIndex(comparer);
                if (index >= 0)
                {
                    possiblePaths.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Creates the target directory if needed and stops if it still does not exist. Format
        /// files go to the target root and transform files to its Shared subdirectory, and the same
        /// ignore list is applied to both.
        /// </summary>
        public void CopyFormatToStationery(IProgress progress, string stationeryFormatDirectoryPath, params string[] ignoreDirectoryPaths)
        {
            if (LongPathIO.DirectoryExists(stationeryFormatDirectoryPath) == false)
            {
                LongPathIO.CreateDirectory(stationeryFormatDirectoryPath);
            }
            if (LongPathIO.DirectoryExists(stationeryFormatDirectoryPath))
            {
                using (IProgressStep step = progress.CreateStep(2))
                {
                    // convert list of strings to list of uris
                    List<Uri> ignoreUris = DirectoryPathsToUris(ignoreDirectoryPaths);
                    
                    // copy all format files
                    List<Uri> possibleMappedUris;
                    using (IProgressStep uriStep = progress.CreateStep(1))
                    {
                        // Candidates come from the mapper for the scheme root. Their order decides
                        // which copy of a file wins in CopyPossibleFiles.
                        possibleMappedUris = this.mUriMapper.PossibleMappedUris("wwformat:/");
                        RemoveIgnoredPaths(possibleMappedUris, ignoreUris);
                        CopyPossibleFiles(progress, possibleMappedUris, stationeryFormatDirectoryPath);
                    }

                    // copy all transform files
                    using (IProgressStep uriStep = progress.CreateStep(1))
                    {
                        possibleMappedUris = this.mUriMapper.PossibleMappedUris("wwtransform:/");
                        RemoveIgnoredPaths(possibleMappedUris, ignoreUris);
                        string targetDirectoryPath = Path.Combine(stationeryFormatDirectoryPath, FormatLibraryInfo.SharedTransformsDirectoryName);
                        CopyPossibleFiles(progress, possibleMappedUris, targetDirectoryPath);
                    }
                }
            }
        }
    }
}
