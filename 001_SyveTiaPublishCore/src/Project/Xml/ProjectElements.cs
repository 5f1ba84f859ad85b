/*
 * Holds the element and attribute names, namespace URI and prefix of the publish project XML
 * format as string constants. It also offers two helpers: one builds a prefixed element name, and
 * one returns an XPath context with the prefix bound to the namespace. Expressions builds its
 * compiled queries from these names, and code evaluating those queries needs the prefix binding
 * this class supplies.
 */
using System;
using SyveTia.Common.Xml.XPath;

namespace SyveTia.Publish.Core.Project.Xml
{
	/// <summary>
	/// Holds only static members. Several constants in different groups share a value such as
	/// "Name", "Value" or "Type", because each names an attribute read on a different element.
	/// </summary>
	internal sealed class ProjectElements
	{
		//
		// Namespace info
		//
		public static readonly string Namespace = "urn:SyveTia-Publish-Project";
		/// <summary>
		/// Every step of every expression in Expressions uses this prefix. XPath matches elements
		/// by namespace URI, not by prefix, so a document using another prefix for the same
		/// namespace still matches as long as the context binds this prefix to Namespace.
		/// </summary>
		public static readonly string Prefix    = "wwp";
		public static readonly string Xmlns     = "xmlns";

		//
		// Project element and attributes
		//
		public static readonly string Project           = "Project";
		public static readonly string ProjectID         = "ProjectID";
		public static readonly string Version           = "Version";
		public static readonly string ChangeID          = "ChangeID";
		public static readonly string RuntimeVersion    = "RuntimeVersion";
		public static readonly string FormatVersion     = "FormatVersion";
		public static readonly string IdentityRoot      = "IdentityRoot";

		//
		// Origin element and attributes
		//
		public static readonly string Origin = "Origin";
		/// <summary>
		/// The field name ends in ID, but the XML name it holds is "ActiveTarget".
		/// </summary>
		public static readonly string ActiveTargetID = "ActiveTarget";

		//
		// Formats element and attributes
		//
		public static readonly string Formats            = "Formats";
		public static readonly string Format             = "Format";
		public static readonly string TargetID           = "TargetID";
		/// <summary>
		/// This holds the same string as Type and RulesType. Matching uses the string, so any of
		/// them names the same attribute.
		/// </summary>
		public static readonly string FormatType         = "Type";
		public static readonly string FormatName         = "Name";
		public static readonly string OutputDirectory    = "OutputDirectory";
		public static readonly string TargetName         = "TargetName";
		public static readonly string DeployKey          = "DeployKey";
		public static readonly string DeployScope		 = "DeployScope";
		/// <summary>
		/// These two are lowercase strings grouped with DeployScope, unlike the capitalised element
		/// and attribute names around them.
		/// </summary>
		public static readonly string DeployScopeGroups  = "groups";
		public static readonly string DeployScopeShell	 = "shell";

		//
		// Group element and attributes
		//
		public static readonly string Type          = "Type";
		public static readonly string Groups        = "Groups";
		public static readonly string Group         = "Group";
		/// <summary>
		/// Expressions uses this as the attribute tested against $groupName in the group predicate,
		/// so changing it changes which groups sGroup finds.
		/// </summary>
		public static readonly string GroupName     = "Name";
		public static readonly string GroupID       = "GroupID";
		public static readonly string GroupPosition = "Position";
		public static readonly string Book          = "Book";

		//
		// Document element and attributes
		//
		public static readonly string Documents     = "Documents";
		public static readonly string Document      = "Document";
		public static readonly string Path          = "Path";
		public static readonly string IdentityPath  = "IdentityPath";
		public static readonly string DocumentID    = "DocumentID";
		public static readonly string Included      = "Included";

		//
		// RuleSets element and attributes
		//
		public static readonly string RuleSets = "RuleSets";
		public static readonly string RuleSet = "RuleSet";


		//
		// GlobalConfig element and attributes
		//
		public static readonly string GlobalConfig = "GlobalConfiguration";

		//
		// FormatConfigs element and attributes
		//
		public static readonly string FormatConfigs = "FormatConfigurations";
		/// <summary>
		/// Read together with FormatConfigs, whose value is "FormatConfigurations", in the
		/// sFormatConfigs path. The XML names are longer than the field names.
		/// </summary>
		public static readonly string FormatConfig = "FormatConfiguration";

		//
		// DocumentConfigs element and attributes
		//
		public static readonly string DocumentConfigs = "DocumentConfigurations";
		public static readonly string DocumentConfig  = "DocumentConfiguration";

		//
		// Common configuration element attributes
		//
		public static readonly string ConfigurationID = "ID";

		//
		// Rules element and attributes
		//
		public static readonly string Rules     = "Rules";
		/// <summary>
		/// RulesDefault is not part of any expression built in Expressions. RulesType is the
		/// attribute tested against $ruleType and $ruleSetType in the rule predicates.
		/// </summary>
		public static readonly string RulesDefault     = "Default";
		public static readonly string RulesType = "Type";

		//
		// Conditions element and attributes
		//
		public static readonly string Conditions = "Conditions";
		public static readonly string Condition = "Condition";
		public static readonly string ConditionName = "Name";
		public static readonly string ConditionValue = "Value";

		//
		// Passthrough element
		//
		public static readonly string PassThrough = "Passthrough";

		//
		// Document expression
		//
		public static readonly string Expression = "Expression";
		public static readonly string UseClassicConditions = "UseClassicConditions";
		public static readonly string UseDocumentExpression = "UseDocumentExpression";

		//
		// Variables element and attributes
		//
		public static readonly string Variables = "Variables";
		public static readonly string Variable = "Variable";
		public static readonly string VariableName = "Name";
		public static readonly string VariableValue = "Value";

		//
		// Rule element and parent
		//
		public static readonly string Rule       = "Rule";
		public static readonly string RuleKey    = "Key";
		public static readonly string RuleXsl    = "Xsl";
		public static readonly string RuleParentRule    = "ParentRule";

		//
		// XRefFormats element and attributes
		//
		public static readonly string XRefFormatSet      = "XRefFormatSet";
		public static readonly string XRefFormats        = "XRefFormats";
		public static readonly string XRefFormat         = "XRefFormat";
		public static readonly string XRefKey            = "Key";
		public static readonly string XRefValue          = "Value";	

		//
		// Adapter element and attributes
		//
		public static readonly string Adapter = "Adapter";

		//
		// ConfigurationSettings element and attributes
		//
		public static readonly string ConfigurationSettings = "FormatSettings";
		/// <summary>
		/// The XML element is named FormatSetting even though the field says ConfigurationSetting.
		/// sConfigSettingsRelative depends on this value.
		/// </summary>
		public static readonly string ConfigurationSetting = "FormatSetting";
		public static readonly string ConfigurationSettingName = "Name";
		public static readonly string ConfigurationSettingValue = "Value";

		//
		// Options element and attributes
		//
		public static readonly string Options = "Options";
		/// <summary>
		/// Options and Option form the sRuleOptionsRelative path. Properties and Property below
		/// form sRulePropertiesRelative the same way.
		/// </summary>
		public static readonly string Option = "Option";
		public static readonly string OptionName = "Name";
		public static readonly string OptionValue = "Value";
		public static readonly string OptionSource = "Source";

		//
		// Properties element and attributes
		//
		public static readonly string Properties       = "Properties";
		public static readonly string Property         = "Property";
		public static readonly string PropertyName     = "Name";
		public static readonly string PropertyValue    = "Value";
		public static readonly string PropertySource   = "Source";
		public static readonly string PropertyCustom   = "Custom";

		//
		// XslTemplates element and attributes
		//
		public static readonly string XslTemplates     = "XslTemplates";
		public static readonly string XslTemplate      = "XslTemplate";
		public static readonly string XslTemplateName    = "Name";
		
		//
		// ProjectSettings element and attributes
		//
		public static readonly string ProjectSettings     = "ProjectSettings";
		public static readonly string ProjectSetting      = "ProjectSetting";
		public static readonly string ProjectSettingName  = "Name";
		public static readonly string ProjectSettingValue = "Value";

		//
		// FileMappings element and attributes
		//
		public static readonly string FileMappings = "FileMappings";		

		//
		// Merge settings element/atts
		//
		public static readonly string MergeSettings         = "MergeSettings";
		/// <summary>
		/// MergeTitle and Title both hold "Title", and MergeName and TOCName both hold "Name", so
		/// each pair names the same XML name under different fields.
		/// </summary>
		public static readonly string MergeTitle            = "Title";
		public static readonly string MergeName                 = "Name";
		
		public static readonly string Context               = "Context";
		public static readonly string TOC                   = "TOC";
		public static readonly string TOCName                   = "Name";

		public static readonly string MergeGroup            = "MergeGroup";

		public static readonly string Title                 = "Title";

		public static readonly string Enabled               = "Enabled";

		public static readonly string UseDocumentValue      = "UseDocumentValue";

		public static readonly string URI                   = "URI";
		public static readonly string Value                 = "Value";

		//
		// DeploySettings element and attributes
		//
		public static readonly string DeploySettings = "DeploySettings";
		public static readonly string DeploySetting = "DeploySetting";
		public static readonly string DeploySettingName = "Name";
		public static readonly string Scheme = "Scheme";

		//
		// AdapterConfigurations element and attributes
		//
		public static readonly string AdapterConfigurations = "AdapterConfigurations";
		public static readonly string AdapterConfiguration = "AdapterConfiguration";
		public static readonly string AdapterConfigurationName = "Name";
		public static readonly string AdapterConfigurationEntry = "AdapterConfigurationEntry";
		public static readonly string AdapterConfigurationEntryName = "Name";
		public static readonly string AdapterConfigurationEntryValue = "Value";
		public static readonly string DeploymentAction = "Action";
		public static readonly string DeploymentConfiguration = "Configuration";

		//
		// NodeConfigurations element and attributes
		//
		public static readonly string NodeConfigurations = "NodeConfigurations";
		public static readonly string NodeConfiguration = "NodeConfiguration";
		public static readonly string NodeConfigurationEntry = "NodeConfigurationEntry";
		/// <summary>
		/// Unlike the entry Name and Value attributes that follow, this is "NodeID", so it is kept
		/// separate rather than reusing a shared "Name" constant.
		/// </summary>
		public static readonly string NodeConfigurationNodeID = "NodeID";
		public static readonly string NodeConfigurationEntryName = "Name";
		public static readonly string NodeConfigurationEntryValue = "Value";

		/// <summary>
		/// Prefixes the given local name with the current Prefix. For example, "Format" becomes
		/// "wwp:Format", the same form used inside the compiled expressions.
		/// </summary>
		public static string GetPrefixedElement(string element)
		{
			return String.Format("{0}:{1}", Prefix, element);
		}

		/// <summary>
		/// Each get builds a new context instead of sharing one. Callers that add variables such as
		/// $groupName therefore never see each other's values, at the cost of one allocation per
		/// access.
		/// </summary>
		public static DynamicContext DynamicContext
		{
			get
			{
				DynamicContext dc = new DynamicContext();
				// Binds wwp to the project namespace URI. Without this binding, the prefixed steps
				// in the Expressions queries could not be resolved when evaluated.
				dc.AddNamespace(ProjectElements.Prefix, ProjectElements.Namespace);
				return dc;
			}
		}

	}
}
