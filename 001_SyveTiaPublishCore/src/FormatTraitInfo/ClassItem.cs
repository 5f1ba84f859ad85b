using System;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// One value that a format trait class allows, read from an Item element.
    /// </summary>
    public class ClassItem : IClassItem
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

        private ClassItem(string name, string stringID)
        {
            mName = name;
            mDisplayName = String.Empty;
            mStringID = stringID;
            // An empty stringid falls back to using the name itself as the resource key.
            if (stringID == String.Empty)
            {
                mStringID = mName;
            }
        } // ClassItem()

        /// <summary>
        /// Reads the value and stringid attributes of an Item element.
        /// </summary>
        /// <returns>New ClassItem, or null if the value attribute is empty.</returns>
        public static ClassItem Load(XPathNavigator xpathNav)
        {
            string name = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.ValueAttr, String.Empty);
            if (name == String.Empty)
            {
                return null;
            }
            string stringID = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.StringIDAttr, String.Empty);
            return new ClassItem(name, stringID);
        }

        string mName;
        string mDisplayName;
        string mStringID;
    }
}
