using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Resources;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Engine.Extension
{
    /// <summary>
    /// XSLT extension object giving stylesheets PostScript and PDF output through tool adapters;
    /// every public member takes one lock, so calls run one at a time.
    /// </summary>
    public class Adapter
    {
        #region Fields

        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Adapter";

        private static XPathExpression smDocumentFacet;

        static Adapter()
        {
            XPathNavigator docNavigator = (new XmlDocument()).CreateNavigator();
            XmlNamespaceManager docNameSpace = new XmlNamespaceManager(new NameTable());
            docNameSpace.AddNamespace("wwdoc", "urn:SyveTia-Document-Schema");
            // Compiled once and shared; selects name/value Attribute elements of the frame's
            // 'document' facet.
            smDocumentFacet = docNavigator.Compile("wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute");
            smDocumentFacet.SetContext(docNameSpace);
        }

        private readonly object mSyncRoot = new object();
        private IProgress mProgress;
        private SyveTia.Publish.Core.Project.Project mProject;
        private ToolAdapterCache mCache;
        private int mPDFPageNumberOffset;

        #endregion

        #region Initialization and Termination

        public Adapter(IProgress progress, SyveTia.Publish.Core.Project.Project project, ToolAdapterCache toolAdapterCache)
        {
            mProgress = progress;
            mProject = project;
            mCache = toolAdapterCache;
            mPDFPageNumberOffset = 0;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Later attributes with the same name overwrite earlier ones.
        /// </summary>
        private static Hashtable GetFrameDocumentFacetAttributes(XPathNavigator frame)
        {
            Hashtable documentFacetAttributes = new Hashtable();
            XPathNodeIterator facetAttributeIterator = frame.Select(smDocumentFacet);
            while (facetAttributeIterator.MoveNext())
            {
                string name = facetAttributeIterator.Current.GetAttribute("name", string.Empty);
                string value = facetAttributeIterator.Current.GetAttribute("value", string.Empty);
                documentFacetAttributes[name] = value;
            }

            return documentFacetAttributes;
        }
        #endregion

        #region Methods

        /// <summary>
        /// With no adapter found this reports a temporary license, so an unresolved adapter is
        /// treated as an evaluation one.
        /// </summary>
        public bool TemporaryLicense(string toolAdapterName)
        {
            lock (mSyncRoot)
            {
                bool temporaryLicense = true;

                IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                if (toolAdapter != null)
                {
                    temporaryLicense = toolAdapter.EvaluationLicense;
                }

                return temporaryLicense;

            }
        }

        /// <summary>
        /// Only the first node of the iterator is used; an empty iterator returns false.
        /// </summary>
        private bool GeneratePostScriptForImage(XPathNodeIterator frameNodeIterator, string postScriptPath)
        {
            bool succeeded = false;

            try
            {
                if (frameNodeIterator.MoveNext())
                {
                    succeeded = GeneratePostScriptForImage(frameNodeIterator.Current, postScriptPath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
            }

            return succeeded;
        }

        private bool GeneratePostScriptForImage(XPathNavigator frameNavigator, string postScriptPath)
        {
            bool succeeded = false;

            try
            {
                Hashtable documentFacetAttributes = GetFrameDocumentFacetAttributes(frameNavigator);
                // Without an "adapter" attribute nothing is generated and a warning is logged.
                if (documentFacetAttributes.ContainsKey("adapter"))
                {
                    string toolAdapterName = documentFacetAttributes["adapter"] as string;
                    if (toolAdapterName != null)
                    {
                        IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                        // A null adapter throws here, which the catch turns into a logged warning
                        // and a false result.
                        succeeded = toolAdapter.GeneratePostScriptForImage(mProgress, documentFacetAttributes, postScriptPath);
                    }
                }
                documentFacetAttributes = null;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
            }

            if (!succeeded)
            {
                Log.User.Warn(Messages.UnableToCreatePostScriptFormat(postScriptPath));
            }

            return succeeded;
        }

        /// <summary>
        /// Stylesheets may pass either a node-set or a single node; any other type returns false.
        /// </summary>
        public bool GeneratePostScriptForImage(object input, string postScriptPath)
        {
            lock (mSyncRoot)
            {
                bool succeeded = false;
                if (input is XPathNodeIterator)
                {
                    succeeded = GeneratePostScriptForImage(input as XPathNodeIterator, postScriptPath);
                }
                else if (input is XPathNavigator)
                {
                    succeeded = GeneratePostScriptForImage(input as XPathNavigator, postScriptPath);
                }

                return succeeded;
            }
        }

        /// <summary>
        /// Adapter gets image metadata: original/source size plus cropping info 
        /// </summary>
        /// <param name="input">XSLT sourceNode</param>
        /// <param name="postScriptPath">Location to save postscript file</param>
        /// <param name="effectiveWidthPx"> Rendered size in CSS pixels. That is, the size of the image, scaled to fit in the HTML, taking max-width and max-height CSS properties into account. </param>
        /// <param name="effectiveHeightPx"> Rendered size in CSS pixels. That is, the size of the image, scaled to fit in the HTML, taking max-width and max-height CSS properties into account. </param>
        public bool GeneratePostScriptForImage(object input, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx)
        {
            lock (mSyncRoot)
            {
                bool succeeded = false;
                
                // Effective size zero values indicate that the image size had to be guessed when the document was laid out in CSS.
                // In such cases, no effective size information will be passed to the attributes, and no cropping will performed.
                if (double.IsNaN(effectiveWidthPx) || double.IsInfinity(effectiveWidthPx) || 
                    double.IsNaN(effectiveHeightPx) || double.IsInfinity(effectiveHeightPx) || 
                    (effectiveWidthPx <= 0 || effectiveHeightPx <= 0) )
                {
                    return GeneratePostScriptForImage(input, postScriptPath);
                }

                if (input is XPathNodeIterator)
                {
                    succeeded = GeneratePostScriptForImage(input as XPathNodeIterator, postScriptPath, effectiveWidthPx, effectiveHeightPx);
                }
                else if (input is XPathNavigator)
                {
                    succeeded = GeneratePostScriptForImage(input as XPathNavigator, postScriptPath, effectiveWidthPx, effectiveHeightPx);
                }

                return succeeded;
            }
        }

        private bool GeneratePostScriptForImage(XPathNodeIterator frameNodeIterator, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx)
        {
            bool succeeded = false;

            try
            {
                if (frameNodeIterator.MoveNext())
                {
                    succeeded = GeneratePostScriptForImage(frameNodeIterator.Current, postScriptPath, effectiveWidthPx, effectiveHeightPx);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
            }

            return succeeded;
        }

        /// <summary>
        /// Unlike the overload without sizes, a failure here logs no "unable to create PostScript"
        /// warning.
        /// </summary>
        private bool GeneratePostScriptForImage(XPathNavigator frameNavigator, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx)
        {
            bool succeeded = false;

            try
            {
                Hashtable documentFacetAttributes = GetFrameDocumentFacetAttributes(frameNavigator);
                if (documentFacetAttributes.ContainsKey("adapter"))
                {
                    string toolAdapterName = documentFacetAttributes["adapter"] as string;
                    if (toolAdapterName != null)
                    {
                        IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                        succeeded = toolAdapter.GeneratePostScriptForImage(mProgress, documentFacetAttributes, postScriptPath, effectiveWidthPx, effectiveHeightPx);
                    }
                }
                documentFacetAttributes = null;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
              Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
            }

            return succeeded;
        }

        /// <summary>
        /// The offset is passed to GeneratePostScriptForPDF and stays until changed, so callers sum
        /// page counts across documents.
        /// </summary>
        public void SetPDFPageNumberOffset(int pageNumberOffset)
        {
            lock (mSyncRoot)
            {
                mPDFPageNumberOffset = pageNumberOffset;
            }
        }

        public void AddToPDFPageNumberOffset(int addToPageNumberOffset)
        {
            lock (mSyncRoot)
            {
                mPDFPageNumberOffset += addToPageNumberOffset;
            }
        }

        /// <summary>
        /// Only adapter-namespace "toc" elements count; the first level given for a style name wins
        /// and later duplicates are ignored.
        /// </summary>
        private Hashtable ParseTOCStyles(XPathNodeIterator tocStyleNodesIterator)
        {
            Hashtable tocStyles = new Hashtable();
            while (tocStyleNodesIterator.MoveNext())
            {
                // Verify the namespace and element name
                if (String.Compare(tocStyleNodesIterator.Current.NamespaceURI, NameSpace, StringComparison.OrdinalIgnoreCase) == 0 &&
                    String.Compare(tocStyleNodesIterator.Current.LocalName, "toc", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string tocStyleName = tocStyleNodesIterator.Current.GetAttribute("stylename", string.Empty);
                    string tocStyleLevel = tocStyleNodesIterator.Current.GetAttribute("level", string.Empty);
                    if (!tocStyles.ContainsKey(tocStyleName))
                    {
                        tocStyles.Add(tocStyleName, tocStyleLevel);
                    }
                }
            }

            return tocStyles;
        }

        /// <summary>
        /// Only adapter-namespace "file" elements count; the first target for a source wins.
        /// </summary>
        private Hashtable ParseGroupFiles(XPathNodeIterator groupFileNodesIterator)
        {
            Hashtable groupFiles = new Hashtable();
            while (groupFileNodesIterator.MoveNext())
            {
                // Verify the namespace and element name
                if (String.Compare(groupFileNodesIterator.Current.NamespaceURI, NameSpace, StringComparison.OrdinalIgnoreCase) == 0 &&
                    String.Compare(groupFileNodesIterator.Current.LocalName, "file", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    string groupFileSource = groupFileNodesIterator.Current.GetAttribute("source", string.Empty);
                    string groupFileTarget = groupFileNodesIterator.Current.GetAttribute("target", string.Empty);
                    if (!groupFiles.ContainsKey(groupFileSource))
                    {
                        groupFiles.Add(groupFileSource, groupFileTarget);
                    }
                }
            }

            return groupFiles;
        }

        /// <summary>
        /// Calls method of same name on PlugInAdapter with extracted params
        /// </summary>
        /// <param name="originalDocumentPath">Source document path to be converted</param>
        /// <param name="conversionPDFDocumentPath">Save path for converted PDF file</param>
        /// <param name="singleFile">Add bookmarks using word doc headings mapped to TOC PDF styles if true</param>
        /// <param name="tocStyleNodesIterator">Iterable list of TOC styles to be translated into bookmarks for conversion PDF</param>
        /// <param name="groupFileNodesIterator">Iterable list of group files in queue to be translated into bookmarks for conversion PDF</param>
        /// <param name="postScriptFilePath">Save path for postscript file to be generated</param>
        /// <returns>Character position offset for Relationship's PDF 1-based page number (PDF expected 0-based), 0 if failed</returns>
        public long GeneratePostScriptForPDF(string originalDocumentPath, string conversionPDFDocumentPath, bool singleFile, XPathNodeIterator tocStyleNodesIterator, XPathNodeIterator groupFileNodesIterator, string postScriptFilePath)
        {
            lock (mSyncRoot)
            {
                long charPositionOffset = 0;

                try
                {
                    // The output directory is created first, since the tool adapter writes
                    // straight into it.
                    if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(postScriptFilePath)))
                    {
                        LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(postScriptFilePath));
                    }

                    string docExtension = System.IO.Path.GetExtension(originalDocumentPath);
                    // The adapter is chosen by the source document's extension, through the
                    // project's file mappings.
                    string toolAdapterName = mProject.FileMappingManager.GetToolAdapterName(docExtension);
                    IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                    Hashtable tocStyles = ParseTOCStyles(tocStyleNodesIterator);
                    Hashtable groupFiles = ParseGroupFiles(groupFileNodesIterator);
                    charPositionOffset = toolAdapter.GeneratePostScriptForPDF(mProgress, originalDocumentPath, conversionPDFDocumentPath, mPDFPageNumberOffset, singleFile, tocStyles, groupFiles, postScriptFilePath);
                    // Zero or below means failure; exceptions also return 0.
                    if (charPositionOffset <= 0L)
                    {
                        Log.User.Warn(Messages.UnableToCreatePostScriptFormat(postScriptFilePath));
                    }
                    tocStyles = null;
                    groupFiles = null;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
                }

                return charPositionOffset;
            }
        }

        /// <summary>
        /// Calls method of same name on PlugInAdapter with extracted params
        /// </summary>
        /// <param name="originalDocumentPath">Source document path to be converted</param>
        /// <param name="conversionPDFDocumentPath">Save path for converted PDF file</param>
        /// <param name="singleFile">Add bookmarks using word doc headings mapped to TOC PDF styles if true</param>
        /// <param name="tocStyleNodesIterator">Iterable list of TOC styles to be translated into bookmarks for conversion PDF</param>
        /// <param name="groupFileNodesIterator">Iterable list of group files in queue to be translated into bookmarks for conversion PDF</param>
        /// <param name="pdfJobSettings">Adobe PDF Job Options to use for conversion</param>
        /// <param name="pdfFilePath">Save path for PDF file to be generated</param>
        /// <returns>true if PDF created, false if failed</returns>
        public bool GeneratePDF(string originalDocumentPath, string conversionPDFDocumentPath, bool singleFile, XPathNodeIterator tocStyleNodesIterator, XPathNodeIterator groupFileNodesIterator, string pdfJobSettings, string pdfFilePath)
        {
            // Exceptions are logged as warnings and give false, so a failed PDF never stops the
            // transformation.
            lock (mSyncRoot)
            {
                bool succeeded = false;

                try
                {
                    if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(pdfFilePath)))
                    {
                        LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(pdfFilePath));
                    }

                    string docExtension = System.IO.Path.GetExtension(originalDocumentPath);
                    string toolAdapterName = mProject.FileMappingManager.GetToolAdapterName(docExtension);
                    IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                    Hashtable tocStyles = ParseTOCStyles(tocStyleNodesIterator);
                    Hashtable groupFiles = ParseGroupFiles(groupFileNodesIterator);
                    succeeded = toolAdapter.GeneratePDF(mProgress, originalDocumentPath, conversionPDFDocumentPath, singleFile, tocStyles, groupFiles, pdfJobSettings, pdfFilePath);
                    if (!succeeded)
                    {
                        Log.User.Warn(Messages.UnableToCreatePDFFormat(pdfFilePath));
                    }
                    tocStyles = null;
                    groupFiles = null;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
                }

                return succeeded;
            }
        }

        /// <summary>
        /// Calls method of same name on PlugInAdapter with extracted params
        /// Same as GeneratePDF except uses alternate Word method which works better for numbered lists
        /// </summary>
        /// <param name="originalDocumentPath">Source document path to be converted</param>
        /// <param name="conversionPDFDocumentPath">Save path for converted PDF file</param>
        /// <param name="singleFile">Add bookmarks using word doc headings mapped to TOC PDF styles if true</param>
        /// <param name="tocStyleNodesIterator">Iterable list of TOC styles to be translated into bookmarks for conversion PDF</param>
        /// <param name="groupFileNodesIterator">Iterable list of group files in queue to be translated into bookmarks for conversion PDF</param>
        /// <param name="pdfJobSettings">Adobe PDF Job Options to use for conversion</param>
        /// <param name="pdfFilePath">Save path for PDF file to be generated</param>
        /// <returns>true if PDF created, false if failed</returns>
        public bool GeneratePDFWithSaveAs(string originalDocumentPath, string conversionPDFDocumentPath, bool singleFile, XPathNodeIterator tocStyleNodesIterator, XPathNodeIterator groupFileNodesIterator, string pdfJobSettings, string pdfFilePath)
        {
            lock (mSyncRoot)
            {
                bool succeeded = false;

                try
                {
                    if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(pdfFilePath)))
                    {
                        LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(pdfFilePath));
                    }

                    string docExtension = System.IO.Path.GetExtension(originalDocumentPath);
                    string toolAdapterName = mProject.FileMappingManager.GetToolAdapterName(docExtension);
                    IToolAdapter toolAdapter = mCache.GetAdapter(toolAdapterName, mProject.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));
                    Hashtable tocStyles = ParseTOCStyles(tocStyleNodesIterator);
                    Hashtable groupFiles = ParseGroupFiles(groupFileNodesIterator);
                    succeeded = toolAdapter.GeneratePDFWithSaveAs(mProgress, originalDocumentPath, conversionPDFDocumentPath, singleFile, tocStyles, groupFiles, pdfJobSettings, pdfFilePath);
                    if (!succeeded)
                    {
                        Log.User.Warn(Messages.UnableToCreatePDFFormat(pdfFilePath));
                    }
                    tocStyles = null;
                    groupFiles = null;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.User.Warn(Messages.ToolAdapterFailureFormat(ex.Message));
                }

                return succeeded;
            }
        }

        #endregion
    }
}
