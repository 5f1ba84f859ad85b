/*
 * Builds, once per process, the namespace mapping and the precompiled XPath queries used to find
 * File entries in a files document whose elements live in one namespace under a fixed prefix. The
 * static constructor formats each query from the string constants below, compiles it, and stores
 * it either in a private field read through a cloning property or in a public static field. Most
 * queries are unions that accept both document shapes: Files nested under FilesDataSet, or Files
 * as the root. Queries with $ variables only run under a context that binds those variables, such
 * as the one the DynamicContext property returns.
 */
namespace SyveTia.Common.Xml.Files
{
    using System;
    using System.Text;
    using System.Xml.XPath;
    using System.Xml;
    using SyveTia.Common.Xml.XPath;

    /// <summary>
    /// Element names, attribute names and precompiled XPath expressions for the files info document.
    /// </summary>
    public sealed class FileInfoElements
    {
        /// <summary>
        /// Shared manager mapping Prefix to Namespace; the three private expressions get it as
        /// their context so their prefixed names can be resolved.
        /// </summary>
        private static XmlNamespaceManager smNamespaceManager;
        /// <summary>
        /// All static readonly string initializers run before this body, so Prefix, Namespace and
        /// the element names are already set when the queries are formatted, even though they are
        /// declared further down.
        /// </summary>
        static FileInfoElements()
        {
            // One builder is reused for every query; each block clears it by setting Length to 0
            // before formatting, and dropping that step would append one query onto the previous
            // one.
            StringBuilder lTxt = new StringBuilder();
            smNamespaceManager = new XmlNamespaceManager(new NameTable());
            smNamespaceManager.AddNamespace(Prefix, Namespace);

            lTxt.Length = 0;
            // With the current constants this yields /wwfiles:FilesDataSet/wwfiles:Files |
            // /wwfiles:Files, finding the Files element under either root shape.
            lTxt.AppendFormat(
                "/{0}:{1}/{0}:{2} | /{0}:{2}",
                Prefix,
                FilesDataSet,
                Files
                );
            smRootFilesElementExpression =
                DynamicContext.Compile(lTxt.ToString());
            // Only the three private expressions get the namespace context here; the public fields
            // below are compiled without one, so they need a context set before they are
            // evaluated.
            smRootFilesElementExpression.SetContext(smNamespaceManager);

            lTxt.Length = 0;
            // No leading slash, so this selects File children of whatever node it is evaluated
            // from, such as the Files element found by the query above.
            lTxt.AppendFormat(
                "{0}:{1}",
                Prefix,
                File
                );
            smChildFileElementsExpression =
                DynamicContext.Compile(lTxt.ToString());
            smChildFileElementsExpression.SetContext(smNamespaceManager);

            lTxt.Length = 0;
            lTxt.AppendFormat(
                "{0}:{1}",
                Prefix,
                Depends
                );
            smChildDependsElementsExpression =
                DynamicContext.Compile(lTxt.ToString());
            smChildDependsElementsExpression.SetContext(smNamespaceManager);


            lTxt.Length = 0;

            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File | /wwfiles:Files/wwfiles:File
            lTxt.AppendFormat("/{0}:{1}/{0}:{2}/{0}:{3} | /{0}:{2}/{0}:{3}",
                Prefix,
                FilesDataSet,
                Files,
                File
                );
            // Returns every File entry in the document, whichever root shape it has.
            sFilesExpr = DynamicContext.Compile(lTxt.ToString());
            lTxt.Length = 0;


            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@documentID=$documentID] | /wwfiles:Files/wwfiles:File[@documentID=$documentID]
            lTxt.AppendFormat("/{0}:{1}/{0}:{2}/{0}:{3}[@{4}=${5}] | /{0}:{2}/{0}:{3}[@{4}=${5}]",
                Prefix,
                FilesDataSet,
                Files,
                File,
                DocumentID,
                DocumentIDVar
                );
            // Matches entries whose documentID attribute equals the $documentID variable, which
            // the evaluating context has to bind.
            sDocumentIDExpr = DynamicContext.Compile(lTxt.ToString());
            lTxt.Length = 0;

            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@documentID=$documentID and @category=$category and @use=$use] | /wwfiles:Files/wwfiles:File[@documentID=$documentID and @category=$category and @use=$use]
            lTxt.AppendFormat(
                "/{0}:{1}/{0}:{2}/{0}:{3}[@{4}=${5} and @{6}=${7} and @{8}=${9}] | /{0}:{2}/{0}:{3}[@{4}=${5} and @{6}=${7} and @{8}=${9}]",
                Prefix,
                FilesDataSet,
                Files,
                File,
                DocumentID,
                DocumentIDVar,
                Category,
                CategoryVar,
                Use,
                UseVar
            );
            // Narrows the documentID match to entries whose category and use attributes also equal
            // the $category and $use variables.
            sDoumentIDAndTypeExpr = DynamicContext.Compile(lTxt.ToString());
            lTxt.Length = 0;

            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@documentID='' and @groupID=$groupID and @category=$category and @use=$use] | /wwfiles:Files/wwfiles:File[@documentID='' and @groupID=$groupID and @category=$category and @use=$use]
            lTxt.AppendFormat(
                "/{0}:{1}/{0}:{2}/{0}:{3}[@{4}='' and @{5}=${6} and @{7}=${8} and @{9}=${10}] | /{0}:{2}/{0}:{3}[@{4}='' and @{5}=${6} and @{7}=${8} and @{9}=${10}]",
                Prefix,
                FilesDataSet,
                Files,
                File,
                DocumentID,
                GroupID,
                GroupVar,
                Category,
                CategoryVar,
                Use,
                UseVar
            );
            // documentID='' keeps only entries whose documentID attribute is present with no
            // value; an entry without the attribute does not match, because comparing an empty
            // node-set to a string is false in XPath. Those entries are then picked by group,
            // category and use.
            sGroupIDAndTypeExpr = DynamicContext.Compile(lTxt.ToString());
            lTxt.Length = 0;

            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@documentID='' and @groupID=$groupID] | /wwfiles:Files/wwfiles:File[@documentID='' and @groupID=$groupID]
            lTxt.AppendFormat("/{0}:{1}/{0}:{2}/{0}:{3}[@{4}='' and @{5}=${6}] | /{0}:{2}/{0}:{3}[@{4}='' and @{5}=${6}]",
                Prefix,
                FilesDataSet,
                Files,
                File,
                DocumentID,
                GroupID,
                GroupVar
                );
            sGroupIDExpr = DynamicContext.Compile(lTxt.ToString());
            lTxt.Length = 0;



            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@deploy='true'] | /wwfiles:Files/wwfiles:File[@deploy='true']
            lTxt.AppendFormat("/{0}:{1}/{0}:{2}/{0}:{3}[@{4}='true'] | /{0}:{2}/{0}:{3}[@{4}='true']",
                Prefix,
                FilesDataSet,
                Files,
                File,
                Deploy
                );
            // The test compares the deploy attribute to the literal text true, so values such as
            // True or 1 do not match.
            sDeployExpression = DynamicContext.Compile(lTxt.ToString());

            // /wwfiles:FilesDataSet/wwfiles:Files/wwfiles:File[@category=$category and @use=$use] | /wwfiles:Files/wwfiles:File[@category=$category and @use=$use]
            lTxt.Length = 0;
            lTxt.AppendFormat(
                "/{0}:{1}/{0}:{2}/{0}:{3}[@{4}=${5} and @{6}=${7}] | /{0}:{2}/{0}:{3}[@{4}=${5} and @{6}=${7}]",
                Prefix,
                FilesDataSet,
                Files,
                File,
                Category,
                CategoryVar,
                Use,
                UseVar
            );

            sUseAndCategory = DynamicContext.Compile(lTxt.ToString());

            // /wwfiles:Files/wwfiles:File[@documentID=$documentID and @category=$category and @groupID=$groupID and @type=$type]
            lTxt.Length = 0;
            // Unlike the other queries this one has no FilesDataSet branch and only matches when
            // Files is the document root; it also tests type rather than use.
            lTxt.AppendFormat(
                "/{0}:{1}/{0}:{2}[@{3}=${4} and @{5}=${6} and @{7}=${8} and @{9}=${10}]",
                Prefix,
                Files,
                File,
                DocumentID,
                DocumentIDVar,
                Category,
                CategoryVar,
                GroupID,
                GroupVar,
                Type,
                TypeVar);
            sEntryPoint = DynamicContext.Compile(lTxt.ToString());
        }
        /// <summary>
        /// Returns the same manager instance on every call, so namespaces added to it show up in
        /// every expression that uses it.
        /// </summary>
        public static XmlNamespaceManager NamespaceManager
        {
            get
            {
                return smNamespaceManager;
            }
        }

        //XPath Expressions
        private static XPathExpression smRootFilesElementExpression;
        private static XPathExpression smChildFileElementsExpression;
        private static XPathExpression smChildDependsElementsExpression;

        /// <summary>
        /// These public fields are shared and reassignable and are not cloned on read; setting a
        /// context on one changes it for every caller.
        /// </summary>
        public static System.Xml.XPath.XPathExpression sDocumentIDExpr;
        //This expression returns all of the files entries.
        public static System.Xml.XPath.XPathExpression sFilesExpr;
        public static System.Xml.XPath.XPathExpression sDoumentIDAndTypeExpr;
        public static System.Xml.XPath.XPathExpression sGroupIDAndTypeExpr;
        public static System.Xml.XPath.XPathExpression sGroupIDExpr;
        public static System.Xml.XPath.XPathExpression sDeployExpression;
        public static System.Xml.XPath.XPathExpression sUseAndCategory;
        public static System.Xml.XPath.XPathExpression sEntryPoint;

        //Strings
        public static readonly string DocumentIDVar = "documentID";
        /// <summary>
        /// Each variable name is written into the query text after a $, so it has to match the name
        /// the evaluating context binds; renaming one changes the compiled queries.
        /// </summary>
        public static readonly string GroupVar = "groupID";
        public static readonly string UseVar = "use";
        public static readonly string CategoryVar = "category";
        public static readonly string TypeVar = "type";


        //Strings to denote namespace
        public static readonly string Namespace = "urn:SyveTia-Engine-Files-Schema";
        /// <summary>
        /// Prefix only names the namespace inside the compiled text; matching depends on the URN in
        /// Namespace, so a document may use any prefix of its own for it.
        /// </summary>
        public static readonly string Prefix = "wwfiles";

        //FileInfo Elements:
        public static readonly string FilesDataSet = "FilesDataSet";
        public static readonly string Files = "Files";
        public static readonly string File = "File";
        public static readonly string Depends = "Depends";

        //FileInfo Element Attributes:
        public static readonly string Version = "version";
        public static readonly string Path = "path";
        public static readonly string DisplayName = "displayname";
        public static readonly string Type = "type";
        public static readonly string Checksum = "checksum";
        public static readonly string ProjectChecksum = "projectchecksum";
        public static readonly string GroupID = "groupID";
        public static readonly string DocumentID = "documentID";
        public static readonly string Pipeline = "pipeline";
        public static readonly string ActionChecksum = "actionchecksum";
        public static readonly string Category = "category";
        public static readonly string Use = "use";
        public static readonly string Deploy = "deploy";


        public static XPathExpression RootFilesElementExpression
        {
            get
            {
                // Clone gives each caller its own copy, so a caller can set its own context or
                // sort order without disturbing the shared compiled expression.
                return smRootFilesElementExpression.Clone();
            }
        }

        public static XPathExpression ChildFileElementsExpression
        {
            get
            {
                return smChildFileElementsExpression.Clone();
            }
        }

        public static XPathExpression ChildDependsElementsExpression
        {
            get
            {
                return smChildDependsElementsExpression.Clone();
            }
        }

        public static DynamicContext DynamicContext
        {
            get
            {
                // Builds a fresh context on every call, already mapping Prefix to Namespace, so
                // whatever a caller adds to it stays with that caller.
                DynamicContext lDynContext = new DynamicContext();
                lDynContext.AddNamespace(
                    FileInfoElements.Prefix,
                    FileInfoElements.Namespace);
                return lDynContext;
            }
        }
    }
}
