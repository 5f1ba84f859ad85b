/*
 * Works out where a finished deployment can be opened for preview and returns it as a
 * PreviewResult holding either a Location or a list of failures. Resolve dispatches on the
 * setting. S3 settings go to ResolveS3, which tries a CloudFront URL through the API, then the two
 * S3 website host spellings and finally the REST endpoint, each through HTTP HEAD probes. Folder
 * settings go to ResolveFolder, which checks files on disk and, for a groups run, looks up parcel
 * descriptors. Both paths read the entry-name override from the shell descriptor. On the S3 path,
 * failures recorded by earlier stages stay on the result even when a later stage sets Location.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Publish.Core.Composition;

namespace SyveTia.Publish.Core.Deployment
{
    /*************************************************************************
    * Determines where a just-deployed output can be previewed once it is uploaded.
    *
    * A folder destination yields the entry document on disk; an S3 destination yields a URL,
    * derived from the configured CloudFront distribution, the bucket's website endpoint or the
    * bucket's REST endpoint, in that order.
    *
    * The entry document is index.html at the root of the output unless the shell descriptor
    * (wwcomposition-shell.xml) names another entry file.
    *
    * Every lookup here is best-effort: anything that cannot be resolved is recorded as a failure
    * on the returned result rather than thrown.
    *************************************************************************/
    public static class DeployPreview
    {
        /// <summary>
        /// Used whenever no shell descriptor can be read or it names no entry file.
        /// </summary>
        public const string DefaultEntryDocumentName = "index.html";
        /// <summary>
        /// Shell descriptor whose EntryFile name overrides the default entry document, read from
        /// disk, over HTTP or through the S3 API.
        /// </summary>
        private const string ShellDescriptorFileName = "wwcomposition-shell.xml";
        /// <summary>
        /// Parcel descriptor file name passed to ParcelDescriptor.Harvest when a folder groups run
        /// looks for a group's entry.
        /// </summary>
        private const string ParcelDescriptorFileName = "wwcomposition.xml";
        /// <summary>
        /// Bound to the "wwcomposition" prefix in the entry-file XPath and passed to the parcel
        /// harvest; descriptors in another namespace yield no override.
        /// </summary>
        private const string CompositionNamespace = "urn:SyveTia-Reverb-Composition-Schema";
        /// <summary>
        /// Applied to each HEAD probe and to the descriptor GET, so one ResolveS3 call can wait on
        /// up to five such requests; the CloudFront and S3 API calls are not covered by it.
        /// </summary>
        private const int ProbeTimeoutMilliseconds = 8000;

        // Resolves the preview location for a deployment of everything.
        public static PreviewResult Resolve(IDeploySetting setting)
        {
            // Passing null group names is fine here because only the Groups scope reads them.
            return Resolve(setting, DeployScope.Everything, null);
        }

        /*************************************************************************
        * Scope-aware resolve. A folder scope=Groups run lands on the group entry walked from the output
        * root's wwcomposition.xml parcels rather than the shell's index.html.
        *************************************************************************/
        public static PreviewResult Resolve(IDeploySetting setting, DeployScope scope, IList<string> groupNames)
        {
            // S3 is recognised by its type, while the folder case below is recognised by its
            // Action string.
            S3DeploySetting s3 = setting as S3DeploySetting;
            if (s3 != null)
            {
                // A groups-only S3 deployment has no entry document to preview.
                if (scope == DeployScope.Groups)
                {
                    PreviewResult shellGroupS3 = new PreviewResult();
                    // BucketUri may be null, so the failure detail falls back to an empty string.
                    shellGroupS3.Failures.Add(new PreviewFailure(PreviewFailureReason.GroupsScopeNoEntryDocument, s3.BucketUri ?? String.Empty));
                    return shellGroupS3;
                }
                return ResolveS3(s3);
            }
            // A null setting fails this test and ends up as UnsupportedTransport with an empty
            // detail.
            if (setting != null && String.Equals(setting.Action, FolderDeploySetting.ACTION, StringComparison.Ordinal))
            {
                return ResolveFolder(setting, scope, groupNames);
            }
            PreviewResult unsupported = new PreviewResult();
            unsupported.Failures.Add(new PreviewFailure(PreviewFailureReason.UnsupportedTransport, setting != null ? setting.Action : String.Empty));
            return unsupported;
        }

        private static PreviewResult ResolveFolder(IDeploySetting setting, DeployScope scope, IList<string> groupNames)
        {
            PreviewResult preview = new PreviewResult();
            // For a folder destination the Configuration string is the output root directory.
            string root = setting.Configuration;
            if (String.IsNullOrEmpty(root) || !LongPathIO.DirectoryExists(root))
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.FolderNotFound, root ?? String.Empty));
                return preview;
            }
            // A groups run still requires the shell's entry document to be present in the output.
            string entryName = TryReadEntryNameFromFile(Path.Combine(root, ShellDescriptorFileName));
            if (entryName == null)
            {
                entryName = DefaultEntryDocumentName;
            }
            string entryPath = Path.Combine(root, entryName);
            bool entryExists = LongPathIO.FileExists(entryPath);
            // In a groups run the shell entry is checked only as a precondition; the preview
            // itself points at the group's own entry.
            if (scope == DeployScope.Groups)
            {
                if (!entryExists)
                {
                    preview.Failures.Add(new PreviewFailure(PreviewFailureReason.GroupsScopeNoEntryDocument, root));
                    return preview;
                }
                // Null here covers no group names, a failed harvest and groups whose entry file is
                // absent; all of them report GroupsScopeParcelEntryNotFound.
                string groupEntryPath = FindGroupEntryPath(root, groupNames);
                if (groupEntryPath == null)
                {
                    preview.Failures.Add(new PreviewFailure(PreviewFailureReason.GroupsScopeParcelEntryNotFound, root));
                    return preview;
                }
                preview.Location = groupEntryPath;
                return preview;
            }
            // Example: root C:\out with no descriptor checks C:\out\index.html and reports that
            // full path if it is missing.
            if (!entryExists)
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.EntryDocumentNotFound, entryPath));
                return preview;
            }
            preview.Location = entryPath;
            return preview;
        }

        /*************************************************************************
        * Locates the entry document of the first selected group whose parcel descriptor at the output
        * root names an entry that exists on disk.
        *************************************************************************/
        private static string FindGroupEntryPath(string root, IList<string> groupNames)
        {
            // The caller reports this null as GroupsScopeParcelEntryNotFound.
            if (groupNames == null || groupNames.Count == 0)
            {
                return null;
            }
            Dictionary<string, ParcelDescriptor> parcels;
            try
            {
                // Any exception from the harvest is swallowed and treated as "no group entry".
                parcels = ParcelDescriptor.Harvest(root, ParcelDescriptorFileName, CompositionNamespace, new SilentComposeLog());
            }
            catch
            {
                return null;
            }
            // The groups are tried in the caller's order, so the first listed group with an
            // existing entry file wins.
            foreach (string group in groupNames)
            {
                ParcelDescriptor parcel;
                if (String.IsNullOrEmpty(group) || !parcels.TryGetValue(group, out parcel))
                {
                    continue;
                }
                if (String.IsNullOrEmpty(parcel.EntryHref))
                {
                    continue;
                }
                // Descriptors store entry references in URL form with forward slashes; rebuild the OS path.
                string candidate = Path.Combine(root, Uri.UnescapeDataString(parcel.EntryHref).Replace('/', Path.DirectorySeparatorChar));
                if (LongPathIO.FileExists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        // An IComposeLog that only counts messages; the harvest's return value is all that is consulted.
        private sealed class SilentComposeLog : IComposeLog
        {
            private int mErrors;
            private int mWarnings;
            public void Info(string message) { }
            public void Warn(string message) { mWarnings++; }
            public void Error(string message) { mErrors++; }
            public int ErrorCount { get { return mErrors; } }
            public int WarningCount { get { return mWarnings; } }
        }

        private static PreviewResult ResolveS3(S3DeploySetting setting)
        {
            PreviewResult preview = new PreviewResult();
            string bucket;
            string prefix;
            // Splits the bucket URI into a bucket name and a key prefix, which is used below as
            // the folder part of every URL.
            S3DeployTarget.ParseBucketUri(setting.BucketUri, out bucket, out prefix);
            if (String.IsNullOrEmpty(bucket))
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.BucketUriInvalid, setting.BucketUri ?? String.Empty));
                return preview;
            }
            // A configured distribution returns its URL at once; a lookup exception is recorded
            // and resolution moves on to the website endpoints.
            if (!String.IsNullOrEmpty(setting.DistributionId))
            {
                try
                {
                    preview.Location = DeriveCloudFrontUrl(setting, bucket, prefix);
                    return preview;
                }
                catch (Exception ex)
                {
                    preview.Failures.Add(new PreviewFailure(PreviewFailureReason.DistributionLookupFailed,
                        String.Format(CultureInfo.InvariantCulture, "{0}: {1}", setting.DistributionId, ex.Message)));
                }
            }
            else
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.NoDistributionConfigured, String.Empty));
            }
            if (String.IsNullOrEmpty(setting.Region))
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.NoRegionConfigured, String.Empty));
            }
            else
            {
                // Example: prefix "docs/v2" gives "docs/v2/"; an empty prefix probes the bucket
                // root.
                string folder = prefix.Length > 0 ? Uri.EscapeUriString(prefix) + "/" : String.Empty;
                // Regions spell the website host with either a dot or a dash after "s3-website",
                // so both forms are probed in turn.
                string[] websiteHosts = new string[]
                {
                    String.Format(CultureInfo.InvariantCulture, "{0}.s3-website.{1}.amazonaws.com", bucket, setting.Region),
                    String.Format(CultureInfo.InvariantCulture, "{0}.s3-website-{1}.amazonaws.com", bucket, setting.Region)
                };
                string lastProbe = null;
                foreach (string host in websiteHosts)
                {
                    // The website probe targets the folder URL itself, without the entry name.
                    string candidate = "http://" + host + "/" + folder;
                    string error;
                    HttpStatusCode? status = ProbeHead(candidate, out error);
                    if (status == HttpStatusCode.OK)
                    {
                        preview.Location = candidate;
                        return preview;
                    }
                    // Only the first failed candidate is kept as the failure detail.
                    if (lastProbe == null)
                    {
                        lastProbe = String.Format(CultureInfo.InvariantCulture, "{0} ({1})", candidate, DescribeProbe(status, error));
                    }
                }
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.WebsiteEndpointNotAvailable, lastProbe));
            }
            // The REST endpoint is tried even when no region is set; BuildRestBaseUrl then uses
            // the global host.
            string rest = BuildRestBaseUrl(bucket, setting.Region);
            string restFolder = prefix.Length > 0 ? Uri.EscapeUriString(prefix) + "/" : String.Empty;
            string entryName = DefaultEntryDocumentName;
            string entryUrl = rest + restFolder + Uri.EscapeUriString(entryName);
            string entryError;
            HttpStatusCode? entryStatus = ProbeHead(entryUrl, out entryError);
            // Only a 404 triggers the descriptor lookup; a 403 on index.html is reported as is.
            if (entryStatus == HttpStatusCode.NotFound)
            {
                string overridden = TryReadEntryNameFromUrl(rest + restFolder + ShellDescriptorFileName);
                // The descriptor is fetched anonymously over HTTP, so a private bucket gives null
                // here and index.html is kept; the entry is re-probed only when the override
                // differs, ignoring case.
                if (overridden != null && !String.Equals(overridden, entryName, StringComparison.OrdinalIgnoreCase))
                {
                    entryName = overridden;
                    entryUrl = rest + restFolder + Uri.EscapeUriString(entryName);
                    entryStatus = ProbeHead(entryUrl, out entryError);
                }
            }
            if (entryStatus == HttpStatusCode.OK)
            {
                preview.Location = entryUrl;
            }
            else if (entryStatus == HttpStatusCode.Forbidden)
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.ObjectsNotPublic, entryUrl));
            }
            else if (entryStatus == HttpStatusCode.NotFound)
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.EntryDocumentNotFound, entryUrl));
            }
            else
            {
                preview.Failures.Add(new PreviewFailure(PreviewFailureReason.ProbeFailed,
                    String.Format(CultureInfo.InvariantCulture, "{0} ({1})", entryUrl, DescribeProbe(entryStatus, entryError))));
            }
            return preview;
        }

        // Looks up the distribution's domain name and strips the origin's OriginPath off the publish
        // prefix, leaving the URL the viewer actually loads.
        private static string DeriveCloudFrontUrl(S3DeploySetting setting, string bucket, string prefix)
        {
            // Without a resolved region the client is built with only credentials and the SDK's
            // own region lookup.
            Amazon.Runtime.AWSCredentials credentials = S3DeployTarget.ResolveCredentials(setting.ProfileName);
            Amazon.RegionEndpoint region = S3DeployTarget.ResolveRegion(setting.Region);
            Amazon.CloudFront.Model.Distribution distribution;
            using (Amazon.CloudFront.IAmazonCloudFront client = region != null
                ? new Amazon.CloudFront.AmazonCloudFrontClient(credentials, region)
                : new Amazon.CloudFront.AmazonCloudFrontClient(credentials))
            {
                Amazon.CloudFront.Model.GetDistributionRequest request = new Amazon.CloudFront.Model.GetDistributionRequest();
                request.Id = setting.DistributionId;
                distribution = client.GetDistribution(request).Distribution;
            }
            // This throw, like any SDK exception, is caught by ResolveS3 and recorded as
            // DistributionLookupFailed.
            if (distribution == null || String.IsNullOrEmpty(distribution.DomainName))
            {
                throw new InvalidOperationException("The distribution reported no domain name.");
            }
            // The distribution serves objects below its OriginPath, so that part of the publish
            // prefix must not appear in the viewer URL.
            string originPath = GetDefaultOriginPath(distribution, bucket);
            string folder = prefix;
            if (!String.IsNullOrEmpty(originPath))
            {
                // Example: OriginPath "pub" with prefix "pub/docs" gives folder "docs", prefix
                // "pub" gives "", and prefix "other" stays "other".
                if (String.Equals(folder, originPath, StringComparison.Ordinal))
                {
                    folder = String.Empty;
                }
                else if (folder.StartsWith(originPath + "/", StringComparison.Ordinal))
                {
                    folder = folder.Substring(originPath.Length + 1);
                }
            }
            // The full prefix is used here because the descriptor's object key still includes the
            // origin path.
            string entryName = TryReadEntryNameViaApi(credentials, region, bucket, prefix) ?? DefaultEntryDocumentName;
            StringBuilder url = new StringBuilder();
            url.Append("https://").Append(distribution.DomainName).Append('/');
            if (folder.Length > 0)
            {
                url.Append(Uri.EscapeUriString(folder)).Append('/');
            }
            url.Append(Uri.EscapeUriString(entryName));
            return url.ToString();
        }

        // AWS does not promise an origin is bucket root, so OriginPath comes from the origin pinned to the
        // behaviour that serves the viewer: DefaultCacheBehavior.TargetOriginId, falling back to an origin
        // whose DomainName starts with "<bucket>.", then to the first origin.
        private static string GetDefaultOriginPath(Amazon.CloudFront.Model.Distribution distribution, string bucket)
        {
            Amazon.CloudFront.Model.DistributionConfig config = distribution.DistributionConfig;
            // A distribution without origins is treated as serving from the bucket root.
            if (config == null || config.Origins == null || config.Origins.Items == null || config.Origins.Items.Count == 0)
            {
                return String.Empty;
            }
            Amazon.CloudFront.Model.Origin chosen = null;
            string target = config.DefaultCacheBehavior != null ? config.DefaultCacheBehavior.TargetOriginId : null;
            if (!String.IsNullOrEmpty(target))
            {
                foreach (Amazon.CloudFront.Model.Origin origin in config.Origins.Items)
                {
                    if (String.Equals(origin.Id, target, StringComparison.Ordinal))
                    {
                        chosen = origin;
                        break;
                    }
                }
            }
            if (chosen == null)
            {
                foreach (Amazon.CloudFront.Model.Origin origin in config.Origins.Items)
                {
                    if (origin.DomainName != null && origin.DomainName.StartsWith(bucket + ".", StringComparison.OrdinalIgnoreCase))
                    {
                        chosen = origin;
                        break;
                    }
                }
            }
            if (chosen == null)
            {
                chosen = config.Origins.Items[0];
            }
            // Slashes are trimmed so that "/pub/" becomes "pub" and matches the slash-free prefix
            // comparisons in DeriveCloudFrontUrl.
            return chosen.OriginPath == null ? String.Empty : chosen.OriginPath.Trim('/');
        }

        private static string BuildRestBaseUrl(string bucket, string region)
        {
            // A service URL set in the SDK's configuration (AWS_ENDPOINT_URL_S3 or AWS_ENDPOINT_URL, or
            // endpoint_url in the shared config file) takes the place of the public endpoint, path-style.
            string serviceUrl = new Amazon.S3.AmazonS3Config().ServiceURL;
            if (!String.IsNullOrEmpty(serviceUrl))
            {
                return serviceUrl.TrimEnd('/') + "/" + Uri.EscapeUriString(bucket) + "/";
            }
            // An empty region falls back to the global s3.amazonaws.com host.
            string endpoint = String.IsNullOrEmpty(region)
                ? "s3.amazonaws.com"
                : String.Format(CultureInfo.InvariantCulture, "s3.{0}.amazonaws.com", region);
            if (bucket.IndexOf('.') >= 0)
            {
                // Dotted bucket names do not match the wildcard certificate of the virtual-hosted-style
                // host, so the path-style form is used for them.
                return "https://" + endpoint + "/" + Uri.EscapeUriString(bucket) + "/";
            }
            return "https://" + bucket + "." + endpoint + "/";
        }

        // Reads the entry file name from a shell descriptor on disk; LongPathIO is used for the
        // existence check so long paths are supported.
        private static string TryReadEntryNameFromFile(string descriptorPath)
        {
            if (!LongPathIO.FileExists(descriptorPath))
            {
                return null;
            }
            try
            {
                // Malformed XML or a read error returns null, which leaves the default entry name
                // in place.
                return ParseShellDescriptorEntryName(new XPathDocument(descriptorPath));
            }
            catch
            {
                return null;
            }
        }

        private static string TryReadEntryNameFromUrl(string descriptorUrl)
        {
            try
            {
                // HttpWebRequest raises WebException on 403 or 404, so a private or missing
                // descriptor ends in the catch and returns null.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(descriptorUrl);
                request.Method = "GET";
                request.Timeout = ProbeTimeoutMilliseconds;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    return ParseShellDescriptorEntryName(new XPathDocument(stream));
                }
            }
            catch
            {
                return null;
            }
        }

        // Reads the shell descriptor through the S3 API with the profile's credentials, so a private
        // bucket still yields the entry name override.
        private static string TryReadEntryNameViaApi(Amazon.Runtime.AWSCredentials credentials, Amazon.RegionEndpoint region, string bucket, string prefix)
        {
            try
            {
                using (Amazon.S3.IAmazonS3 client = region != null
                    ? new Amazon.S3.AmazonS3Client(credentials, region)
                    : new Amazon.S3.AmazonS3Client(credentials))
                {
                    Amazon.S3.Model.GetObjectRequest request = new Amazon.S3.Model.GetObjectRequest();
                    request.BucketName = bucket;
                    // Example: prefix "docs" reads the key "docs/wwcomposition-shell.xml"; no
                    // prefix reads it at the bucket root.
                    request.Key = String.IsNullOrEmpty(prefix)
                        ? ShellDescriptorFileName
                        : prefix + "/" + ShellDescriptorFileName;
                    using (Amazon.S3.Model.GetObjectResponse response = client.GetObject(request))
                    using (Stream stream = response.ResponseStream)
                    {
                        return ParseShellDescriptorEntryName(new XPathDocument(stream));
                    }
                }
            }
            catch
            {
                // Missing objects, denied access and parse errors all mean "no override", so the
                // caller falls back to index.html.
                return null;
            }
        }

        private static string ParseShellDescriptorEntryName(XPathDocument document)
        {
            XPathNavigator navigator = document.CreateNavigator();
            XmlNamespaceManager namespaces = new XmlNamespaceManager(navigator.NameTable);
            namespaces.AddNamespace("wwcomposition", CompositionNamespace);
            // The root must be ShellDescriptor in the composition namespace; the same element
            // names without the namespace do not match.
            XPathNavigator entryElement = navigator.SelectSingleNode("/wwcomposition:ShellDescriptor/wwcomposition:EntryFile", namespaces);
            if (entryElement == null)
            {
                return null;
            }
            // An EntryFile with an empty or missing name attribute gives no override.
            string name = entryElement.GetAttribute("name", String.Empty);
            if (!String.IsNullOrEmpty(name))
            {
                return name;
            }
            return null;
        }

        // HEAD with redirect-following: returns the response status, including error statuses; a DNS
        // failure, no route or a timeout yields a null status and the error message.
        private static HttpStatusCode? ProbeHead(string url, out string error)
        {
            error = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = ProbeTimeoutMilliseconds;
                request.AllowAutoRedirect = true;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode;
                }
            }
            catch (WebException wex)
            {
                // HttpWebRequest reports 4xx and 5xx statuses as a WebException that carries the
                // response, so the status is recovered here.
                HttpWebResponse errorResponse = wex.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    // Disposing the error response releases its connection.
                    using (errorResponse)
                    {
                        return errorResponse.StatusCode;
                    }
                }
                // No response means the request never got a status, for example on a timeout or a
                // DNS failure.
                error = wex.Message;
                return null;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }

        private static string DescribeProbe(HttpStatusCode? status, string error)
        {
            if (status.HasValue)
            {
                // Example: a 403 status gives "HTTP 403"; with no status the probe's error message
                // is used instead.
                return String.Format(CultureInfo.InvariantCulture, "HTTP {0}", (int)status.Value);
            }
            return error ?? String.Empty;
        }
    }
}
