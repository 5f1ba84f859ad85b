using System;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Deployment
{
	/// <summary>
	/// Defines a destination that synchronizes delivered output to an Amazon S3 bucket identified by a <c>s3://</c> URI.
	/// </summary>
	public class S3DeploySetting : IDeploySetting, ICloneable
	{
		public static readonly string ACTION = "s3";

		private const string RegionAttribute = "Region";
		private const string ProfileAttribute = "Profile";
		private const string DistributionAttribute = "Distribution";
		private const string DryRunAttribute = "DryRun";

		private string mBucketUri;
		private string mRegion;
		private string mProfileName;
		private string mDistributionId;
		private bool mDryRun;

		/// <summary>
		/// The S3 destination URI. The first path segment is the bucket name; any remaining segments form an object key prefix.
		/// </summary>
		public string BucketUri
		{
			get { return mBucketUri; }
			set { mBucketUri = value; }
		}

		/// <summary>
		/// An optional region to use for the S3 client. When omitted, the SDK default region resolution applies.
		/// </summary>
		public string Region
		{
			get { return mRegion; }
			set { mRegion = value; }
		}

		/// <summary>
		/// An optional named profile whose stored credentials are used. When omitted, the SDK default credential resolution applies.
		/// </summary>
		public string ProfileName
		{
			get { return mProfileName; }
			set { mProfileName = value; }
		}

		/// <summary>
		/// An optional CloudFront distribution ID to invalidate after the delivery succeeds. When omitted no invalidation is requested.
		/// </summary>
		public string DistributionId
		{
			get { return mDistributionId; }
			set { mDistributionId = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the upload and delete operations should be simulated without changing the S3 destination.
		/// </summary>
		public bool DryRun
		{
			get { return mDryRun; }
			set { mDryRun = value; }
		}

		/// <summary>
		/// Creates a new instance of the S3DeploySetting class with default values.
		/// </summary>
		public S3DeploySetting()
		{
			mBucketUri = string.Empty;
			mRegion = string.Empty;
			mProfileName = string.Empty;
			mDistributionId = string.Empty;
			mDryRun = false;
		}

		#region IDeploySetting Members

		/// <summary>
		/// Gets or sets the deployment configuration.
		/// </summary>
		public string Configuration
		{
			get
			{
				return mBucketUri;
			}
			set
			{
				BucketUri = value;
			}
		}

		/// <summary>
		/// Gets the deployment action.
		/// </summary>
		public string Action
		{
			get
			{
				return ACTION;
			}
		}

		/// <summary>
		/// Serializes this Amazon S3 deployment settings as Inconsistent XML to an XML stream.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> into which this method is to write.</param>
		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ProjectElements.DeploymentConfiguration, string.Empty);
			// A null URI is written as an empty Value, so serialization never fails on an unset
			// bucket.
			writer.WriteAttributeString(ProjectElements.Value, mBucketUri ?? string.Empty);

			// Empty optional values are omitted, so an unset field and an empty one produce the
			// same XML and compare as equal in ContentDiffers.
			if (!string.IsNullOrEmpty(mRegion))
			{
				writer.WriteAttributeString(RegionAttribute, mRegion);
			}

			if (!string.IsNullOrEmpty(mProfileName))
			{
				writer.WriteAttributeString(ProfileAttribute, mProfileName);
			}

			if (!string.IsNullOrEmpty(mDistributionId))
			{
				writer.WriteAttributeString(DistributionAttribute, mDistributionId);
			}

			// DryRun is written only when true, and an absent attribute reads back as false, so
			// the flag survives a round trip.
			if (mDryRun)
			{
				writer.WriteAttributeString(DryRunAttribute, XmlConvert.ToString(mDryRun));
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Deserializes this Amazon S3 deployment settings from Inconsistent XML contained in an <see cref="XPathNavigator"/> node.
		/// </summary>
		/// <param name="navigator">An <see cref="XPathNavigator"/> from which this method is to read.</param>
		public bool Deserialize(XPathNavigator navigator)
		{
			bool success = false;
			XPathNodeIterator iterator = navigator.SelectChildren(ProjectElements.URI, string.Empty);

			//Ignore use of the URI and use DeploymentConfiguration.
			if (iterator.Count == 0)
			{
				iterator = navigator.SelectChildren(ProjectElements.DeploymentConfiguration, string.Empty);
			}

			if (iterator.MoveNext())
			{
				// Every field is overwritten here, and attributes that are absent become empty
				// strings, so values set earlier are not kept.
				mBucketUri = iterator.Current.GetAttribute(ProjectElements.Value, string.Empty);
				mRegion = iterator.Current.GetAttribute(RegionAttribute, string.Empty);
				mProfileName = iterator.Current.GetAttribute(ProfileAttribute, string.Empty);
				mDistributionId = iterator.Current.GetAttribute(DistributionAttribute, string.Empty);
				mDryRun = ParseBool(iterator.Current.GetAttribute(DryRunAttribute, string.Empty));
				success = true;
			}

			return success;
		}

		/// <summary>
		/// Parses a boolean attribute written in any letter case. XmlConvert is
		/// case sensitive, so the value is lowered first and a definition that writes
		/// <c>DryRun="True"</c> is accepted the same as one that writes
		/// <c>DryRun="true"</c>. Unparsable values are read as false.
		/// </summary>
		private static bool ParseBool(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			try
			{
				return XmlConvert.ToBoolean(value.ToLowerInvariant());
			}
			catch (FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// Create an exact copy of this object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public object Clone()
		{
			S3DeploySetting setting = new S3DeploySetting();
			// The fields are copied directly, so the copy has the same values whatever the
			// property setters do.
			setting.mBucketUri = mBucketUri;
			setting.mRegion = mRegion;
			setting.mProfileName = mProfileName;
			setting.mDistributionId = mDistributionId;
			setting.mDryRun = mDryRun;

			return setting;
		}

		#endregion
	}
}
