/*
 * Exposes image and PDF operations to XSLT stylesheets as extension methods that return either
 * XPath node-sets describing images or success flags. Image-producing calls do their work through
 * Utility or GhostScript, then describe the written file by serializing an ImageInfo into a small
 * XPath document. A shared empty document stands in whenever that fails, so callers still get an
 * iterator. PDF merging and link mapping turn stylesheet node-sets into file lists and
 * source-to-target link maps, and look up related source paths in the global files manifest given
 * to the constructor. Most public methods swallow every exception except OutOfMemoryException, log
 * some of them, and report failure through their return value.
 */
namespace SyveTia.Imaging.Xsl.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using SyveTia.Common;
    using SyveTia.Common.Exceptions;
    using SyveTia.Common.Logging;
    using SyveTia.Common.Util;
    using SyveTia.Common.Xml.XPath;
    
    using LongPathIO = SyveTia.Common.LongPathIO;
    using SyveTia.Imaging.Pdf;
    using SyveTia.Imaging.Resources;
    
    /// <summary>
    /// xslt extension for imaging (process images and rasterize post script)
    /// </summary>
    public class Imaging
    {
        #region Constants and Fields
        
        /// <summary>
        /// Namespace URI that File and LinkInfo elements must carry to be found by the parsing
        /// helpers below.
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Imaging";
        /// <summary>
        /// Prefix and URI of the files manifest schema, registered in each DynamicContext so that
        /// the compiled wwfiles: queries resolve.
        /// </summary>
        private static readonly string Files_Prefix = "wwfiles";
        private static readonly string Files_NameSpace = "urn:SyveTia-Engine-Files-Schema";

        /// <summary>
        /// Shared one-element document whose root iterator is cloned whenever a method has no real
        /// result. Static initializers run in textual order, so the reader exists before the
        /// document reads from it.
        /// </summary>
        private static readonly StringReader sEmptyStringReader = new StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
        private static readonly XPathDocument sEmptyXPathDocument = new XPathDocument(sEmptyStringReader);
        private static readonly XPathNodeIterator sEmptyXPathNodeIterator = sEmptyXPathDocument.CreateNavigator().Select("/*");

        private static XmlNamespaceManager smNamespaceManager = new XmlNamespaceManager(new NameTable());
        /// <summary>
        /// Query templates compiled once in the static constructor. The $path, $documentID and
        /// $type variables are bound per call through a DynamicContext set on a clone.
        /// </summary>
        private static XPathExpression smDependsByPathExpression;
        private static XPathExpression smFilesByTypeAndDocumentIDExpression;

        // expensive to create, so they are cached in TLS
        [ThreadStatic]
        private static StringBuilder smImageInfoBuffer = null;

        /// <summary>
        /// Files manifest searched by the Determine* helpers. Their queries start at its root with
        /// /wwfiles:Files.
        /// </summary>
        private XPathDocument mGlobalFiles;
        /// <summary>
        /// Watermark flag handed to every GhostScript call made by this instance.
        /// </summary>
        private bool mWatermark;
        #endregion

        /// <summary>
        /// Compiles the manifest queries once per process. Each call site clones them before
        /// binding variables, so these templates never hold per-call state.
        /// </summary>
        static Imaging()
        {
            smNamespaceManager.AddNamespace(Files_Prefix, Files_NameSpace);
            smDependsByPathExpression = DynamicContext.Compile("/wwfiles:Files/wwfiles:File/wwfiles:Depends[@path = $path]");
            smFilesByTypeAndDocumentIDExpression = DynamicContext.Compile("/wwfiles:Files/wwfiles:File[(@documentID = $documentID) and (@type = $type)]");
        }

        /// <summary>
        /// globalFiles is queried by the two-argument MergePDFs and by MapPDFLinks through the
        /// Determine* helpers.
        /// </summary>
        public Imaging(XPathDocument globalFiles, bool watermark)
        {
            mGlobalFiles = globalFiles;
            mWatermark = watermark;
        }

        #region Public Methods
        /// <summary>
        /// Returns this thread's reusable 8192-character builder and creates it on the thread's
        /// first call. Because the field is ThreadStatic, threads never share a buffer, but a
        /// caller must finish with it before the next use on the same thread.
        /// </summary>
        private static StringBuilder GetImageInfoBuffer()
        {
            if (smImageInfoBuffer == null)
            {
                smImageInfoBuffer = new StringBuilder(8192);
            }

            return smImageInfoBuffer;
        }

        /// <summary>
        /// Serializes an ImageInfo into the thread's buffer, reparses that text as an
        /// XPathDocument, and returns an iterator over its document element.
        /// </summary>
        private static XPathNodeIterator GetInfoNodeIteratorFromImageInfo(ImageInfo imageInfo)
        {
            StringBuilder buffer = GetImageInfoBuffer();
            // Resets the reused buffer so that text from an earlier image on this thread does not
            // prefix the new XML.
            buffer.Length = 0;

            // serialize to XPathDocument to allow composability into other XMLs node-sets
            using (StringWriter writer = new StringWriter(buffer))
            {
                // The XmlTextWriter is disposed before buffer.ToString() below, so all of the
                // serialized XML has been flushed into the builder by then.
                using (XmlTextWriter xmlWriter = new XmlTextWriter(writer))
                {
                    imageInfo.Serialize(xmlWriter);
                }
            }

            XPathDocument xpathDocument;
            using (StringReader reader = new StringReader(buffer.ToString()))
            {
                xpathDocument = new XPathDocument(reader);
            }
            // Selects the document element, so the iterator yields the single root node written by
            // ImageInfo.Serialize.
            XPathNodeIterator iterator = xpathDocument.CreateNavigator().Select("/*");
            xpathDocument = null;

            return iterator;
        }

        /// <summary>
        /// Returns null after a user warning when the file is missing, and callers substitute the
        /// empty iterator. Exceptions from ImageInfo propagate to the caller's catch.
        /// </summary>
        private static XPathNodeIterator GetInfoNodeIteratorFromFile(string imageFilePath)
        {
            XPathNodeIterator iterator = null;

            if (LongPathIO.FileExists(imageFilePath))
            {
                iterator = GetInfoNodeIteratorFromImageInfo(new ImageInfo(imageFilePath));
            }
            else
            {
                Log.User.Warn(Messages.ImageFileNotFoundFormat(imageFilePath));
            }

            return iterator;
        }

        /// <summary>
        /// Describes an existing image as a one-element node-set. A missing file, or any failure
        /// other than OutOfMemoryException while reading it, yields a clone of the empty document's
        /// root instead, so the stylesheet always receives an iterator.
        /// </summary>
        public XPathNodeIterator GetInfo(string imageFilePath)
        {
            XPathNodeIterator iterator = null;

            try
            {
                iterator = GetInfoNodeIteratorFromFile(imageFilePath);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than turned into an empty result.
                throw;
            }
            catch
            {
                // eat all exceptions and return empty result
            }

            // Cloning gives each caller its own position, so advancing one result never exhausts
            // the shared static iterator.
            if (iterator == null)
            {
                iterator = sEmptyXPathNodeIterator.Clone(); // cheaper to clone than to create new XPathNavigator object
            }

            return iterator;
        }

        /// <summary>
        /// Makes sure the SVG's root element declares width and height. Returns true when both
        /// already exist or have just been written into the file, and false otherwise. Missing
        /// values come from the third and fourth viewBox numbers: viewBox="0 0 200 100" on a root
        /// lacking both yields width="200" height="100". Any exception other than
        /// OutOfMemoryException gives false.
        /// </summary>
        public bool EnsureSVGDimensions(string svgFilePath)
        {
            try
            {
                if (!LongPathIO.FileExists(svgFilePath))
                {
                    return false;
                }

                bool hasWidth = false;
                bool hasHeight = false;
                string viewBox = null;

                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // Lenient reader settings tolerate invalid characters and ignore DTDs, so SVGs
                // with doctype declarations still open.
                readerSettings.CheckCharacters = false;
                readerSettings.DtdProcessing = DtdProcessing.Ignore;

                using (XmlReader reader = XmlReader.Create(svgFilePath, readerSettings))
                {
                    while (reader.Read())
                    {
                        // Only the first element, the document element, is inspected. Every path
                        // through this block breaks out of the read loop.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // A root without attributes leaves all three flags unset, which ends
                            // in false below.
                            if (!reader.HasAttributes)
                            {
                                break;
                            }

                            if (!reader.MoveToFirstAttribute())
                            {
                                break;
                            }

                            do
                            {
                                // Attribute names match case-insensitively, so WIDTH or viewbox
                                // also count.
                                if (string.Compare(reader.Name, "width", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    hasWidth = true;
                                }
                                else if (string.Compare(reader.Name, "height", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    hasHeight = true;
                                }
                                else if (string.Compare(reader.Name, "viewBox", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    viewBox = reader.Value;
                                }
                            }
                            while (reader.MoveToNextAttribute());

                            break;
                        }
                    }
                }

                // When both are already present there is nothing to write, even if viewBox is
                // absent.
                if (hasWidth && hasHeight)
                {
                    return true;
                }

                if (string.IsNullOrEmpty(viewBox))
                {
                    return false;
                }

                // Splits on spaces and commas and drops empty entries, so "0,0, 200 100" also
                // gives four parts. Any count other than four gives false.
                string[] parts = viewBox.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 4)
                {
                    return false;
                }

                // Values are copied as text with no numeric check, so units or decimals in viewBox
                // pass through unchanged.
                string computedWidth = parts[2];
                string computedHeight = parts[3];

                // The file is rewritten as text rather than through the XML reader, so the rest of
                // the markup is kept as written.
                string svgContent = File.ReadAllText(svgFilePath);
                // Finds the first "<svg" anywhere in the text, case-insensitively. If no such text
                // exists, the method returns false.
                int svgTagStart = svgContent.IndexOf("<svg", StringComparison.OrdinalIgnoreCase);
                if (svgTagStart < 0)
                {
                    return false;
                }

                // Adding 4 skips past "<svg", so "<svg xmlns=..." becomes "<svg width="200"
                // height="100" xmlns=...". Only the missing attributes are added.
                int insertionPoint = svgTagStart + 4;
                string attrsToAdd = "";
                if (!hasWidth)
                {
                    attrsToAdd += $" width=\"{computedWidth}\"";
                }
                if (!hasHeight)
                {
                    attrsToAdd += $" height=\"{computedHeight}\"";
                }

                svgContent = svgContent.Substring(0, insertionPoint) + attrsToAdd + svgContent.Substring(insertionPoint);
                File.WriteAllText(svgFilePath, svgContent);

                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Process image according to output desires specified
        /// </summary>
        /// <param name="inputImageFilePath">input image file path</param>
        /// <param name="outputImageFormat">image format for output image</param>
        /// <param name="outputImageWidth">output image width (0, if respecting image's dimensions)</param>
        /// <param name="outputImageHeight">output image height (0, if respecting image's dimensions)</param>
        /// <param name="outputImageFilePath">output image file path</param>
        public XPathNodeIterator Transform(
            string inputImageFilePath,
            string outputImageFormat,
            int outputImageWidth,
            int outputImageHeight,
            string outputImageFilePath
            )
        {
            // Supplies JPEG quality 75 and, through the six-argument overload, resolution 0.
            return Transform(inputImageFilePath, outputImageFormat, 75, outputImageWidth, outputImageHeight, outputImageFilePath);
        }

        private XPathNodeIterator Transform(
            string inputImageFilePath,
            string outputImageFormatAsString,
            int outputImageQuality,
            int outputImageWidth,
            int outputImageHeight,
            string outputImageFilePath
            )
        {
            // Fills in the resolution for callers that give an explicit quality.
            return Transform(inputImageFilePath, outputImageFormatAsString, outputImageQuality, outputImageWidth, outputImageHeight, outputImageFilePath, 0);  // 0 means ignore resolution
        }

       

        private XPathNodeIterator Transform(
            string inputImageFilePath,
            string outputImageFormatAsString,
            int outputImageWidth,
            int outputImageHeight,
            string outputImageFilePath,
            int outputResolution
            )
        {
            // Fills in quality 75 for callers that give a resolution but no quality.
            return Transform(inputImageFilePath, outputImageFormatAsString, 75, outputImageWidth, outputImageHeight, outputImageFilePath, outputResolution);
        }
        /// <summary>
        /// Process image according to output desires specified
        /// </summary>
        /// <param name="inputImageFilePath">input image file path</param>
        /// <param name="outputImageFormat">image format for output image</param>
        /// <param name="outputImageQuality">jpeg quality [1;100] for output image</param>
        /// <param name="outputImageWidth">output image width (0, if respecting image's dimensions)</param>
        /// <param name="outputImageHeight">output image height (0, if respecting image's dimensions)</param>
        /// <param name="outputImageFilePath">output image file path</param>
        /// <param name="outputResolution">indicates the target image resolution in dpi</param>
        public XPathNodeIterator Transform(
            string inputImageFilePath,
            string outputImageFormatAsString,
            int Choice_outputImageQuality_outputImageWidth, //most of times outputImageQuality
            int Choice_outputImageWidth_outputImageHeight,  //most of times outputImageWidth
            string Choice_outputImageHeight_outputImageFilePath, //most of times outputImageHeight
            string Choice_outputImageFilePath_outputResolution //most of times outputImageFilePath
            )
        {

            // Chooses the meaning of the arguments by the last two strings. An integer followed by
            // a non-integer means (quality, width, height, path), e.g. (.., 80, 400, "300",
            // "out.png"). A non-integer followed by an integer means (width, height, path,
            // resolution), e.g. (.., 400, 300, "out.png", "96"). When both parse or neither does,
            // no transform runs and the empty iterator is returned.
            XPathNodeIterator iterator = null;

            // if the Choice_outputImageHeight_outputImageFilePath is integer AND the Choice_outputImageFilePath_outputResolution is NOT
            // parameters Choice_outputImageQuality_outputImageWidth, Choice_outputImageWidth_outputImageHeight and Choice_outputImageHeight_outputImageFilePath
            // were intented for these respective meanings
            //   outputImageQuality, outputImageWidth, outputImageHeight
                
            int _Choice_outputImageHeight_outputImageFilePath;
            int _Choice_outputImageFilePath_outputResolution;

            if (int.TryParse(Choice_outputImageHeight_outputImageFilePath, out _Choice_outputImageHeight_outputImageFilePath) && !int.TryParse(Choice_outputImageFilePath_outputResolution, out _Choice_outputImageFilePath_outputResolution))
            {
                // Binds to the private (quality, width, height, path) overload, which adds
                // resolution 0.
                iterator = Transform(
                    inputImageFilePath,
                    outputImageFormatAsString,
                    Choice_outputImageQuality_outputImageWidth,
                    Choice_outputImageWidth_outputImageHeight,
                    _Choice_outputImageHeight_outputImageFilePath,
                    Choice_outputImageFilePath_outputResolution
                );
            }
                
            // if the Choice_outputImageHeight_outputImageFilePath is NOT integer AND the Choice_outputImageFilePath_outputResolution IS
            // parameters Choice_outputImageQuality_outputImageWidth, Choice_outputImageWidth_outputImageHeight and Choice_outputImageHeight_outputImageFilePath
            // were intented for these respective meanings
            //   outputImageWidth, outputImageHeight, outputImageFilePath

            else if (!int.TryParse(Choice_outputImageHeight_outputImageFilePath, out _Choice_outputImageHeight_outputImageFilePath) && int.TryParse(Choice_outputImageFilePath_outputResolution, out _Choice_outputImageFilePath_outputResolution))
            {
                    // Binds to the private (width, height, path, resolution) overload, which adds
                    // quality 75.
                    iterator = Transform(
                        inputImageFilePath,
                        outputImageFormatAsString,
                        Choice_outputImageQuality_outputImageWidth,
                        Choice_outputImageWidth_outputImageHeight,
                        Choice_outputImageHeight_outputImageFilePath,
                        _Choice_outputImageFilePath_outputResolution
                    );
            }

            if (iterator == null)
            {
                iterator = sEmptyXPathNodeIterator.Clone(); // cheaper to clone than to create new XPathNavigator object
            }

            return iterator;
        }

        public XPathNodeIterator Transform(
            string inputImageFilePath,
            string outputImageFormatAsString,
            int outputImageQuality,
            int outputImageWidth,
            int outputImageHeight,
            string outputImageFilePath,
            int outputResolution
            )
        { 
            // Converts the format name, runs Utility.Transform, and on success describes the
            // written output file. A false result, a missing output file, or any exception other
            // than OutOfMemoryException all give the empty iterator.
            XPathNodeIterator iterator = null;

            try
            {
                System.Drawing.Imaging.ImageFormat outputImageFormat = ImageInfo.StringToImageFormat(
                    outputImageFormatAsString,
                    System.Drawing.Imaging.ImageFormat.Jpeg // doesn't really matter since it is just the default value
                    );

                if (Utility.Transform(
                    inputImageFilePath,
                    outputImageFormat,
                    outputImageQuality,
                    outputImageWidth,
                    outputImageHeight,
                    outputImageFilePath,
                    outputResolution
                    ))
                {
                    iterator = GetInfoNodeIteratorFromFile(outputImageFilePath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // eat all exceptions and return empty result
            }

            if (iterator == null)
            {
                iterator = sEmptyXPathNodeIterator.Clone(); // cheaper to clone than to create new XPathNavigator object
            }

            return iterator;
        }

        /// <summary>
        /// Renders postscript with ghostscript
        /// </summary>
        /// <param name="postScriptFilePath">input postScript file</param>
        /// <param name="renderHorizontalDPI">horizontal dpi for rendering</param>
        /// <param name="renderVerticalDPI">vertical dpi for rendering</param>
        /// <param name="renderWidth">width of rendering image (0, to use wxh)</param>
        /// <param name="renderHeight">height of rendering image (0, to use wxh)</param>
        /// <param name="targetImageFormatAsString">target format for output image</param>
        /// <param name="targetImageColorDepth">target colordepth for output image</param>
        /// <param name="targetImageGrayscale">use grayscale? (does not affect metafiles)</param>
        /// <param name="targetImageTransparent">use transparency in output image? (sets background to transparent and use alpha anti-aliasing, requires a transparency-capable output format and will increase filesize of output image)</param>
        /// <param name="targetImageInterlaced">use interlacing? (does not affect metafiles or TIFF images)</param>
        /// <param name="targetImageQuality">jpeg quality for output image</param>
        /// <param name="targetFilePath">filepath of rendered output image</param>
        public XPathNodeIterator RasterizePostScript(
            string postScriptFilePath,
            int renderHorizontalDPI,
            int renderVerticalDPI,
            int renderWidth,
            int renderHeight,
            string targetImageFormatAsString,
            int targetImageColorDepth,
            bool targetImageGrayscale,
            bool targetImageTransparent,
            bool targetImageInterlaced,
            int targetImageQuality,
            string targetFilePath
            )
        {
            // Forwards every argument unchanged and passes false for the watermark parameter of
            // the fuller overload.
            return RasterizePostScript(
                postScriptFilePath,
                false,
                renderHorizontalDPI,
                renderVerticalDPI,
                renderWidth,
                renderHeight,
                targetImageFormatAsString,
                targetImageColorDepth,
                targetImageGrayscale,
                targetImageTransparent,
                targetImageInterlaced,
                targetImageQuality,
                targetFilePath
                );
        }

        public XPathNodeIterator RasterizePostScript(
            string postScriptFilePath,
            bool watermark,
            int renderHorizontalDPI,
            int renderVerticalDPI,
            int renderWidth,
            int renderHeight,
            string targetImageFormatAsString,
            int targetImageColorDepth,
            bool targetImageGrayscale,
            bool targetImageTransparent,
            bool targetImageInterlaced,
            int targetImageQuality,
            string targetFilePath
            )
        {
            // Rasterizes only when the PostScript file exists, calling GhostScript at most twice,
            // then describes the written image. Any failure short of OutOfMemoryException yields
            // the empty iterator. Exceptions that reach the outer catch are logged together with
            // the requested format name.
            XPathNodeIterator iterator = null;

            try
            {
                System.Drawing.Imaging.ImageFormat targetImageFormat = ImageInfo.StringToImageFormat(
                    targetImageFormatAsString,
                    System.Drawing.Imaging.ImageFormat.Jpeg // doesn't really matter since it is just the default value
                    );

                bool rasterized = false;

                if (LongPathIO.FileExists(postScriptFilePath))
                {
                    // Two attempts: an exception on the first is swallowed, and a false result
                    // also leads to a retry, while an exception on the second escapes to the outer
                    // catch and is logged. A missing input skips the loop and leaves rasterized
                    // false.
                    int attempts = 0;
                    while (!rasterized && attempts < 2)
                    {
                        attempts++;
                        if (attempts == 1)
                        {
                            try
                            {
                                rasterized = GhostScript.RasterizePostScript(
                                    postScriptFilePath,
                                    mWatermark,
                                    renderHorizontalDPI,
                                    renderVerticalDPI,
                                    renderWidth,
                                    renderHeight,
                                    targetImageFormat,
                                    targetImageColorDepth,
                                    targetImageGrayscale,
                                    targetImageTransparent,
                                    targetImageInterlaced,
                                    targetImageQuality,
                                    targetFilePath
                                    );
                            }
                            catch
                            {
                                // otherwise go ahead and try again...                                
                            }
                        }
                        else
                        {
                            rasterized = GhostScript.RasterizePostScript(
                                postScriptFilePath,
                                mWatermark,
                                renderHorizontalDPI,
                                renderVerticalDPI,
                                renderWidth,
                                renderHeight,
                                targetImageFormat,
                                targetImageColorDepth,
                                targetImageGrayscale,
                                targetImageTransparent,
                                targetImageInterlaced,
                                targetImageQuality,
                                targetFilePath
                                );
                        }
                    }
                }

                // A true result still needs the target file to exist; otherwise a warning is
                // logged and the empty iterator returned.
                if (rasterized)
                {
                    iterator = GetInfoNodeIteratorFromFile(targetFilePath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.User.Warn(Messages.PostScriptRenderingFailedWithExceptionFormat(targetImageFormatAsString, WWException.ExceptionChainToString(exception)));

                // eat all exceptions and return empty result
            }

            if (iterator == null)
            {
                iterator = sEmptyXPathNodeIterator.Clone(); // cheaper to clone than to create new XPathNavigator object
            }

            return iterator;
        }

        /// <summary>
        /// Converts postscript to PDF with ghostscript
        /// </summary>
        /// <param name="postScriptFilePath">input postScript file</param>
        /// <param name="pdfJobSettings">PDF job settings</param>
        /// <param name="pdfFilePath">filepath of converted output PDF</param>
        public bool PostScriptToPDF(
            string postScriptFilePath,
            string pdfJobSettings,
            string pdfFilePath
            )
        {
            // Returns GhostScript's own result, or false after logging a warning tagged "PDF" when
            // it throws anything other than OutOfMemoryException. There is no existence check or
            // retry here.
            bool success = false;

            try
            {
                success = GhostScript.PostScriptToPDF(
                    postScriptFilePath,
                    mWatermark,
                    pdfJobSettings,
                    pdfFilePath
                    );
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.User.Warn(Messages.PostScriptRenderingFailedWithExceptionFormat("PDF", WWException.ExceptionChainToString(exception)));
            }

            return success;
        }

        /// <summary>
        /// Turns a stylesheet argument into an ordered list of existing file paths. An iterator is
        /// walked as given, reading only its path attribute. A navigator is searched for every File
        /// element in this extension's namespace anywhere in its document. Entries without a path,
        /// or whose file does not exist, are dropped, and duplicates are kept.
        /// </summary>
        private List<string> ParseFileList(object sourceFileList)
        {
            List<string> fileList = new List<string>();

            XPathNodeIterator originalIterator = null;
            if (sourceFileList is XPathNodeIterator)
            {
                originalIterator = sourceFileList as XPathNodeIterator;
            }
            else if (sourceFileList is XPathNavigator)
            {
                XPathNavigator nav = sourceFileList as XPathNavigator;
                XmlNamespaceManager manager = new XmlNamespaceManager(nav.NameTable);
                manager.AddNamespace("wwimaging", NameSpace);
                originalIterator = nav.Select("//wwimaging:File", manager);
            }

            // Cloning keeps the walk from moving the caller's iterator, which the stylesheet may
            // still use.
            XPathNodeIterator iterator = originalIterator.Clone();
            while (iterator.MoveNext())
            {
                // GetAttribute returns an empty string when the attribute is absent, which the
                // test below treats as missing.
                string path = iterator.Current.GetAttribute("path", string.Empty).ToString();

                if (!string.IsNullOrEmpty(path) && LongPathIO.FileExists(path))
                {
                    fileList.Add(path);
                }
            }

            return fileList;
        }

        /// <summary>
        /// Builds PdfMergeInfo entries from File elements that carry both path and reference-path
        /// and whose path exists. Each entry's reference paths are [reference-path, path] in that
        /// order. PdfMergeInfo parses the toclevel text, so a missing or non-positive level becomes
        /// 1. Only path, not reference-path, is checked for existence.
        /// </summary>
        private List<PdfMergeInfo> ParseReferenceFileList(object sourceFileList)
        {
            List<PdfMergeInfo> fileList = new List<PdfMergeInfo>();

            XPathNodeIterator originalIterator = null;
            if (sourceFileList is XPathNodeIterator)
            {
                originalIterator = sourceFileList as XPathNodeIterator;
            }
            else if (sourceFileList is XPathNavigator)
            {
                XPathNavigator nav = sourceFileList as XPathNavigator;
                XmlNamespaceManager manager = new XmlNamespaceManager(nav.NameTable);
                manager.AddNamespace("wwimaging", NameSpace);
                originalIterator = nav.Select("//wwimaging:File", manager);
            }

            XPathNodeIterator iterator = originalIterator.Clone();
            while (iterator.MoveNext())
            {
                string path = iterator.Current.GetAttribute("path", string.Empty);
                string referencePath = iterator.Current.GetAttribute("reference-path", string.Empty);
                string tocLevel = iterator.Current.GetAttribute("toclevel", string.Empty);
                if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(referencePath) && LongPathIO.FileExists(path))
                {
                    List<string> referencePaths = new List<string>();
                    referencePaths.Add(referencePath);
                    referencePaths.Add(path);

                    PdfMergeInfo info = new PdfMergeInfo(path, referencePaths, tocLevel);
                    fileList.Add(info);
                }
            }

            return fileList;
        }

        /// <summary>
        /// Builds a case-insensitive source-to-target map from LinkInfo elements whose source and
        /// target attributes are both non-empty. A navigator is searched across its whole document.
        /// An iterator is filtered to LinkInfo nodes in this extension's namespace, skipping other
        /// nodes. Any other argument, including null, gives an empty map. A repeated source keeps
        /// the last target: sources "A.htm" then "a.htm" leave only the second one's target.
        /// </summary>
        private Dictionary<string, string> ParseLinkMap(object fileTable)
        {
            Dictionary<string, string> linkMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            XPathNodeIterator iterator = null;
            if (fileTable is XPathNavigator)
            {
                XPathNavigator nav = fileTable as XPathNavigator;
                XmlNamespaceManager manager = new XmlNamespaceManager(nav.NameTable);
                manager.AddNamespace("wwimaging", NameSpace);
                iterator = nav.Select("//wwimaging:LinkInfo", manager);
            }
            else if (fileTable is XPathNodeIterator)
            {
                iterator = fileTable as XPathNodeIterator;
            }

            if (iterator != null)
            {
                // The clone leaves the caller's iterator where it was.
                XPathNodeIterator temp = iterator.Clone();
                while (temp.MoveNext())
                {
                    if (string.Compare(temp.Current.LocalName, "LinkInfo", StringComparison.Ordinal) == 0
                        && string.Compare(temp.Current.NamespaceURI, NameSpace, StringComparison.Ordinal) == 0)
                    {
                        string source = temp.Current.GetAttribute("source", string.Empty);
                        string target = temp.Current.GetAttribute("target", string.Empty);
                        if (source != string.Empty && target != string.Empty)
                        {
                            linkMap[source] = target;
                        }
                    }
                }
            }

            return linkMap;
        }

        /// <summary>
        /// Merges the existing PDFs from the source list, in list order, into targetFilePath with
        /// no link map. Each file gets TOC level 1. Its reference paths are [source document path,
        /// file path] when the manifest links the file to a document with a conversion entry, or
        /// just [file path] otherwise. An empty list returns false without merging, and failures
        /// are logged as warnings and also return false.
        /// </summary>
        public bool MergePDFs(
            object sourceFileList,
            string targetFilePath
            )
        {
            bool success = false;

            try
            {
                List<string> fileList = ParseFileList(sourceFileList);
                if (fileList.Count > 0)
                {
                    List<PdfMergeInfo> mergeInfoList = new List<PdfMergeInfo>();
                    foreach (string filePath in fileList)
                    {
                        List<string> referencePaths = new List<string>();

                        // determine documentID of file
                        string documentID = DetermineDocumentID(filePath);
                        if (!string.IsNullOrEmpty(documentID))
                        {
                            // determine source document path
                            string documentPath = DetermineSourceDocumentPath(documentID);
                            if (!string.IsNullOrEmpty(documentPath))
                            {
                                referencePaths.Add(documentPath);
                            }
                        }

                        referencePaths.Add(filePath);

                        PdfMergeInfo info = new PdfMergeInfo(filePath, referencePaths, 1);
                        mergeInfoList.Add(info);
                    }

                    // An empty link table, since this overload has no link information.
                    Dictionary<string, string> fileTable = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    success = PdfMerge.Merge(mergeInfoList, fileTable, targetFilePath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.User.Warn(Messages.PDFFileProcessingFailureFormat(targetFilePath));
                Log.User.Warn(WWException.ExceptionChainToString(exception));
            }
            return success;
        }

        /// <summary>
        /// Works like the two-argument overload, except that entries, reference paths and TOC
        /// levels come from the File attributes, and links are remapped with the map parsed from
        /// fileTable. Failures are logged as errors instead of warnings.
        /// </summary>
        public bool MergePDFs(
            object sourceFileList,
            object fileTable,
            string targetFilePath
            )
        {
            bool success = false;

            try
            {
                List<PdfMergeInfo> mergeInfoList = ParseReferenceFileList(sourceFileList);
                if (mergeInfoList.Count > 0)
                {
                    Dictionary<string, string> linkMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    linkMap = ParseLinkMap(fileTable);

                    success = PdfMerge.Merge(mergeInfoList, linkMap, targetFilePath);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.User.Error(Messages.PDFFileProcessingFailureFormat(targetFilePath));
                Log.User.Error(WWException.ExceptionChainToString(exception));
            }

            return success;
        }

        /// <summary>
        /// Searches the manifest for Depends entries whose path equals the given path exactly, an
        /// XPath string comparison in which case and separators must match. Returns the first
        /// non-empty documentID found on such an entry, or null when none has one.
        /// </summary>
        private string DetermineDocumentID(string originalFilePath)
        {
            string documentID = null;

            // A fresh context per call binds $path. The shared compiled expression is cloned
            // before SetContext so that the static template never holds one call's variables.
            DynamicContext context = new DynamicContext();
            context.AddNamespace(Files_Prefix, Files_NameSpace);
            context.AddVariable("path", originalFilePath);

            XPathExpression expression = smDependsByPathExpression.Clone();
            expression.SetContext(context);

            XPathNodeIterator nodesIterator = mGlobalFiles.CreateNavigator().Select(expression);
            while (nodesIterator.MoveNext())
            {
                string id = nodesIterator.Current.GetAttribute("documentID", string.Empty);
                if (!string.IsNullOrEmpty(id))
                {
                    documentID = id;
                    break;
                }
            }

            return documentID;
        }

        /// <summary>
        /// Finds File entries of type engine:conversion for the document in document order, and
        /// returns the path attribute of the first child element that has one, or null if no child
        /// carries a path. DetermineConversionDocumentPath differs by reading path from the File
        /// element itself.
        /// </summary>
        private string DetermineSourceDocumentPath(string documentID)
        {
            string documentPath = null;

            DynamicContext context = new DynamicContext();
            context.AddNamespace(Files_Prefix, Files_NameSpace);
            context.AddVariable("documentID", documentID);
            context.AddVariable("type", "engine:conversion");

            XPathExpression expression = smFilesByTypeAndDocumentIDExpression.Clone();
            expression.SetContext(context);

            XPathNodeIterator nodesIterator = mGlobalFiles.CreateNavigator().Select(expression);
            while (nodesIterator.MoveNext())
            {
                bool found = false;
                if (nodesIterator.Current.HasChildren)
                {
                    XPathNodeIterator childIterator = nodesIterator.Current.SelectChildren(XPathNodeType.Element);
                    while (childIterator.MoveNext())
                    {
                        string path = childIterator.Current.GetAttribute("path", string.Empty);
                        if (!string.IsNullOrEmpty(path))
                        {
                            documentPath = path;
                            found = true;
                            break;
                        }
                    }
                }

                // Stops at the first File whose children yielded a path. File entries without such
                // a child are skipped.
                if (found)
                {
                    break;
                }
            }

            return documentPath;
        }

        /// <summary>
        /// Runs the same query as DetermineSourceDocumentPath, but returns the first non-empty path
        /// attribute of a matching File element itself, or null.
        /// </summary>
        private string DetermineConversionDocumentPath(string documentID)
        {
            string documentPath = null;

            DynamicContext context = new DynamicContext();
            context.AddNamespace(Files_Prefix, Files_NameSpace);
            context.AddVariable("documentID", documentID);
            context.AddVariable("type", "engine:conversion");

            XPathExpression expression = smFilesByTypeAndDocumentIDExpression.Clone();
            expression.SetContext(context);

            XPathNodeIterator nodesIterator = mGlobalFiles.CreateNavigator().Select(expression);
            while (nodesIterator.MoveNext())
            {
                string path = nodesIterator.Current.GetAttribute("path", string.Empty);
                if (!string.IsNullOrEmpty(path))
                {
                    documentPath = path;
                    break;
                }
            }

            return documentPath;
        }

        /// <summary>
        /// Puts the original path first, then the conversion file's path when the manifest has one.
        /// This is the opposite of the [source, file] order that MergePDFs builds.
        /// </summary>
        private List<string> DetermineReferencePaths(string originalFilePath)
        {
            List<string> referencePaths = new List<string>();

            referencePaths.Add(originalFilePath);

            string documentID = DetermineDocumentID(originalFilePath);
            if (!string.IsNullOrEmpty(documentID))
            {
                string documentPath = DetermineConversionDocumentPath(documentID);
                if (!string.IsNullOrEmpty(documentPath))
                {
                    referencePaths.Add(documentPath);
                }
            }

            return referencePaths;
        }

        /// <summary>
        /// Rewrites links in fileToFix into fileToWrite using the source-to-target map from
        /// fileTable and the reference paths of originalFilePath; outputFilePath and useAbsPath are
        /// handed to PdfLinkFixer. If anything fails short of OutOfMemoryException, warnings are
        /// logged and fileToFix is copied to fileToWrite, so the write location still receives the
        /// unmodified content.
        /// </summary>
        public void MapPDFLinks(
            object fileTable,
            string fileToFix,
            string fileToWrite,
            string originalFilePath,
            string outputFilePath,
            bool useAbsPath
            )
        {
            try
            {
                Dictionary<string, string> referenceMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                Dictionary<string, string> linkMap = ParseLinkMap(fileTable);

                List<string> referencePaths = DetermineReferencePaths(originalFilePath);
                PdfLinkFixer fixer = new PdfLinkFixer(linkMap, fileToFix, fileToWrite, referencePaths, outputFilePath, useAbsPath);
                fixer.FixLinks();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.User.Warn(Messages.PDFFileProcessingFailureFormat(outputFilePath));
                Log.User.Warn(WWException.ExceptionChainToString(exception));
                FileUtil.CopyFile(fileToFix, fileToWrite, true, false);
            }
        }

        #endregion
    }
}
