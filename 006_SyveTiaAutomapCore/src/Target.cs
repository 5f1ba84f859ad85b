/*
 * Turns a single build target (its name, format, build flag, deploy destination and scope,
 * pre/post-build scripts, settings, variables, conditions and merge settings) into a `<Target>`
 * XML element and back. Load fills the target from an XPathNavigator and Serialize writes the same
 * attribute and element names, except that Load also accepts a legacy `deployTarget` attribute.
 * Most property setters raise a change notification only when the value actually changes. Once a
 * target is added to a TargetCollection, it takes that collection's Job and refreshes its merge
 * settings.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.Format;
namespace SyveTia.Automap.Core
{
    /// <summary>
    /// Target object. Encapsulate the format, tag and publish destination.
    /// </summary>
    public class Target : KeyedObject
    {
        /// <summary>
        /// Owning job; stays null after the name-based constructor until OnAddedToCollection copies
        /// it from the collection.
        /// </summary>
        private Job mJob;
        private string mTargetName;
        private string mFormatName;
        private string mPreBuildScript;
        private string mPostBuildScript;
        private FormatType mFormatType;
        private string mDeployTarget;
        private string mDeployScope;
        private bool mBuild;
        private bool mCleanOutput;
        /// <summary>
        /// Set by Load at its start, so a target read from XML counts as declared even when Load
        /// later returns false.
        /// </summary>
        private bool mDeclared = false;

        private SyveTia.Automap.Core.Collections.VariableCollection mVariables;
        private SyveTia.Automap.Core.Collections.ConditionCollection mConditions;
        private SyveTia.Automap.Core.Collections.FormatSettingCollection mSettings;
        MergeSettings mMergeSettings;

        public Job Job
        {
            get { return mJob; }
        }

        public string Name
        {
            get { return mTargetName; }
            set
            {
                if (mTargetName != value)
                {
                    // The duplicate check only runs when the target already sits in a
                    // TargetCollection, because a detached target has no collection to clash with.
                    if (TargetCollection != null && TargetCollection.ContainsKey (value))
                    {
                        throw new KeyExistsException(value);
                    }
                    mTargetName = value;
                    NotifyPropertyChanged(TargetPropertyID.Name);
                }
            }
        }

        public string FormatName
        {
            get { return mFormatName; }
            set
            {
                if (mFormatName != value)
                {
                    mFormatName = value;
                    NotifyPropertyChanged(TargetPropertyID.FormatName);
                }
            }
        }

        public FormatType FormatType
        {
            get { return mFormatType; }
            set
            {
                if (mFormatType!= value)
                {
                    mFormatType = value;
                    NotifyPropertyChanged(TargetPropertyID.FormatType);
                }
            }
        }

        public bool Build
        {
            get { return mBuild; }
            set
            {
                if (mBuild != value)
                {
                    mBuild = value;
                    NotifyPropertyChanged(TargetPropertyID.Build);
                }
            }
        }

        /// <summary>
        /// Key is the name, so keyed lookups, the duplicate check above and renames all go through
        /// Name.
        /// </summary>
        public override string Key
        {
            get { return Name; }
            set { Name = value; }
        }

        public SyveTia.Automap.Core.Collections.FormatSettingCollection Settings
        {
            get { return mSettings; }
        }

        public SyveTia.Automap.Core.Collections.VariableCollection Variables
        {
            get { return mVariables; }
        }

        public SyveTia.Automap.Core.Collections.ConditionCollection Conditions
        {
            get { return mConditions; }
        }

        public string DeployTarget
        {
            get { return mDeployTarget; }
            set
            {
                if (mDeployTarget != value)
                {
                    mDeployTarget = value;
                    NotifyPropertyChanged(TargetPropertyID.DeployTarget);
                }
            }
        }

        public string DeployScope
        {
            get { return mDeployScope; }
            set
            {
                if (mDeployScope != value)
                {
                    mDeployScope = value;
                    NotifyPropertyChanged(TargetPropertyID.DeployScope);
                }
            }
        }

        public bool CleanOutput
        {
            get { return mCleanOutput; }
            set
            {
                if (mCleanOutput != value)
                {
                    mCleanOutput = value;
                    NotifyPropertyChanged(TargetPropertyID.CleanOutput);
                }
            }
        }

        public MergeSettings MergeSettings
        {
            get { return mMergeSettings; }
        }

        internal bool IsDeclared
        {
            get { return mDeclared; }
            set { mDeclared = value; }
        }

        /// <summary>
        /// Null when the target is detached or its owning keyed collection is not a
        /// TargetCollection.
        /// </summary>
        SyveTia.Automap.Core.Collections.TargetCollection TargetCollection
        {
            get { return mKeyedCollectionBase as SyveTia.Automap.Core.Collections.TargetCollection; }
        }
        public string PreBuildScript
        {
            get
            { 
                return mPreBuildScript; 
            } 
            set 
            {
                if (mPreBuildScript != value)
                {
                    mPreBuildScript = value;
                    NotifyPropertyChanged(TargetPropertyID.PreBuildScript);
                }
            }
        }

        public string PostBuildScript
        {
            get 
            { 
                return mPostBuildScript;
            }
            set 
            { 
                if (mPostBuildScript != value)
                {
                    mPostBuildScript = value;
                    NotifyPropertyChanged(TargetPropertyID.PostBuildScript);
                }
            }
        }

        /// <summary>
        /// Build defaults to true and CleanOutput to false; FormatName and FormatType keep their
        /// defaults until set or loaded.
        /// </summary>
        public Target(Job job)
        {
            mJob = job;
            mTargetName = String.Empty;
            mBuild = true;
            mCleanOutput = false;
            mDeployTarget =  String.Empty;
            mDeployScope = String.Empty;
            // Going through the setters makes the scripts empty rather than null, which Serialize
            // relies on to skip the PreBuild and PostBuild elements.
            PreBuildScript = String.Empty;
            PostBuildScript = String.Empty;
            mSettings = new SyveTia.Automap.Core.Collections.FormatSettingCollection();
            mVariables = new SyveTia.Automap.Core.Collections.VariableCollection();
            mConditions = new SyveTia.Automap.Core.Collections.ConditionCollection();
            mMergeSettings = new MergeSettings(this);
        }

        /// <summary>
        /// Does not set the Job; it is filled in when the target is added to a TargetCollection.
        /// </summary>
        public Target(string name, string formatName, FormatType formatType, bool build)
        {
            mTargetName = name;
            mBuild = build;
            mCleanOutput = false;
            mFormatName = formatName;
            mFormatType = formatType; 
            mDeployTarget = String.Empty;
            mDeployScope = String.Empty;
            PreBuildScript = String.Empty;
            PostBuildScript = String.Empty;
            mSettings = new SyveTia.Automap.Core.Collections.FormatSettingCollection();
            mVariables = new SyveTia.Automap.Core.Collections.VariableCollection();
            mConditions = new SyveTia.Automap.Core.Collections.ConditionCollection();
            mMergeSettings = new MergeSettings(this);
        }
        protected override bool OnAddedToCollection(IKeyedObjectCollection collection)
        {
            // The Job is adopted and merge settings updated only when the base accepts the add and
            // the collection is a TargetCollection.
            bool addedToCollection = base.OnAddedToCollection(collection);
            if (addedToCollection && TargetCollection != null)
            {
                mJob = TargetCollection.Job;
                // The merge settings are refreshed after the job is set, so they see the new
                // owner's job.
                mMergeSettings.Update();
            }
            return addedToCollection;
            
        }

        public void Serialize(XmlWriter writer)
        {
            // Attribute order matches what Load reads; child elements follow the attributes, and
            // MergeSettings is always written last.
            writer.WriteStartElement("Target");
            writer.WriteAttributeString("name", mTargetName);
            writer.WriteAttributeString("format", mFormatName);
            writer.WriteAttributeString("formatType", mFormatType.ToString());
            // bool.ToString gives "True" or "False", which Load accepts because it compares
            // case-insensitively.
            writer.WriteAttributeString("build", mBuild.ToString());
            // Empty destination and scope are left out; Load then reads them back as empty
            // strings.
            if (!string.IsNullOrEmpty(mDeployTarget))
            {
                writer.WriteAttributeString("destination", mDeployTarget);
            }
            if (!string.IsNullOrEmpty(mDeployScope))
            {
                writer.WriteAttributeString("deployScope", mDeployScope);
            }
            writer.WriteAttributeString("cleanOutput", mCleanOutput.ToString());
            if (mPreBuildScript != string.Empty)
            {
                writer.WriteStartElement("PreBuild");
                writer.WriteAttributeString("script",mPreBuildScript);
                writer.WriteEndElement();
            }

            if (mPostBuildScript != string.Empty)
            {
                writer.WriteStartElement("PostBuild");
                writer.WriteAttributeString("script", mPostBuildScript);
                writer.WriteEndElement();
            }
            // Conditions and variables are written only when declared, so collections that were
            // never declared in the source XML are not added on save.
            if (mConditions.IsDeclared)
            {
                mConditions.Serialize(writer);
            }

            if (mVariables.IsDeclared)
            {
                mVariables.Serialize(writer);
            }
            
            // An empty Settings collection produces no element; Load then leaves mSettings
            // untouched.
            if (mSettings.Count > 0)
            { 
                mSettings.Serialize(writer); 
            }
            mMergeSettings.Serialize(writer);
            writer.WriteEndElement();
        }

        public bool Load(XPathNavigator xPathNavigator)
        {
            // Fields are assigned directly from here on, so the duplicate-name check and change
            // notifications in the setters are bypassed.
            mDeclared = true;
            // XPathNavigator.GetAttribute returns an empty string for a missing attribute, which
            // is why the checks below compare against String.Empty.
            mTargetName = xPathNavigator.GetAttribute("name", String.Empty);
            mFormatName = xPathNavigator.GetAttribute("format", String.Empty);
            string strFormatType =  xPathNavigator.GetAttribute("formatType", String.Empty);
            string strBuild =  xPathNavigator.GetAttribute("build", String.Empty);
            string strCleanOutput = xPathNavigator.GetAttribute("cleanOutput", String.Empty);

            // "destination" takes precedence; "deployTarget" is read only when "destination" is
            // missing or empty.
            mDeployTarget = xPathNavigator.GetAttribute("destination", String.Empty);
            if (string.IsNullOrEmpty(mDeployTarget))
            {
                mDeployTarget = xPathNavigator.GetAttribute("deployTarget", String.Empty);
            }

            mDeployScope = xPathNavigator.GetAttribute("deployScope", String.Empty);

            // The early returns happen after the name, format and deploy fields have already been
            // overwritten, but before any child collections are touched.
            if (mTargetName == String.Empty)
            {
                Log.User.Error("Invalid name specified for target");
                return false;
            }

            if (mFormatName == String.Empty)
            {
                Log.User.Error(string.Format ("No format specified for target \"{0}\".", mTargetName));
                return false;
            }
            try
            {
                // A missing formatType keeps the current value; a string that Enum.Parse cannot
                // match throws, and the catch logs it and returns false.
                if (strFormatType != String.Empty)
                {
                    mFormatType = (FormatType)Enum.Parse(typeof(FormatType), strFormatType);
                }
            }
            catch
            {
                Log.User.Error("Unable to figure out format type for " + mTargetName);
                return false;
            }
            if (strBuild != String.Empty)
            {
                // Only "true" in any case sets true; any other non-empty text, such as "yes" or
                // "1", sets false.
                mBuild = (String.Compare(strBuild, "true", true) == 0);
            }
            if (strCleanOutput != String.Empty)
            {
                mCleanOutput = (String.Compare(strCleanOutput, "true", true) == 0);
            }
            XPathNodeIterator nodeIterator;
            nodeIterator = xPathNavigator.Select("PreBuild");
            // Only the first PreBuild element is read, and an absent one leaves the existing
            // script unchanged.
            if( nodeIterator.MoveNext())
            {
                mPreBuildScript = nodeIterator.Current.GetAttribute("script", String.Empty);
            }

            nodeIterator = xPathNavigator.Select("PostBuild");
            if (nodeIterator.MoveNext())
            {
                mPostBuildScript = nodeIterator.Current.GetAttribute("script", String.Empty);
            }
            
            // Settings, Conditions and Variables are cleared and reloaded only when their element
            // is present; otherwise existing contents remain.
            nodeIterator = xPathNavigator.Select("Settings");
            if ( nodeIterator.MoveNext())
            {
                mSettings.Clear();
                mSettings.Deserialize(nodeIterator.Current);
            }
            
            nodeIterator = xPathNavigator.Select("Conditions");
            if ( nodeIterator.MoveNext())
            {
                mConditions.Clear();
                mConditions.Deserialize(nodeIterator.Current);
            }

            nodeIterator = xPathNavigator.Select("Variables");
            if (nodeIterator.MoveNext())
            {
                mVariables.Clear();
                mVariables.Deserialize(nodeIterator.Current);
            }
            // Merge settings are loaded last.
            LoadMergeSettings (xPathNavigator);
            return true;
        }
        /// <summary>
        /// Clears and reloads the merge nodes only when a MergeSettings element exists, but always
        /// calls SyncGroups so the groups are synced even without one.
        /// </summary>
        private void LoadMergeSettings (XPathNavigator xPathNavigator)
        {
            XPathNodeIterator nodeIterator;

            nodeIterator = xPathNavigator.Select("MergeSettings");
            if (nodeIterator.MoveNext())
            {
                mMergeSettings.Nodes.Clear();
                mMergeSettings.Deserialize(nodeIterator.Current);
            }            
            mMergeSettings.SyncGroups();            
        }
    }
}
