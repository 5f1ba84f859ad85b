using System;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// A named group of format traits, read from a Group element.
    /// </summary>
    public class Group : IGroup
    {
        public string Name { get { return mName; } } // Name

        public string DisplayName
        {
            get
            {
                // Resolved on first use and then cached. If no resource string exists, the name
                // is shown instead.
                if (mDisplayName == String.Empty)
                {
                    string displayName = ResourceHelper.GetFormatTraitString(mStringID);
                    if (displayName == null || displayName == String.Empty)
                    {
                        displayName = mName;
                    }
                    mDisplayName = displayName;
                }
                return mDisplayName;
            }
        } // DisplayName

        internal Group(string name, string stringID)
        {
            mName = name;
            mDisplayName = String.Empty;
            mStringID = stringID;
            if (stringID == String.Empty)
            {
                mStringID = mName;
            }
        } // Group()

        /// <summary>
        /// Reads the name and stringid attributes of a Group element.
        /// </summary>
        /// <returns>New Group, or null if the name attribute is empty.</returns>
        public static Group Load(XPathNavigator xpathNav)
        {
            string name = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.NameAttr, String.Empty);
            if (name == String.Empty)
            {
                return null;
            }
            string stringID = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.StringIDAttr, String.Empty);
            return new Group(name, stringID);
        }

        string mName;
        string mDisplayName;
        string mStringID;
    }
}
