/*
 * Compiles, once per process, the XPath expressions used to read a publish project document. Each
 * query string is assembled from the element and attribute names in ProjectElements, with every
 * step qualified by the wwp prefix. Absolute expressions start at the root Project element.
 * Relative ones are meant to be evaluated from a node those return, such as a format configuration
 * or group element. Some expressions contain $groupName, $ruleType or $ruleSetType, and the wwp
 * prefix must be bound to the project namespace at evaluation time, so callers evaluate them
 * through a context like the one ProjectElements.DynamicContext builds.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.XPath;
using SyveTia.Common.Xml.XPath;

namespace SyveTia.Publish.Core.Project.Xml
{
	/// <summary>
	/// All fields are assigned by the static constructor, which the runtime runs before the first
	/// access to any static member. Every caller therefore sees the same compiled instances, and
	/// because the fields are not readonly, assigning one elsewhere would change it for all
	/// callers.
	/// </summary>
	internal sealed class Expressions
	{
		public static XPathExpression sProject; 
		public static XPathExpression sVersion;
		public static XPathExpression sOrigin;

		public static XPathExpression sFormats;
		public static XPathExpression sAllFormats;
 
		/// <summary>
		/// The group expressions are built as one growing string: sGroup is sGroupsAll plus a name
		/// predicate, and sGroupDocuments is sGroup plus a Document step.
		/// </summary>
		public static XPathExpression sGroupsAll;
		public static XPathExpression sGroup;
		public static XPathExpression sGroupDocuments;

		public static XPathExpression sGlobalConfig;
		public static XPathExpression sFormatConfigs;

		/// <summary>
		/// Relative expressions have no leading slash. They resolve against whatever node they are
		/// evaluated from, so the same expression serves every element that has such a child.
		/// </summary>
		public static XPathExpression sConditionsRelative;
		public static XPathExpression sVariablesRelative;
		public static XPathExpression sXRefFormatsRelative;
		public static XPathExpression sConfigurationSettingsRelative;

		/// <summary>
		/// The rule expressions contain XPath variables whose names are the Var* fields below. Each
		/// must be given a value in the evaluation context, or the predicate cannot be evaluated.
		/// </summary>
		public static XPathExpression sRuleSetTypeAbs;
		public static XPathExpression sRulesRuleRelative;
		public static XPathExpression sRuleListTypeRelative;
		public static XPathExpression sRuleOptionsRelative;
		public static XPathExpression sRulePropertiesRelative;

		public static XPathExpression sConfigSettingsRelative;
		public static XPathExpression sDocumentsRelative;

		public static XPathExpression sNodeConfigurationsRelative;
		public static XPathExpression sNodeConfigurationRelative;
		public static XPathExpression sNodeConfigurationEntryRelative;

		public static XPathExpression sXslTemplates;
		public static XPathExpression sFileMappings;

		public static XPathExpression sAdapterConfigurations;

		public static XPathExpression sProjectSettings;

		/// <summary>
		/// These static field initializers run before the static constructor body, so the variable
		/// names are already set when the rule and group predicates are formatted.
		/// </summary>
		public static readonly string VarRuleSetType    = "ruleSetType";
		public static readonly string VarRuleType       = "ruleType";
		public static readonly string VarGroupName      = "groupName";

		/// <summary>
		/// Each expression is built by resetting buf with Length = 0, appending a formatted path,
		/// and compiling the result. One StringBuilder is reused throughout.
		/// </summary>
		static Expressions()
		{
			StringBuilder buf = new StringBuilder();

			// With Prefix "wwp" and Project "Project", ns is "/wwp:Project", the rooted prefix of
			// every absolute expression below.
			string ns = String.Format("/{0}:{1}", ProjectElements.Prefix, ProjectElements.Project);
			// Prepending another slash gives "//wwp:Project", a descendant search that finds a
			// Project element at any depth, while the other absolute paths require it at the root.
			buf.AppendFormat("/{0}", ns);
			sProject =  DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// Gives "/wwp:Project/@Version". Attributes carry no prefix, because unprefixed
			// attributes are in no namespace.
			buf.AppendFormat("{0}/@{1}",
				ns, ProjectElements.Version);
			sVersion =  DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.Origin);
			sOrigin =  DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.Formats);
			sFormats = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}/{3}:{4}",
				ns, ProjectElements.Prefix, ProjectElements.Formats, ProjectElements.Prefix, ProjectElements.Format);
			sAllFormats = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}/{3}:{4}",
				ns, ProjectElements.Prefix, ProjectElements.Groups, ProjectElements.Prefix, ProjectElements.Group);
			sGroupsAll = DynamicContext.Compile(buf.ToString());
			
			// buf is deliberately not cleared here, so the predicate extends the sGroupsAll path:
			// "/wwp:Project/wwp:Groups/wwp:Group[@Name=$groupName]". Adding a reset would compile
			// a bare predicate instead.
			buf.AppendFormat("[@{0}=${1}]",
				ProjectElements.GroupName, VarGroupName);
			sGroup = DynamicContext.Compile(buf.ToString());

			// Again appended without a reset, so the result is the sGroup path followed by
			// "/wwp:Document". It selects the documents of the group named by $groupName.
			buf.AppendFormat("/{0}:{1}",
				ProjectElements.Prefix, ProjectElements.Document);
            sGroupDocuments = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.GlobalConfig);
            sGlobalConfig = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// The {1} slot is used twice, so both steps get the prefix:
			// "/wwp:Project/wwp:FormatConfigurations/wwp:FormatConfiguration".
			buf.AppendFormat("{0}/{1}:{2}/{1}:{3}",
				ns, ProjectElements.Prefix, ProjectElements.FormatConfigs, ProjectElements.FormatConfig);
            sFormatConfigs = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.Conditions);
            sConditionsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
			    ProjectElements.Prefix, ProjectElements.Variables);
			sVariablesRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.XRefFormats);
            sXRefFormatsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.ConfigurationSettings);
			sConfigurationSettingsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// Gives "/wwp:Project/wwp:RuleSets[@Type= $ruleSetType ]/wwp:RuleSet". The spaces
			// inside the predicate are insignificant in XPath.
			buf.AppendFormat("{0}/{1}:{2}[@{3}= ${4} ]/{5}:{6}",
				ns, ProjectElements.Prefix, ProjectElements.RuleSets, ProjectElements.RulesType, VarRuleSetType, ProjectElements.Prefix, ProjectElements.RuleSet);
			sRuleSetTypeAbs = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// Selects the Rule children of the Rules element whose Type matches $ruleType. The
			// expression below stops at that Rules element itself.
			buf.AppendFormat("{0}:{1}[@{2}= ${3} ]/{4}:{5}",
				ProjectElements.Prefix, ProjectElements.Rules, ProjectElements.RulesType, VarRuleType, ProjectElements.Prefix, ProjectElements.Rule);
			sRuleListTypeRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}[@{2}= ${3}]", 
				ProjectElements.Prefix, ProjectElements.Rules, ProjectElements.RulesType, VarRuleType);
            sRulesRuleRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}/{2}:{3}",
				ProjectElements.Prefix, ProjectElements.Options, ProjectElements.Prefix, ProjectElements.Option);
			sRuleOptionsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}/{2}:{3}",
				ProjectElements.Prefix, ProjectElements.Properties, ProjectElements.Prefix, ProjectElements.Property);
			sRulePropertiesRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// This is the FormatSetting children of FormatSettings, while
			// sConfigurationSettingsRelative above selects only the FormatSettings container.
			buf.AppendFormat("{0}:{1}/{2}:{3}",
				ProjectElements.Prefix, ProjectElements.ConfigurationSettings, ProjectElements.Prefix, ProjectElements.ConfigurationSetting);
			sConfigSettingsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}/{3}:{4}",
				ns, ProjectElements.Prefix, ProjectElements.XslTemplates, ProjectElements.Prefix, ProjectElements.XslTemplate);
			sXslTemplates = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.FileMappings);
			sFileMappings = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.AdapterConfigurations);
			sAdapterConfigurations = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}/{1}:{2}",
				ns, ProjectElements.Prefix, ProjectElements.ProjectSettings);
            sProjectSettings = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			// The {0} slot is reused, giving "wwp:Documents/wwp:Document".
			buf.AppendFormat("{0}:{1}/{0}:{2}",
				ProjectElements.Prefix, ProjectElements.Documents, ProjectElements.Document);
            sDocumentsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.NodeConfigurations);
            sNodeConfigurationsRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.NodeConfiguration);
			sNodeConfigurationRelative = DynamicContext.Compile(buf.ToString());

			buf.Length = 0;
			buf.AppendFormat("{0}:{1}",
				ProjectElements.Prefix, ProjectElements.NodeConfigurationEntry);
			sNodeConfigurationEntryRelative = DynamicContext.Compile(buf.ToString());
		}
	}
}
