// Stand-in for the AWSSDK.CloudFront model classes the project uses: GetDistribution's request and
// response with the distribution's domain name, origins and default cache behaviour, and
// CreateInvalidation's request and response. Written from the project's calls.
using System.Collections.Generic;
using Amazon.Runtime;

namespace Amazon.CloudFront.Model
{
    /// <summary>Asks for one distribution by its ID.</summary>
    public class GetDistributionRequest
    {
        public string Id { get; set; }
    }

    /// <summary>The distribution that was asked for.</summary>
    public class GetDistributionResponse : AmazonWebServiceResponse
    {
        public Distribution Distribution { get; set; }
        public string ETag { get; set; }
    }

    /// <summary>A distribution: its ID, domain name, status and configuration.</summary>
    public class Distribution
    {
        public string Id { get; set; }
        public string DomainName { get; set; }
        public string Status { get; set; }
        public DistributionConfig DistributionConfig { get; set; }
    }

    /// <summary>The part of a distribution's configuration the project reads.</summary>
    public class DistributionConfig
    {
        public Origins Origins { get; set; }
        public DefaultCacheBehavior DefaultCacheBehavior { get; set; }
    }

    /// <summary>The origins of a distribution.</summary>
    public class Origins
    {
        public Origins()
        {
            Items = new List<Origin>();
        }

        public List<Origin> Items { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>One origin: its ID, domain name and the path prefixed to viewer requests.</summary>
    public class Origin
    {
        public string Id { get; set; }
        public string DomainName { get; set; }
        public string OriginPath { get; set; }
    }

    /// <summary>The behaviour that serves requests no other behaviour matches.</summary>
    public class DefaultCacheBehavior
    {
        public string TargetOriginId { get; set; }
    }

    /// <summary>Asks a distribution to drop the cached copies of the given paths.</summary>
    public class CreateInvalidationRequest
    {
        public CreateInvalidationRequest()
        {
        }

        public CreateInvalidationRequest(string distributionId, InvalidationBatch invalidationBatch)
        {
            DistributionId = distributionId;
            InvalidationBatch = invalidationBatch;
        }

        public string DistributionId { get; set; }
        public InvalidationBatch InvalidationBatch { get; set; }
    }

    /// <summary>The paths to invalidate and a reference that makes the request unique.</summary>
    public class InvalidationBatch
    {
        public InvalidationBatch()
        {
        }

        public InvalidationBatch(Paths paths, string callerReference)
        {
            Paths = paths;
            CallerReference = callerReference;
        }

        public Paths Paths { get; set; }
        public string CallerReference { get; set; }
    }

    /// <summary>A list of paths, each starting with '/'.</summary>
    public class Paths
    {
        public Paths()
        {
            Items = new List<string>();
        }

        public List<string> Items { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>The invalidation that was created.</summary>
    public class CreateInvalidationResponse : AmazonWebServiceResponse
    {
        public Invalidation Invalidation { get; set; }
        public string Location { get; set; }
    }

    /// <summary>An invalidation's ID and status.</summary>
    public class Invalidation
    {
        public string Id { get; set; }
        public string Status { get; set; }
    }
}
