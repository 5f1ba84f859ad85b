using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.IO;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Files;


namespace SyveTia.Common.Xsl.Extension
{
    /// <summary>
    /// <para>The File System Extension provides access to the file system.  This extension object
    /// can be accessed from XSLs invoked as part of a NetHelp 15 publish by referring to the
    /// SyveTiaXslExtensionFileSystem namespace.</para>
    ///
    /// <para>See file-system.xml in the distribution for details.</para>
    /// </summary>
    public sealed class FileSystem
    {
        #region Fields

        /// <summary>
        /// Namespace URI for the File System XSL Extension
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-FileSystem";

        #endregion Fields

        #region Private Methods

        /// <summary>
        /// One 32 KB buffer per thread, created lazily and reused by FilesEqual and
        /// AppendFileWithFile; a caller must finish with it before another method on the same
        /// thread takes it.
        /// </summary>
        [ThreadStatic]
        static private byte[] smThreadAlphaByteArray = null;

        /// <summary>
        /// Second per-thread buffer, needed only where two streams are read side by side, as in
        /// FilesEqual.
        /// </summary>
        [ThreadStatic]
        static private byte[] smThreadBetaByteArray = null;

        /// <summary>
        /// Gets the thread-unique instance of a byte array that is shared between all Files instances that 
        /// must also operate on a byte array.  
        /// </summary>
        static private byte[] GetThreadAlphaByteArray()
        {
            // ThreadStatic fields are initialized only on the first thread, so every other thread
            // sees null here and must allocate its own array.
            if (smThreadAlphaByteArray == null)
            {
                smThreadAlphaByteArray = new byte[32768];
            }
            return smThreadAlphaByteArray;
        }

        /// <summary>
        /// <para>
        /// Gets the thread-unique instance of a byte array that is shared between all Files instances that 
        /// must also operate on a byte array.  Note that this array only needs to be used when an 
        /// function needs to compare two arrays simultaneously, otherwise the buffer returned by GetThreadAlphaByteArray()
        /// may be used instead.
        /// </para>
        /// <para>WARNING: It usually better to work on the thread buffer in a one-in, one-out fashion.  If 
        /// you need to keep a copy of what is in the buffer for any reason, you probably want to allocate 
        /// your own byte[].
        /// </para>
        /// </summary>
        static private byte[] GetThreadBetaByteArray()
        {
            if (smThreadBetaByteArray == null)
            {
                smThreadBetaByteArray = new byte[32768];
            }
            return smThreadBetaByteArray;
        }

        /// <summary>
        /// Per-thread char buffer for TranslateFileToEncoding, reused across calls on the same
        /// thread.
        /// </summary>
        [ThreadStatic]
        static private char[] smThreadCharArray = null;

        /// <summary>
        /// Gets the thread-unique instance of a char array that is shared between all Files instances that 
        /// must also operate on a char array.  
        /// </summary>
        static private char[] GetThreadCharArray()
        {
            if (smThreadCharArray == null)
            {
                smThreadCharArray = new char[32768];
            }
            return smThreadCharArray;
        }

        /// <summary>
        /// One Files collection per thread, shared by GetFiles, GetRelativeFiles,
        /// CopyDirectoryFiles and CopyFile; each clears it before and after use, so results must be
        /// serialized before it is cleared.
        /// </summary>
        [ThreadStatic]
        static private Xml.Files.Files smThreadFiles = null;

        /// <summary>
        /// Gets the thread-unique instance of a Files object that is to support any function that must also 
        /// enumerate a list of regular files or directory of regular files .
        /// </summary>
        static private Xml.Files.Files GetThreadFiles()
        {
            if (smThreadFiles == null)
            {
                smThreadFiles = new Xml.Files.Files();
            }
            return smThreadFiles;
        }

        /// <summary>
        /// Logs the failing path and then every message down the InnerException chain, so the root
        /// cause reaches the user log instead of stopping the stylesheet.
        /// </summary>
        private void LogException(string path, Exception exception)
        {
            Log.User.Error(Messages.ErrorProcessingPathFormat(path));

            while (exception != null)
            {
                Log.User.Error(exception.Message);
                exception = exception.InnerException;
            }
        }
        #endregion Private Methods

        #region Public Methods

        #region File System Methods
        /// <summary>
        /// <para>Returns a unique temp path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>none</para>
        /// </summary>
        public String GetTempFileName()
        {
            return SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
        }

        /// <summary>
        /// <para>Returns the full path to the user's temp directory.</para>
        /// <para>XSL Parameters:</para>
        /// <para>none</para>
        /// </summary>
        public String GetTempPath()
        {
            return System.IO.Path.GetTempPath();
        }

        /// <summary>
        /// <para>Returns true if a file or directory is found at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public bool Exists(String path)
        {
            bool answer = false;
            try
            {
                // A file is checked first; a directory is only looked for when no file matches, so
                // either kind counts.
                answer = LongPathIO.FileExists(path);
                if (!answer)
                {
                    answer = LongPathIO.DirectoryExists(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
            return answer;
        }

        /// <summary>
        /// <para>Returns true if a directory is found at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public bool DirectoryExists(String path)
        {
            bool answer = false;
            try
            {
                answer = LongPathIO.DirectoryExists(path);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
            return answer;
        }

        /// <summary>
        /// <para>Returns true if a file is found at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public bool FileExists(String path)
        {
            bool answer = false;
            try
            {
                answer = LongPathIO.FileExists(path);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
            return answer;
        }

        /// <summary>
        /// <para>Creates a directory at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public bool CreateDirectory(String path)
        {
            bool answer = false;
            try
            {
                // Returns true only when this call created the directory; an existing directory,
                // or a failure, gives false.
                if (!DirectoryExists(path))
                {
                    LongPathIO.CreateDirectory(path);
                    answer = true;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
            return answer;
        }

        /// <summary>
        /// <para>Deletes the directory at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public void DeleteDirectory(String path)
        {
            try
            {
                // A directory link is removed as a link only, without walking into it, so the
                // files of the folder it points to are never deleted.
                if (FileUtil.IsDirectoryLink(path))
                {
                    //Don't trust LongPathIO.DeleteDirectory() to delete a directory link that was a result of the Subst command, nor Junctions for that matter.
                    LongPathIO.DeleteDirectory(path);
                    return;
                }

                //Delete files from the directory rather than trust LongPathIO.DeleteDirectory() to traverse and delete for us.
                //We'll also traverse into subdirectories.  We know it is safe to do so, because the above If() checks for directory links (e.g. Subst drives are directory junctions).
                //This consideration is important for Windows 7+ Subst drives. It does not appear to be as much a consideration for XP with earlier versions of .NET.
                foreach (string file in LongPathIO.GetFiles(path))
                {
                    DeleteFile(file);
                }

                foreach (string directory in LongPathIO.GetDirectories(path))
                {
                    DeleteDirectory(directory);
                }

                //Seems to be safe to delete the directory afterward.
                LongPathIO.DeleteDirectory(path, true);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
        }

        /// <summary>
        /// <para>Deletes the file at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public void DeleteFile(String path)
        {
            try
            {
                LongPathIO.DeleteFile(path);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }
        }

        /// <summary>
        /// Walks a file or a whole tree and records each file with its checksum; with an empty
        /// relativeToPath the full path is stored, otherwise the path relative to that anchor.
        /// </summary>
        private void GetFiles(Xml.Files.Files files, string relativeToPath, string path)
        {
            string universalPath;
            if (FileExists(path))
            {

                if (relativeToPath.Length > 0)
                {
                    universalPath = GetRelativeTo(path, relativeToPath);
                }
                else
                {
                    universalPath = path;
                }

                files.AddFile(universalPath, string.Empty, string.Empty, FileUtil.GetChecksum(path), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            else if (DirectoryExists(path))
            {
                foreach (String filePath in LongPathIO.GetFiles(path))
                {
                    if (relativeToPath.Length > 0)
                    {
                        universalPath = GetRelativeTo(filePath, relativeToPath);
                    }
                    else
                    {
                        universalPath = filePath;
                    }

                    files.AddFile(universalPath, string.Empty, string.Empty, FileUtil.GetChecksum(filePath), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                // iterate through the sub directories
                foreach (String directoryPath in LongPathIO.GetDirectories(path))
                {
                    // Subfolders are recursed after the files of the current folder, so entries
                    // come out folder by folder in preorder.
                    GetFiles(files, relativeToPath, directoryPath);
                }
            }
            else
            {
                Log.User.Warn(Strings.FileNotFoundFormat(path));
            }
        }

        /// <summary>
        /// <para>Returns an XPath expression representing the directory tree and files located at the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public XPathNodeIterator GetFiles(String path)
        {
            // The shared per-thread collection may still hold entries from an earlier call, so it
            // is cleared first.
            Xml.Files.Files files = GetThreadFiles();
            files.Clear();

            try
            {
                if (System.IO.Path.IsPathRooted(path))
                {
                    GetFiles(files, string.Empty, path);
                }
                else
                {
                    Log.User.Warn(Messages.AbsolutePathRequiredForGetFilesFormat(path));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
                // On a failure part of the tree may already be recorded; clearing returns an empty
                // result rather than a partial one.
                files.Clear();
            }
            // The result is built from a serialized copy before the shared collection is cleared
            // again, so clearing does not empty the returned nodes.
            XPathNodeIterator results = files.SerializeToXPathDocument().CreateNavigator().Select("/");
            files.Clear();

            return results;
        }

        /// <summary>
        /// <para>Returns an XPath expression representing the directory tree (at the given path) and the relative 
        /// file names (relative to the given path) .</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public XPathNodeIterator GetRelativeFiles(String path)
        {
            Xml.Files.Files files = GetThreadFiles();
            files.Clear();

            try
            {
                if (System.IO.Path.IsPathRooted(path))
                {
                    // GetRelativeTo treats its anchor as a file, so a made-up file name inside the
                    // folder makes paths come out relative to the folder itself, e.g. C:\a\b\c.htm
                    // against C:\a\dummy.component gives b\c.htm.
                    GetFiles(files, path + @"\dummy.component", path);// This the qualified the relative path so we have enough data to support GetRelativeTo() inside GetFiles()
                }
                else
                {
                    Log.User.Warn(Messages.AbsolutePathRequiredForGetFilesFormat(path));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
                files.Clear();
            }
            XPathNodeIterator results = files.SerializeToXPathDocument().CreateNavigator().Select("/");
            files.Clear();

            return results;
        }

        /// <summary>
        /// Performs a preorder copy of sourceDirectoryPath to destinationDirectoryPath.
        /// </summary>
        /// <param name="copiedFiles">The Files collection that will contain the info about the directories and
        /// files copied.</param>
        /// <param name="sourceDirectoryPath">The absolute path of the directory whose contents are to be copied.</param>
        /// <param name="destinationDirectoryPath">The path that will contain the copied contents of
        /// sourceDirectoryPath.</param>
        private void CopyDirectoryFiles(Xml.Files.Files copiedFiles, String sourceDirectoryPath, String destinationDirectoryPath)
        {
            try
            {
                // Copying a folder onto itself is skipped and reported as a missing source, which
                // also prevents endless recursion.
                if (sourceDirectoryPath != destinationDirectoryPath && LongPathIO.DirectoryExists(sourceDirectoryPath))
                {
                    if (!LongPathIO.DirectoryExists(destinationDirectoryPath))
                    {
                        LongPathIO.CreateDirectory(destinationDirectoryPath);
                    }

                    string destinationPath;
                    foreach (string sourcePath in LongPathIO.GetFiles(sourceDirectoryPath))
                    {
                        destinationPath = PathWithCaching.Combine(destinationDirectoryPath, System.IO.Path.GetFileName(sourcePath));
                        // An existing read-only target would make the overwrite fail, so the flag
                        // is cleared first.
                        if (LongPathIO.FileExists(destinationPath))
                        {
                            FileUtil.UnsetReadOnly(destinationPath);
                        }
                        CopySingleFileWithRetry(sourcePath, destinationPath);
                        // The copy takes the source attributes, so read-only is cleared again to
                        // keep later overwrites and deletes working.
                        FileUtil.UnsetReadOnly(destinationPath);

                        copiedFiles.AddFile(destinationPath, string.Empty, string.Empty, FileUtil.GetChecksum(destinationPath), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        // Each copied file records its source and the source checksum as a
                        // dependency, so later runs can tell whether the copy is stale.
                        copiedFiles[destinationPath].Dependencies.AddDependency(sourcePath, FileUtil.GetChecksum(sourcePath), string.Empty, string.Empty);
                    }

                    foreach (string subDirectoryPath in LongPathIO.GetDirectories(sourceDirectoryPath))
                    {
                        destinationPath = PathWithCaching.Combine(destinationDirectoryPath, System.IO.Path.GetFileName(subDirectoryPath));
                        CopyDirectoryFiles(copiedFiles, subDirectoryPath, destinationPath);
                    }
                }
                else
                {
                    Log.User.Warn(Strings.DirectoryNotFoundFormat(sourceDirectoryPath));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The same exception is logged under both paths because it may come from either
                // side.
                LogException(sourceDirectoryPath, e);
                LogException(destinationDirectoryPath, e);
            }
        }

        /// <summary>
        /// <para>Returns an XPath expression representing the set of files resulting from performing a recursive copy operation.
        /// The arguements indicate the root sourceDirectoryPath directory that will be exactly recursively copied to the
        /// root destinationDirectoryPath.</para>
        /// <para>XSL Parameters:</para>
        /// <para>sourceDirectoryPath - an absolute path</para>
        /// <para>destinationDirectoryPath - an absolute path</para>
        /// </summary>
        public XPathNodeIterator CopyDirectoryFiles(String sourceDirectoryPath, String destinationDirectoryPath)
        {
            Xml.Files.Files copiedFiles = GetThreadFiles();
            copiedFiles.Clear();

            try
            {
                if (System.IO.Path.IsPathRooted(sourceDirectoryPath) && System.IO.Path.IsPathRooted(destinationDirectoryPath))
                {
                    CopyDirectoryFiles(copiedFiles, sourceDirectoryPath, destinationDirectoryPath);
                }
                else
                {
                    Log.User.Warn(Messages.AbsolutePathsRequiredForCopyFilesFormat(sourceDirectoryPath, destinationDirectoryPath));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(sourceDirectoryPath, e);
                LogException(destinationDirectoryPath, e);
                copiedFiles.Clear();
            }
            XPathNodeIterator results = copiedFiles.SerializeToXPathDocument().CreateNavigator().Select("/");
            copiedFiles.Clear();

            return results;
        }

        /// <summary>
        /// <para>Returns list of processes using a given file.</para>
        /// <para>paramPath - an absolute path to a file that you want to open using File.Open()</para>
        /// </summary>
        private static void ReportProcessesUsingFile(string paramPath)
        {
            try
            {
                List<Process> processes = SyveTia.Common.Windows.DetectOpenFiles.GetProcessesUsingFile(paramPath);

                if (processes.Count > 0)
                {
                    // Diagnostic only; it lists which processes hold the file open after the last
                    // copy retry has failed.
                    Log.User.Warn(String.Format(@"{0} processes using {1}:", processes.Count, paramPath));

                    foreach (Process process in processes)
                    {
                        // Modules[0] is the main module, so its FileName is the executable path.
                        Log.User.Warn(process.Modules[0].FileName);
                    }
                }
            }
            catch
            {
                Log.User.Warn(String.Format("Unable to determine processes using {0}", paramPath));
            }
        }

        /// <summary>
        /// <para>Returns a boolean indicator whether the sourceFile was successfully copied to destinationFile.</para>
        /// <para>XSL Parameters:</para>
        /// <para>sourceFile - an absolute path</para>
        /// <para>destinationFile - an absolute path</para>
        /// </summary>
        private bool CopySingleFileWithRetry(string sourcePath, string destinationPath)
        {
            bool number_copied = false;

            // Five attempts 50 ms apart cover short-lived locks such as scanners or indexers
            // holding the file; the fifth failure is logged and rethrown to the caller.
            int numberOfTries = 5; //let's try files 5 times
            while (!number_copied)
            {
                try
                {
                    LongPathIO.CopyFile(sourcePath, destinationPath, true);
                    number_copied = true;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    numberOfTries--;

                    if (numberOfTries > 0)
                    {
                        Log.User.Warn(string.Format("Retrying failed copy file operation from {0} to {1}.", sourcePath, destinationPath));
                        Thread.Sleep(50);
                    }
                    else if (numberOfTries == 0)
                    {
                        Log.User.Error(string.Format("Error during copy file operation from {0} to {1}.", sourcePath, destinationPath));

                        LogException(string.Format("Copying {0} to {1}", sourcePath, destinationPath), e);
                        ReportProcessesUsingFile(sourcePath);
                        ReportProcessesUsingFile(destinationPath);
                        // Rethrown so the public caller logs it and clears its partial result; in
                        // practice this method never returns false.
                        throw;
                    }
                }
            }
            return number_copied;
        }

        /// <summary>
        /// <para>Returns the element node representing the destination file that was copied.</para>
        /// <para>XSL Parameters:</para>
        /// <para>sourceFile - an absolute path</para>
        /// <para>destinationFile - an absolute path</para>
        /// </summary>
        public XPathNodeIterator CopyFile(String sourcePath, String destinationPath)
        {
            Xml.Files.Files copiedFiles = GetThreadFiles();
            copiedFiles.Clear();

            try
            {
                // Source and destination must differ and both be rooted; otherwise only a warning
                // is logged and an empty result returned.
                if (sourcePath != destinationPath && System.IO.Path.IsPathRooted(sourcePath) && System.IO.Path.IsPathRooted(destinationPath))
                {
                    if (LongPathIO.FileExists(sourcePath))
                    {
                        // When the destination is a folder, the file keeps its own name inside it,
                        // e.g. C:\s\a.css to C:\out gives C:\out\a.css.
                        if (LongPathIO.DirectoryExists(destinationPath))
                        {
                            string destinationFilePath = PathWithCaching.Combine(destinationPath, System.IO.Path.GetFileName(sourcePath));
                            if (LongPathIO.FileExists(destinationFilePath))
                            {
                                FileUtil.UnsetReadOnly(destinationFilePath);
                            }
                            CopySingleFileWithRetry(sourcePath, destinationFilePath);
                            FileUtil.UnsetReadOnly(destinationFilePath);

                            copiedFiles.AddFile(destinationFilePath, string.Empty, string.Empty, FileUtil.GetChecksum(destinationFilePath), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                            copiedFiles[destinationFilePath].Dependencies.AddDependency(sourcePath, FileUtil.GetChecksum(sourcePath), string.Empty, string.Empty);
                        }
                        else
                        {
                            //Even if the file exists, copying to it will blow it away.  This didn't seem like the best option, but that's the way it was both before and after
                            //try-catch logic was added.
                            if (LongPathIO.FileExists(destinationPath))
                            {
                                FileUtil.UnsetReadOnly(destinationPath);
                                CopySingleFileWithRetry(sourcePath, destinationPath);
                                FileUtil.UnsetReadOnly(destinationPath);
                            }
                            else
                            {
                                // A missing parent folder is created so copying to a new path
                                // inside a new folder works.
                                string destinationDirectory = FileUtil.GetDirectoryName(destinationPath);
                                if (!LongPathIO.DirectoryExists(destinationDirectory))
                                {
                                    LongPathIO.CreateDirectory(destinationDirectory);
                                }
                                CopySingleFileWithRetry(sourcePath, destinationPath);
                                FileUtil.UnsetReadOnly(destinationPath);
                            }
                            copiedFiles.AddFile(destinationPath, string.Empty, string.Empty, FileUtil.GetChecksum(destinationPath), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                            copiedFiles[destinationPath].Dependencies.AddDependency(sourcePath, FileUtil.GetChecksum(sourcePath), string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        Log.User.Warn(Strings.FileNotFoundFormat(sourcePath));
                    }
                }
                else
                {
                    Log.User.Warn(Messages.AbsolutePathsRequiredForCopyFilesFormat(sourcePath, destinationPath));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(sourcePath, e);
                LogException(destinationPath, e);
                // On a failure the partial entry is dropped so the stylesheet gets an empty
                // result.
                copiedFiles.Clear();
            }
            XPathNodeIterator results = copiedFiles.SerializeToXPathDocument().CreateNavigator().Select("/");
            copiedFiles.Clear();

            return results;
        }

        /// <summary>
        /// <para>Returns a boolean indicator whether the two paths given reference files whose content are bit-wise identical.</para>
        /// <para>XSL Parameters:</para>
        /// <para>alphaPath - an absolute path</para>
        /// <para>betaPath - an absolute path</para>
        /// </summary>
        public bool FilesEqual(String alphaPath, String betaPath)
        {
            bool answer = false;

            try
            {
                System.IO.FileInfo fileInfo_a = new System.IO.FileInfo(alphaPath);
                System.IO.FileInfo fileInfo_b = new System.IO.FileInfo(betaPath);

                // Different lengths, or a missing file, give false at once without reading any
                // content.
                if (fileInfo_a.Exists && fileInfo_b.Exists && fileInfo_a.Length == fileInfo_b.Length)
                {
                    using (FileStream fileStream_a = new FileStream(alphaPath, FileMode.Open, FileAccess.Read, FileShare.Read, 32768))
                    {
                        using (FileStream fileStream_b = new FileStream(betaPath, FileMode.Open, FileAccess.Read, FileShare.Read, 32768))
                        {
                            byte[] alpha = GetThreadAlphaByteArray();
                            byte[] beta = GetThreadBetaByteArray();

                            int alphaCount;
                            int betaCount;
                            bool match = true;

                            while (match)
                            {
                                // Read may return fewer bytes than asked even before the end of
                                // the stream; unequal counts are then treated as a mismatch
                                // although the files are equal in length.
                                alphaCount = fileStream_a.Read(alpha, 0, alpha.Length);
                                betaCount = fileStream_b.Read(beta, 0, beta.Length);

                                // Both files have the same length, so both reach the end on the
                                // same pass when the counts stay equal.
                                if (alphaCount == 0 || betaCount == 0)
                                {
                                    break; // We're done
                                }

                                if (alphaCount == betaCount)
                                {
                                    for (int i = 0; i < alphaCount; i++)
                                    {
                                        if (alpha[i] != beta[i]) // Just compare the bytes.
                                        {
                                            match = false; // At least on byte didn't match, so we're out of here!
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    match = false; // Arg, the end of one file came before the other!
                                }
                            }

                            answer = match;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(alphaPath, e);
                LogException(betaPath, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns a boolean indicator whether the append operation was successful.</para>
        /// <para>XSL Parameters:</para>
        /// <para>targetPath - an absolute path to the file that will be appended and returned, unless the appended operation fails.</para>
        /// <para>sourcePath - an absolute path to the file whose content is to be appended to the content of the targetPath file.</para>
        /// </summary>
        public bool AppendFileWithFile(String targetPath, String sourcePath)
        {
            bool answer = false;

            try
            {
                System.IO.FileInfo fileInfo_target = new System.IO.FileInfo(targetPath);
                System.IO.FileInfo fileInfo_source = new System.IO.FileInfo(sourcePath);

                // Appending a file to itself is refused by comparing full paths, since it would
                // keep reading the data it writes; a missing source gives false.
                if (!fileInfo_target.FullName.Equals(fileInfo_source.FullName) && fileInfo_source.Exists)
                {
                    byte[] thread = GetThreadAlphaByteArray();
                    // Append mode creates the target if it does not exist and opens it exclusively
                    // during the copy.
                    using (FileStream fileStream_target = new FileStream(targetPath, FileMode.Append, FileAccess.Write, FileShare.None, thread.Length))
                    {
                        using (FileStream fileStream_source = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read, thread.Length))
                        {

                            int read = fileStream_source.Read(thread, 0, thread.Length);
                            while (read > 0)
                            {
                                fileStream_target.Write(thread, 0, read);
                                read = fileStream_source.Read(thread, 0, thread.Length);
                            }

                            answer = true;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(targetPath, e);
                LogException(sourcePath, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the directory portion of the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// </summary>
        public string GetDirectoryName(String path)
        {
            String answer = string.Empty;

            try
            {

                // Every path helper below returns an empty string for an invalid path instead of
                // throwing.
                if (FileUtil.IsPathValid(path))
                {
                    answer = FileUtil.GetDirectoryName(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)

            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the file name (without the directory portion) of the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// </summary>
        public string GetFileName(String path)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = System.IO.Path.GetFileName(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)

            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the extension of the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// </summary>
        public string GetExtension(String path)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = System.IO.Path.GetExtension(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)

            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the file name without the directory or extension of the given path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// </summary>
        public string GetFileNameWithoutExtension(String path)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = System.IO.Path.GetFileNameWithoutExtension(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)

            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the given path with the given extension replacing any file extension already present.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>extension - the new file extension to apply</para>
        /// </summary>
        public string GetWithExtensionReplaced(String path, String extension)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = System.IO.Path.ChangeExtension(path, extension);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)

            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        private String CombineComponents(String path, params String[] components)
        {
            // An empty workingPath means failure; any component that cannot be combined empties
            // it, so the whole result is empty rather than partly combined.
            string workingPath = string.Empty;
            string newPath = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    workingPath = path;

                    foreach (String component in components)
                    {
                        try
                        {
                            // A rooted component drops everything combined before it, as with
                            // Path.Combine.
                            workingPath = PathWithCaching.Combine(workingPath, component);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            LogException(component, e);

                            workingPath = string.Empty;
                            break;
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            if (workingPath.Length > 0)
            {
                // Only rooted results are canonicalized, e.g. C:\a\b\..\c becomes C:\a\c; relative
                // results keep their .. parts because there is no base to resolve them against.
                if (System.IO.Path.IsPathRooted(workingPath))
                {
                    newPath = FileUtil.Canonicalize(workingPath); // to remove the .. stuff
                }
                else
                {
                    newPath = workingPath;
                }
            }
            return newPath;
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component)
        {
            // Fixed-arity overloads exist because XSLT extension calls are matched by argument
            // count and cannot pass a params array.
            return CombineComponents(path, component);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2)
        {
            return CombineComponents(path, component1, component2);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3)
        {
            return CombineComponents(path, component1, component2, component3);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4)
        {
            return CombineComponents(path, component1, component2, component3, component4);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4, String component5)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4,
                              String component5, String component6)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5, component6);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4,
                              String component5, String component6, String component7)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5, component6, component7);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4,
                                     String component5, String component6, String component7, String component8)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5, component6, component7, component8);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4,
                              String component5, String component6, String component7, String component8, String component9)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5, component6, component7, component8, component9);
        }

        /// <summary>
        /// <para>Returns the combined path.  If the combined path is rooted, the combined path will contain the
        /// combination of the given path and given path components, after eliminating redundancy introduced by 
        /// relative references (e.g. that would occur if using "...\dir\..").  If the path components, when combined 
        /// with the given path, results in an absolute path, the combined path will be non-rooted.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - a relative or absolute path</para>
        /// <para>component - a relative or absolute path</para>
        /// </summary>
        public String Combine(String path, String component1, String component2, String component3, String component4,
                              String component5, String component6, String component7, String component8, String component9, String component10)
        {
            return CombineComponents(path, component1, component2, component3, component4, component5, component6, component7, component8, component9, component10);
        }

        /// <summary>
        /// <para>Returns a calculated checksum for the file at the given path.  If the checksum fails to be calculated 
        /// or the file doesn't exist, an empty string is returned.  See FileUtil.GetChecksum()</para>
        /// <para>XSL Parameters:</para>
        /// <para>path -  a path</para>
        /// </summary>
        public String GetChecksum(String path)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = FileUtil.GetChecksum(path);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns true if historical records of the given path with a locally calculated checksum are
        /// up-to-date, given the "proposed" checksum.  If the proposed checksum is newer than the known
        /// historical checksums, it is up-to-date and the path must be updated.
        /// </para>
        /// <para>XSL Parameters:</para>
        /// <para>path - the path to have their historical data inspected</para>
        /// <para>checksum - the proposed checksum that represents a more up-to-date version of the content at the supplied path.  If the checksum is empty, this function returns false.</para>
        /// </summary>
        public bool ChecksumUpToDate(String path, String checksum)
        {
            bool answer = false;

            try
            {
                if (FileUtil.IsPathValid(path))
                {
                    answer = FileUtil.ChecksumUpToDate(path, checksum);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns a representation of the path that is relative to the given 
        /// anchorPath.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - any path</para>
        /// <para>anchorPath - an absolute path</para>
        /// </summary>
        public String GetRelativeTo(String path, String anchorPath)
        {
            string answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(path) && FileUtil.IsPathValid(anchorPath))
                {
                    // Both paths are treated as files (FileAttributes.Normal), so the anchor's
                    // file name is ignored and the result is relative to the anchor's folder.
                    answer = FileUtil.RelativePath(anchorPath, FileAttributes.Normal, path, FileAttributes.Normal);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Returns a representation of the relative path that is expanded
        /// to be absolute, based on the given referencePath.  If the existing
        /// relativePath is already absolute, a new relative path is created
        /// that is relative to its current absolute location.</para>
        /// <para>XSL Parameters:</para>
        /// <para>relativePath - any path, typically a relative path</para>
        /// <para>referencePath - an existing absolute path anchor</para>
        /// </summary>
        public String GetAbsoluteFrom(String relativePath, String referencePath)
        {
            String answer = string.Empty;

            try
            {
                if (FileUtil.IsPathValid(referencePath) && FileUtil.IsPathValid(relativePath))
                {
                    answer = FileUtil.GetAbsoluteFrom(relativePath, referencePath, FileAttributes.Normal);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(relativePath, e);
            }

            return answer;

        }

        /// <summary>
        /// <para>Returns a representation of the file name path component that 
        /// contains characters that are allowable for a file name.  A file name
        /// does not contain a directory path.</para>
        /// <para>XSL Parameters:</para>
        /// <para>fileNameSeed - any string</para>
        /// </summary>
        public String MakeValidFileName(String fileNameSeed)
        {
            return FileUtil.MakeValidFileName(fileNameSeed);
        }

        /// <summary>
        /// <para>Returns the basename of the given path, including the file 
        /// extension.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public String GetBaseName(String path)
        {
            return FileUtil.GetBaseName(path);
        }

        /// <summary>
        /// <para>Converts the given path to a file name that is not obfuscated using
        /// the DOS 8.3 naming convention for legacy applications.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public String GetLongPathName(String path)
        {
            string answer = String.Empty;

            try
            {
                answer = FileUtil.GetLongPathName(path);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            return answer;
        }

        /// <summary>
        /// <para>Converts the given path to a file name that is obfuscated using
        /// the DOS 8.3 naming convention for legacy applications.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// </summary>
        public String GetShortPathName(String path)
        {
            String answer = string.Empty;

            try
            {
                answer = FileUtil.GetShortPathName(path);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                LogException(path, e);
            }

            return answer;
        }


        /// <summary>
        /// <para>Applies a transformation to the given file path using the supplied encoding strings.</para>
        /// <para>XSL Parameters:</para>
        /// <para>path - an absolute path</para>
        /// <para>fileEncodingStrings - array of strings with source and destination encoding strings.</para>
        /// </summary>
        public void TranslateFileToEncoding(String sourceFilePath, String sourceFileEncodingName, String destinationFilePath, String destinationFileEncodingName)
        {
            // UTF-8 is the fallback for either side when the encoding name is not known to
            // Encoding.GetEncoding.
            Encoding sourceFileEncoding = Encoding.UTF8;
            Encoding destinationFileEncoding = Encoding.UTF8;

            try
            {
                sourceFileEncoding = Encoding.GetEncoding(sourceFileEncodingName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                Log.User.Warn(Strings.InvalidEncodingFormat(sourceFileEncodingName));
                Log.User.Warn(Strings.UsingDefaultEncodingFormat(sourceFileEncoding.EncodingName));
            }

            try
            {
                destinationFileEncoding = Encoding.GetEncoding(destinationFileEncodingName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                Log.User.Warn(Strings.InvalidEncodingFormat(destinationFileEncodingName));
                Log.User.Warn(Strings.UsingDefaultEncodingFormat(destinationFileEncoding.EncodingName));
            }

            try
            {
                // The reader may detect a byte-order mark and use it instead of the named source
                // encoding.
                using (StreamReader reader = new StreamReader(sourceFilePath, sourceFileEncoding))
                {
                    // The destination is overwritten, not appended; with destination UTF-8 a
                    // byte-order mark is written.
                    using (StreamWriter writer = new StreamWriter(destinationFilePath, false, destinationFileEncoding, 32768))
                    {
                        char[] charThread = GetThreadCharArray();
                        int count = reader.ReadBlock(charThread, 0, charThread.Length);
                        while (count > 0)
                        {
                            writer.Write(charThread, 0, count);
                            count = reader.ReadBlock(charThread, 0, charThread.Length);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // A failure is only warned about; the destination may be left partly written.
                Log.User.Warn(Messages.TranslateFileToEncodingFailedFormat(
                  sourceFilePath, sourceFileEncodingName,
                  destinationFilePath, destinationFileEncodingName));

                while (e != null)
                {
                    Log.User.Warn(e.Message);
                    e = e.InnerException;
                }
            }
        }
        #endregion File System Methods
        #endregion Public Methods
    } // class FileSystem
}// namespace SyveTia.Common.Xsl.Extension
