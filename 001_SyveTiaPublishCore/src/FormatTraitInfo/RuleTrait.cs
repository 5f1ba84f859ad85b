using System;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// One setting, property or option definition: its group, default value and the classes of
    /// values it takes.
    /// </summary>
    public class RuleTrait : IRuleTrait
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

        public FormatTraitType Type { get { return mType; } } // Type

        public IGroup Group { get { return mGroup; } } // Group

        public string DefaultValue { get { return mDefaultValue; } } // DefaultValue

        public IRuleTraitClassDictionary Classes { get { return mClasses; } } // Classes

        /// <summary>
        /// A trait takes free entry unless every one of its classes lists the items it allows.
        /// </summary>
        public bool AllowsInput
        {
            get
            {
                bool allowsInput = (mClasses.Count == 0);
                foreach (FormatTraitClass formatTraitClass in mClasses.Values)
                {
                    if (formatTraitClass.ClassItems.Count == 0)
                    {
                        allowsInput = true;
                        break;
                    }
                }
                return allowsInput;
            }
        } // AllowsInput

        private RuleTrait(FormatTraitType type, string name)
        {
            mType = type;
            mName = name;
            mDisplayName = String.Empty;
            mClasses = new RuleTraitClassCollection(StringComparer.CurrentCultureIgnoreCase);
        } // RuleTrait()

        /// <summary>
        /// Reads a Setting, Property or Option element: the name, group, default and stringid
        /// attributes, and the class elements named classElementName. Groups and classes are looked
        /// up in formatTraitInfo, so they must be loaded before the traits that name them.
        /// </summary>
        /// <returns>New RuleTrait, or null if the name attribute is empty.</returns>
        public static RuleTrait Load(FormatTraitType type, XPathNavigator xpathNav, FormatTraitInfo formatTraitInfo, string classElementName)
        {
            string name = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.NameAttr, String.Empty);
            if (name == String.Empty)
            {
                return null;
            }

            RuleTrait ruleTrait = new RuleTrait(type, name);
            ruleTrait.mDefaultValue = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.DefaultAttr, String.Empty);
            ruleTrait.mStringID = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.StringIDAttr, String.Empty);
            if (ruleTrait.mStringID == String.Empty)
            {
                ruleTrait.mStringID = name;
            }

            // A group no Group element defines is still shown under its name.
            string groupName = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.GroupAttr, String.Empty);
            ruleTrait.mGroup = formatTraitInfo.Groups[groupName];
            if (ruleTrait.mGroup == null)
            {
                ruleTrait.mGroup = new Group(groupName, String.Empty);
            }

            XPathNodeIterator classIterator = xpathNav.SelectChildren(classElementName, Xml.FormatTraitInfoElements.Namespace);
            while (classIterator.MoveNext())
            {
                string className = classIterator.Current.GetAttribute(Xml.FormatTraitInfoElements.NameAttr, String.Empty);
                if (className != String.Empty && !ruleTrait.mClasses.ContainsKey(className))
                {
                    FormatTraitClass formatTraitClass = formatTraitInfo.Classes[className];
                    if (formatTraitClass == null)
                    {
                        formatTraitClass = new FormatTraitClass(className);
                    }
                    ruleTrait.mClasses.Add(className, formatTraitClass);
                }
            }

            return ruleTrait;
        }

        string mName;
        string mDisplayName;
        string mStringID;
        FormatTraitType mType;
        Group mGroup;
        string mDefaultValue;
        RuleTraitClassCollection mClasses;
    }
}
