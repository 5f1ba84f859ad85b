/*
 * Holds one task entry point read from an entry-point element: a scope, a type string and a file
 * category. Scope and category are parsed from attribute text into enums with fallback values, and
 * Serialize writes all three back as attributes.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Publish.Core.Files;

namespace SyveTia.Publish.Core.Format
{
	public class FormatTaskEntryPoint : IFormatTaskEntryPoint
	{
        private EntryPointScope mScope;
        private string mType;
        private FileCategory mCategory;

		internal FormatTaskEntryPoint()
		{
            mScope = EntryPointScope.None;
            mType = string.Empty;
            mCategory = FileCategory.Unknown;
		}

		#region IFormatTaskEntryPoint

        public EntryPointScope Scope
        {
            get { return mScope; }
        }

        public string Type
        {
            get { return mType; }
        }

        public FileCategory Category
        {
            get { return mCategory; }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parses case-insensitively, so "none" gives None. A missing or empty attribute gives
        /// None, and so does an unknown name, through the caught ArgumentException. Enum.Parse also
        /// accepts numeric text, so "7" yields scope value 7 even if no member has that value.
        /// </summary>
        private EntryPointScope ParseScope(string scope)
        {
            EntryPointScope result = EntryPointScope.None;
            try
            {
                if (!string.IsNullOrEmpty(scope))
                {
                    result = (EntryPointScope)Enum.Parse(typeof(EntryPointScope), scope, true);
                }
            }
            catch(ArgumentException)
            {
            }
            return result;
        }

        /// <summary>
        /// Same rules as ParseScope, but the fallback is Unknown.
        /// </summary>
        private FileCategory ParseCategory(string category)
        {
            FileCategory result = FileCategory.Unknown;
            try
            {
                if (!string.IsNullOrEmpty(category))
                {
                    result = (FileCategory)Enum.Parse(typeof(FileCategory), category, true);
                }
            }
            catch (ArgumentException)
            {
            }
            return result;
        }

        internal void Deserialize(XPathNavigator navigator)
        {
            string scopeValue = navigator.GetAttribute(FormatElements.ScopeAttribute, string.Empty);
            this.mScope = ParseScope(scopeValue);

            // The type is kept as raw text; an absent attribute gives an empty string.
            this.mType = navigator.GetAttribute(FormatElements.TypeAttribute, string.Empty);

            string categoryValue = navigator.GetAttribute(FormatElements.CategoryAttribute, string.Empty);
            this.mCategory = ParseCategory(categoryValue);
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(FormatElements.EntryPoint, FormatElements.Namespace);
            // Scope is written in lower case and category with its enum name as is. Both read back
            // to the same values because parsing ignores case, and a scope parsed from numeric
            // text is written back as that number.
            xmlWriter.WriteAttributeString(FormatElements.ScopeAttribute, string.Empty, this.mScope.ToString().ToLower());
            xmlWriter.WriteAttributeString(FormatElements.TypeAttribute, string.Empty, this.mType);
            xmlWriter.WriteAttributeString(FormatElements.CategoryAttribute, string.Empty, this.mCategory.ToString());
            xmlWriter.WriteEndElement();
        }

        #endregion
	}
}
