/*
 * Provides XSLT extension functions that write a node to its own output file under a configured
 * directory, load XML or XHTML documents by URI into node sets, and copy an element without its
 * content. Each Document overload packs its string arguments into a per-thread attribute
 * dictionary. DetermineTransmuterSettings turns that dictionary into TransmuterSettings, and
 * Transmute then writes the first selected node through a Transmuter into a BOMControlFileStream.
 * The load methods resolve the URI with the transform's ExtendedUrlResolver, parse it into an
 * XPathDocument, and retry once after an OutOfMemoryException. The writing, loading and
 * MakeEmptyElement entry points all serialize on one static lock shared by every instance. Other
 * failures are logged, and the load and copy functions then return an iterator over a placeholder
 * Empty element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Common.Xsl.Extension
{
    /// <summary>
    /// This is not a public method - it is called from SyveTia Publisher's XSLT 1.0 stylesheets.
    /// As it is called from XSLT 1.0 stylesheets it only takes objects  as arguments and returns objects.
    /// </summary>
    public class ExslDocument
    {
        /// <summary>
        /// The namespace for ExslDocument
        /// </summary>
        public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-Document";
        /// <summary>
        /// Static, so every ExslDocument instance locks the same object: across the process only
        /// one Document, load or MakeEmptyElement call runs at a time.
        /// </summary>
        private static readonly object smSyncRoot = new object();
        /// <summary>
        /// Read once when the type is initialised; when true, Transmute logs every output path it
        /// is asked to write.
        /// </summary>
        private static readonly bool smDebug = AppConfig.Get("DebugExslDocument", false);
        /// <summary>
        /// Static field initialisers run in textual order, so this reader must stay declared above
        /// smEmptyXPathDocument, which consumes it during type initialisation; nothing else in this
        /// class reads it.
        /// </summary>
        private static readonly System.IO.StringReader smEmptyStringReader = new System.IO.StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
        private static readonly XPathDocument smEmptyXPathDocument = new XPathDocument(smEmptyStringReader);
        /// <summary>
        /// Iterator over the single Empty root element. It is only handed out through Clone(),
        /// because an XPathNodeIterator keeps its own position and a shared instance would be
        /// advanced by whichever caller moved it first.
        /// </summary>
        private static readonly XPathNodeIterator smEmptyXPathNodeIterator = smEmptyXPathDocument.CreateNavigator().Select("/*");
        /// <summary>
        /// Keys of the per-thread attribute dictionary, named like the xsl:output attributes; the
        /// dictionary compares ordinally, so lookups must use these exact spellings.
        /// </summary>
        private static readonly string smAttribute_method = "method";
        private static readonly string smAttribute_version = "version";
        private static readonly string smAttribute_encoding = "encoding";
        private static readonly string smAttribute_omit_xml_declaration = "omit-xml-declaration";
        private static readonly string smAttribute_standalone = "standalone";
        private static readonly string smAttribute_doctype_public = "doctype-public";
        private static readonly string smAttribute_doctype_system = "doctype-system";
        private static readonly string smAttribute_cdata_section_elements = "cdata-section-elements";
        private static readonly string smAttribute_indent = "indent";
        private static readonly string smAttribute_media_type = "media-type";

        /// <summary>
        /// ThreadStatic initialisers only run on the thread that initialises the type, so every
        /// other thread starts with null; GetMakeEmptyElementBuffer therefore creates the builder
        /// lazily, and each thread owns its own one.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smMakeEmptyElementBuffer = null;

        /// <summary>
        /// Retreives empty element buffer from thread-static storage
        /// </summary>
        /// <returns>empty element StringBuilder</returns>
        private static StringBuilder GetMakeEmptyElementBuffer()
        {
            // The first call on a thread allocates a 32 KiB builder and later calls reuse it, so
            // callers must reset Length before writing, as MakeEmptyElement does.
            if (smMakeEmptyElementBuffer == null)
                smMakeEmptyElementBuffer = new StringBuilder(32 * 1024); // 32 KiB
            return smMakeEmptyElementBuffer;
        }//GetMakeEmptyElementBuffer

        /// <summary>
        /// Releases thread-static empty element buffer
        /// </summary>
        private static void ReleaseMakeEmptyElementBuffer()
        {
            // Keeps the buffer while it is still at its starting capacity; once a large copy has
            // grown it, the reference is dropped so the memory can be collected, and the next call
            // starts again at 32 KiB. Example: a copy needing 100000 characters pushes Capacity
            // past 32768, so the buffer is discarded.
            if (smMakeEmptyElementBuffer != null && smMakeEmptyElementBuffer.Capacity > 32 * 1024)
                smMakeEmptyElementBuffer = null; // release buffer if large amount of memory consumed
        }//ReleaseMakeEmptyElementBuffer

        /// <summary>
        /// One dictionary per thread, reused by every Document overload and refilled from scratch
        /// on each call.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, string> smThreadDocumentAttributes;

        private static Dictionary<string, string> GetThreadDocumentAttibutes()
        {
            // Created lazily for the same ThreadStatic reason as the string buffer; the ordinal
            // comparer makes key lookups case-sensitive.
            if (smThreadDocumentAttributes == null)
                smThreadDocumentAttributes = new Dictionary<string, string>(StringComparer.Ordinal);
            return smThreadDocumentAttributes;
        }//GetThreadDocumentAttributes

        /// <summary>
        /// Maps the collected attributes onto a new TransmuterSettings. A key missing from the
        /// dictionary leaves that setting at its default, except method and encoding, which always
        /// receive a value here.
        /// </summary>
        private static TransmuterSettings DetermineTransmuterSettings(Dictionary<string, string> attributes)
        {
            TransmuterSettings s = new TransmuterSettings();

            // By default, characters the target encoding cannot represent become '?'. Every method
            // except text swaps in XmlCharacterEncoderFallback for encoding, while decoding keeps
            // the '?' replacement.
            System.Text.EncoderFallback encoderFallback = new System.Text.EncoderReplacementFallback("?");
            System.Text.DecoderFallback decoderFallback = new System.Text.DecoderReplacementFallback("?");
            Encoding encoding;

            if (attributes.ContainsKey(smAttribute_method))
            {
                string value = attributes[smAttribute_method];
                // Method names are matched case-insensitively. Examples: "HTML" gives html; "Text"
                // gives text with the plain '?' replacement. An unrecognised value such as "pdf",
                // an empty string or null falls through to the final else and is treated as xml.
                if (string.Compare(value, "html", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    s.Method = TransmuterSettings.MethodEnum.html;
                    encoderFallback = new XmlCharacterEncoderFallback();
                }
                else if (string.Compare(value, "text", StringComparison.OrdinalIgnoreCase) == 0)
                    s.Method = TransmuterSettings.MethodEnum.text;
                else if (string.Compare(value, "xhtml", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    s.Method = TransmuterSettings.MethodEnum.xhtml;
                    encoderFallback = new XmlCharacterEncoderFallback();
                }
                else if (string.Compare(value, "xml", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    s.Method = TransmuterSettings.MethodEnum.xml;
                    encoderFallback = new XmlCharacterEncoderFallback();
                }
                else if (string.Compare(value, "fragment", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    s.Method = TransmuterSettings.MethodEnum.fragment;
                    encoderFallback = new XmlCharacterEncoderFallback();
                }
                else
                {
                    s.Method = TransmuterSettings.MethodEnum.xml;
                    encoderFallback = new XmlCharacterEncoderFallback();
                }
            }
            else
            {
                // With no method key at all, as in the two-argument Document overload, the result
                // is also xml with the XML character fallback.
                s.Method = TransmuterSettings.MethodEnum.xml;
                encoderFallback = new XmlCharacterEncoderFallback();
            }

            // The version string is copied through unchanged, without any check.
            if (attributes.ContainsKey(smAttribute_version))
                s.Version = attributes[smAttribute_version];

            if (attributes.ContainsKey(smAttribute_encoding))
            {
                string value = attributes[smAttribute_encoding];
                // The encoding name goes to Encoding.GetEncoding with the fallbacks chosen above.
                // Any failure other than running out of memory, such as an unknown name, falls
                // back to UTF-8 and logs two warnings: the rejected name and the encoding actually
                // used.
                try
                {
                    encoding = Encoding.GetEncoding(value, encoderFallback, decoderFallback);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown here so the general catch below cannot turn it
                    // into a UTF-8 fallback.
                    throw;
                }
                catch
                {
                    encoding = Encoding.GetEncoding("utf-8", encoderFallback, decoderFallback);
                    Log.User.Warn(Strings.InvalidEncodingFormat(value));
                    Log.User.Warn(Strings.UsingDefaultEncodingFormat(encoding.EncodingName));
                }
            }
            else
                encoding = Encoding.GetEncoding("utf-8", encoderFallback, decoderFallback);
            // Every branch above assigns encoding, so the settings never receive a null Encoding.
            s.Encoding = encoding;

            // Only "yes", in any letter case, turns indent, omit-xml-declaration or standalone on.
            // "no", any other text, or a null value gives false; string.Compare orders null before
            // every string, so it never returns 0 for null.
            if (attributes.ContainsKey(smAttribute_indent))
                s.Indent = string.Compare(attributes[smAttribute_indent], "yes", StringComparison.OrdinalIgnoreCase) == 0;

            if (attributes.ContainsKey(smAttribute_omit_xml_declaration))
                s.OmitXmlDeclaration = string.Compare(attributes[smAttribute_omit_xml_declaration], "yes", StringComparison.OrdinalIgnoreCase) == 0;

            if (attributes.ContainsKey(smAttribute_standalone))
                s.Standalone = string.Compare(attributes[smAttribute_standalone], "yes", StringComparison.OrdinalIgnoreCase) == 0;

            // Doctype identifiers are copied as given; absent keys leave the settings' own
            // defaults.
            if (attributes.ContainsKey(smAttribute_doctype_public))
                s.DocTypePublic = attributes[smAttribute_doctype_public];

            if (attributes.ContainsKey(smAttribute_doctype_system))
                s.DocTypeSystem = attributes[smAttribute_doctype_system];

            // The Transmuter always receives this extension's namespace URI, whatever the
            // attributes contain.
            s.TextHandlingNamespaceUri = NameSpace;

            return s;
        }//DetermineTransmuterSettings

        /// <summary>
        /// Base directory that every output path passed to Document is combined with.
        /// </summary>
        string mOutputDirectoryPath;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="outputDirectoryPath">Output directory</param>
        /// <param name="transformUrlResolver">Transform URL Resolver</param>
        /// <param name="emptyUri">Empty URI</param>
        /// <param name="memoryThreshold">Memory Threshold</param>
        public ExslDocument(string outputDirectoryPath, ExtendedUrlResolver transformUrlResolver, Uri emptyUri, long memoryThreshold)
        {
            // Only stores its arguments. The resolver and empty URI are read later by the load
            // methods, and the directory is read by Transmute.
            mOutputDirectoryPath = outputDirectoryPath;
            mTransformUrlResolver = transformUrlResolver;
            mEmptyUri = emptyUri;
            mMemoryThreshold = memoryThreshold;
        }//constructor

        /// <summary>
        /// Gets the synchronization object
        /// </summary>
        public object SyncRoot
        {
            // Returns the static lock, so locking on SyncRoot of any instance excludes the locked
            // methods of all instances.
            get { return smSyncRoot; }
        }

        /// <summary>
        /// Only the first node of the set is written; an empty node set writes no file and logs
        /// nothing. MoveNext runs outside the other overload's try block, so an exception from the
        /// iterator itself reaches the caller.
        /// </summary>
        private void Transmute(XPathNodeIterator iterator, string path, Dictionary<string, string> attributes)
        {
            if (iterator.MoveNext())
                Transmute(iterator.Current, path, attributes);
        }//Transmute

        /// <summary>
        /// Writes one document. Settings are derived first, then the target directory is created if
        /// needed, and the Transmuter serialises the navigator into the file. Any exception except
        /// OutOfMemoryException is logged with the path and swallowed, so it does not propagate
        /// back to the stylesheet.
        /// </summary>
        private void Transmute(XPathNavigator navigator, string path, Dictionary<string, string> attributes)
        {
            TransmuterSettings s = null;
            try
            {
                // The debug trace runs before any work, so it still appears when writing later
                // fails.
                if (smDebug)
                    Log.User.Info(string.Format("ExslDocument.Document(\"{0}\")", path));
                s = DetermineTransmuterSettings(attributes);

                // The stylesheet's path is resolved against the configured output directory
                // through PathWithCaching.Combine.
                string outputPath = PathWithCaching.Combine(mOutputDirectoryPath, path);

                // The parent directory is created first, because opening the output stream in a
                // directory that does not exist would fail.
                if (!LongPathIO.DirectoryExists(FileUtil.GetDirectoryName(outputPath)))
                    LongPathIO.CreateDirectory(FileUtil.GetDirectoryName(outputPath));

                // BOMControlFileStream receives false when the chosen encoding's WebName is utf-8,
                // and true for any other encoding. Example: "UTF-8" yields WebName "utf-8" and
                // false, while "iso-8859-1" yields true. An invalid name has already fallen back
                // to UTF-8 in DetermineTransmuterSettings, so it also gives false.
                bool controlFile = true;
                if (string.Compare(s.Encoding.WebName, Encoding.UTF8.WebName, StringComparison.OrdinalIgnoreCase) == 0)
                    controlFile = false; //Not exactly sure why but this was the original test

                //The method="text" is the only place we can not add the empty element ForceNonEmptyElement
                if (!attributes.ContainsKey(smAttribute_method) || string.Compare(attributes[smAttribute_method], "text", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    s.Encoding.GetBytes(string.Format("<wwexsldoc:ForceNonEmptyElement xmlns:wwexsldoc=\"{0}\" />", NameSpace));
                }

                try
                {
                    // The using block disposes the stream before the catch below runs, so the file
                    // handle is already closed when the partial output is deleted.
                    using (BOMControlFileStream f = new BOMControlFileStream(controlFile, outputPath))
                    {
                        // A new Transmuter is built for each document from this call's settings.
                        Transmuter t = new Transmuter(s);
                        t.WriteDocument(navigator, f);
                    }
                }
                catch
                {
                    // Removes whatever part of the file was written, so a failed run leaves no
                    // truncated output. It then rethrows, so the outer handler logs the error.
                    if (LongPathIO.FileExists(outputPath))
                        //the document may not have been created
                        //if there was a stylesheet processing
                        //error and the expect output result
                        //document was unable to be created

                        //True since this is not a protected file.
                        FileUtil.DeleteFile(outputPath, true, false);
                    throw;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory leaves the method; every other exception stops at the handler
                // below.
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Error(Messages.ErrorProcessingPathFormat(path));
                // Logs the path first, then each message along the InnerException chain from the
                // outermost to the innermost exception.
                for (Exception e = ex; e != null; e = e.InnerException)
                    Log.User.Error(e.Message);
            }
            finally
            {
                s = null;
            }
        }//Transmute

        /// <summary>
        /// URI handed to EmptyUrlResolver by LoadXMLWithoutResolver and LoadXHTML.
        /// </summary>
        private Uri mEmptyUri;

        private long mMemoryThreshold;

        /// <summary>
        /// Resolves the relative URIs passed to the load methods; in LoadXMLWithResolver only, it
        /// also serves as the reader's XmlResolver.
        /// </summary>
        private ExtendedUrlResolver mTransformUrlResolver;

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        public void Document(object input, string path)
        {
            // Every overload follows the same pattern: take the shared lock, clear this thread's
            // dictionary, add one key per argument, then dispatch on the runtime type of input.
            // This overload adds nothing, so DetermineTransmuterSettings falls back to xml and
            // UTF-8.
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                // Clearing is required: the dictionary is shared by all calls on this thread, and
                // Dictionary.Add throws ArgumentException on a key left over from the previous
                // call.
                attributes.Clear();

                // Iterators are checked first. Any other input type, including null, matches
                // neither branch, and the call returns without writing or logging anything.
                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        public void Document(object input, string path, string encoding)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                // An encoding name that GetEncoding rejects is not reported back to the
                // stylesheet; the output is written in UTF-8, with warnings in the log.
                attributes.Add(smAttribute_encoding, encoding);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        public void Document(object input, string path, string encoding, string method)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                // The method name is case-insensitive; an empty string or an unknown name produces
                // xml output.
                attributes.Add(smAttribute_method, method);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        public void Document(object input, string path, string encoding, string method, string version)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                // The version is stored as given and reaches TransmuterSettings.Version unchanged.
                attributes.Add(smAttribute_version, version);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                // Indent becomes true only for "yes" in any case; values such as "true" or "1"
                // give false.
                attributes.Add(smAttribute_indent, indent);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        /// <param name="omit_xml_declaration">omit xml declaration</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent, string omit_xml_declaration)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                attributes.Add(smAttribute_indent, indent);
                // Likewise, "yes" is the only value that omits the XML declaration.
                attributes.Add(smAttribute_omit_xml_declaration, omit_xml_declaration);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        /// <param name="omit_xml_declaration">omit xml declaration</param>
        /// <param name="standalone">standalone</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent, string omit_xml_declaration, string standalone)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                attributes.Add(smAttribute_indent, indent);
                attributes.Add(smAttribute_omit_xml_declaration, omit_xml_declaration);
                // Standalone follows the same "yes"-only rule.
                attributes.Add(smAttribute_standalone, standalone);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        /// <param name="omit_xml_declaration">omit xml declaration</param>
        /// <param name="standalone">standlaone</param>
        /// <param name="doctype_public">doctype public</param>
        /// <param name="doctype_system">doctype system</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent, string omit_xml_declaration, string standalone, string doctype_public, string doctype_system)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                attributes.Add(smAttribute_indent, indent);
                attributes.Add(smAttribute_omit_xml_declaration, omit_xml_declaration);
                attributes.Add(smAttribute_standalone, standalone);
                // Doctype public and system identifiers are stored as given and copied straight
                // into the settings.
                attributes.Add(smAttribute_doctype_public, doctype_public);
                attributes.Add(smAttribute_doctype_system, doctype_system);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        /// <param name="omit_xml_declaration">omit xml declaration</param>
        /// <param name="standalone">standlaone</param>
        /// <param name="doctype_public">doctype public</param>
        /// <param name="doctype_system">doctype system</param>
        /// <param name="cdata_section_elements">cdata section elements</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent, string omit_xml_declaration, string standalone, string doctype_public, string doctype_system, string cdata_section_elements)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                // Parameters arrive by position from the stylesheet call, so each longer overload
                // repeats the previous keys in the same order and adds one more.
                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                attributes.Add(smAttribute_indent, indent);
                attributes.Add(smAttribute_omit_xml_declaration, omit_xml_declaration);
                attributes.Add(smAttribute_standalone, standalone);
                attributes.Add(smAttribute_doctype_public, doctype_public);
                attributes.Add(smAttribute_doctype_system, doctype_system);
                attributes.Add(smAttribute_cdata_section_elements, cdata_section_elements);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// ExslDocument
        /// </summary>
        /// <param name="input">input</param>
        /// <param name="path">path</param>
        /// <param name="encoding">encoding</param>
        /// <param name="method">method</param>
        /// <param name="version">version</param>
        /// <param name="indent">indent</param>
        /// <param name="omit_xml_declaration">omit xml declaration</param>
        /// <param name="standalone">standalone</param>
        /// <param name="doctype_public">doctype public</param>
        /// <param name="doctype_system">doctype system</param>
        /// <param name="cdata_section_elements">cdata section elements</param>
        /// <param name="media_type">media type</param>
        public void Document(object input, string path, string encoding, string method, string version, string indent, string omit_xml_declaration, string standalone, string doctype_public, string doctype_system, string cdata_section_elements, string media_type)
        {
            lock (SyncRoot)
            {
                Dictionary<string, string> attributes = GetThreadDocumentAttibutes();
                attributes.Clear();

                // Longest overload: every key that DetermineTransmuterSettings checks for is
                // present, so none of its defaults for missing keys apply.
                attributes.Add(smAttribute_encoding, encoding);
                attributes.Add(smAttribute_method, method);
                attributes.Add(smAttribute_version, version);
                attributes.Add(smAttribute_indent, indent);
                attributes.Add(smAttribute_omit_xml_declaration, omit_xml_declaration);
                attributes.Add(smAttribute_standalone, standalone);
                attributes.Add(smAttribute_doctype_public, doctype_public);
                attributes.Add(smAttribute_doctype_system, doctype_system);
                attributes.Add(smAttribute_cdata_section_elements, cdata_section_elements);
                attributes.Add(smAttribute_media_type, media_type);

                if (input is XPathNodeIterator)
                {
                    this.Transmute(input as XPathNodeIterator, path, attributes);
                    return;
                }
                else if (input is XPathNavigator)
                {
                    this.Transmute(input as XPathNavigator, path, attributes);
                    return;
                }
            }
        }//Document

        /// <summary>
        /// Loads the document at uriAsString without the transform's own resolver; the reader
        /// instead gets an EmptyUrlResolver built from mEmptyUri, the original string and the
        /// resolved URI. At most two attempts are made, the second only after an
        /// OutOfMemoryException. Any other problem is logged, and the placeholder Empty iterator is
        /// returned instead of null.
        /// </summary>
        private XPathNodeIterator LoadXMLWithoutResolver(string uriAsString, XmlSpace xmlSpace)
        {
            lock (SyncRoot)
            {
                XPathNodeIterator result = null;
                int allocationFailures = 0;
                bool retry = true;
                // The loop runs again only when the OutOfMemoryException handler sets retry; a
                // successful load or any other exception ends it. Example: the first attempt
                // throws OutOfMemoryException, so allocationFailures becomes 1, a full collection
                // runs and the load is retried. A second OutOfMemoryException makes the count 2
                // and is rethrown.
                while (null == result && retry)
                {
                    retry = false;
                    try
                    {
                        // An empty string skips loading without a log entry and yields the
                        // placeholder iterator. A null string throws on Length, which the general
                        // catch logs.
                        if (uriAsString.Length > 0)
                        {
                            // A URI the resolver cannot resolve is logged as an error and is not
                            // retried.
                            Uri absoluteUri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
                            if (null != absoluteUri)
                            {
                                using (XmlTextReader reader = new XmlTextReader(absoluteUri.AbsoluteUri))
                                {
                                    //First assume we have a URL resolver since we want to do everything we can to loadthe XML
                                    reader.XmlResolver = new EmptyUrlResolver(mEmptyUri, uriAsString, absoluteUri);
                                    // The XmlSpace value chosen by the public overload decides
                                    // whether whitespace-only text is kept in the loaded tree.
                                    XPathDocument xPathDocument = new XPathDocument(reader, xmlSpace);
                                    // Selecting "/" returns an iterator over the document root.
                                    // The XPathDocument is fully built in its constructor, so
                                    // disposing the reader at the end of the using block leaves
                                    // the result usable.
                                    result = xPathDocument.CreateNavigator().Select("/");
                                }
                            }
                            else
                                Log.User.Error(Messages.UnableToResolveURIFormat(uriAsString));
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        allocationFailures++;
                        if (allocationFailures > 1)
                            throw;
                        else
                        {
                            // GetTotalMemory(true) forces a full garbage collection before the
                            // single retry.
                            Environment.GetTotalMemory(true);
                            retry = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse or I/O errors are logged with the URI and the InnerException
                        // chain. Retry stays false, so the loop exits with result still null.
                        Log.User.Error(Messages.ErrorWhileLoadingXMLFileFormat(uriAsString));
                        for (Exception e = ex; e != null; e = e.InnerException)
                            Log.User.Error(e.Message);
                    }
                }
                // Callers never get null back: a failed or skipped load yields a fresh clone of
                // the placeholder iterator over the Empty element.
                if (null == result)
                    result = smEmptyXPathNodeIterator.Clone();
                return result;
            }
        }//LoadXMLWithoutResolver

        /// <summary>
        /// Load XML without resolver
        /// </summary>
        /// <param name="uriAsString">uri as string</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator LoadXMLWithoutResolver(string uriAsString)
        {
            // Uses default whitespace handling.
            return LoadXMLWithoutResolver(uriAsString, XmlSpace.Default);
        }//LoadXMLWithoutResolver

        /// <summary>
        /// Load XML without resolver
        /// </summary>
        /// <param name="uriAsString">uri as string</param>
        /// <param name="preserveSpace">preserve space</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator LoadXMLWithoutResolver(string uriAsString, bool preserveSpace)
        {
            // true maps to XmlSpace.Preserve, false to XmlSpace.Default.
            XmlSpace xmlSpace = preserveSpace ? XmlSpace.Preserve : XmlSpace.Default;
            return LoadXMLWithoutResolver(uriAsString, xmlSpace);
        }//LoadXMLWithoutResolver

        /// <summary>
        /// Load XHTML
        /// Which is parsed via the XHTML DTD
        /// However, the DTD and entity file has been change to remove all namespace dependancies and as such it will map to any namespace (including no namespace)
        /// XHTML here does not require a namespace.
        /// </summary>
        /// <param name="uriAsString">uri as string</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator LoadXHTML(string uriAsString)
        {
            // Uses the same attempt, retry and fallback logic as LoadXMLWithoutResolver, with the
            // same EmptyUrlResolver. It always uses default whitespace handling and logs failures
            // as warnings rather than errors.
            XmlSpace xmlSpace = XmlSpace.Default;
            lock (SyncRoot)
            {
                XPathNodeIterator result = null;
                int allocationFailures = 0;
                bool retry = true;
                while (null == result && retry)
                {
                    retry = false;
                    try
                    {
                        if (uriAsString.Length > 0)
                        {
                            Uri absoluteUri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
                            if (null != absoluteUri)
                            {
                                using (XmlTextReader reader = new XmlTextReader(absoluteUri.AbsoluteUri))
                                {
                                    //First assume we have a URL resolver since we want to do everything we can to loadthe XML
                                    reader.XmlResolver = new EmptyUrlResolver(mEmptyUri, uriAsString, absoluteUri);
                                    XPathDocument xPathDocument = new XPathDocument(reader, xmlSpace);
                                    result = xPathDocument.CreateNavigator().Select("/");
                                }
                            }
                            else
                                Log.User.Error(Messages.UnableToResolveURIFormat(uriAsString));
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        allocationFailures++;
                        if (allocationFailures > 1)
                            throw;
                        else
                        {
                            Environment.GetTotalMemory(true);
                            retry = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Warnings, not errors, mark a failed XHTML load in the log; the
                        // stylesheet still receives the placeholder iterator.
                        Log.User.Warn(Messages.ErrorWhileLoadingXHTMLFormat(uriAsString));
                        for (Exception e = ex; e != null; e = e.InnerException)
                            Log.User.Warn(e.Message);
                    }
                }
                if (null == result)
                    result = smEmptyXPathNodeIterator.Clone();
                return result;
            }
        }//LoadXHTML

        /// <summary>
        /// Same structure as LoadXMLWithoutResolver, except that mTransformUrlResolver both
        /// resolves uriAsString and is installed as the reader's XmlResolver. References inside the
        /// loaded document, such as a DTD, are therefore fetched through the transform's resolver
        /// too.
        /// </summary>
        private XPathNodeIterator LoadXMLWithResolver(string uriAsString, XmlSpace xmlSpace)
        {
            lock (SyncRoot)
            {
                XPathNodeIterator result = null;
                int allocationFailures = 0;
                bool retry = true;
                while (null == result && retry)
                {
                    retry = false;
                    try
                    {
                        if (uriAsString.Length > 0)
                        {
                            Uri absoluteUri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
                            if (null != absoluteUri)
                            {
                                using (XmlTextReader reader = new XmlTextReader(absoluteUri.AbsoluteUri))
                                {
                                    //First assume we have a URL resolver since we want to do everything we can to loadthe XML
                                    reader.XmlResolver = mTransformUrlResolver;
                                    XPathDocument xPathDocument = new XPathDocument(reader, xmlSpace);
                                    result = xPathDocument.CreateNavigator().Select("/");
                                }
                            }
                            else
                                Log.User.Error(Messages.UnableToResolveURIFormat(uriAsString));
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        allocationFailures++;
                        if (allocationFailures > 1)
                            throw;
                        else
                        {
                            Environment.GetTotalMemory(true);
                            retry = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.User.Error(Messages.ErrorWhileLoadingXMLFileFormat(uriAsString));
                        for (Exception e = ex; e != null; e = e.InnerException)
                            Log.User.Error(e.Message);
                    }
                }
                // Same rule as the other loaders: the caller always gets an iterator, never null.
                if (null == result)
                    result = smEmptyXPathNodeIterator.Clone();
                return result;
            }
        }//LoadXMLWithResolver

        /// <summary>
        /// Load XML with Resolver
        /// </summary>
        /// <param name="uriAsString">uri as string</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator LoadXMLWithResolver(string uriAsString)
        {
            // Uses default whitespace handling.
            return LoadXMLWithResolver(uriAsString, XmlSpace.Default);
        }//LoadXMLWithResolver

        /// <summary>
        /// Load XML with Resolver
        /// </summary>
        /// <param name="uriAsString">uri as string</param>
        /// <param name="preserveSpace">preserve space</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator LoadXMLWithResolver(string uriAsString, bool preserveSpace)
        {
            // true maps to XmlSpace.Preserve, false to XmlSpace.Default.
            XmlSpace xmlSpace = preserveSpace ? XmlSpace.Preserve : XmlSpace.Default;
            return LoadXMLWithResolver(uriAsString, xmlSpace);
        }//LoadXMLWithResolver

        /// <summary>
        /// Copies only the first node of the set; later nodes are ignored, and an empty set returns
        /// the placeholder iterator. Errors from moving the iterator are logged here rather than
        /// thrown.
        /// </summary>
        private XPathNodeIterator MakeEmptyElement(XPathNodeIterator iterator)
        {
            XPathNodeIterator result = null;
            try
            {
                while (iterator.MoveNext())
                {
                    result = MakeEmptyElement(iterator.Current);
                    //Only return the first result
                    break;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Error(Messages.ErrorMakingEmptyElement);
                for (Exception e = ex; e != null; e = e.InnerException)
                    Log.User.Error(e.Message);
            }
            if (null == result)
                result = smEmptyXPathNodeIterator.Clone();
            return result;
        }//MakeEmptyElement

        /// <summary>
        /// Builds a copy of the current element with its name, namespace and attributes but no
        /// children. The copy is written as text into the thread's reusable buffer, wrapped in a
        /// Document element in the same namespace, then parsed into a new XPathDocument, and the
        /// wrapper's first child is selected. Example: for &lt;p class="x"&gt;text&lt;/p&gt; the
        /// buffer holds &lt;Document&gt;&lt;p class="x" /&gt;&lt;/Document&gt; after the
        /// declaration, and the result iterates over the empty p element.
        /// </summary>
        private XPathNodeIterator MakeEmptyElement(XPathNavigator navigator)
        {
            XPathNodeIterator result = null;
            try
            {
                StringBuilder stringBuilder = GetMakeEmptyElementBuffer();
                // Resetting Length keeps the buffer's capacity while discarding text from the
                // previous call on this thread.
                stringBuilder.Length = 0;

                XPathDocument tempDocument;
                using (StringWriter stringWriter = new StringWriter(stringBuilder))
                {
                    XmlTextWriter writer = null;
                    try
                    {
                        writer = new XmlTextWriter(stringWriter);
                        writer.WriteStartDocument();
                        // The wrapper element takes the input's prefix and namespace; it serves
                        // only as a parent and is not part of the returned node set.
                        writer.WriteStartElement(navigator.Prefix, "Document", navigator.NamespaceURI);
                        writer.WriteStartElement(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);
                        // While the navigator is on an attribute, Prefix, LocalName, NamespaceURI
                        // and Value describe that attribute. Namespace declarations are namespace
                        // nodes in the XPath model and are not visited by this loop; XmlTextWriter
                        // declares any prefixes it writes itself.
                        if (navigator.MoveToFirstAttribute())
                        {
                            do
                            {
                                writer.WriteStartAttribute(navigator.Prefix, navigator.LocalName, navigator.NamespaceURI);
                                writer.WriteString(navigator.Value);
                                writer.WriteEndAttribute();
                            } while (navigator.MoveToNextAttribute());
                        }
                        // The two end-element calls close the copied element and then the wrapper.
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    finally
                    {
                        // Closing the writer flushes any remaining text into the StringBuilder
                        // before ToString reads it below.
                        if (null != writer)
                            writer.Close();
                        writer = null;
                    }
                }
                // The text is parsed into a separate XPathDocument, so the result does not refer
                // to the caller's tree.
                using (StringReader stringReader = new StringReader(stringBuilder.ToString()))
                {
                    tempDocument = new XPathDocument(stringReader);
                }
                result = tempDocument.CreateNavigator().Select("/*/*[1]");
                tempDocument = null;

                // Runs only after the buffer's text has been parsed, so shrinking the buffer
                // cannot affect the result.
                ReleaseMakeEmptyElementBuffer();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.User.Error(Messages.ErrorMakingEmptyElement);
                for (Exception e = ex; e != null; e = e.InnerException)
                    Log.User.Error(e.Message);
            }
            // Any failure above leaves result null, so a fresh clone of the placeholder iterator
            // is returned instead.
            if (null == result)
                result = smEmptyXPathNodeIterator.Clone();
            return result;
        }//MakeEmptyElement

        /// <summary>
        /// Make empty element
        /// </summary>
        /// <param name="input">input</param>
        /// <returns>XPathNodeIterator</returns>
        public XPathNodeIterator MakeEmptyElement(object input)
        {
            // Unlike the loaders, this method returns null rather than the placeholder iterator
            // when input is neither an iterator nor a navigator, including when it is null.
            lock (SyncRoot)
            {
                XPathNodeIterator result = null;

                if (input is XPathNodeIterator)
                {
                    result = this.MakeEmptyElement(input as XPathNodeIterator);
                }
                else if (input is XPathNavigator)
                {
                    result = this.MakeEmptyElement(input as XPathNavigator);
                }
                return result;
            }
        }//MakeEmptyElement
    }//ExslDocument
}//SyveTia.Common.Xsl.Extension
