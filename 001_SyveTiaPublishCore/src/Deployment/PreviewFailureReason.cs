namespace SyveTia.Publish.Core.Deployment
{
  /// <summary>
  /// A cause behind the outcome of a preview test.
  /// </summary>
  /// <remarks>
  /// The underlying numbers are defined for display and logging purposes.
  /// </remarks>
  public enum PreviewFailureReason
  {
    /// <summary>
    /// The deployment setting's TransportProtocol isn't "Amazon S3 API", so no post-deployment test is possible.
    /// </summary>
    UnsupportedTransport = 0,
    /// <summary>
    /// The directory selected for publishing doesn't exist.
    /// </summary>
    FolderNotFound = 1,
    /// <summary>
    /// The directory selected for publishing doesn't contain the project's entry document.
    /// </summary>
    EntryDocumentNotFound = 2,
    /// <summary>
    /// The BucketUri doesn't have the format "s3://bucketname/path".
    /// </summary>
    BucketUriInvalid = 3,
    /// <summary>
    /// The target doesn't have a CloudFront target configured and NoCloudFrontBehavior is NotApplicable or Unavailable.
    /// </summary>
    NoDistributionConfigured = 4,
    /// <summary>
    /// The CloudFront DistributionID configured on the target couldn't be read by the IAM user.
    /// </summary>
    DistributionLookupFailed = 5,
    /// <summary>
    /// S3 couldn't determine the region where the bucket is hosted.
    /// </summary>
    NoRegionConfigured = 6,
    /// <summary>
    /// The API user doesn't have permission to read the bucket's website configuration.
    /// </summary>
    WebsiteEndpointNotAvailable = 7,
    /// <summary>
    /// The HTTP probe of the published entry document failed.
    /// </summary>
    ObjectsNotPublic = 8,
    /// <summary>
    /// Neither the website endpoint nor the bucket endpoint could be determined to be publicly accessible.
    /// </summary>
    ProbeFailed = 9,
    /// <summary>
    /// GROUPS scope with no declared entry document in the spec.
    /// </summary>
    GroupsScopeNoEntryDocument = 10,
    /// <summary>
    /// GROUPS scope, entry not found in the parcel.
    /// </summary>
    GroupsScopeParcelEntryNotFound = 11,
  }
}
