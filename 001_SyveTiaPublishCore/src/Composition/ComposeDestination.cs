/*
 * Decides where a composition job reads and writes the site. A folder deploy setting is used in
 * place. An S3 deploy setting gets a per-job local staging directory, which is first filled by
 * syncing the deployed shell and group records down. Resolve is the only way to get an instance,
 * and later steps compose against MirrorRoot in both cases. Resolve logs an error and returns null
 * when the folder is missing, when the sync fails, or when the setting is neither kind, so callers
 * must check for null.
 */
using System.IO;
using SyveTia.Common;
using SyveTia.Publish.Core.Deployment;

namespace SyveTia.Publish.Core.Composition
{
    public sealed class ComposeDestination
    {
        /// <summary>
        /// The local directory treated as "the destination": for a folder destination it is that folder; for an S3
        /// destination it is the per-job staging directory.
        /// </summary>
        private string mMirrorRoot;
        private string mName;
        private IDeploySetting mSetting;
        /// <summary>
        /// Resolve sets exactly one of mFolderSetting and mS3Target, so the non-null one tells
        /// callers which kind of destination this is.
        /// </summary>
        private FolderDeploySetting mFolderSetting;
        private S3DeployTarget mS3Target;
        /// <summary>
        /// Copied from the S3 setting. It stays false for folder destinations.
        /// </summary>
        private bool mDryRun;

        /// <summary>
        /// Each job gets its own folder under this subdirectory of the job directory. For example,
        /// job directory C:\Jobs and job Site1 give C:\Jobs\.compose-staging\Site1.
        /// </summary>
        private const string StagingDirectoryName = ".compose-staging";

        public string MirrorRoot
        {
            get { return mMirrorRoot; }
        }

        public string Name
        {
            get { return mName; }
        }

        public FolderDeploySetting FolderSetting
        {
            get { return mFolderSetting; }
        }

        public S3DeployTarget S3Target
        {
            get { return mS3Target; }
        }

        public bool DryRun
        {
            get { return mDryRun; }
        }

        /// <summary>
        /// Resolves the destination for a composition job. A folder destination is composed against in place; an S3
        /// destination is composed against a per-job local staging directory, populated by syncing down the deployed
        /// shell record and each group's deployed output records.
        /// </summary>
        public static ComposeDestination Resolve(IDeploySetting setting, string deployTargetName, string jobDirectory, string jobName,
            string shellDescriptorFileName, string parcelDescriptorFileName, string manifestFileName, IComposeLog log)
        {
            FolderDeploySetting folderSetting = setting as FolderDeploySetting;
            if (folderSetting != null)
            {
                string mirrorRoot = folderSetting.Configuration;
                // An empty configuration or a folder that does not exist fails the resolve. Unlike
                // the S3 staging directory, this folder is never created here.
                if (string.IsNullOrEmpty(mirrorRoot) || !LongPathIO.DirectoryExists(mirrorRoot))
                {
                    log.Error(string.Format("Destination '{0}' folder does not exist: {1}", deployTargetName, mirrorRoot));
                    return null;
                }
                log.Info(string.Format("Destination is a folder ({0}); the composed site is assembled there in place.", mirrorRoot));
                ComposeDestination folderDestination = new ComposeDestination();
                folderDestination.mMirrorRoot = mirrorRoot;
                folderDestination.mName = deployTargetName;
                folderDestination.mSetting = setting;
                folderDestination.mFolderSetting = folderSetting;
                return folderDestination;
            }

            S3DeploySetting s3Setting = setting as S3DeploySetting;
            if (s3Setting != null)
            {
                // Null job directory or job name becomes an empty string so Path.Combine does not
                // throw. With both null, the staging directory is the relative path
                // .compose-staging.
                string stagingDirectory = Path.Combine(Path.Combine(jobDirectory ?? string.Empty, StagingDirectoryName), jobName ?? string.Empty);
                if (!LongPathIO.DirectoryExists(stagingDirectory))
                {
                    // Created before the download so the sync has somewhere to write. An existing
                    // directory is reused with its contents, which a dry run composes against.
                    LongPathIO.CreateDirectory(stagingDirectory);
                }

                S3DeployTarget s3Target = new S3DeployTarget(s3Setting);
                log.Info(string.Format("Destination is Amazon S3 ({0}); composing against a local staging copy: {1}", s3Setting.BucketUri, stagingDirectory));
                if (s3Setting.DryRun)
                {
                    log.Info("Dry run: sync-down skipped (would-be GET set printed below); composing against the staging directory's existing contents; the would-be PUT and INVALIDATE sets are printed after compose. No AWS call is made.");
                }
                else
                {
                    log.Info("Syncing the deployed shell and each group's deployed output records down from the destination.");
                }
                // This call is made in dry runs too, so its return value decides whether the
                // resolve succeeds in both modes.
                if (!s3Target.DownloadCompositionInputs(stagingDirectory, shellDescriptorFileName, parcelDescriptorFileName, manifestFileName))
                {
                    log.Error(string.Format("Failed to sync composition inputs down from destination '{0}'.", deployTargetName));
                    return null;
                }

                ComposeDestination s3Destination = new ComposeDestination();
                s3Destination.mMirrorRoot = stagingDirectory;
                s3Destination.mName = deployTargetName;
                s3Destination.mSetting = setting;
                s3Destination.mS3Target = s3Target;
                s3Destination.mDryRun = s3Setting.DryRun;
                return s3Destination;
            }

            // Any other deploy setting type, including null, ends here.
            log.Error(string.Format("Destination '{0}' is neither a folder nor an S3 destination; composition requires one of those.", deployTargetName));
            return null;
        }
    }
}
