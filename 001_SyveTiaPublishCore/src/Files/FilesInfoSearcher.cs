using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Files;
using SyveTia.Common.Xml.XPath;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using Lpio = SyveTia.Common.LongPathIO;

namespace SyveTia.Publish.Core.Files
{
    /// <summary>
    /// Provides a simple object for searching filesinfo.xml for a given file entry.
    /// </summary>
    public sealed class FilesInfoSearcher
    {
        private const string External = "external";

        private string mFilesInfoPath;
        private XPathDocument mXPathDocument;
        private FormatTarget mTarget;

        private List<FileInfoEntry> mResults;

        /// <summary>
        /// Creates a new FilesInfoSearcher for a given target
        /// </summary>
        /// <param name="target">
        /// <see cref="FormatTarget"/>
        /// </param>
        internal FilesInfoSearcher(FormatTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target", "Target can not be null");
            }

            // Any failure while opening or parsing filesinfo.xml leaves the XPath document null,
            // which makes every search return an empty list; only out-of-memory is rethrown.
            try
            {
                mFilesInfoPath = target.FilesInfoPath;
                mTarget = target;

                if (Lpio.FileExists(mFilesInfoPath))
                {
                    mXPathDocument = new XPathDocument(mFilesInfoPath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Unable to access the filesinfo.xml file, a possible permissions problem
            }

            // Preallocated once and reused by every search; see Search for what this means to
            // callers.
            mResults = new List<FileInfoEntry>(50);
        }

        ///<summary>
        /// Returns the FilesInfoEntryType string associated with the FileInfoEntryType enum value.
        ///</summary>
        ///<param name="entryType"></param>
        ///<returns>The FilesInfoEntryType string associated with the FileInfoEntryType enum value.</returns>
        private string FilesInfoEntryTypeString(FileCategory entryType)
        {
            string result;
            switch (entryType)
            {
                case FileCategory.Pages:
                    result = "pages";
                    break;
                case FileCategory.Images:
                    result = "images";
                    break;
                case FileCategory.Navigation:
                    result = "navigation";
                    break;
                case FileCategory.Report:
                    result = "report";
                    break;
                case FileCategory.ReportPrintable:
                    result = "report-printable";
                    break;
                case FileCategory.Merge:
                    result = "merge";
                    break;
                case FileCategory.Stylesheet:
                case FileCategory.Script:
                case FileCategory.Fragment:
                case FileCategory.Assets:
                    result = entryType.ToString().ToLowerInvariant();
                    break;
                case FileCategory.Unknown:
                    result = null;
                    break;
                default:
                    throw new NotSupportedException("FileCategory " + entryType.ToString() + " not supported.");
            }
            return result;
        }

        ///<summary>
        /// Gets an XPathExpression that finds an entry for a given DocumentID and type
        ///</summary>
        ///<param name="documentID"></param>
        ///<param name="entryType"></param>
        ///<returns></returns>
        private XPathExpression GetDocumentExpression(string documentID, FileCategory entryType)
        {
            XPathExpression xPathExpr;
            DynamicContext xpathContext = FileInfoElements.DynamicContext;

            xpathContext.AddVariable(FileInfoElements.DocumentIDVar, documentID);
            xpathContext.AddVariable(FileInfoElements.UseVar, External);

            // Unknown maps to no category string, so the search uses the expression that matches
            // on document ID and the external use only.
            if (entryType != FileCategory.Unknown)
            {
                xpathContext.AddVariable(FileInfoElements.CategoryVar, FilesInfoEntryTypeString(entryType));
                xPathExpr = FileInfoElements.sDoumentIDAndTypeExpr.Clone();
            }
            else
            {
                xPathExpr = FileInfoElements.sDocumentIDExpr.Clone();
            }

            xPathExpr.SetContext(xpathContext);

            return xPathExpr;
        }

        ///<summary>
        /// Gets an XPathExpression that finds an EntryPoint for a DocumentID, GroupID, type and category
        ///</summary>
        ///<param name="documentID"></param>
        ///<param name="groupID"></param>
        ///<param name="type"></param>
        ///<param name="category"></param>
        ///<returns>Xpath expression for the entry point</returns>
        private XPathExpression GetEntryPointExpression(string documentID, string groupID, string type, FileCategory category)
        {
            DynamicContext xpathContext = FileInfoElements.DynamicContext;

            xpathContext.AddVariable(FileInfoElements.DocumentIDVar, documentID);
            xpathContext.AddVariable(FileInfoElements.GroupVar, groupID);
            xpathContext.AddVariable(FileInfoElements.CategoryVar, FilesInfoEntryTypeString(category));
            xpathContext.AddVariable(FileInfoElements.TypeVar, type);

            XPathExpression xPathExpr = FileInfoElements.sEntryPoint.Clone();
            xPathExpr.SetContext(xpathContext);

            return xPathExpr;
        }

        ///<summary>
        /// Gets an XPathExpression that finds an entry for a given GroupID and type
        ///</summary>
        ///<param name="groupID"></param>
        ///<param name="entryType"></param>
        ///<returns></returns>
        private XPathExpression GetGroupExpression(string groupID, FileCategory entryType)
        {
            XPathExpression xPathExpr;
            DynamicContext xpathContext = FileInfoElements.DynamicContext;

            xpathContext.AddVariable(FileInfoElements.GroupVar, groupID);
            xpathContext.AddVariable(FileInfoElements.UseVar, External);

            if (entryType != FileCategory.Unknown)
            {
                xpathContext.AddVariable(FileInfoElements.CategoryVar, FilesInfoEntryTypeString(entryType));
                xPathExpr = FileInfoElements.sGroupIDAndTypeExpr.Clone();
            }
            else
            {
                // With no category, a group search matches the group's own entries (those with an
                // empty document ID) on the group ID alone.
                xPathExpr = FileInfoElements.sGroupIDExpr.Clone();
            }

            xPathExpr.SetContext(xpathContext);
            return xPathExpr;
        }

        /// <summary>
        /// Searches for file info entries for a node in the project
        /// </summary>
        /// <param name="node">Instance of <see cref="INode"/></param>
        /// <param name="entryType">File category <see cref="FileCategory"/></param>
        /// <returns>List of FileInfoEntry</returns>
        public List<FileInfoEntry> SearchForNode(INode node, FileCategory entryType)
        {
            XPathExpression xpathExpr;

            // The merge category is checked before the node type, so a merge search ignores the
            // node and returns the external merge output of the whole project.
            if (entryType == FileCategory.Merge)
            {
                xpathExpr = GetMergeOutputExpression();
            }
            else if (node is IDocument)
            {
                xpathExpr = GetDocumentExpression(((IDocument)node).Key, entryType);
            }
            else if (node is IGroup)
            {
                xpathExpr = GetGroupExpression(((IGroup)node).Key, entryType);
            }
            else
            {
                // Only documents and groups carry the keys the expressions match on; any other
                // node type is rejected.
                throw new ArgumentException("Unknown node type", "node");
            }

            return Search(xpathExpr);
        }

        /// <summary>
        /// Searches for file info entries for a group
        /// </summary>
        /// <param name="groupID">Group ID</param>
        /// <param name="entryType">Filer category <see cref="FileCategory"/></param>
        /// <returns>List of FileInfoEntry</returns>
        public List<FileInfoEntry> SearchForGroup(string groupID, FileCategory entryType)
        {
            XPathExpression xpathExpr = GetGroupExpression(groupID, entryType);
            return Search(xpathExpr);
        }

        /// <summary>
        /// Searches for file info entries for a document
        /// </summary>
        /// <param name="documentID">Document ID</param>
        /// <param name="entryType">File category <see cref="FileCategory"/></param>
        /// <returns>List of FileInfoEntry</returns>
        public List<FileInfoEntry> SearchForDocument(string documentID, FileCategory entryType)
        {
            XPathExpression xpathExpr = GetDocumentExpression(documentID, entryType);
            return Search(xpathExpr);
        }

        ///<summary>
        /// Searches for a file info entry that matches on all values provided
        ///</summary>
        ///<param name="documentID">Document ID</param>
        ///<param name="groupID">Group ID</param>
        ///<param name="type">Type of entry</param>
        ///<param name="category">File category <see cref="FileCategory"/></param>
        ///<returns>List of <see cref="FileInfoEntry"/></returns>
        public List<FileInfoEntry> GetEntryPoint(string documentID, string groupID, string type, FileCategory category)
        {
            XPathExpression xpathExpr = GetEntryPointExpression(documentID, groupID, type, category);
            return Search(xpathExpr);
        }

        /// <summary>
        /// Gets a list of deployment files
        /// </summary>
        /// <returns>List of <see cref="FileInfoEntry"/></returns>
        public List<FileInfoEntry> GetDeploymentFiles()
        {
            XPathExpression xpathExpr = FileInfoElements.sDeployExpression.Clone();
            xpathExpr.SetContext(FileInfoElements.DynamicContext);
            return Search(xpathExpr);
        }

        /// <summary>
        /// Gets an XPathExpression that finds file info entries for the merge output
        /// </summary>
        /// <returns>Xpath expression for the merge output</returns>
        private XPathExpression GetMergeOutputExpression()
        {
            var xpathExpr = FileInfoElements.sUseAndCategory.Clone();
            DynamicContext xpathContext = FileInfoElements.DynamicContext;

            // This variable is registered under Category rather than CategoryVar, the name the
            // other expressions use.
            xpathContext.AddVariable(FileInfoElements.Category, FilesInfoEntryTypeString(FileCategory.Merge));

            xpathContext.AddVariable(FileInfoElements.UseVar, External);

            xpathExpr.SetContext(xpathContext);
            return xpathExpr;
        }

        /// <summary>
        /// Performs and xpath query using the given expression.
        /// The expression typically searches for a given groupID and extracts the value of the path
        /// attribute.
        /// </summary>
        /// <param name="xPathExpr">An xpath expression used to search the filesInfo file</param>
        /// <returns>a List of FileInfoEntry. List may be empty depending on search results.</returns>
        private List<FileInfoEntry> Search(XPathExpression xPathExpr)
        {
            // Every public search returns this same list instance, cleared here first, so a list
            // returned by an earlier call is emptied and refilled by the next search; callers that
            // need to keep results must copy them before searching again.
            mResults.Clear();

            // The document is null when filesinfo.xml did not exist or could not be read at
            // construction; searches then return an empty list instead of failing.
            if (mXPathDocument == null)
            {
                return mResults;
            }

            XPathNavigator nav = mXPathDocument.CreateNavigator();
            XPathNodeIterator iter = nav.Select(xPathExpr);

            while (iter.MoveNext())
            {
                // Entries without a non-empty path attribute are skipped, so every returned entry
                // has a path that later publishing steps can locate.
                if (iter.Current.GetAttribute(FileInfoElements.Path, string.Empty).Length > 0)
                {
                    mResults.Add(new FileInfoEntry(iter.Current));
                }
            }

            return mResults;
        }

        /// <summary>
        /// Returns the entry point for the group.
        /// </summary>
        /// <param name="group">Instance of <see cref="IGroup"/></param>
        /// <returns>Full path for the entry point.</returns>
        internal string GetEntryPoint(IGroup group)
        {
            // Without a format there is no generate task to say which entry point type and
            // category to look for, so no path is returned.
            if (mTarget.Format == null)
            {
                return string.Empty;
            }

            IFormatTask generateTask = mTarget.Format.GetGenerateTask();
            if (generateTask != null)
            {
                IFormatTaskEntryPoint entryPoint = generateTask.GetEntryPoint(EntryPointScope.Group);
                if (entryPoint != null)
                {
                    // Group entry points are matched with an empty document ID, so only entries
                    // carrying that empty value match.
                    List<FileInfoEntry> results = GetEntryPoint(string.Empty, group.GroupID, entryPoint.Type, entryPoint.Category);
                    if (results.Count > 0)
                    {
                        // When several entries match, the first one in document order is taken as
                        // the entry point.
                        return results[0].Path;
                    }
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Returns the entry point for the document.
        /// </summary>
        /// <param name="document">Instance of <see cref="IDocument"/></param>
        /// <returns>Full path for the entry point.</returns>
        internal string GetEntryPoint(IDocument document)
        {
            if (mTarget.Format == null)
            {
                return string.Empty;
            }

            IFormatTask generateTask = mTarget.Format.GetGenerateTask();
            if (generateTask != null)
            {
                IFormatTaskEntryPoint entryPoint = generateTask.GetEntryPoint(EntryPointScope.Document);
                if (entryPoint != null)
                {
                    List<FileInfoEntry> results;
                    // The document's root node is expected to be a Group; if it is not, the cast
                    // yields null and reading GroupID throws.
                    Group group = ((INode)document).RootNode as Group;
                    results = GetEntryPoint(document.DocumentID, group.GroupID, entryPoint.Type, entryPoint.Category);
                    if (results.Count > 0)
                    {
                        return results[0].Path;
                    }
                }
            }

            return string.Empty;
        }
    }
}
