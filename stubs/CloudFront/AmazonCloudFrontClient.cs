// Stand-in for the AWSSDK.CloudFront client (the package is not served): only GetDistribution and
// CreateInvalidation, which the project calls. Each call is a signed (AWS Signature Version 4)
// request to the CloudFront REST API (version 2020-05-31). The endpoint is the SDK's own setting:
// the environment variable AWS_ENDPOINT_URL_CLOUDFRONT, else AWS_ENDPOINT_URL, else the public
// CloudFront endpoint. Like the SDK, a service that cannot be reached gives an
// AmazonServiceException wrapping the WebException, and an error answer gives an
// AmazonCloudFrontException with the service's error code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Amazon.CloudFront.Model;
using Amazon.Runtime;

namespace Amazon.CloudFront
{
    /// <summary>The CloudFront calls the project makes.</summary>
    public interface IAmazonCloudFront : IDisposable
    {
        GetDistributionResponse GetDistribution(GetDistributionRequest request);

        CreateInvalidationResponse CreateInvalidation(CreateInvalidationRequest request);
    }

    /// <summary>An error answer from CloudFront.</summary>
    public class AmazonCloudFrontException : AmazonServiceException
    {
        public AmazonCloudFrontException(string message, ErrorType errorType, string errorCode, string requestId, HttpStatusCode statusCode)
            : base(message, errorType, errorCode, requestId, statusCode)
        {
        }
    }

    /// <summary>Client for the CloudFront REST API.</summary>
    public class AmazonCloudFrontClient : IAmazonCloudFront
    {
        private const string ApiVersion = "2020-05-31";
        private const string ServiceName = "cloudfront";
        // CloudFront is a global service; its requests are signed for us-east-1.
        private const string SigningRegion = "us-east-1";
        private const string DefaultEndpoint = "https://cloudfront.amazonaws.com";

        private readonly AWSCredentials mCredentials;
        private readonly string mEndpoint;

        public AmazonCloudFrontClient(AWSCredentials credentials)
            : this(credentials, null)
        {
        }

        /// <summary>
        /// The region argument is ignored: the endpoint comes only from the two environment
        /// variables or the global default. The SDK's client also takes its endpoint from the
        /// region it is given.
        /// </summary>
        public AmazonCloudFrontClient(AWSCredentials credentials, RegionEndpoint region)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            mCredentials = credentials;
            mEndpoint = ResolveEndpoint();
        }

        private static string ResolveEndpoint()
        {
            string endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_CLOUDFRONT");
            if (string.IsNullOrEmpty(endpoint))
            {
                endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            }
            if (string.IsNullOrEmpty(endpoint))
            {
                endpoint = DefaultEndpoint;
            }
            return endpoint.TrimEnd('/');
        }

        public GetDistributionResponse GetDistribution(GetDistributionRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.Id))
            {
                throw new ArgumentException("The distribution Id is required.", "request");
            }
            XmlDocument answer = Send("GET", "/" + ApiVersion + "/distribution/" + Uri.EscapeDataString(request.Id), null);
            XmlElement distributionElement = answer.DocumentElement;

            Distribution distribution = new Distribution();
            distribution.Id = ChildText(distributionElement, "Id");
            distribution.DomainName = ChildText(distributionElement, "DomainName");
            distribution.Status = ChildText(distributionElement, "Status");

            XmlElement configElement = Child(distributionElement, "DistributionConfig");
            if (configElement != null)
            {
                DistributionConfig config = new DistributionConfig();
                XmlElement originsElement = Child(configElement, "Origins");
                if (originsElement != null)
                {
                    config.Origins = new Origins();
                    XmlElement items = Child(originsElement, "Items");
                    if (items != null)
                    {
                        foreach (XmlNode node in items.ChildNodes)
                        {
                            XmlElement originElement = node as XmlElement;
                            if (originElement == null || originElement.LocalName != "Origin")
                            {
                                continue;
                            }
                            Origin origin = new Origin();
                            origin.Id = ChildText(originElement, "Id");
                            origin.DomainName = ChildText(originElement, "DomainName");
                            origin.OriginPath = ChildText(originElement, "OriginPath");
                            config.Origins.Items.Add(origin);
                        }
                    }
                    config.Origins.Quantity = config.Origins.Items.Count;
                }
                XmlElement behaviorElement = Child(configElement, "DefaultCacheBehavior");
                if (behaviorElement != null)
                {
                    config.DefaultCacheBehavior = new DefaultCacheBehavior();
                    config.DefaultCacheBehavior.TargetOriginId = ChildText(behaviorElement, "TargetOriginId");
                }
                distribution.DistributionConfig = config;
            }

            // ETag is left null and HttpStatusCode is always OK. The SDK copies the answer's ETag
            // header and its real status code into the response.
            GetDistributionResponse response = new GetDistributionResponse();
            response.Distribution = distribution;
            response.HttpStatusCode = HttpStatusCode.OK;
            return response;
        }

        public CreateInvalidationResponse CreateInvalidation(CreateInvalidationRequest request)
        {
            if (request == null || string.IsNullOrEmpty(request.DistributionId) || request.InvalidationBatch == null || request.InvalidationBatch.Paths == null)
            {
                throw new ArgumentException("The distribution Id and an invalidation batch with paths are required.", "request");
            }
            string ns = "http://cloudfront.amazonaws.com/doc/" + ApiVersion + "/";
            MemoryStream body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { OmitXmlDeclaration = false, Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("InvalidationBatch", ns);
                writer.WriteStartElement("Paths", ns);
                // Quantity is written as the number of Items, and the caller's Paths.Quantity is
                // ignored. The SDK sends the Quantity the caller set, and CloudFront checks it
                // against the items.
                writer.WriteElementString("Quantity", ns, request.InvalidationBatch.Paths.Items.Count.ToString(CultureInfo.InvariantCulture));
                writer.WriteStartElement("Items", ns);
                foreach (string path in request.InvalidationBatch.Paths.Items)
                {
                    writer.WriteElementString("Path", ns, path);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteElementString("CallerReference", ns, request.InvalidationBatch.CallerReference ?? string.Empty);
                writer.WriteEndElement();
            }

            XmlDocument answer = Send("POST", "/" + ApiVersion + "/distribution/" + Uri.EscapeDataString(request.DistributionId) + "/invalidation",
                body.ToArray());
            CreateInvalidationResponse response = new CreateInvalidationResponse();
            response.Invalidation = new Invalidation();
            response.Invalidation.Id = ChildText(answer.DocumentElement, "Id");
            response.Invalidation.Status = ChildText(answer.DocumentElement, "Status");
            // Location is left null and the status is always Created. The SDK fills Location from
            // the answer's Location header and reports the real status code.
            response.HttpStatusCode = HttpStatusCode.Created;
            return response;
        }

        /// <summary>
        /// Nothing is released here. The SDK client's Dispose releases its HTTP resources.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Each request is sent once, with no retry after throttling, a 5xx answer or an
        /// unreachable service. The SDK retries such requests by default before it throws.
        /// </summary>
        private XmlDocument Send(string method, string path, byte[] body)
        {
            Uri uri = new Uri(mEndpoint + path);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.AllowAutoRedirect = false;
            Sign(request, uri, body ?? new byte[0]);
            try
            {
                if (body != null)
                {
                    request.ContentType = "text/xml";
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return ReadXml(response);
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (errorResponse == null)
                {
                    throw new AmazonServiceException(string.Format(CultureInfo.InvariantCulture, "A WebException with status {0} was thrown.", ex.Status), ex);
                }
                using (errorResponse)
                {
                    string code = errorResponse.StatusCode.ToString();
                    string message = errorResponse.StatusDescription;
                    string requestId = errorResponse.Headers["x-amz-request-id"];
                    try
                    {
                        XmlDocument error = ReadXml(errorResponse);
                        XmlNodeList codes = error.GetElementsByTagName("Code");
                        XmlNodeList messages = error.GetElementsByTagName("Message");
                        if (codes.Count > 0)
                        {
                            code = codes[0].InnerText;
                        }
                        if (messages.Count > 0)
                        {
                            message = messages[0].InnerText;
                        }
                    }
                    catch (XmlException)
                    {
                    }
                    // The error type comes from the status code alone: 500 and above is Receiver,
                    // anything else is Sender. The SDK reads the Type element of CloudFront's
                    // error answer instead.
                    ErrorType type = (int)errorResponse.StatusCode >= 500 ? ErrorType.Receiver : ErrorType.Sender;
                    throw new AmazonCloudFrontException(message, type, code, requestId, errorResponse.StatusCode);
                }
            }
        }

        private static XmlDocument ReadXml(HttpWebResponse response)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            using (Stream stream = response.GetResponseStream())
            {
                document.Load(stream);
            }
            return document;
        }

        private void Sign(HttpWebRequest request, Uri uri, byte[] body)
        {
            ImmutableCredentials credentials = mCredentials.GetCredentials();
            DateTime now = DateTime.UtcNow;
            string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            string date = now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            string payloadHash = Hex(SHA256.Create().ComputeHash(body));

            SortedDictionary<string, string> headers = new SortedDictionary<string, string>(StringComparer.Ordinal);
            headers["host"] = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port.ToString(CultureInfo.InvariantCulture);
            headers["x-amz-date"] = amzDate;
            headers["x-amz-content-sha256"] = payloadHash;
            if (credentials.UseToken)
            {
                headers["x-amz-security-token"] = credentials.Token;
            }

            StringBuilder canonicalHeaders = new StringBuilder();
            foreach (KeyValuePair<string, string> header in headers)
            {
                canonicalHeaders.Append(header.Key).Append(':').Append(header.Value.Trim()).Append('\n');
            }
            string signedHeaders = string.Join(";", new List<string>(headers.Keys).ToArray());
            string canonicalRequest = request.Method + "\n" + uri.AbsolutePath + "\n" + "\n"
                + canonicalHeaders + "\n" + signedHeaders + "\n" + payloadHash;

            string scope = date + "/" + SigningRegion + "/" + ServiceName + "/aws4_request";
            string stringToSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n"
                + Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(canonicalRequest)));

            byte[] key = Hmac(Encoding.UTF8.GetBytes("AWS4" + credentials.SecretKey), date);
            key = Hmac(key, SigningRegion);
            key = Hmac(key, ServiceName);
            key = Hmac(key, "aws4_request");
            string signature = Hex(Hmac(key, stringToSign));

            foreach (KeyValuePair<string, string> header in headers)
            {
                if (header.Key != "host")
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            request.Headers["Authorization"] = string.Format(CultureInfo.InvariantCulture,
                "AWS4-HMAC-SHA256 Credential={0}/{1}, SignedHeaders={2}, Signature={3}",
                credentials.AccessKey, scope, signedHeaders, signature);
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
            }
        }

        private static string Hex(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                builder.Append(b.ToString("x2", CultureInfo.InvariantCulture));
            }
            return builder.ToString();
        }

        private static XmlElement Child(XmlElement parent, string localName)
        {
            if (parent == null)
            {
                return null;
            }
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == localName)
                {
                    return element;
                }
            }
            return null;
        }

        private static string ChildText(XmlElement parent, string localName)
        {
            XmlElement child = Child(parent, localName);
            return child != null ? child.InnerText : null;
        }
    }
}
