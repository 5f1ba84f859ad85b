using System;
using System.Text;
using System.Xml.XPath;
using SyveTia.Common.Xml.XPath;

namespace SyveTia.Automap.Core
{
    public class JobXmlElements
    {
        public const string Job = "Job";
        public const string MasterProject = "masterproject";
        public const string FrameVersion = "frameversion";
        public const string MasterTitle = "mastertitle";
        public const string PreBuild = "PreBuild";
        public const string PostBuild = "PostBuild";

        public const string Version = "version";
        public const string Title = "title";
        public const string Context = "context";

        public const string Project = "Project";

        public const string Options = "Options";
        public const string SkipReports = "skipReports";
        public const string VerboseLogging = "verboseLogging";

        public const string Files = "Files";
        public const string Group = "Group";
        public const string Document = "Document";
        public const string Path = "path";
        public const string UseAsStationery = "useAsStationery";

        public const string ScriptAttr = "script";

        public const string TOC = "TOC";

        public const string MergeSettings = "MergeSettings";

        public const string Targets = "Targets";
        public const string Target = "Target";
        public const string Format = "format";
        public const string FormatType = "formatType";
        public const string Destination = "destination";
        public const string DestinationLegacy = "deployTarget";
        public const string DeployScope = "deployScope";
        public const string Build = "build";
        public const string CleanOutput = "cleanOutput";

        public const string DeploySettings = "DeploySettings";
        public const string DeploySetting = "DeploySetting";
        public const string DeploySettingName = "Name";
        public const string Settings = "Settings";
        public const string Setting = "Setting";

        public const string Conditions = "Conditions";
        public const string Condition = "Condition";
        public const string UseClassicConditions = "UseClassicConditions";
        public const string UseDocumentExpression = "UseDocumentExpression";
        public const string Expression = "Expression";
        public const string PassThrough = "Passthrough";
        public const string UseDocumentValue = "UseDocumentValue";

        public const string Name = "name";
        public const string Value = "value";
        public const string Variables = "Variables";
        public const string Variable = "Variable";

        public static XPathExpression FilesGroupXpr;
        public static XPathExpression TargetsXpr;
        public static XPathExpression ProjectXpr;
        public static XPathExpression PreBuildXpr;
        public static XPathExpression PostBuildXpr;
        public static XPathExpression OptionsXpr;

        static JobXmlElements()
        {
            StringBuilder xPathExpression = new StringBuilder();

            xPathExpression.AppendFormat("{0}/{1}", Files, Group);
            FilesGroupXpr = DynamicContext.Compile(xPathExpression.ToString());

            xPathExpression.Length = 0;
            xPathExpression.AppendFormat("{0}", Targets);
            TargetsXpr = DynamicContext.Compile(xPathExpression.ToString());

            xPathExpression.Length = 0;
            xPathExpression.AppendFormat("{0}", Project);
            ProjectXpr = DynamicContext.Compile(xPathExpression.ToString());

            xPathExpression.Length = 0;
            xPathExpression.AppendFormat("{0}", PreBuild);
            PreBuildXpr = DynamicContext.Compile(xPathExpression.ToString());

            xPathExpression.Length = 0;
            xPathExpression.AppendFormat("{0}", PostBuild);
            PostBuildXpr = DynamicContext.Compile(xPathExpression.ToString());

            xPathExpression.Length = 0;
            xPathExpression.AppendFormat("{0}", Options);
            OptionsXpr = DynamicContext.Compile(xPathExpression.ToString());
        }
    }
}
