using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

using SyveTia.Common;
using SyveTia.Common.Windows;
using SyveTia.Publish.Core.Common;

namespace SyveTia.Publish.Core.Services
{
	/// <summary>
	/// Provides management functionality for the collection of registered
	/// project file workspaces.
	/// </summary>
	public class WorkspaceManager : IWorkspaceManager
    {
        /// <summary>
        /// Each thread gets its own builder, so concurrent callers never share one buffer; it stays
        /// null on a thread until GetBuffer first runs there.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smBuffer;

        private string mWorkspaceCollectionDirectoryPath;
        private int mWorkspaceCollectionLimit;

        /// <summary>
        /// One hash instance shared by every thread and every manager; it is created once when the
        /// type is first used.
        /// </summary>
        private static HashAlgorithm smHashAlgorithm = new SHA1CryptoServiceProvider();

        private static StringBuilder GetBuffer()
        {
            if (smBuffer == null)
            {
                smBuffer = new StringBuilder();
            }
            return smBuffer;
        }

        /// <summary>
        /// Builds the workspace folder name from "path:ID". The 20-byte SHA-1 digest is folded to
        /// 10 bytes by XOR of adjacent pairs, and those become 14 Base64 characters once the two
        /// '=' padding characters are dropped. Equal inputs always give the same name.
        /// </summary>
        private static string GetWorkspaceDirectoryName(string projectPath, string projectID)
        {
            StringBuilder buffer = GetBuffer();

            // Clears whatever the previous call on this thread left in the shared buffer.
            buffer.Length = 0;
            buffer.AppendFormat("{0}:{1}", projectPath, projectID);

            byte[] buf0 = new UTF8Encoding().GetBytes(buffer.ToString());
            byte[] buf1;
            lock (smHashAlgorithm)
            {
                buf1 = smHashAlgorithm.ComputeHash(buf0);
            }
            int half_length = buf1.Length / 2;
            byte[] buf2 = new byte[half_length];
            for (int i = 0; i < half_length; i++)
            {
                // Output byte i is input byte 2i XOR input byte 2i+1. For example, 0x3C and 0x0F
                // give 0x33.
                buf2[i] = (byte)(buf1[i * 2] ^ buf1[i * 2 + 1]);
            }
            
            buffer.Length = 0;
            buffer.Append(Convert.ToBase64String(buf2));
            // '/' is a path separator, so it must not appear in a folder name; '+' is swapped as
            // well so that names use a file-safe Base64 alphabet.
            buffer.Replace('/', '_');
            buffer.Replace('+', '-');
            buffer.Replace("=", string.Empty);

            return buffer.ToString();
        }

        /// <summary>
        /// Makes room for a workspace that does not exist yet. When the collection already holds
        /// the limit or more folders, the oldest unused ones are moved into a ".trash" folder and a
        /// background thread deletes them. Every failure during pruning is swallowed, so the caller
        /// always gets a path back.
        /// </summary>
        private static void CacheWorkspaceInCollection(string workspaceCollectionDirectoryPath, int workspaceCollectionLimit, string workspaceDirectoryName)
        {
            if (!LongPathIO.DirectoryExists(workspaceCollectionDirectoryPath))
            {
                LongPathIO.CreateDirectory(workspaceCollectionDirectoryPath);
            }

            // An existing workspace is returned without locking or pruning; only a new name can
            // push the count over the limit.
            if (!LongPathIO.DirectoryExists(Path.Combine(workspaceCollectionDirectoryPath, workspaceDirectoryName)))
			{
				string trashPath;

                // The collection path, with ':', '\' and '/' replaced by '.', keys the shared wait
                // handle, so every user of the same collection contends on the same name.
                string waitHandleID = "workspace-" +
                    workspaceCollectionDirectoryPath.Replace(':', '.').Replace('\\', '.').Replace('/', '.');

                string lockPath = Path.Combine(workspaceCollectionDirectoryPath, "__lock__");
				using (new WaitHandleClass(waitHandleID))
				{	// serializes access to collection directory
                    // The lock file sits inside the collection itself, so it only coordinates
                    // users of that collection.
                    using (new WorkspaceCollectionLock(lockPath))
                    {	// inter-process lock
					    try
					    {
						    DirectoryInfo info = new DirectoryInfo(workspaceCollectionDirectoryPath);
						    // This count includes ".trash" folders and any other subdirectory, so
						    // leftover trash can trigger pruning even when few real workspaces
						    // exist.
						    if (info.GetDirectories().Length >= workspaceCollectionLimit)
						    {	// prune collection
							    List<DirectoryInfo> workspaces = new List<DirectoryInfo>();
							    foreach (DirectoryInfo workspace in info.GetDirectories())
							    {
								    // Trash folders from earlier prunes are not candidates, so
								    // they are never moved into another trash folder.
								    if (!workspace.FullName.EndsWith(".trash"))
								    {
									    workspaces.Add(workspace);
								    }
							    }
							    // Sorted by last write time, oldest first, so the entries kept
							    // below are the least recently written.
							    workspaces.Sort(delegate(DirectoryInfo alpha, DirectoryInfo beta)
								    {
									    return alpha.LastWriteTimeUtc.CompareTo(beta.LastWriteTimeUtc);
								    });

                            // At most half the limit is pruned, and never fewer than one. A limit
                            // of 10 prunes up to 5; limits of 1 through 3 prune up to 1.
                            int removeCount = workspaceCollectionLimit / 2;
                            removeCount = removeCount >= 2 ? removeCount : 1;
							// Drops the newest entries and keeps the oldest removeCount.
							while (workspaces.Count > removeCount)
							{
								workspaces.RemoveAt(workspaces.Count - 1);
							}

                            trashPath = string.Empty;
							try
							{
								foreach (DirectoryInfo workspace in workspaces)
								{	
									try
									{
                                        // A workspace containing the in-use marker file is
                                        // skipped, so fewer than removeCount may actually move.
                                        if (!LongPathIO.FileExists(Path.Combine(workspace.FullName, Globals.InUseFileName)))
										{	
											if (string.IsNullOrEmpty(trashPath))
											{
												// The trash folder is named after the first
												// workspace moved, and every later move in this
												// prune goes into that same folder.
												trashPath = workspace.FullName + ".trash";
												if (!LongPathIO.DirectoryExists(trashPath))
												{
													LongPathIO.CreateDirectory(trashPath);
												}
											}

											string destructing = Path.Combine(trashPath, workspace.Name);
											// Moving the folder out is quick and frees its name
											// immediately; the slow recursive delete happens later
											// on another thread.
											LongPathIO.MoveDirectory(workspace.FullName, destructing);
										}
									}
									catch
									{
									}
								}
							}
							catch
							{
							}
							finally
							{
								// A thread starts only if at least one folder was moved. It
								// deletes this prune's trash folder and nothing else.
								if (!string.IsNullOrEmpty(trashPath))
								{
                                    Thread thread = new Thread(new ThreadStart(
										delegate()
										{
											// The delete takes the same named handle as pruning,
											// so it waits for the current prune to release it and
											// never runs at the same time as another prune of this
											// collection.
											using (new WaitHandleClass(waitHandleID))
											{	// serializes deletion
												FileUtil.DeleteDirectory(trashPath, true, false);
											}
										}));
									thread.Start();
								}
							}
						}
                    }
				    catch
				    {
				    }
			    }
				}
            }
        }

        /// <summary>
        /// Always returns the combined path, even when caching failed, so the directory may not
        /// exist.
        /// </summary>
        private static string GetWorkspaceDirectoryPath(string workspaceCollectionDirectoryPath, int workspaceCollectionLimit, string projectPath, string projectID)
        {
            string workspaceDirectoryName = GetWorkspaceDirectoryName(projectPath, projectID);
            CacheWorkspaceInCollection(workspaceCollectionDirectoryPath, workspaceCollectionLimit, workspaceDirectoryName);
            return Path.Combine(workspaceCollectionDirectoryPath, workspaceDirectoryName);
        }

        /// <summary>
        /// Create an instance of the <see cref="WorkspaceManager"/> class.
        /// </summary>
        /// <param name="workspaceCollectionDirectoryPath">The absolute path of the directory where workspaces are created.</param>
        /// <param name="workspaceCollectionLimit">The maximum number of workspaces that may be created.</param>
        public WorkspaceManager(string workspaceCollectionDirectoryPath, int workspaceCollectionLimit)
        {
            mWorkspaceCollectionDirectoryPath = workspaceCollectionDirectoryPath;
            mWorkspaceCollectionLimit = workspaceCollectionLimit;

            // Limits of zero or below are raised to 1, which keeps the prune arithmetic
            // meaningful.
            if (mWorkspaceCollectionLimit < 1)
            {
                mWorkspaceCollectionLimit = 1;
            }
        }

        /// <summary>
        /// Compute and return an absolute path for a project workspace.
        /// Note: The workspace may or may not exist.
        /// </summary>
        /// <param name="projectPath">The path of the project file that will be synchronized with the workspace.</param>
        /// <param name="projectID">The project identifier that will be synchronized with the workspace.</param>
        /// <returns>Returns a fully qualified path to the project workspace.</returns>
        public string GetWorkspaceDirectoryPath(string projectPath, string projectID)
        {
            return GetWorkspaceDirectoryPath(mWorkspaceCollectionDirectoryPath, mWorkspaceCollectionLimit, projectPath, projectID);
        }
    }
}
