using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using Amazon;
using Amazon.CloudFront;
using Amazon.CloudFront.Model;
using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;
using Amazon.S3.Model;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Files;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Handles delivering and cleaning output to an Amazon S3 bucket named by a <c>s3://bucket/prefix</c> URI.
	/// </summary>
	/// <remarks>
	/// Each deployable file is stored under the key <c>prefix/relative-path</c>. A deploy uploads only the files
	/// whose content differs from the stored object, and a full deploy also deletes the objects under the prefix
	/// that the output no longer has. The S3 client is set up the way the SDK is configured (region, named
	/// profile or default credentials, and the service URL from the SDK's environment or shared configuration).
	/// In a dry run every PUT, DELETE, GET and INVALIDATE is printed instead of being sent.
	/// </remarks>
	public class S3DeployTarget : DeployTargetBase, IInvalidatingDeployTarget
	{
		private const string UriScheme = "s3://";
		private const string GroupKnowledgeZipPattern = "knowledge-parcel-";

		private readonly S3DeploySetting mSetting;
		private readonly DeployScope mScope;
		private readonly string mBucket;
		private readonly string mPrefix;

		/// <summary>
		/// Initializes an S3 deployment target that deploys and cleans everything.
		/// </summary>
		/// <param name="setting">The specified setting.</param>
		/// <exception cref="ArgumentNullException">Thrown if setting is null.</exception>
		public S3DeployTarget(S3DeploySetting setting)
			: this(setting, DeployScope.Everything)
		{
		}

		/// <summary>
		/// Initializes an S3 deployment target from the specified setting and deployment scope.
		/// </summary>
		/// <param name="setting">The specified setting.</param>
		/// <param name="scope">How much of the published project is to be deployed.</param>
		/// <exception cref="ArgumentNullException">Thrown if setting is null.</exception>
		public S3DeployTarget(S3DeploySetting setting, DeployScope scope)
		{
			if (setting == null)
			{
				throw new ArgumentNullException("setting", "Setting can not be null");
			}

			mSetting = setting;
			mScope = scope;
			ParseBucketUri(setting.BucketUri, out mBucket, out mPrefix);
		}

		#region Setting resolution

		/// <summary>
		/// Splits a <c>s3://bucket/prefix</c> URI into the bucket name and the key prefix. The prefix is never
		/// null and has no slash at either end. A URI that is not of that form gives a null bucket.
		/// </summary>
		public static void ParseBucketUri(string uri, out string bucket, out string prefix)
		{
			bucket = null;
			prefix = string.Empty;

			if (string.IsNullOrEmpty(uri) || !uri.StartsWith(UriScheme, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}

			string rest = uri.Substring(UriScheme.Length);
			int slash = rest.IndexOf('/');
			string name = slash < 0 ? rest : rest.Substring(0, slash);
			if (name.Length == 0)
			{
				return;
			}

			bucket = name;
			prefix = slash < 0 ? string.Empty : rest.Substring(slash + 1).Trim('/');
		}

		/// <summary>
		/// The credentials of the named profile from the SDK's credential stores, or the SDK's default
		/// credentials when no profile is named.
		/// </summary>
		public static AWSCredentials ResolveCredentials(string profile)
		{
			if (string.IsNullOrEmpty(profile))
			{
				return FallbackCredentialsFactory.GetCredentials();
			}

			AWSCredentials credentials;
			if (!new CredentialProfileStoreChain().TryGetAWSCredentials(profile, out credentials))
			{
				throw new AmazonClientException(string.Format("The credential profile '{0}' was not found.", profile));
			}

			return credentials;
		}

		/// <summary>
		/// The region endpoint of the given system name (e.g. "us-east-1"), or null when none is given, so that
		/// the SDK's own region resolution applies.
		/// </summary>
		public static RegionEndpoint ResolveRegion(string region)
		{
			if (string.IsNullOrEmpty(region))
			{
				return null;
			}

			return RegionEndpoint.GetBySystemName(region);
		}

		private IAmazonS3 CreateClient()
		{
			AWSCredentials credentials = ResolveCredentials(mSetting.ProfileName);
			RegionEndpoint region = ResolveRegion(mSetting.Region);
			return region != null
				? new AmazonS3Client(credentials, region)
				: new AmazonS3Client(credentials);
		}

		private string Key(string relativePath)
		{
			string key = relativePath.Replace(Path.DirectorySeparatorChar, '/').Replace('\\', '/').TrimStart('/');
			return mPrefix.Length > 0 ? mPrefix + "/" + key : key;
		}

		private string KeyPrefix
		{
			get { return mPrefix.Length > 0 ? mPrefix + "/" : string.Empty; }
		}

		private string Describe(string key)
		{
			return UriScheme + mBucket + "/" + key;
		}

		#endregion

		#region IDeployTarget Members

		/// <summary>
		/// Removes the deployed objects: everything under the prefix for a full scope, otherwise only the
		/// objects of the scope's slice (and, for the groups scope, the group knowledge zips).
		/// </summary>
		/// <param name="progress">The progress window.</param>
		/// <param name="formatTarget">The FormatTarget whose deployment is to be cleaned.</param>
		/// <returns>Whether or not the clean succeeded.</returns>
		public override bool Clean(IProgress progress, FormatTarget formatTarget)
		{
			bool success = false;

			Log.User.Info(Strings.CleaningDestinationFolderFormat(mSetting.BucketUri));

			if (mBucket == null)
			{
				Log.User.Error(string.Format("{0}\r\n\t{1}", ErrorStrings.CleanDeployFailed, InvalidBucketUriMessage()));
				return false;
			}

			try
			{
				using (IAmazonS3 client = mSetting.DryRun ? null : CreateClient())
				{
					List<string> keys = new List<string>();
					if (mScope == DeployScope.Everything)
					{
						if (mSetting.DryRun)
						{
							Log.User.Info(string.Format("Dry run: would DELETE every object under {0}", Describe(KeyPrefix)));
						}
						else
						{
							keys.AddRange(ListObjects(client, KeyPrefix).Keys);
						}
					}
					else
					{
						DeploymentSlice slice = new DeploymentSlice(formatTarget);
						foreach (DeploymentSlice.SliceFileEntry entry in slice.GetSliceFiles(mScope))
						{
							keys.Add(Key(entry.RelativePath));
						}

						if (mScope == DeployScope.Groups && !mSetting.DryRun)
						{
							// Group knowledge zips sit in the destination root; the stored ones are listed so that
							// proxies of earlier builds for the same groups are removed as well.
							List<string> knowledgeZipPrefixes = slice.GetGroupKnowledgeZipPrefixes();
							if (knowledgeZipPrefixes.Count > 0)
							{
								foreach (string key in ListObjects(client, KeyPrefix + GroupKnowledgeZipPattern).Keys)
								{
									string name = key.Substring(KeyPrefix.Length);
									if (name.IndexOf('/') < 0 && DeploymentSlice.IsGroupKnowledgeZipName(name, knowledgeZipPrefixes) && !keys.Contains(key))
									{
										keys.Add(key);
									}
								}
							}
						}
					}

					DeleteObjects(client, keys);
				}

				success = true;
			}
			catch (Exception ex)
			{
				Log.User.Error(string.Format("{0}\r\n\t{1}", ErrorStrings.CleanDeployFailed, ex.Message));
			}

			return success;
		}

		/// <summary>
		/// Uploads the changed files of the scope and, for a full scope, deletes the objects under the prefix that
		/// the output no longer has. When a CloudFront distribution is set, the changed paths are invalidated.
		/// </summary>
		/// <param name="progress">The progress window.</param>
		/// <param name="formatTarget">The FormatTarget that needs to be deployed.</param>
		/// <returns>Whether or not output delivery succeeded.</returns>
		public override bool Deploy(IProgress progress, FormatTarget formatTarget)
		{
			bool success = false;

			if (mBucket == null)
			{
				Log.User.Error(string.Format("{0}\r\n\t{1}", ErrorStrings.DeployFailed, InvalidBucketUriMessage()));
				return false;
			}

			try
			{
				using (IProgressStep deployStep = progress.CreateStep(2))
				{
					// Relative path (with '/') -> local file, in output order.
					List<KeyValuePair<string, string>> files;
					using (progress.CreateStep(1))
					{
						deployStep.Status = Strings.RetrieveFileList;
						files = CollectFiles(formatTarget);
					}

					Log.User.Info(string.Format("Deploying {0} file(s) to \"{1}\" (Amazon S3 transport, scope: {2}{3}).",
						files.Count, mSetting.BucketUri, DeployScopeLabel(mScope), mSetting.DryRun ? ", dry run" : string.Empty));

					List<string> changed = new List<string>();
					using (IAmazonS3 client = mSetting.DryRun ? null : CreateClient())
					{
						Dictionary<string, string> stored = mSetting.DryRun
							? new Dictionary<string, string>(StringComparer.Ordinal)
							: ListObjects(client, KeyPrefix);

						using (progress.CreateStep(files.Count))
						{
							HashSet<string> deployedKeys = new HashSet<string>(StringComparer.Ordinal);
							foreach (KeyValuePair<string, string> file in files)
							{
								using (progress.CreateStep(1))
								{
									string key = Key(file.Key);
									deployedKeys.Add(key);

									string etag;
									if (stored.TryGetValue(key, out etag) && string.Equals(etag, ContentHash(file.Value), StringComparison.OrdinalIgnoreCase))
									{
										continue;
									}

									PutObject(client, key, file.Value);
									changed.Add(file.Key);
								}
							}

							// Only a full deploy owns the whole prefix, so only it removes what the output no longer has.
							if (mScope == DeployScope.Everything)
							{
								List<string> stale = new List<string>();
								foreach (string key in stored.Keys)
								{
									if (!deployedKeys.Contains(key))
									{
										stale.Add(key);
										changed.Add(key.Substring(KeyPrefix.Length));
									}
								}
								DeleteObjects(client, stale);
							}
						}
					}

					success = true;
					if (!string.IsNullOrEmpty(mSetting.DistributionId) && changed.Count > 0)
					{
						success = Invalidate(changed);
					}
				}
			}
			catch (Exception ex)
			{
				Log.User.Error(string.Format("{0}\r\n\t{1}", ErrorStrings.DeployFailed, ex.Message));
				success = false;
			}

			return success;
		}

		#endregion

		#region IInvalidatingDeployTarget Members

		/// <summary>
		/// Asks the setting's CloudFront distribution to drop its cached copies of the given paths (relative to
		/// the deployed output). Without a distribution nothing needs invalidating.
		/// </summary>
		public bool Invalidate(IEnumerable<string> changedRelativePaths)
		{
			if (string.IsNullOrEmpty(mSetting.DistributionId))
			{
				return true;
			}

			List<string> paths = new List<string>();
			foreach (string relativePath in changedRelativePaths)
			{
				if (string.IsNullOrEmpty(relativePath))
				{
					continue;
				}
				string path = "/" + Uri.EscapeUriString(Key(relativePath));
				if (!paths.Contains(path))
				{
					paths.Add(path);
				}
			}

			if (paths.Count == 0)
			{
				return true;
			}

			if (mSetting.DryRun)
			{
				foreach (string path in paths)
				{
					Log.User.Info(string.Format("Dry run: would INVALIDATE {0} on distribution {1}", path, mSetting.DistributionId));
				}
				return true;
			}

			try
			{
				AWSCredentials credentials = ResolveCredentials(mSetting.ProfileName);
				RegionEndpoint region = ResolveRegion(mSetting.Region);
				using (IAmazonCloudFront client = region != null
					? new AmazonCloudFrontClient(credentials, region)
					: new AmazonCloudFrontClient(credentials))
				{
					Paths invalidationPaths = new Paths();
					invalidationPaths.Items = paths;
					invalidationPaths.Quantity = paths.Count;
					CreateInvalidationRequest request = new CreateInvalidationRequest(mSetting.DistributionId,
						new InvalidationBatch(invalidationPaths, DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)));
					CreateInvalidationResponse response = client.CreateInvalidation(request);
					Log.User.Info(string.Format("Requested invalidation {0} of {1} path(s) on distribution {2}.",
						response.Invalidation != null ? response.Invalidation.Id : string.Empty, paths.Count, mSetting.DistributionId));
				}
				return true;
			}
			catch (Exception ex)
			{
				Log.User.Error(string.Format("Cache invalidation on distribution {0} failed:\r\n\t{1}", mSetting.DistributionId, ex.Message));
				return false;
			}
		}

		#endregion

		#region Composition

		/// <summary>
		/// Syncs down what a composition reads from the destination into the staging directory: the shell
		/// descriptor, the files it names, the root landmark tables, and each group directory's descriptor,
		/// manifest and sitemap pages. In a dry run the would-be GET set is printed and the staging directory is
		/// left as it is.
		/// </summary>
		public bool DownloadCompositionInputs(string stagingDirectory, string shellDescriptorName, string parcelDescriptorName, string manifestName)
		{
			if (mBucket == null)
			{
				Log.User.Error(InvalidBucketUriMessage());
				return false;
			}

			if (mSetting.DryRun)
			{
				Log.User.Info(string.Format("Dry run: would GET {0}", Describe(Key(shellDescriptorName))));
				Log.User.Info(string.Format("Dry run: would GET each group's {0} and {1} under {2}", parcelDescriptorName, manifestName, Describe(KeyPrefix)));
				return true;
			}

			try
			{
				using (IAmazonS3 client = CreateClient())
				{
					Dictionary<string, string> stored = ListObjects(client, KeyPrefix);
					List<string> wanted = new List<string>();

					// Each group directory also carries its own sitemap pages file under the shell's pages name.
					string sitemapPagesName = null;
					string shellDescriptorKey = Key(shellDescriptorName);
					if (stored.ContainsKey(shellDescriptorKey))
					{
						string shellDescriptorPath = Path.Combine(stagingDirectory, shellDescriptorName);
						GetObject(client, shellDescriptorKey, shellDescriptorPath);
						foreach (string relativePath in ShellDescriptorFiles(shellDescriptorPath, out sitemapPagesName))
						{
							wanted.Add(Key(relativePath));
						}
					}

					foreach (string key in stored.Keys)
					{
						string relativePath = key.Substring(KeyPrefix.Length);
						int slash = relativePath.IndexOf('/');
						string name = relativePath.Substring(slash + 1);
						if (slash < 0 && name.EndsWith("_lx.js", StringComparison.OrdinalIgnoreCase))
						{
							wanted.Add(key);
						}
						else if (slash > 0 && name.IndexOf('/') < 0 &&
							(name == parcelDescriptorName || name == manifestName || name == sitemapPagesName))
						{
							wanted.Add(key);
						}
					}

					foreach (string key in wanted)
					{
						if (key == shellDescriptorKey || !stored.ContainsKey(key))
						{
							continue;
						}
						string relativePath = key.Substring(KeyPrefix.Length);
						GetObject(client, key, Path.Combine(stagingDirectory, relativePath.Replace('/', Path.DirectorySeparatorChar)));
					}

					// A manifest named by a group's descriptor other than the default one is fetched too.
					foreach (string directory in LongPathIO.GetDirectories(stagingDirectory))
					{
						string descriptorPath = Path.Combine(directory, parcelDescriptorName);
						string named = LongPathIO.FileExists(descriptorPath) ? ReadAttribute(descriptorPath, "manifest") : null;
						if (!string.IsNullOrEmpty(named) && named != manifestName)
						{
							string key = Key(Path.GetFileName(directory) + "/" + named);
							if (stored.ContainsKey(key))
							{
								GetObject(client, key, Path.Combine(directory, named));
							}
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				Log.User.Error(string.Format("Failed to sync down from {0}:\r\n\t{1}", mSetting.BucketUri, ex.Message));
				return false;
			}
		}

		/// <summary>
		/// Uploads the composed files (paths relative to the mirror root) that exist there. In a dry run the
		/// would-be PUT set is printed instead.
		/// </summary>
		public bool UploadComposedFiles(string mirrorRoot, string[] composeOutputs)
		{
			if (mBucket == null)
			{
				Log.User.Error(InvalidBucketUriMessage());
				return false;
			}

			try
			{
				using (IAmazonS3 client = mSetting.DryRun ? null : CreateClient())
				{
					if (composeOutputs != null)
					{
						foreach (string relativePath in composeOutputs)
						{
							if (string.IsNullOrEmpty(relativePath))
							{
								continue;
							}
							string localPath = Path.Combine(mirrorRoot, relativePath.Replace('/', Path.DirectorySeparatorChar));
							if (LongPathIO.FileExists(localPath))
							{
								PutObject(client, Key(relativePath), localPath);
							}
						}
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				Log.User.Error(string.Format("Failed to upload to {0}:\r\n\t{1}", mSetting.BucketUri, ex.Message));
				return false;
			}
		}

		/// <summary>
		/// The relative paths a shell descriptor names: entry, search, URL maps and sitemap files, the compose
		/// surface and outputs, and the cache key files; and the sitemap pages file name (null when none).
		/// </summary>
		private static List<string> ShellDescriptorFiles(string descriptorPath, out string sitemapPagesName)
		{
			List<string> paths = new List<string>();
			System.Xml.XPath.XPathNavigator root = new System.Xml.XPath.XPathDocument(descriptorPath).CreateNavigator();
			System.Xml.XPath.XPathNavigator pagesName = root.SelectSingleNode("/*/*[local-name()='Sitemap']/@pagesName");
			sitemapPagesName = pagesName != null && pagesName.Value.Length > 0 ? pagesName.Value : null;
			System.Xml.XPath.XPathNodeIterator nodes = root.Select("/*/*[local-name()='EntryFile' or local-name()='SearchPage' or local-name()='URLMaps' or local-name()='Sitemap']/@name"
				+ " | /*/*[local-name()='Sitemap']/@pagesName"
				+ " | /*/*[local-name()='ComposeSurface' or local-name()='ComposeOutputs' or local-name()='CacheKey']/*/@path");
			while (nodes.MoveNext())
			{
				if (nodes.Current.Value.Length > 0 && !paths.Contains(nodes.Current.Value))
				{
					paths.Add(nodes.Current.Value);
				}
			}
			return paths;
		}

		private static string ReadAttribute(string xmlPath, string attribute)
		{
			System.Xml.XPath.XPathNavigator root = new System.Xml.XPath.XPathDocument(xmlPath).CreateNavigator();
			root.MoveToFirstChild();
			while (root.NodeType != System.Xml.XPath.XPathNodeType.Element && root.MoveToNext())
			{
			}
			return root.GetAttribute(attribute, string.Empty);
		}

		#endregion

		#region S3 operations

		/// <summary>
		/// The deployable files of the scope as (relative path, local file) pairs; directories are expanded.
		/// </summary>
		private List<KeyValuePair<string, string>> CollectFiles(FormatTarget formatTarget)
		{
			List<KeyValuePair<string, string>> sources = new List<KeyValuePair<string, string>>();
			if (mScope == DeployScope.Everything)
			{
				string rootOutputPath = formatTarget.OutputPath;
				foreach (FileInfoEntry entry in GetFiles(formatTarget))
				{
					sources.Add(new KeyValuePair<string, string>(
						FileUtil.RelativePath(rootOutputPath, FileAttributes.Directory, entry.Path, FileAttributes.Normal), entry.Path));
				}
			}
			else
			{
				foreach (DeploymentSlice.SliceFileEntry entry in new DeploymentSlice(formatTarget).GetSliceFiles(mScope))
				{
					sources.Add(new KeyValuePair<string, string>(entry.RelativePath, entry.SourcePath));
				}
			}

			List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
			foreach (KeyValuePair<string, string> source in sources)
			{
				// Files that were recorded but have since gone from disk are skipped, not treated as errors.
				if (LongPathIO.FileExists(source.Value))
				{
					files.Add(new KeyValuePair<string, string>(source.Key.Replace('\\', '/'), source.Value));
				}
				else if (LongPathIO.DirectoryExists(source.Value))
				{
					foreach (string file in Directory.GetFiles(source.Value, "*", SearchOption.AllDirectories))
					{
						string inner = file.Substring(source.Value.Length).TrimStart(Path.DirectorySeparatorChar);
						files.Add(new KeyValuePair<string, string>((source.Key + "/" + inner).Replace('\\', '/'), file));
					}
				}
			}

			return files;
		}

		/// <summary>
		/// The stored objects under the key prefix, key -> ETag (without quotes).
		/// </summary>
		private Dictionary<string, string> ListObjects(IAmazonS3 client, string keyPrefix)
		{
			Dictionary<string, string> objects = new Dictionary<string, string>(StringComparer.Ordinal);
			ListObjectsV2Request request = new ListObjectsV2Request();
			request.BucketName = mBucket;
			request.Prefix = keyPrefix;
			ListObjectsV2Response response;
			do
			{
				response = client.ListObjectsV2(request);
				if (response.S3Objects != null)
				{
					foreach (S3Object item in response.S3Objects)
					{
						objects[item.Key] = (item.ETag ?? string.Empty).Trim('"');
					}
				}
				request.ContinuationToken = response.NextContinuationToken;
			}
			while (response.IsTruncated == true);

			return objects;
		}

		private void PutObject(IAmazonS3 client, string key, string filePath)
		{
			if (mSetting.DryRun)
			{
				Log.User.Info(string.Format("Dry run: would PUT {0}", Describe(key)));
				return;
			}

			PutObjectRequest request = new PutObjectRequest();
			request.BucketName = mBucket;
			request.Key = key;
			request.FilePath = filePath;
			request.ContentType = Amazon.S3.Util.AmazonS3Util.MimeTypeFromExtension(Path.GetExtension(filePath));
			// A plain signed body: not every S3-compatible service accepts the chunked upload encoding.
			request.UseChunkEncoding = false;
			client.PutObject(request);
		}

		private void DeleteObjects(IAmazonS3 client, List<string> keys)
		{
			foreach (string key in keys)
			{
				if (mSetting.DryRun)
				{
					Log.User.Info(string.Format("Dry run: would DELETE {0}", Describe(key)));
					continue;
				}

				DeleteObjectRequest request = new DeleteObjectRequest();
				request.BucketName = mBucket;
				request.Key = key;
				client.DeleteObject(request);
			}
		}

		private void GetObject(IAmazonS3 client, string key, string filePath)
		{
			string directory = Path.GetDirectoryName(filePath);
			if (!LongPathIO.DirectoryExists(directory))
			{
				LongPathIO.CreateDirectory(directory);
			}

			GetObjectRequest request = new GetObjectRequest();
			request.BucketName = mBucket;
			request.Key = key;
			using (GetObjectResponse response = client.GetObject(request))
			using (Stream input = response.ResponseStream)
			using (FileStream output = new FileStream(filePath, FileMode.Create, FileAccess.Write))
			{
				input.CopyTo(output);
			}
		}

		/// <summary>
		/// The MD5 of the file in hex, which is the ETag S3 gives an object stored by a single PUT.
		/// </summary>
		private static string ContentHash(string filePath)
		{
			using (MD5 md5 = MD5.Create())
			using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				byte[] hash = md5.ComputeHash(stream);
				StringBuilder hex = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
				{
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}

		private string InvalidBucketUriMessage()
		{
			return string.Format("The destination \"{0}\" is not an Amazon S3 URI of the form s3://bucket/prefix.", mSetting.BucketUri);
		}

		#endregion
	}
}
