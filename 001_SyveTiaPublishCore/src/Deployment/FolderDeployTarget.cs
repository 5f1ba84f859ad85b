using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Handles delivering and cleaning output to a folder.
	/// </summary>
	public class FolderDeployTarget : DeployTargetBase
	{
		private readonly string mDeployDirectoryPath;
		private readonly DeployScope mScope;

		/// <summary>
		/// Initializes a folder deployment target.
		/// </summary>
		/// <param name="configuration">The deployment directory path.</param>
		public FolderDeployTarget(string configuration)
		{
			// This constructor always deploys and cleans everything, so the whole destination
			// folder is owned.
			mDeployDirectoryPath = configuration;
			mScope = DeployScope.Everything;
		}

		/// <summary>
		/// Initializes a folder deployment target from the specified setting.
		/// </summary>
		/// <param name="setting">The specified setting.</param>
		/// <exception cref="ArgumentNullException">Thrown if setting is null.</exception>
		public FolderDeployTarget(FolderDeploySetting setting)
			: this(setting, DeployScope.Everything)
		{
		}

		/// <summary>
		/// Initializes a folder deployment target from the specified setting and deployment scope.
		/// </summary>
		/// <param name="setting">The specified setting.</param>
		/// <param name="scope">How much of the published project is to be deployed.</param>
		/// <exception cref="ArgumentNullException">Thrown if setting is null.</exception>
		public FolderDeployTarget(FolderDeploySetting setting, DeployScope scope)
		{
			if (setting == null)
			{
				throw new ArgumentNullException("setting", "Setting can not be null");
			}

			mDeployDirectoryPath = setting.Configuration;
			mScope = scope;
		}

		#region IDeployTarget Members

		/// <summary>
		/// Cleans the output to a specified directory.
		/// </summary>
		/// <param name="progress">The progress window.</param>
		/// <param name="formatTarget">The FormatTarget that needs to be deployed.</param>
		/// <returns>Whether or not output clean succeeded.</returns>
		public override bool Clean(IProgress progress, FormatTarget formatTarget)
		{
			if (mScope == DeployScope.Everything)
			{
				// A full deploy owns the destination outright, so it is cleared before
				// the new output is written.
				return CleanAll();
			}

			// A slice deploy only removes the files of its own slice, so everything
			// else in the destination is left untouched.
			return CleanSlice(formatTarget);
		}

		/// <summary>
		/// Delivers the output to a output folder.
		/// </summary>
		/// <param name="progress">The progress window.</param>
		/// <param name="formatTarget">The FormatTarget that needs to be deployed.</param>
		/// <returns>Whether or not output delivery succeeded.</returns>
		public override bool Deploy(IProgress progress, FormatTarget formatTarget)
		{
			if (mScope == DeployScope.Everything)
			{
				return DeployAll(progress, formatTarget);
			}

			return DeploySlice(progress, formatTarget);
		}

		#endregion

		#region Deploy

		/// <summary>
		/// Delivers every file recorded for the format target.
		/// </summary>
		private bool DeployAll(IProgress progress, FormatTarget formatTarget)
		{
			bool success = false;

			try
			{
				// Creating the root first lets an empty file list still leave the destination
				// folder in place.
				if (!LongPathIO.DirectoryExists(mDeployDirectoryPath))
				{
					LongPathIO.CreateDirectory(mDeployDirectoryPath);
				}

				using (IProgressStep localDeploySetp = progress.CreateStep(2))
				{
					List<FileInfoEntry> filesToCopy;
					using (progress.CreateStep(1))
					{
						localDeploySetp.Status = Strings.RetrieveFileList;
						filesToCopy = GetFiles(formatTarget);
					}

					// The count includes listed files that no longer exist; those are skipped
					// below without an error.
					Log.User.Info(string.Format("Deploying {0} file(s) to \"{1}\" (folder transport, scope: {2}).", filesToCopy.Count, mDeployDirectoryPath, DeployScopeLabel(mScope)));

					using (progress.CreateStep(filesToCopy.Count))
					{
						string rootOutputPath = formatTarget.OutputPath;
						foreach (FileInfoEntry entry in filesToCopy)
						{
							using (progress.CreateStep(1))
							{
								string path = entry.Path;
								if (LongPathIO.FileExists(path))
								{
									string relativePath = FileUtil.RelativePath(rootOutputPath, FileAttributes.Directory, path, FileAttributes.Normal);
									CopyOne(path, relativePath, localDeploySetp);
								}
							}
						}
					}
				}

				success = true;
			}
			catch (Exception ex)
			{
				StringBuilder errorMsgBuilder = new StringBuilder();
				errorMsgBuilder.AppendFormat("{0}\r\n\t{1}", ErrorStrings.DeployFailed, ex.Message);
				Log.User.Error(errorMsgBuilder.ToString());
			}

			return success;
		}

		/// <summary>
		/// Delivers only the files of the requested scope.
		/// </summary>
		private bool DeploySlice(IProgress progress, FormatTarget formatTarget)
		{
			bool success = false;

			try
			{
				if (!LongPathIO.DirectoryExists(mDeployDirectoryPath))
				{
					LongPathIO.CreateDirectory(mDeployDirectoryPath);
				}

				using (IProgressStep localDeploySetp = progress.CreateStep(2))
				{
					List<DeploymentSlice.SliceFileEntry> filesToCopy;
					using (progress.CreateStep(1))
					{
						localDeploySetp.Status = Strings.RetrieveFileList;
						DeploymentSlice slice = new DeploymentSlice(formatTarget);
						filesToCopy = slice.GetSliceFiles(mScope);
					}

					Log.User.Info(string.Format("Deploying {0} file(s) to \"{1}\" (folder transport, scope: {2}).", filesToCopy.Count, mDeployDirectoryPath, DeployScopeLabel(mScope)));

					using (progress.CreateStep(filesToCopy.Count))
					{
						foreach (DeploymentSlice.SliceFileEntry entry in filesToCopy)
						{
							using (progress.CreateStep(1))
							{
								// Files that were recorded but have since gone from disk are
								// skipped, not treated as errors.
								if (LongPathIO.FileExists(entry.SourcePath))
								{
									CopyOne(entry.SourcePath, entry.RelativePath, localDeploySetp);
								}
							}
						}
					}
				}

				success = true;
			}
			catch (Exception ex)
			{
				StringBuilder errorMsgBuilder = new StringBuilder();
				errorMsgBuilder.AppendFormat("{0}\r\n\t{1}", ErrorStrings.DeployFailed, ex.Message);
				Log.User.Error(errorMsgBuilder.ToString());
			}

			return success;
		}

		#endregion

		#region Clean

		/// <summary>
		/// Removes everything in the deployment folder.
		/// </summary>
		private bool CleanAll()
		{
			bool success = false;

			Log.User.Info(Strings.CleaningDestinationFolderFormat(mDeployDirectoryPath));

			if (LongPathIO.DirectoryExists(mDeployDirectoryPath))
			{
				bool canBeDeleted = false;

				try
				{
					// The check runs before any deletion; if it throws, canBeDeleted stays false
					// and the log says nothing was deleted.
					FileUtil.CheckDirectoryContentsCanBeDeleted(mDeployDirectoryPath, false);
					canBeDeleted = true;

					FileUtil.DeleteDirectoryContents(mDeployDirectoryPath, false, true, true);
					success = true;
				}
				catch (Exception ex)
				{
					StringBuilder errorMsgBuilder = new StringBuilder();
					errorMsgBuilder.AppendFormat("{0}\r\n\t{1}", ErrorStrings.CleanDeployFailed, ex.Message);

					if (!canBeDeleted)
					{
						errorMsgBuilder.AppendFormat("\r\n\t{0}", ErrorStrings.CleanDeployNothingDeleted);
					}

					Log.User.Error(errorMsgBuilder.ToString());
					success = false;
				}
			}
			else
			{
				//Deployment folder does not exist. Clean is successful.
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Removes only the files of the requested scope and, for the groups scope, the group
		/// knowledge zips, so a deployment to a shared directory does not wipe the other slice's output.
		/// </summary>
		private bool CleanSlice(FormatTarget formatTarget)
		{
			bool success = false;

			Log.User.Info(Strings.CleaningDestinationFolderFormat(mDeployDirectoryPath));

			if (!LongPathIO.DirectoryExists(mDeployDirectoryPath))
			{
				// Nothing has been deployed yet, so there is nothing of this slice to remove.
				return true;
			}

			try
			{
				DeploymentSlice slice = new DeploymentSlice(formatTarget);
				List<DeploymentSlice.SliceFileEntry> sliceFiles = slice.GetSliceFiles(mScope);

				List<string> directoriesToPrune = new List<string>();
				foreach (DeploymentSlice.SliceFileEntry entry in sliceFiles)
				{
					// Slice paths are relative to the output root, so the same relative path gives
					// the deployed copy.
					string destinationPath = Path.Combine(mDeployDirectoryPath, entry.RelativePath);
					if (LongPathIO.FileExists(destinationPath))
					{
						FileUtil.DeleteFile(destinationPath, true, true, true);
					}

					// Parent directories are gathered even when the file was already gone, so
					// directories left empty by an earlier run are pruned too.
					string parentDirectory = FileUtil.GetDirectoryName(destinationPath);
					if (!string.IsNullOrEmpty(parentDirectory) && !directoriesToPrune.Contains(parentDirectory))
					{
						directoriesToPrune.Add(parentDirectory);
					}
				}

				if (mScope == DeployScope.Groups)
				{
					// Group knowledge zips ("knowledge-parcel-<slug>-<file>.zip") live in the
					// destination root, outside every group directory.
					List<string> knowledgeZipPrefixes = slice.GetGroupKnowledgeZipPrefixes();
					if (knowledgeZipPrefixes.Count > 0)
					{
						// Zips are found by listing the destination, not from FileAtts.xml, so
						// proxies of earlier builds for the same groups are removed as well.
						foreach (string zipPath in LongPathIO.GetFiles(mDeployDirectoryPath, "knowledge-parcel-*.zip"))
						{
							string zipName = Path.GetFileName(zipPath);
							if (DeploymentSlice.IsGroupKnowledgeZipName(zipName, knowledgeZipPrefixes))
							{
								FileUtil.DeleteFile(zipPath, true, true, true);
							}
						}
					}
				}

				RemoveEmptyDirectories(directoriesToPrune);
				success = true;
			}
			catch (Exception ex)
			{
				StringBuilder errorMsgBuilder = new StringBuilder();
				errorMsgBuilder.AppendFormat("{0}\r\n\t{1}", ErrorStrings.CleanDeployFailed, ex.Message);
				Log.User.Error(errorMsgBuilder.ToString());
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Removes each directory that the slice cleanup may have emptied, deepest first, stopping
		/// at the destination root so that nothing above the output directory is ever removed.
		/// </summary>
		private void RemoveEmptyDirectories(List<string> directories)
		{
			// Deepest paths come first, sorted by length, so a child directory is removed before
			// its parent is tested for emptiness.
			directories.Sort(delegate(string left, string right)
			{
				return right.Length.CompareTo(left.Length);
			});

			// The root is canonicalized and stripped of its trailing separator the same way as
			// each candidate, so the equality and prefix tests below compare like with like.
			string destinationRoot = FileUtil.Canonicalize(mDeployDirectoryPath).TrimEnd(Path.DirectorySeparatorChar);

			foreach (string candidate in directories)
			{
				string directory = candidate;
				while (!string.IsNullOrEmpty(directory))
				{
					string canonical = FileUtil.Canonicalize(directory).TrimEnd(Path.DirectorySeparatorChar);
					if (string.Equals(canonical, destinationRoot, StringComparison.OrdinalIgnoreCase))
					{
						break;
					}

					// Any path that resolves outside the destination, for example through "..",
					// stops the walk rather than deleting anything.
					if (!canonical.StartsWith(destinationRoot + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
					{
						break;
					}

					// A directory already removed by an earlier walk is skipped, and the walk
					// moves on to its parent.
					if (!LongPathIO.DirectoryExists(directory))
					{
						directory = FileUtil.GetDirectoryName(directory);
						continue;
					}

					if (LongPathIO.GetFiles(directory).Length != 0 || LongPathIO.GetDirectories(directory).Length != 0)
					{
						break;
					}

					LongPathIO.DeleteDirectory(directory);
					directory = FileUtil.GetDirectoryName(directory);
				}
			}
		}

		#endregion

		#region Copy

		/// <summary>
		/// Copies a single file or directory tree to the same relative path under the destination.
		/// </summary>
		private void CopyOne(string sourcePath, string relativePath, IProgressStep step)
		{
			string destinationPath = Path.Combine(mDeployDirectoryPath, relativePath);
			string destinationParent = FileUtil.GetDirectoryName(destinationPath);
			// The parent is created for every file, because slice files can sit in directories
			// that this run has not created yet.
			if (!LongPathIO.DirectoryExists(destinationParent))
			{
				LongPathIO.CreateDirectory(destinationParent);
			}

			string fileName = Path.GetFileName(sourcePath);
			if (FileUtil.IsDirectory(sourcePath))
			{
				step.Status = Strings.CopyingDirectoryFormat(fileName);
				// Directories are copied with true as the third argument and files with overwrite
				// set to true, so existing destination content is replaced.
				FileUtil.CopyDirectory(sourcePath, destinationPath, true);
			}
			else
			{
				step.Status = Strings.CopyingFileFormat(fileName);
				LongPathIO.CopyFile(sourcePath, destinationPath, true);
			}
		}

		#endregion
	}
}
