/*
 * Holds the element and attribute names of the report XML schema, the namespace URI they belong to
 * and the prefix mapped to it. The static constructor compiles two shared XPath expressions from
 * these names. Callers receive clones of those expressions, plus a shared namespace manager and
 * fresh DynamicContext instances that already map the prefix.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Xml.XPath;


namespace SyveTia.Publish.Core.Reports
{
    #region class ReportElements
    internal static class ReportElements
    {
        #region XPath Expressions
        // Cached XPath expression objects to use globally
        private static XPathExpression sAllEntries;
        /// <summary>
        /// Selects entries whose severity attribute equals the XPath variable named by SeverityVar;
        /// that variable's value must come from the context supplied when the expression is
        /// evaluated.
        /// </summary>
        private static XPathExpression sEntriesWithSeverity;
        #endregion

        /// <summary>
        /// One instance shared by every caller of NamespaceManager.
        /// </summary>
        private static XmlNamespaceManager smNamespaceManager;

        public static readonly string Namespace;
        public static readonly string Prefix;
        public static readonly string SeverityVar;
        public static readonly string Report;
        public static readonly string Version;
        public static readonly string Entry;
        public static readonly string Context;
        public static readonly string Type;
        public static readonly string Severity;
        public static readonly string Navigation;
        public static readonly string Link;
        public static readonly string Data;
        public static readonly string Key;
        public static readonly string Value;
        public static readonly string Description;
        public static readonly string Details;
        public static readonly string Protocol;

        static ReportElements()
        {
            Namespace = "urn:SyveTia-Reports-Schema";
            Prefix = "wwrprt";
            SeverityVar = "severity";
            Report = "Report";
            Version = "version";
            Entry = "Entry";
            Context = "context";
            Type = "type";
            Severity = "severity";
            Navigation = "Navigation";
            Link = "Link";
            Data = "Data";
            Key = "key";
            Value = "value";
            Description = "Description";
            Details = "Details";
            Protocol = "protocol";

            // Initialize the internal XmlNamespaceManager
            smNamespaceManager = new XmlNamespaceManager(new NameTable());
            // Binds Prefix to Namespace so expressions written with the wwrprt prefix can resolve
            // it.
            smNamespaceManager.AddNamespace(Prefix, Namespace);

            StringBuilder xPathBuilder = new StringBuilder();

            // Initialize the well-known XPath expressions
            xPathBuilder.Length = 0;
            // Formats to "/wwrprt:Report/wwrprt:Entry", the Entry children of the root Report
            // element.
            xPathBuilder.AppendFormat("/{0}:{1}/{0}:{2}",
                Prefix,
                Report,
                Entry);
            sAllEntries = DynamicContext.Compile(xPathBuilder.ToString());

            // AllEntries must be initialized before using it in the next expression
            sAllEntries.SetContext(smNamespaceManager);

            // EntriesWithSeverity must be initialized after AllEntries
            xPathBuilder.Length = 0;
            // Appends a predicate to the AllEntries path, giving
            // "/wwrprt:Report/wwrprt:Entry[@severity=$severity]"; unlike AllEntries, no context is
            // set on this expression here.
            xPathBuilder.AppendFormat("{0}[@{1}=${2}]",
                AllEntries.Expression,
                Severity,
                SeverityVar);
            sEntriesWithSeverity = DynamicContext.Compile(xPathBuilder.ToString());
        }

        /// <summary>
        /// Returns a cached copy of the XmlNamespaceManager containing the
        /// Prefix/namespaceURI mapping
        /// </summary>
        public static XmlNamespaceManager NamespaceManager
        {
            get { return smNamespaceManager; }
        }

        public static DynamicContext DynamicContext
        {
            get
            {
                // Built anew on each access, so variables one caller adds do not show up in
                // another caller's context.
                DynamicContext context = new DynamicContext();
                context.AddNamespace(Prefix, Namespace);
                return context;
            }
        }

        public static XPathExpression AllEntries
        {
            // Returns a clone so a caller can set its own context on it without changing the
            // cached expression.
            get { return sAllEntries.Clone(); }
        }

        public static XPathExpression EntriesWithSeverity
        {
            get { return sEntriesWithSeverity.Clone(); }
        }
    }
    #endregion
}
