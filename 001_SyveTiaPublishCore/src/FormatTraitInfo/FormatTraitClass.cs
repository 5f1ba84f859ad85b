using System;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// A class of format trait values, read from a Class element: the items it allows and the
    /// common values it offers.
    /// </summary>
    public class FormatTraitClass : IFormatTraitClass
    {
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        } // Name

        public string Match { get { return mMatch; } } // Match

        public string ValidatorName { get { return mValidatorName; } } // ValidatorName

        public IClassCommonValueCollection CommonValues { get { return mCommonValues; } } // CommonValues

        public IClassItemCollection ClassItems { get { return mClassItems; } } // ClassItems

        /// <summary>
        /// A class known only by name, for a trait that names a class no Class element defines.
        /// </summary>
        internal FormatTraitClass(string name)
        {
            mName = name;
            mMatch = String.Empty;
            mValidatorName = String.Empty;
            mCommonValues = new ClassCommonValueCollection();
            mClassItems = new ClassItemCollection();
        } // FormatTraitClass()

        /// <summary>
        /// Reads the name, match and validator attributes, the Item children and the Item children
        /// of Common.
        /// </summary>
        /// <returns>New FormatTraitClass, or null if the name attribute is empty.</returns>
        public static FormatTraitClass Load(XPathNavigator xpathNav)
        {
            string name = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.NameAttr, String.Empty);
            if (name == String.Empty)
            {
                return null;
            }

            FormatTraitClass formatTraitClass = new FormatTraitClass(name);
            formatTraitClass.mMatch = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.MatchAttr, String.Empty);
            formatTraitClass.mValidatorName = xpathNav.GetAttribute(Xml.FormatTraitInfoElements.ValidatorAttr, String.Empty);

            XPathNodeIterator itemIterator = xpathNav.SelectChildren(Xml.FormatTraitInfoElements.Item, Xml.FormatTraitInfoElements.Namespace);
            while (itemIterator.MoveNext())
            {
                ClassItem item = ClassItem.Load(itemIterator.Current);
                if (item != null)
                {
                    formatTraitClass.mClassItems.Add(item);
                }
            }

            XPathNodeIterator commonIterator = xpathNav.SelectChildren(Xml.FormatTraitInfoElements.Common, Xml.FormatTraitInfoElements.Namespace);
            while (commonIterator.MoveNext())
            {
                XPathNodeIterator valueIterator = commonIterator.Current.SelectChildren(Xml.FormatTraitInfoElements.Item, Xml.FormatTraitInfoElements.Namespace);
                while (valueIterator.MoveNext())
                {
                    ClassCommonValue value = ClassCommonValue.Load(valueIterator.Current);
                    if (value != null)
                    {
                        formatTraitClass.mCommonValues.Add(value);
                    }
                }
            }

            return formatTraitClass;
        }

        string mName;
        string mMatch;
        string mValidatorName;
        ClassCommonValueCollection mCommonValues;
        ClassItemCollection mClassItems;
    }
}
