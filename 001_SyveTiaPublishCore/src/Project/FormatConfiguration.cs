/*
 * Configuration for one format target that owns merge settings and a collection of document
 * configurations tied to it. The ID starts as the target's ID text and is replaced by the TargetID
 * attribute on Load. Load reads the base data, then the optional DocumentConfigs and MergeSettings
 * children, and then calls SyncGroups. Serialize writes a FormatConfig element; stationery saves
 * leave out ChangeID and the merge settings. Any merge settings change marks this configuration
 * dirty.
 */
using System.Xml.XPath;
using System.Xml;

using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Common;

namespace SyveTia.Publish.Core.Project
{
	public class FormatConfiguration : Configuration
	{
		#region Fields
		private string mID;
		private MergeSettings mMergeSettings;
		private DocumentConfigurationCollection mDocConfigs;
		private readonly FormatTarget mFormatTarget;
		#endregion

		#region Properties
		public override string ID
		{
			get { return mID; }
		}

		public override Target Target
		{
			get { return mFormatTarget; }
		}

		public DocumentConfigurationCollection DocumentConfigurations
		{
			get { return mDocConfigs; }
		}

		public FormatTarget FormatTarget
		{
			get { return mFormatTarget; }
		}

		public MergeSettings MergeSettings
		{
			get { return mMergeSettings; }
		}
		#endregion

		#region Constructors
		internal FormatConfiguration( FormatTarget formatTarget) : base( formatTarget)
		{
			mFormatTarget = formatTarget;

			mID = formatTarget.TargetID.ToString();
			// Passing this as owner makes document configurations loaded into the collection
			// resolve Target through this format configuration.
			mDocConfigs = new DocumentConfigurationCollection( (Configuration) this );
			mMergeSettings = new MergeSettings( this);
			// Wires merge settings changes into dirty tracking; the clone constructor repeats this
			// for its own MergeSettings.
			mMergeSettings.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler( MergeSettings_SubObjectPropertyChanged);
		}

		/// <summary>
		/// A clone keeps the ID and target; the document configurations and merge settings
		/// start out new.
		/// </summary>
		internal FormatConfiguration( FormatConfiguration config) : base( config)
		{
			mID = config.mID;
			mFormatTarget = config.mFormatTarget;
			mDocConfigs = new DocumentConfigurationCollection( (Configuration) this );
			mMergeSettings = new MergeSettings( this);
			mMergeSettings.SubObjectPropertyChanged += new SubObjectPropertyChangedEventHandler( MergeSettings_SubObjectPropertyChanged);
		}
		#endregion

		#region Methods
		internal override void Load( XPathNavigator xPathNav)
		{
			// A missing TargetID attribute yields an empty string, which replaces the ID set by
			// the constructor.
			this.mID = xPathNav.GetAttribute( ProjectElements.TargetID, string.Empty);
			base.Load( xPathNav);

			XPathNodeIterator nodeIterator = xPathNav.SelectChildren( ProjectElements.DocumentConfigs,
				ProjectElements.Namespace );
			if( nodeIterator.MoveNext() )
			{
				this.mDocConfigs.Load( nodeIterator.Current);
			}

			nodeIterator = xPathNav.SelectChildren( ProjectElements.MergeSettings,
				ProjectElements.Namespace );
			if( nodeIterator.MoveNext() )
			{
				this.mMergeSettings.Deserialize( nodeIterator.Current);
			}

			// Called whether or not a MergeSettings element was found.
			this.mMergeSettings.SyncGroups();
		}

		internal override void Serialize( XmlWriter writer, SaveSettings settings)
		{
			writer.WriteStartElement( ProjectElements.FormatConfig);
			writer.WriteAttributeString( ProjectElements.TargetID, this.mID);
			if( !settings.SaveAsStationery )
				writer.WriteAttributeString( ProjectElements.ChangeID,
					this.ChangeID.ToString() );

			base.Serialize( writer, settings);
			// Document configurations are written before merge settings; an empty collection
			// writes nothing.
			mDocConfigs.Serialize( writer, settings);

			if( !settings.SaveAsStationery )
				mMergeSettings.Serialize( writer);

			writer.WriteEndElement();
		}

		public override object Clone() { return new FormatConfiguration( this); }

		private void MergeSettings_SubObjectPropertyChanged( PropertyChangeInfo changeInfo)
		{
			this.Dirty = true;
			// The ChangeID only advances once the configuration belongs to a project; before that,
			// only Dirty is set.
			if( this.Project != null )
			{
				this.IncrementChangeID();
			}
		}
		#endregion Methods
	}
}
