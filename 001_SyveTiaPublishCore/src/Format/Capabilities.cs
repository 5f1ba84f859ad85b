/*
 * Reads capability name/value pairs from every capabilities element directly under a format
 * element, keeps them in document order, and turns them into cached typed settings that the
 * properties return. Deserialize collects Capability objects from each matching child and then
 * calls UpdateFlags once. UpdateFlags resets every cached field and rebuilds it from the whole
 * list, so until the first Deserialize the getters return their constructor defaults and
 * DeploymentActions is empty. Serialize writes the collected list back under a single capabilities
 * element, so several capabilities elements in the input come out merged into one.
 */
using System ;
using System.Xml ;
using System.Xml.XPath ;
using System.Collections.Generic ;

namespace SyveTia.Publish.Core.Format
{
    public class Capabilities : ICapabilities, IEnumerable<Capability>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Capabilities in document order. This list is the only thing UpdateFlags reads, so the
        /// cached fields below match it only after a rebuild.
        /// </summary>
        private List<Capability> mList;

        #region Internal cached capabilty flags
        /// <summary>
        /// Cached values filled by UpdateFlags. During a rebuild the boolean flags only ever go
        /// from false to true, so a later non-true entry cannot clear an earlier true one. The
        /// string fields end up with the value of the last matching capability.
        /// </summary>
        private bool mGenerateEmptyProject;
        private bool mMergeContext;
        private bool mMergeOrder;
        private bool mMergeTitle;
        private bool mMergeTOCEntries;
        /// <summary>
        /// Holds the last deployment-action-id value, even an empty one. Every non-empty value is
        /// also appended to mDeploymentActions.
        /// </summary>
        private string mDeploymentActionID;
        private string mDeploymentActionUri;
        private string mDeploymentInfoType;
        private string mDeploymentFeatures;

        /// <summary>
        /// Composition values are stored exactly as the attribute text, with no parsing.
        /// </summary>
        private string mCompositionTransformUri;
        private string mCompositionDescriptorName;
        private string mCompositionShellDescriptorName;
        #endregion

        internal Capabilities()
        {
            mList = new List<Capability>();

            #region Internal cached capabilty flags
            mGenerateEmptyProject = false;
            mMergeContext = false;
            mMergeOrder = false;
            mMergeTitle = false;
            mMergeTOCEntries = false;
            mDeploymentActionID = string.Empty;
            mDeploymentActionUri = string.Empty;
            mDeploymentInfoType = string.Empty;
            mDeploymentFeatures = string.Empty;

            mCompositionTransformUri = string.Empty;
            mCompositionDescriptorName = string.Empty;
            mCompositionShellDescriptorName = string.Empty;
            #endregion

            // Starts empty here and is filled only by UpdateFlags, which also seeds it with the
            // two built-in actions.
            mDeploymentActions = new List<string>();
        }

        public int Count
        {
          get { return mList.Count; }
        }

        public bool GenerateEmptyProject
        {
            get { return this.mGenerateEmptyProject; }
        }

        /// <summary>
        /// True for a merge-hierarchy value of either order or toc. Because toc sets both flags,
        /// MergeOrder alone already covers both cases.
        /// </summary>
        public bool Merge
        {
            get { return (this.mMergeOrder || this.mMergeTOCEntries); }
        }

        public bool MergeContext
        {
            get { return this.mMergeContext; }
        }

        public bool MergeOrder
        {
            get { return this.mMergeOrder; }
        }

        public bool MergeTitle
        {
            get { return this.mMergeTitle; }
        }

        public bool MergeTOCEntries
        {
            get { return this.mMergeTOCEntries; }
        }

        private List<string> mDeploymentActions;
        /// <summary>
        /// Returns the live list rather than a copy. A caller that changes it alters what later
        /// readers see, until the next UpdateFlags call clears and rebuilds it.
        /// </summary>
        public List<string> DeploymentActions
        {
            get { return this.mDeploymentActions; }
        }

        public string DeploymentActionID
        {
            get { return this.mDeploymentActionID; }
        }

        public string DeploymentActionUri
        {
            get { return this.mDeploymentActionUri; }
        }

        public string DeploymentInfoType
        {
            get { return this.mDeploymentInfoType; }
        }

        public string DeploymentFeatures
        {
            get { return this.mDeploymentFeatures; }
        }

        public string CompositionTransformUri
        {
            get { return this.mCompositionTransformUri; }
        }

        public string CompositionDescriptorName
        {
            get { return this.mCompositionDescriptorName; }
        }

        public string CompositionShellDescriptorName
        {
            get { return this.mCompositionShellDescriptorName; }
        }

        /// <summary>
        /// Rebuilds every cached value from mList in one pass. All fields are reset first, so a
        /// rebuild after the list grows gives the same result as a first build would. Names are
        /// compared case-insensitively, the if-else chain lets each capability set at most one
        /// setting, and unrecognised names are skipped.
        /// </summary>
        private void UpdateFlags()
        {
            this.mGenerateEmptyProject = false;
            this.mMergeContext = false;
            this.mMergeOrder = false;
            this.mMergeTitle = false;
            this.mMergeTOCEntries = false;
            this.mDeploymentActionID = string.Empty;
            this.mDeploymentActionUri = string.Empty;
            this.mDeploymentInfoType = string.Empty;
            this.mDeploymentFeatures = string.Empty;

            this.mCompositionTransformUri = string.Empty;
            this.mCompositionDescriptorName = string.Empty;
            this.mCompositionShellDescriptorName = string.Empty;

            // The action list always starts with the folder action and "s3", followed by each
            // non-empty deployment-action-id in document order. Duplicates are not filtered: ids
            // "a", "", "a" give [folder, s3, a, a].
            this.mDeploymentActions.Clear();
            this.mDeploymentActions.Add(SyveTia.Publish.Core.Deployment.FolderDeploySetting.ACTION);
            this.mDeploymentActions.Add("s3");
            foreach (ICapability capability in mList)
            {
                // Boolean capabilities count only when the value is "true" in any case. "TRUE"
                // sets the flag, while "yes" or an empty value leaves it false.
                if (string.Compare(capability.Name, "generate-empty-project", StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(capability.Value, "true", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mGenerateEmptyProject = true;
                }
                else if (string.Compare(capability.Name, "merge-context", StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(capability.Value, "true", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mMergeContext = true;
                }
                else if (string.Compare(capability.Name, "merge-hierarchy", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // merge-hierarchy is matched on its name alone. A value other than order or
                    // toc still lands in this branch and sets nothing, which also keeps the entry
                    // out of the later branches.
                    if (string.Compare(capability.Value, "order", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.mMergeOrder = true;
                    }
                    else if (string.Compare(capability.Value, "toc", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // toc implies order: this value sets both MergeOrder and MergeTOCEntries.
                        this.mMergeOrder = true;
                        this.mMergeTOCEntries = true;
                    }
                }
                else if (string.Compare(capability.Name, "merge-title", StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(capability.Value, "true", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mMergeTitle = true;
                }
                else if (string.Compare(capability.Name, "deployment-action-id", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The last deployment-action-id wins for DeploymentActionID even when it is
                    // empty, but only non-empty values join the action list.
                    this.mDeploymentActionID = capability.Value;
                    if (!string.IsNullOrEmpty(this.mDeploymentActionID))
                    {
                        this.mDeploymentActions.Add(this.mDeploymentActionID);
                    }
                }
                else if (string.Compare(capability.Name, "deployment-action-uri", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mDeploymentActionUri = capability.Value;
                }
                else if (string.Compare(capability.Name, "deployment-info-type", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mDeploymentInfoType = capability.Value;
                }
                else if (string.Compare(capability.Name, "deployment-features", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mDeploymentFeatures = capability.Value;
                }
                else if (string.Compare(capability.Name, "composition-transform", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mCompositionTransformUri = capability.Value;
                }
                else if (string.Compare(capability.Name, "composition-descriptor", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mCompositionDescriptorName = capability.Value;
                }
                else if (string.Compare(capability.Name, "composition-shell-descriptor", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.mCompositionShellDescriptorName = capability.Value;
                }
            }
        }

        #region IEnumerable<ICapability> Members

        public IEnumerator<Capability> GetEnumerator()
        {
            return this.mList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mList.GetEnumerator();
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Scans only the direct children of parentNavigator, working on a clone so the caller's
        /// position is unchanged. Each child named capabilities in the format namespace (an exact,
        /// case-sensitive match on both) contributes its own capability children, and other
        /// elements are ignored. Results are appended to mList, so a second call adds duplicates
        /// before the flags are rebuilt.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            XPathNavigator childNavigator = parentNavigator.Clone();
            if (childNavigator.MoveToFirstChild())
            {
                do
                {
                    if (string.Compare(childNavigator.LocalName, FormatElements.Capabilities, StringComparison.Ordinal) == 0 &&
                        string.Compare(childNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        // we found a capabilities element
                        // look for capability elements within
                        XPathNavigator capabilitiesNavigator = childNavigator.Clone();
                        if (capabilitiesNavigator.MoveToFirstChild())
                        {
                            do
                            {
                                if (string.Compare(capabilitiesNavigator.LocalName, FormatElements.Capability, StringComparison.Ordinal) == 0 &&
                                   string.Compare(capabilitiesNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                                {
                                    Capability capability = new Capability();
                                    capability.Deserialize(capabilitiesNavigator);
                                    this.mList.Add(capability);
                                }
                            } while (capabilitiesNavigator.MoveToNext());
                        }
                    }
                } while (childNavigator.MoveToNext()); 
            }
            // Runs even when no capabilities element was found, so the built-in deployment actions
            // are present after any Deserialize call.
            UpdateFlags();
        }

        /// <summary>
        /// Always writes a capabilities element, empty when the list is empty. Only the name/value
        /// pairs are written, not the flags derived from them.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.Capabilities, FormatElements.Namespace);
            foreach (Capability capability in this.mList)
            {
                capability.Serialize(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
