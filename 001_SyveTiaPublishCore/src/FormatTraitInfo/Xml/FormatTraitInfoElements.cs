/*
 * Collects the element and attribute names, the namespace URI and the prefix of the format trait
 * info XML schema as constants for the code that reads that schema through XPath. The private
 * constructor keeps the class from being instantiated, and DynamicContext binds the prefix to the
 * namespace for expressions that use it.
 */
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.FormatTraitInfo.Xml
{
	/// <summary>
	/// Summary description for FormatTraitInfoElements.
	/// </summary>
	internal sealed class FormatTraitInfoElements
	{
		/// <summary>
		/// Lookups such as SelectChildren pass this URI, so elements outside this namespace are not
		/// found.
		/// </summary>
		public const string Namespace = "urn:SyveTia-Engine-FormatTraitInfo-Schema";
		public const string Prefix = "wwp";
		public const string Xmlns = "xmlns";

		public const string DocumentRoot = "FormatTraitInfo";
		public const string Classes = "Classes";
		public const string Class = "Class";
		public const string Groups = "Groups";
		public const string Group = "Group";
		public const string Settings = "Settings";
		public const string Setting = "Setting";
		public const string SettingClass = "SettingClass";
		public const string RuleTraitsSet = "RuleTraitsSet";
		public const string RuleTraits = "RuleTraits";
		public const string Options = "Options";
		public const string Option = "Option";
		public const string OptionClass = "OptionClass";
		public const string Properties = "Properties";
		public const string Property = "Property";
		public const string PropetyClass = "PropertyClass";

		public const string NameAttr = "name";
		public const string GroupAttr = "group";
		public const string CategoryAttr = "category";
		public const string DefaultAttr = "default";

		public const string ValidatorAttr = "validator";
		public const string ValueAttr = "value";
		public const string StringIDAttr = "stringid";

		public const string MatchAttr = "match";
		public const string Item = "Item";

		public const string Common = "Common";

		private FormatTraitInfoElements()
		{
		}

		/// <summary>
		/// Each access builds a new context mapping Prefix to Namespace, so XPath expressions
		/// written with the wwp prefix resolve; changes made to one returned context do not carry
		/// over to the next.
		/// </summary>
		public static SyveTia.Common.Xml.XPath.DynamicContext DynamicContext
		{
			get
			{
				SyveTia.Common.Xml.XPath.DynamicContext dc = new SyveTia.Common.Xml.XPath.DynamicContext();
				dc.AddNamespace(Prefix, Namespace);
				return dc;
			}
		}
	}
}
