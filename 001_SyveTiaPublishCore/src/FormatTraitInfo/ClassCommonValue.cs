/*
 * Holds one class value read from a format trait XML element, together with a display name
 * resolved lazily from resources. Load reads the value and stringid attributes. When no string ID
 * is given, the value itself serves as the resource key. DisplayName looks the name up once and
 * caches it, falling back to the raw value when the lookup gives nothing.
 */
using System;
using System.Xml.XPath;

using SyveTia.Publish.Core;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    public class ClassCommonValue : IClassCommonValue
    {
        #region IClassCommonValue Members
        public string Value { get { return mValue; } } // Value

        public string DisplayName
        {
            get
            {
                // An empty string means the name is not resolved yet. Load guarantees mValue is
                // non-empty, so the cached result is never empty and the lookup runs only once.
                if (mDisplayName == String.Empty)
                {
                    string displayName = ResourceHelper.GetFormatTraitString(mStringID);
                    if (displayName == null || displayName == String.Empty)
                    {
                        displayName = mValue;
                    }
                    mDisplayName = displayName;
                }
                return mDisplayName;
            }
        } // DisplayName
        #endregion

        private ClassCommonValue(string value, string stringID)
        {
            mValue = value;
            mDisplayName = String.Empty;
            mStringID = stringID;
            // For example, value "A" with no stringid attribute gives an empty stringID, so
            // mStringID becomes "A".
            if (stringID == String.Empty)
            {
                mStringID = mValue;
            }
        } // ClassCommonValue()

        /// <summary>
        /// Loads the specified XML navigator to fill the class info.
        /// </summary>
        /// <param name="xpathNav">The xpath nav.</param>
        /// <returns>New ClassCommonValue(), or null if the value attribute is empty.</returns>
        public static ClassCommonValue Load(XPathNavigator xpathNav)
        {
            string value = xpathNav.GetAttribute("value", String.Empty);
            // An absent attribute also reads as empty, so no object is created for it.
            if (value == String.Empty)
            {
                return null;
            }
            string stringID = xpathNav.GetAttribute("stringid", String.Empty);
            
            ClassCommonValue classCommonValue = new ClassCommonValue(value, stringID);
            
            return classCommonValue;
        }

        string mValue;
        string mDisplayName;
        string mStringID;
    }
}
