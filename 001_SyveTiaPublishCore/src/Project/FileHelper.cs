using System;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Logging;

namespace SyveTia.Publish.Core.Project
{
    /// <summary>
    /// Directory helpers built on LongPathIO.
    /// </summary>
    static class FileHelper
    {
        /// <summary>
        /// Copies the contents of the source directory to the destination directory
        /// </summary>
        /// <remarks>
        /// When the <em>recurse</em> parameter is false, the subdirectories are not copied.
        /// </remarks>
        /// <exception cref="DirectoryNotFoundException">Thrown when the source directory does not exist</exception>
        public static void CopyDirectory(string sourcePath, string destinationPath, bool recurse, IProgress progress)
        {
            // Directory.GetFiles, in particular, will silently return an empty
            // array rather than throwing DirectoryNotFoundException when the
            // directory does not exist.
            if (!LongPathIO.DirectoryExists(sourcePath))
            {
                throw new DirectoryNotFoundException(sourcePath);
            }

            // Create the destination directory if it does not already exist
            if (!LongPathIO.DirectoryExists(destinationPath))
            {
                LongPathIO.CreateDirectory(destinationPath);
            }

            // One progress unit for the files and, when recursing, one for the subdirectories.
            int itemCount = (recurse) ? 2 : 1;
            using (progress.CreateStep(itemCount))
            {

                // Copy files in the source directory to the destination
                string[] sourceFiles = LongPathIO.GetFiles(sourcePath);
                using (progress.CreateStep(sourceFiles.Length))
                {
                    foreach (string sourceFilePath in sourceFiles)
                    {
                        using (progress.CreateStep(1))
                        {
                            // On abort, the method returns early, leaves a partly copied tree and
                            // does not copy the directory times.
                            if (progress.Abort)
                                return;

                            // Source file path is source + file name (e.g. C:\work\demo/image.jpg)
                            //
                            // Destination file path is destination path + file name (e.g. G:\content/image.jpg)

                            string destinationFilePath = Path.Combine(destinationPath, Path.GetFileName(sourceFilePath));

                            // Existing destination files are overwritten.
                            LongPathIO.CopyFile(sourceFilePath, destinationFilePath, true);
                        }
                    }
                }

                if (recurse)
                {
                    // For each subdirectory in the source directory, recurse into it

                    string[] sourceSourceDirs = LongPathIO.GetDirectories(sourcePath);
                    using (progress.CreateStep(sourceSourceDirs.Length))
                    {
                        foreach (string subSourcePath in sourceSourceDirs)
                        {
                            if (progress.Abort)
                                return;

                            // Source directory path is source + folder name (e.g. C:\work/demo/assets);
                            // there is no '/' at the end

                            // Destination directory path is destination + folder name (e.g. G:\content/assets)

                            string subDestinationPath = Path.Combine(destinationPath, Path.GetFileName(subSourcePath));

                            // Each subdirectory opens its own nested progress steps inside the
                            // parent's unit.
                            CopyDirectory(subSourcePath, subDestinationPath, recurse, progress);
                        }
                    }
                }
            }

            // Times are copied after the contents, so writing files does not change the
            // destination's last write time afterwards.
            try
            {
                LongPathIO.SetCreationTimeUtc(destinationPath, LongPathIO.GetCreationTimeUtc(sourcePath));
                LongPathIO.SetLastWriteTimeUtc(destinationPath, LongPathIO.GetLastWriteTimeUtc(sourcePath));
            }
            catch (System.IO.IOException)
            {
                // Setting the directory times can fail on some destination
                // devices.  Not setting these values is not a big deal.
            }
            catch (PlatformNotSupportedException)
            {
                // Setting the directory times can fail on some destination
                // devices.  Not setting these values is not a big deal.
            }
        }

        /// <summary>
        /// Clears the given attribute flags on the directory and, when recurse is set, on
        /// everything below it.
        /// </summary>
        public static void RemoveDirectoryAttributes(string dirPath, FileAttributes fileAttributes, bool recurse)
        {
            if (!LongPathIO.DirectoryExists(dirPath))
            {
                throw new DirectoryNotFoundException(dirPath);
            }

            FileAttributes currentAttr = LongPathIO.GetFileAttributes(dirPath);
            // Only the given flags are cleared; other attributes are kept.
            LongPathIO.SetFileAttributes(dirPath, currentAttr & ~(fileAttributes));

            // Directory links have their own flag cleared but are not entered.
            if (!recurse || SyveTia.Common.FileUtil.IsDirectoryLink(dirPath))
                return;

            foreach (string subDirPath in LongPathIO.GetDirectories(dirPath))
            {
                RemoveDirectoryAttributes(subDirPath, fileAttributes, recurse);
            }

            foreach (string filePath in LongPathIO.GetFiles(dirPath))
            {
                FileAttributes thisFilesAtt = LongPathIO.GetFileAttributes(filePath);
                LongPathIO.SetFileAttributes(filePath, thisFilesAtt & ~(fileAttributes));
            }
        }
    }
}
