/*
 * Converts a parsed MIF XML document into WIF output in two phases. The constructor reads the
 * color, condition, font, table-format and table catalogs from the document root. It then rewrites
 * the DOM in place through a fixed sequence of passes that add RGB colors, list levels, table
 * shading, point-based geometry, paragraph numbers, marker aliases, index entries, links and
 * hoisted conditions. Save later normalizes the rewritten DOM, optionally writes a debug copy, and
 * runs it through a per-thread cached XSLT with extension objects to write the final file. Several
 * passes read state filled by earlier ones, such as the color dictionary and the list-level
 * collection, so the order of the passes matters.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Reflection;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Resources;

using SyveTia.Tools;
using SyveTia.Tools.Xsl.Extension;
using SyveTia.Tools.Wif;
using SyveTia.Tools.FrameMaker.Color;
using SyveTia.Tools.FrameMaker.Conditions;
using SyveTia.Tools.FrameMaker.Font;
using SyveTia.Tools.FrameMaker.Tables;

namespace SyveTia.Tools.FrameMaker {
  internal class WifDocumentAdapter{

    /// <summary>
    /// Passed to the Progress extension object for every transform; it is static, so all instances
    /// share it.
    /// </summary>
    private static System.Int32 smMemoryThreshold = 805306368;	// 768mb

    /// <summary>
    /// Matches hypertext that starts with the word message in any letter case, followed by a
    /// command word and its argument. For example, 'message openfile other.fm' yields command
    /// openfile and argument other.fm. Singleline lets the argument run across line breaks.
    /// </summary>
    private static readonly Regex smHypertextWithMessageRegex =
      new Regex(@"^\s*[mM][eE][sS][sS][aA][gG][eE]\s+(?<command>[a-zA-Z]+)\s+(?<argument>.+)\s*", RegexOptions.Singleline);

    /// <summary>
    /// Fallback used when the message prefix is absent: 'gotolink Intro' yields command gotolink
    /// and argument Intro. Leading whitespace is skipped, and the argument is everything after the
    /// first whitespace run that follows the command.
    /// </summary>
    private static readonly Regex smHypertextWithoutMessageRegex =
      new Regex(@"^\s*(?<command>[a-zA-Z]+)\s+(?<argument>.+)\s*", RegexOptions.Singleline);

    /// <summary>
    /// Maps hypertext command names to the action that ProcessHypertextMessage handles. The
    /// comparer ignores case, so GoToLink and gotolink find the same entry. Commands missing from
    /// this table produce no output.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> smHypertextCommandToAction =
      new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Names of inline state elements that SplitOnNode copies into the new sibling it creates, so
    /// formatting and conditions in force before a split point still apply after it. Only key
    /// presence is checked, and lookup ignores case.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, bool> smElementsToCloneOnSplit =
      new System.Collections.Generic.Dictionary<string, bool>(System.StringComparer.OrdinalIgnoreCase);

    // The resolver that will be used for opening resources
    private static MappingUrlResolver smResolver;

    /// <summary>
    /// Fills the shared lookup tables once per process. Several command names collapse onto one
    /// action, so a new command that reuses existing handling needs only another Add call.
    /// </summary>
    static WifDocumentAdapter() {
        // Internal Topic Links
        smHypertextCommandToAction.Add("newlink", "newlink");

        // Hypertext JumpMenu actions
        smHypertextCommandToAction.Add("gotolink", "gotolink");
        // The window-fitting, previous-link, page and open variants all share the gotolink
        // handling.
        smHypertextCommandToAction.Add("gotolinkfitwin", "gotolink");
        smHypertextCommandToAction.Add("gotopage", "gotolink");
        smHypertextCommandToAction.Add("previouslink", "gotolink");
        smHypertextCommandToAction.Add("previouslinkfitwin", "gotolink");
        smHypertextCommandToAction.Add("openlink", "gotolink");
        smHypertextCommandToAction.Add("openlinkfitwin", "gotolink");

        // Open doc with the specified file (relative link)
        smHypertextCommandToAction.Add("openfile", "openfile");

        // Hypertext OpenFile actions
        smHypertextCommandToAction.Add("openpage", "gotolink");

        // Open URL with a URL relative to the document root URL
        smHypertextCommandToAction.Add("url", "url");

        // Object and online help actions
        smHypertextCommandToAction.Add("gotoobjectid", "gotoobjectid");
        // Every object-id variant maps to the same gotoobjectid handling.
        smHypertextCommandToAction.Add("gotoobjectidfitwin", "gotoobjectid");
        smHypertextCommandToAction.Add("openobjectid", "gotoobjectid");
        smHypertextCommandToAction.Add("openobjectidfitwin", "gotoobjectid");

		smElementsToCloneOnSplit.Add("Font", true);
		smElementsToCloneOnSplit.Add("Conditions", true);
		smElementsToCloneOnSplit.Add("Conditional", true);
		smElementsToCloneOnSplit.Add("Unconditional", true);

		//
		// The resolver that will be used for opening resources
		//
		smResolver = new MappingUrlResolver(new UriSchemeMapper(SyveTiaContainerApplication.GetService<IUriMapper>()),
											new Uri(Assembly.GetExecutingAssembly().Location));
    }

    /// <summary>
    /// Supplies the adapter configuration dictionary that is handed to the stylesheet through the
    /// AdapterConfiguration extension.
    /// </summary>
    private IToolAdapter                                        m_ToolAdapter;

    /// <summary>
    /// The DOM that every Update and Process pass edits in place and that Save finally transforms.
    /// </summary>
    private System.Xml.XmlDocument                              m_MifXmlDocument;

    /// <summary>
    /// ThreadStatic gives each thread its own instance, so a transform compiled on one thread is
    /// never used by another. The field has no initializer because ThreadStatic fields start out
    /// null on every thread.
    /// </summary>
    [ThreadStatic]
    private static XslCompiledTransform                         sm_WifTransform;

    private System.Collections.ArrayList                        m_XRefLinkElements;

    // The path to the original Frame document
    private string                                              m_OriginalFile;
    /// <summary>
    /// Set from the constructor argument. When true, Save also writes the rewritten DOM beside the
    /// output with an .fml extension.
    /// </summary>
    private bool                                                m_DebugStatus = false;

    // The catalog of colors used in this document.
    private ColorCatalog                                        m_ColorCatalog;

    // Color tags mapped to their RGB values.
    private System.Collections.Generic.Dictionary<string,string> m_ColorDictionary = new Dictionary<string,string>(System.StringComparer.Ordinal);

    // The catalog of fonts used in this document.
    private FontCatalog                                         m_FontCatalog;

    // The catalog of tables used in this document.
    private TableFormatCatalog									m_TableCatalog;

    // The catalog of table conditions in this document.
    private ConditionCatalog									m_ConditionCatalog;

    // the list of list levels used in this document.
    private ListStyleCollection                                 m_ListLevelDictionary = new ListStyleCollection();

    // the list of tables used in this document.
    private Tables.Tables                                       m_Tables;


    // True if a boolean condition expression is activated in FrameMaker
    private bool                                                m_BooleanConditionActive;

    // The boolean condition expression parser
    private FrameBooleanExpression                              m_BooleanExpression = null;

    /// <summary>
    /// Does all DOM rewriting up front: once this returns, the document is fully converted and only
    /// Save remains. The Boolean expression is built only when the source marks one as active, and
    /// PreserveRow relies on that pairing.
    /// </summary>
    internal WifDocumentAdapter(IToolAdapter paramToolAdapter, MifXmlDocument mifXmlDocument, bool isDebug) {
      m_ToolAdapter = paramToolAdapter;

      //
      // Get the underlying XmlDocument
      //

      m_MifXmlDocument = mifXmlDocument.GetXmlDocument();
      m_XRefLinkElements = mifXmlDocument.XRefLinkElements;
      m_OriginalFile = mifXmlDocument.OriginalFile;
      m_DebugStatus = isDebug;

      // Get condition boolean expression settings
      m_BooleanConditionActive = mifXmlDocument.BooleanConditionActive;
      if( m_BooleanConditionActive ) {
        string boolExpr = mifXmlDocument.BooleanConditionString;
        m_BooleanExpression = new FrameBooleanExpression( boolExpr );
      }

      // Parse the heavy element set and load them into memory
      ParseXml();

      // Process the source document
      ConvertToWif();
    }

    /// <summary>
    /// Scans only the direct children of the root and builds a catalog object for each recognised
    /// name, compared without case. A catalog absent from the source leaves its field null, which
    /// UpdateTables and GetMIFColorAsCMYKComponents check for. If a name appears twice, the later
    /// node wins.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
    private void ParseXml() {
      foreach (System.Xml.XmlNode subNode in m_MifXmlDocument.DocumentElement) {
        string nodeName = subNode.Name;

        if (string.Compare(nodeName, "ColorCatalog", StringComparison.OrdinalIgnoreCase) == 0) {
          m_ColorCatalog = new ColorCatalog(subNode);
        } else if (string.Compare(nodeName, "ConditionCatalog", StringComparison.OrdinalIgnoreCase) == 0) {
		  m_ConditionCatalog = new ConditionCatalog(subNode);
        } else if (string.Compare(nodeName, "FontCatalog", StringComparison.OrdinalIgnoreCase) == 0) {
          m_FontCatalog = new FontCatalog(subNode);
		} else if (string.Compare(nodeName, "TblCatalog", StringComparison.OrdinalIgnoreCase) == 0) {
		  m_TableCatalog = new TableFormatCatalog(subNode);
		} else if (string.Compare(nodeName, "Tbls", StringComparison.OrdinalIgnoreCase) == 0) {
		  m_Tables = new Tables.Tables(subNode);
        }
      }
    }

    /// <summary>
    /// Runs the rewrite passes in a dependent order. The color dictionary must exist before table
    /// shading reads it, and the list-level collection before paragraph numbers are computed.
    /// UpdateGraphics rewrites ShapeRect geometry before UpdateFrameDimensions looks for the value
    /// attributes it leaves. Hotspot links and markers are handled before empty text runs are
    /// removed and conditions are hoisted.
    /// </summary>
    private void ConvertToWif() {
      // Merges adjacent text nodes so later XPath selections see each run of text as a single
      // node.
      m_MifXmlDocument.Normalize();
      UpdateColorDictionary();
      GetListLevelDictionary();
      UpdateTableBackgroundShades();
      UpdateTables();
      UpdateTableCellMargins();
      UpdateGraphics();
      UpdateFrameDimensions();
      UpdatePgfNumStrings();
      UpdateMarkers();
      ProcessHotspotLinks();
      RemoveEmptyTextRuns();
      UpdateConditions();
      UpdateXrefAliases();
    }

    /// <summary>
    /// Produces the final output. It normalizes again, because the passes may have left adjacent
    /// text nodes, optionally saves a debug copy, then hands the DOM to TransformToWif, which
    /// writes fileName.
    /// </summary>
    internal void Save(IProgress paramProgress, string fileName) {
      // transform algorithms are sensitive to white space so
      // we normalize the document before saving.
      m_MifXmlDocument.Normalize();

      if (m_DebugStatus) {
        // The debug copy takes the output name with its extension replaced, so out.wif becomes
        // out.fml. It is written before the transform, so it exists even when the transform fails.
        FrameUtils.SaveXml(this.m_MifXmlDocument, Path.ChangeExtension(fileName, ".fml"));
        Log.User.Info( string.Format("Saved debug file: {0}",Path.ChangeExtension(fileName, ".fml")));
      }
      TransformToWif(paramProgress, this.m_MifXmlDocument, fileName);
    }
    /// <summary>
    /// Returns the per-thread cached WIF transform, loading it on first use.
    /// </summary>
    private static XslCompiledTransform GetWIFTransform() {
        // The path comes from the FrameAdapterTransform setting and defaults to the stylesheet in
        // the adapters support folder. A missing file throws FileNotFoundException instead of
        // returning null.
        if( sm_WifTransform == null) {
        string filePath = AppConfig.GetProgramRelativeFullPath("FrameAdapterTransform",
                                                               Path.Combine(ToolFactory.AdaptersDirectoryPath,
                                                                            "Support/FrameMaker/ww-mifxml-transform.xsl"));
        if (LongPathIO.FileExists(filePath)) {
          // load the XSLT
          bool save = AppConfig.Get("DebugXSLTransforms", false);
          sm_WifTransform = new XslCompiledTransform(save);
          try {
            sm_WifTransform.Load(filePath);
          } catch (Exception ex) {
            // Walks the whole inner-exception chain so that each nested compile error is logged
            // with its line, position and source URI. The original exception is then rethrown with
            // its stack intact.
            for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
              if (exception is XsltException) {
                XsltException xsltException = exception as XsltException;
                Log.User.Error(Messages.ErrorAtLinePositionSourceUriFormat(xsltException.LineNumber,
                                                                           xsltException.LinePosition,
                                                                           xsltException.SourceUri));
              }
              Log.User.Error(exception.Message);
            }
            throw;
          }
        } else {
          throw new FileNotFoundException(String.Empty, filePath);
        }
      }
      return sm_WifTransform;
    }

    /// <summary>
    /// Builds a reader over a one-element fragment for the Imaging extension's XPathDocument; the
    /// caller owns and disposes the reader.
    /// </summary>
    private static XmlReader MakeEmptyReader() {
      XmlReader reader = null;

      // We need a reader, but an empty document won't do as an input.
      const string emptyXml = "<Empty />";
      System.Xml.NameTable nameTable = new NameTable();
      XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(nameTable);
      XmlParserContext xmlParserContext = new XmlParserContext(null, xmlNamespaceManager, null, XmlSpace.None);
      // The string is parsed as an element fragment with its own name table and namespace manager,
      // so it does not depend on any other reader.
      XmlTextReader xmlReader = new XmlTextReader(emptyXml, XmlNodeType.Element, xmlParserContext);

      reader = xmlReader;

      return reader;
    }

    /// <summary>
    /// Registers every extension object the stylesheet can call, each under its own namespace URI.
    /// XsltArgumentList rejects a second object for a namespace already in use, so each namespace
    /// must appear only once here.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    private static void AddExtensionObjects(XsltArgumentList ParamArgumentList, IProgress ParamProgress,
                                            SyveTia.Common.Xsl.Extension.Progress ParamProgressExtension,
                                            Dictionary<string, string> ParamAdapterConfiguration) {
      // Always false here; it is the second argument of the Imaging extension constructor.
      bool bIncludeImages = false;

      // Creates the configuration extension object that will be used
      // to get provider configuration settings.
      ParamArgumentList.AddExtensionObject(SyveTia.Tools.Xsl.Extension.AdapterConfiguration.NameSpace,
                                              new SyveTia.Tools.Xsl.Extension.AdapterConfiguration(ParamAdapterConfiguration));

      // Creates the Progress extension object that is used to write
      // to the log file, return the exit code etc.
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Progress.NameSpace,
                                              ParamProgressExtension);

      // Create the Log extension object.
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Log.NameSpace,
                                              new SyveTia.Common.Xsl.Extension.Log());

      // Create the FileSystem extension object.
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.FileSystem.NameSpace,
                                              new SyveTia.Common.Xsl.Extension.FileSystem());

      // Create the Fonts extension object.
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Fonts.NameSpace,
                                              new SyveTia.Common.Xsl.Extension.Fonts());

	  // Create the URI extension object.
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.URI.NameSpace,
											  new SyveTia.Common.Xsl.Extension.URI(smResolver));

	  // Pass the StringUtilities extension object to the transformation.
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.StringUtilities.NameSpace,
											  SyveTia.Common.Xsl.Extension.StringUtilities.Singleton);

	  // Pass the Units extension object to the transformation.
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Units.NameSpace,
											  SyveTia.Common.Xsl.Extension.Units.Singleton);

	  // Create the MultiSearchReplaceExtension extension object.
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.MultiSearchReplaceExtension.NameSpace,
											  new SyveTia.Common.Xsl.Extension.MultiSearchReplaceExtension());

	  // Create the NodeSet extension object.
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.NodeSet.NameSpace,
											  new SyveTia.Common.Xsl.Extension.NodeSet());

	  // Create the Environment extension object
	  ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Environment.NameSpace,
											  new SyveTia.Common.Xsl.Extension.Environment());

      // Create the Zip extension object
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.ZipExtension.NameSpace,
                                              new SyveTia.Common.Xsl.Extension.ZipExtension());

      // The stage information object.
      ParamArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.StageInfo.NameSpace,
                                              new SyveTia.Common.Xsl.Extension.StageInfo());

      // Create the Imaging extension object.
      using (XmlReader xmlReader = MakeEmptyReader()) {
        // XPathDocument reads the whole fragment into memory, so the reader can be disposed at the
        // end of the using block while the Imaging object keeps the document.
        XPathDocument xPathDocument = new XPathDocument(xmlReader);

        ParamArgumentList.AddExtensionObject(SyveTia.Imaging.Xsl.Extension.Imaging.NameSpace,
                                                new SyveTia.Imaging.Xsl.Extension.Imaging(xPathDocument, bIncludeImages));
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    void Transform_XsltMessageEncountered(object sender, XsltMessageEncounteredEventArgs messageEvent) {
	  Log.User.Warn(messageEvent.Message);
    }


    /// <summary>
    /// Writes the document to a UTF-8 temp file and transforms it into a second temp file. That
    /// result is then loaded, normalised and saved to outputFile. Transform errors are logged with
    /// their inner chains and rethrown. Load errors are logged and not rethrown, and processing
    /// goes on to the save.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
    void TransformToWif(IProgress ParamProgress, XmlDocument documentInstance, string outputFile) {
        // get the XSL transformer
        XslCompiledTransform xslTransform = GetWIFTransform();

        if (xslTransform != null) {
            // The DOM is first written to a unique temp file so the transform can read it back
            // through a streaming XmlTextReader.
            string sourceFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

            // Save the XmlDocument to a temp file so that it can be read back through an XmlTextReader.
            using (FileStream sourceStream = new FileStream(sourceFileName, FileMode.Create, FileAccess.Write, FileShare.None, 8192)) {
                // The UTF-8 writer must match the UTF-8 StreamReader that reads this file back
                // below.
                using (StreamWriter sourceWriter = new StreamWriter(sourceStream, Encoding.UTF8)) {
                    documentInstance.Save(sourceWriter);
                }
            }

            //
            // The actual transformation will save the results into this temp file.
            //
            string tempFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

            // Tell the task stage the document we're working on
            SyveTia.Common.Xsl.Extension.StageInfo     currentStageInfo = new SyveTia.Common.Xsl.Extension.StageInfo();
            // Two new StageInfo objects go to the Progress extension; they are separate from the
            // StageInfo extension registered in AddExtensionObjects.
            SyveTia.Common.Xsl.Extension.StageInfo     currentTargetDocumentInfo = new SyveTia.Common.Xsl.Extension.StageInfo();

            //
            // Open the source file, do the transformation, get out the results
            //
            using (FileStream inputStream = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192)) {
                using (StreamReader inputReader = new StreamReader(inputStream, Encoding.UTF8)) {
                    using (XmlTextReader xmlReader = new XmlTextReader(inputReader)) {
                        using (FileStream outputStream = new FileStream(tempFileName, FileMode.Create, FileAccess.Write, FileShare.None, 8192)) {
                            using (StreamWriter outputWriter = new StreamWriter(outputStream, Encoding.UTF8)) {
                                // The Progress extension is disposed when this block ends, even
                                // when Transform throws. The shared memory threshold is passed
                                // through to it.
                                using (SyveTia.Common.Xsl.Extension.Progress progressExtension =
                                    new SyveTia.Common.Xsl.Extension.Progress(ParamProgress,
                                                 smMemoryThreshold,
                                                 false,
                                                 currentStageInfo,
                                                 currentTargetDocumentInfo)) {
                                    // Create the transform arguments and
                                    XsltArgumentList argumentList = new XsltArgumentList();
                                    AddExtensionObjects(argumentList, ParamProgress, progressExtension, m_ToolAdapter.Configuration);

                                    // Wire up event handler
                                    XsltMessageEncounteredEventHandler xsltMessageEncounteredEventHandler = new XsltMessageEncounteredEventHandler(Transform_XsltMessageEncountered);
                                    // Detached again in the finally block below, whether the
                                    // transform succeeds or throws.
                                    argumentList.XsltMessageEncountered += xsltMessageEncounteredEventHandler;

                                    // Do the actual transformation
                                    try {
                                        // Writes the result text to the second temp file.
                                        // Exceptions are logged down the inner chain and rethrown,
                                        // which skips the reload and save below.
                                        xslTransform.Transform(xmlReader, argumentList, outputWriter);
                                    }
                                    catch(Exception ex) {
                                        for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
                                            if (exception is XsltException) {
                                                XsltException xsltException = exception as XsltException;
                                                Log.User.Error(Messages.ErrorAtLinePositionSourceUriFormat(xsltException.LineNumber,
                                                                                                           xsltException.LinePosition,
                                                                                                           xsltException.SourceUri));
                                            }
                                            Log.User.Error(exception.Message);
                                        }
                                        throw;
                                    }
                                    finally {
                                        argumentList.XsltMessageEncountered -= xsltMessageEncounteredEventHandler;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // create a new XML document to contain the output of the transformation
            XmlDocument outputDocument = new XmlDocument();

            //
            // Open the result - and that for us was the output file
            //
            using (FileStream outputStream = new FileStream(tempFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 8192)) {
                using (StreamReader outputReader = new StreamReader(outputStream, Encoding.UTF8)) {
                    // now load the transform results into the output document
                    try {
                        outputDocument.Load(outputReader);
                    }
                    catch(Exception ex) {
                        for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
                            Log.User.Error(exception.Message);
                        }
                    }
                }
            }

            // Util.Normalize takes the document by ref, so the instance saved to outputFile may be
            // a different one from the instance that was loaded.
            SyveTia.Tools.Wif.Util.Normalize(ref outputDocument);

            outputDocument.Save(outputFile);

            // Both temp files are deleted only after the output file has been written.
            FileUtil.DeleteFile(sourceFileName, true, false);
            FileUtil.DeleteFile(tempFileName, true, false);
        }
    } // End of TransformToWif

    /// <summary>
    /// Builds m_ColorDictionary from every catalog Color that has a ColorTag, mapping the tag to a
    /// lowercase #rrggbb string. It also appends that value to the color as a ColorRgb child for
    /// the stylesheet. For example, a tag whose catalog entry is cyan 0, magenta 100, yellow 100,
    /// black 0 maps to #ff0000. UpdateTableBackgroundShades looks colors up here, so this pass must
    /// run first.
    /// </summary>
    private void UpdateColorDictionary() {
		m_ColorDictionary.Clear();
		XmlNodeList colorCatalogList = m_MifXmlDocument.SelectNodes("/wwmif:MifXml/wwmif:ColorCatalog", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement colorCatalog in colorCatalogList) {
			XmlNodeList colorList = colorCatalog.SelectNodes("wwmif:Color", MifWifConstants.sm_NamespaceManager);
			foreach (XmlElement color in colorList) {
				// Look for the ColorTag child element.
				string colorTag = null;
				XmlNodeList colorChildNodes = color.ChildNodes;
				// If a Color has several ColorTag children, the last one wins.
				foreach (XmlElement childElement in colorChildNodes) {
					if (childElement.Name == "ColorTag") {
						colorTag = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					}
				}

				// Colors without a tag get no dictionary entry and no ColorRgb child.
				if (!string.IsNullOrEmpty(colorTag)) {
					float cyan, magenta, yellow, black;
					GetMIFColorAsCMYKComponents(colorTag, out cyan, out magenta, out yellow, out black);
					string rgbColor = GetRgbColor(cyan, magenta, yellow, black);
					// Indexer assignment, so a tag repeated in the catalog overwrites the earlier
					// value instead of throwing.
					m_ColorDictionary[colorTag] = rgbColor;

					// Add ColorRgb element with RGB hex-value attribute.
					XmlElement colorRgb = m_MifXmlDocument.CreateElement(string.Empty, "ColorRgb", MifWifConstants.m_DefaultNameSpace);
					colorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, rgbColor);
					color.AppendChild(colorRgb);
				}
			}
		}
	}

	/// <summary>
	/// Creates a ListStyle for each catalog paragraph format that has both a PgfTag and a
	/// PgfNumFormat, and adds it to m_ListLevelDictionary. It then writes the computed level and
	/// type back onto the PgfNumFormat element. Only the first PgfTag and PgfNumFormat of each Pgf
	/// are used. UpdatePgfNumStrings reads this collection by tag.
	/// </summary>
	private void GetListLevelDictionary() {
		m_ListLevelDictionary.Clear();

		XmlNodeList pgfCatalogList = m_MifXmlDocument.SelectNodes("/wwmif:MifXml/wwmif:PgfCatalog", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement pgfCatalog in pgfCatalogList) {
			XmlNodeList pgfList = pgfCatalog.SelectNodes("wwmif:Pgf", MifWifConstants.sm_NamespaceManager);

			foreach (XmlElement pgf in pgfList) {
				string tag = string.Empty;
				string type = string.Empty;
				XmlNodeList childNodeList = pgf.SelectNodes("wwmif:PgfTag", MifWifConstants.sm_NamespaceManager);
				if (childNodeList.Count > 0) {
					XmlElement childNode = (XmlElement)childNodeList[0];
					tag = childNode.GetAttribute(MifWifConstants.m_ValueAttribute);

					XmlNodeList typeNodeList = pgf.SelectNodes("wwmif:PgfNumFormat", MifWifConstants.sm_NamespaceManager);
					if (typeNodeList.Count > 0) {
						XmlElement typeNode = (XmlElement)typeNodeList[0];
						type = typeNode.GetAttribute(MifWifConstants.m_ValueAttribute);

						ListStyle listStyle = new ListStyle(tag, type);
						m_ListLevelDictionary.Add(listStyle);
						typeNode.SetAttribute("level", listStyle.Level.ToString());
						typeNode.SetAttribute("type", listStyle.Type);
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes each node in the list from its parent. A node with no parent throws inside the try
	/// and is skipped, and the remaining nodes are still processed.
	/// </summary>
	private void RemoveNodeList(XmlNodeList nodeList) {
		if (nodeList.Count > 0) {
			// Copy the nodes first so that removing them does not disturb the list being walked.
			System.Collections.ArrayList nodesToRemove = new System.Collections.ArrayList();
			foreach (XmlNode node in nodeList) {
				nodesToRemove.Add(node);
			}
			foreach (XmlNode node in nodesToRemove) {
				try {
					XmlNode parentNode = node.ParentNode;
					parentNode.RemoveChild(node);
				} catch {
				}
			}
		}
	}

	/// <summary>
	/// Deletes text runs whose namespaced children all belong to the listed formatting and
	/// cross-reference types. Runs with no element children also match, since both counts are then
	/// zero. This runs after UpdateMarkers and ProcessHotspotLinks, so any element they added
	/// inside a run that is not in the listed set keeps that run.
	/// </summary>
	private void RemoveEmptyTextRuns() {
		// A text run made up only of formatting and cross-reference elements carries no text.
		XmlNodeList emptyTextRunList = m_MifXmlDocument.SelectNodes("//wwmif:TextRun[count(./wwmif:*) = count(./wwmif:Conditions | ./wwmif:Conditional | ./wwmif:Font | ./wwmif:Override | ./wwmif:Style | ./wwmif:XRef | ./wwmif:XRefEnd)]", MifWifConstants.sm_NamespaceManager);
		RemoveNodeList(emptyTextRunList);
	}

	/// <summary>
	/// Hoists conditions shared by every text run of a paragraph. It intersects the per-run sets of
	/// condition names, removes the shared names from the runs, and appends one sorted Conditions
	/// element to the paragraph. For example, runs with {A, B} and {A} share {A}: A is removed from
	/// both, the second run's emptied Conditions is dropped, and the Para gains
	/// Conditions/Condition name=A. A run with no conditions empties the intersection and stops the
	/// hoist for that paragraph.
	/// </summary>
	private void UpdateConditions() {
		// Conditions shared by every text run of a paragraph are moved up to the paragraph.
		XmlNodeList paraList = m_MifXmlDocument.SelectNodes("//wwmif:Para[count(./wwmif:ParaLine/wwmif:TextRun/wwmif:Conditions) > 0]", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement paraElement in paraList) {
			try {
				Hashtable commonConditions = new Hashtable();
				XmlNodeList textRunList = paraElement.SelectNodes("wwmif:ParaLine/wwmif:TextRun", MifWifConstants.sm_NamespaceManager);
				bool firstTextRun = true;
				foreach (XmlElement textRun in textRunList) {
					XmlNodeList conditionList = textRun.SelectNodes("wwmif:Conditions/wwmif:Condition", MifWifConstants.sm_NamespaceManager);
					Hashtable textRunConditions = new Hashtable();
					foreach (XmlElement condition in conditionList) {
						string conditionName = condition.GetAttribute("name");
						// Duplicate names within one run count only once.
						if (!textRunConditions.ContainsKey(conditionName)) {
							textRunConditions.Add(conditionName, 1);
						}
					}

					if (firstTextRun) {
						foreach (string conditionName in textRunConditions.Keys) {
							commonConditions.Add(conditionName, 1);
						}
					} else {
						// Keep only the conditions this text run shares.
						string[] commonNames = new string[commonConditions.Count];
						commonConditions.Keys.CopyTo(commonNames, 0);
						for (int index = 0; index < commonNames.Length; index++) {
							string conditionName = commonNames[index];
							if (!textRunConditions.Contains(conditionName)) {
								commonConditions.Remove(conditionName);
							}
						}
					}

					// Once nothing is shared, later runs cannot add any names back, so the scan
					// stops early.
					if (commonConditions.Count == 0) {
						break;
					}
					firstTextRun = false;
				}

				if (commonConditions.Count > 0) {
					XmlNodeList allConditionList = paraElement.SelectNodes("wwmif:ParaLine/wwmif:TextRun/wwmif:Conditions/wwmif:Condition", MifWifConstants.sm_NamespaceManager);
					System.Collections.ArrayList conditionsToRemove = new System.Collections.ArrayList();
					foreach (XmlElement condition in allConditionList) {
						string conditionName = condition.GetAttribute("name");
						if (commonConditions.Contains(conditionName)) {
							conditionsToRemove.Add(condition);
						}
					}

					// Remove the shared conditions along with any ancestors they leave empty.
					foreach (XmlElement condition in conditionsToRemove) {
						XmlNode conditionsNode = condition.ParentNode;
						conditionsNode.RemoveChild(condition);
						// Empty parents are removed bottom-up, first Conditions, then TextRun,
						// then ParaLine. The Para itself is never removed, because it receives the
						// hoisted element.
						if (!conditionsNode.HasChildNodes) {
							XmlNode textRunNode = conditionsNode.ParentNode;
							textRunNode.RemoveChild(conditionsNode);
							if (!textRunNode.HasChildNodes) {
								XmlNode paraLineNode = textRunNode.ParentNode;
								paraLineNode.RemoveChild(textRunNode);
								if (!paraLineNode.HasChildNodes) {
									XmlNode paraNode = paraLineNode.ParentNode;
									paraNode.RemoveChild(paraLineNode);
								}
							}
						}
					}

					XmlElement paraConditions = m_MifXmlDocument.CreateElement(string.Empty, "Conditions", MifWifConstants.m_DefaultNameSpace);
					string[] conditionNames = new string[commonConditions.Count];
					commonConditions.Keys.CopyTo(conditionNames, 0);
					// Sorting makes the order of hoisted conditions independent of the Hashtable's
					// enumeration order.
					Array.Sort<string>(conditionNames);
					foreach (string conditionName in conditionNames) {
						XmlElement paraCondition = m_MifXmlDocument.CreateElement(string.Empty, "Condition", MifWifConstants.m_DefaultNameSpace);
						paraCondition.SetAttribute("name", conditionName);
						paraConditions.AppendChild(paraCondition);
					}
					paraElement.AppendChild(paraConditions);
				}
			} catch (Exception ex) {
				// Debug.Assert reports only when DEBUG is defined, which the #define at the top
				// ensures here. Otherwise a failing paragraph is skipped silently and the rest are
				// still processed.
				Debug.Assert(false, ex.Message);
			}
		}
	}

	/// <summary>
	/// Moves every Alias found under ElementBegin/Aliases in a paragraph's runs into one new
	/// Aliases element appended to the paragraph, and removes the emptied source Aliases elements.
	/// Each Alias is deep-cloned before its source is detached, so its attributes carry over.
	/// </summary>
	private void UpdateXrefAliases() {
		// Aliases found on element begins are gathered into a single Aliases element on the paragraph.
		XmlNodeList paraList = m_MifXmlDocument.SelectNodes("//wwmif:Para[count(./wwmif:ParaLine/wwmif:TextRun/wwmif:ElementBegin/wwmif:Aliases) > 0]", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement paraElement in paraList) {
			try {
				XmlElement paraAliases = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasesElement, MifWifConstants.m_DefaultNameSpace);
				XmlNodeList aliasesList = paraElement.SelectNodes("wwmif:ParaLine/wwmif:TextRun/wwmif:ElementBegin/wwmif:Aliases", MifWifConstants.sm_NamespaceManager);
				foreach (XmlElement aliasesElement in aliasesList) {
					XmlNodeList aliasList = aliasesElement.SelectNodes("wwmif:Alias", MifWifConstants.sm_NamespaceManager);
					foreach (XmlElement alias in aliasList) {
						paraAliases.AppendChild(alias.CloneNode(true));
					}
					XmlElement elementBegin = aliasesElement.ParentNode as XmlElement;
					elementBegin.RemoveChild(aliasesElement);
				}
				// A paragraph whose Aliases elements held no Alias children gets no new element,
				// though the empty source elements are still removed.
				if (paraAliases.HasChildNodes) {
					paraElement.AppendChild(paraAliases);
				}
			} catch (Exception ex) {
				Debug.Assert(false, ex.Message);
			}
		}
	}

	/// <summary>
	/// Adds TblHFColorRgb, TblBodyColorRgb and TblXColorRgb to each catalog TblFormat for every
	/// fill and color pair present, using colors already resolved in m_ColorDictionary. A pair is
	/// skipped when either child is missing or the color tag is not in the dictionary. For example,
	/// fill 3 with a color mapped to #000000 gives #808080.
	/// </summary>
	private void UpdateTableBackgroundShades() {
		// Handle tables
		XmlNodeList tableCatalogList = m_MifXmlDocument.SelectNodes("/wwmif:MifXml/wwmif:TblCatalog", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement tableCatalog in tableCatalogList) {
			XmlNodeList tableFormatList = tableCatalog.SelectNodes("wwmif:TblFormat", MifWifConstants.sm_NamespaceManager);
			foreach (XmlElement tableFormat in tableFormatList) {
				// Look for child elements TblHFFill, TblHFColor, TblBodyFill, TblBodyColor, TblXFill, and TblXColor.
				string sHFFill = null;
				string sHFColor = null;
				string sBodyFill = null;
				string sBodyColor = null;
				string sXFill = null;
				string sXColor = null;
				XmlNodeList tableFormatChildNodes = tableFormat.ChildNodes;
				// If a child appears more than once, the last occurrence is used.
				foreach (XmlElement childElement in tableFormatChildNodes) {
					if (childElement.Name == "TblHFFill") {
						sHFFill = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					} else if (childElement.Name == "TblHFColor") {
						sHFColor = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					} else if (childElement.Name == "TblBodyFill") {
						sBodyFill = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					} else if (childElement.Name == "TblBodyColor") {
						sBodyColor = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					} else if (childElement.Name == "TblXFill") {
						sXFill = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					} else if (childElement.Name == "TblXColor") {
						sXColor = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);
					}
				}
				if (sHFFill != null && sHFColor != null) {
					if (m_ColorDictionary.ContainsKey(sHFColor)) {
						// Calculate RGB value of HF cells for this table based
						// on the document's CMYK catalog.
						XmlElement tableHFColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblHFColorRgb", MifWifConstants.m_DefaultNameSpace);
						tableHFColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, GetRgbFillValue(FrameUtils.StringToInt32(sHFFill), m_ColorDictionary[sHFColor]));
						tableFormat.AppendChild(tableHFColorRgb);
					}
				}
				if (sBodyFill != null && sBodyColor != null) {
					if (m_ColorDictionary.ContainsKey(sBodyColor)) {
						// Calculate RGB value of body cells for this table based
						// on the document's CMYK catalog.
						XmlElement tableBodyColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblBodyColorRgb", MifWifConstants.m_DefaultNameSpace);
						tableBodyColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, GetRgbFillValue(FrameUtils.StringToInt32(sBodyFill), m_ColorDictionary[sBodyColor]));
						tableFormat.AppendChild(tableBodyColorRgb);
					}
				}
				if (sXFill != null && sXColor != null) {
					if (m_ColorDictionary.ContainsKey(sXColor)) {
						// Calculate RGB value of alternate cells for this table based
						// on the document's CMYK catalog.
						XmlElement tableXColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblXColorRgb", MifWifConstants.m_DefaultNameSpace);
						tableXColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, GetRgbFillValue(FrameUtils.StringToInt32(sXFill), m_ColorDictionary[sXColor]));
						tableFormat.AppendChild(tableXColorRgb);
					}
				}
			}
		}
	}

	/// <summary>
	/// For each parsed table, finds its catalog format by TblTag, merges any local TblFormat
	/// overrides into it, and writes the merged RGB shades onto the local format node. It then
	/// shades and trims the heading, body and footing rows. Nothing happens when the source had no
	/// Tbls or no TblCatalog.
	/// </summary>
	private void UpdateTables() {
		if (m_Tables != null) {
			foreach (Table table in m_Tables) {
				if (m_TableCatalog != null) {
					// Get table format applied.
					TableFormat appliedFormat = null;
					// An empty or missing tag leaves appliedFormat null, so the row passes run
					// without catalog shading.
					if (table.TblTag != string.Empty && table.TblTag != null) {
						appliedFormat = m_TableCatalog.GetTableFormat(table.TblTag);
					}

					// Update catalog with local overrides and add a RGB attribute similar to what the Frame XSLT does when
					// it converts the XML file. Use the existing ColorDictionary rather than loading a new RGB Table Dictionary.
					if (table.TblFormat != null) {
						// The RGB elements are added only when the table has both a local override
						// and a catalog format. A local format with no catalog match is left as it
						// is.
						if (appliedFormat != null) {
							// Apply over-rides to the underlying Frame format object.
							appliedFormat = appliedFormat.Override(table.TblFormat);

							// now update the MIF.
							XmlNode tableFormatNode = table.TblFormat.Node;

							// The fill and color are combined: the color tag is resolved to RGB
							// and then lightened by the fill percentage.
							string tblHFColorRgb = this.GetRgbColor(appliedFormat.TblHFFill, appliedFormat.TblHFColor);
							XmlElement tableHFColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblHFColorRgb", MifWifConstants.m_DefaultNameSpace);
							tableHFColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, tblHFColorRgb);
							tableFormatNode.AppendChild(tableHFColorRgb);

							string tblBodyColorRgb = this.GetRgbColor(appliedFormat.TblBodyFill, appliedFormat.TblBodyColor);
							XmlElement tableBodyColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblBodyColorRgb", MifWifConstants.m_DefaultNameSpace);
							tableBodyColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, tblBodyColorRgb);
							tableFormatNode.AppendChild(tableBodyColorRgb);

							string tblXColorRgb = this.GetRgbColor(appliedFormat.TblXFill, appliedFormat.TblXColor);
							XmlElement tableXColorRgb = m_MifXmlDocument.CreateElement(string.Empty, "TblXColorRgb", MifWifConstants.m_DefaultNameSpace);
							tableXColorRgb.SetAttribute(MifWifConstants.m_ValueAttribute, tblXColorRgb);
							tableFormatNode.AppendChild(tableXColorRgb);
						}
					}

					// Update Heading Rows Cells
					if (table.TblH != null) {
						// Heading and footing rows share one routine; only the body has
						// alternating shading.
						UpdateTableHeadingFooting(table.TblH, appliedFormat);
					}
					// Update Body Rows Cells
					if (table.TblBody != null) {
						UpdateTableBody(table.TblBody, appliedFormat);
					}
					// Update Footing Rows Cells
					if (table.TblF != null) {
						UpdateTableHeadingFooting(table.TblF, appliedFormat);
					}
				}
			}
		}
	}

	/// <summary>
	/// Decides whether a table row survives condition filtering. Rows without conditions are kept.
	/// When a Boolean expression is active, the expression alone decides. Otherwise the row is kept
	/// if any of its condition tags names a catalog condition whose CState is true, and tags
	/// missing from the catalog are ignored. For example, with tags A and B where only B is shown,
	/// the row is kept; if neither is shown or neither is in the catalog, it is dropped.
	/// </summary>
	private bool PreserveRow(Row row) {
		bool preserveRow = true;
		if( row.Conditions != null && row.Conditions.Length > 0) {
          preserveRow = false;    // We've found a condition
          if (m_BooleanConditionActive) {
            // evaluate the boolean expression and combine
            // any preserved values from other evaluations.
            preserveRow = m_BooleanExpression.IsShown(row.Conditions);
          } else {
            // evaluate each individual condition setting
            foreach (string conditionTag in row.Conditions) {
              Condition condition = m_ConditionCatalog.GetCondition(conditionTag);
              if (condition != null) {
                if (condition.CState) {
                  preserveRow = true; // at least one show condition is all that's needed...
                  break;
                }
              }
            }
          }
        }

		return preserveRow;
	}
	/// <summary>
	/// Detaches the queued cells that lie under a span, but only those reporting IsEmpty; a covered
	/// cell with content stays in its row. A cell queued twice causes no error, because after the
	/// first removal it has no parent.
	/// </summary>
	private void RemoveTableCells(TableRows rows, System.Collections.Generic.List<Cell> cellsToRemove) {
		foreach (Cell cell in cellsToRemove) {
			if (cell.IsEmpty) {
				XmlNode cellNode = cell.Node;
				XmlNode parentNode = cellNode.ParentNode;
				if (parentNode != null) {
					parentNode.RemoveChild(cellNode);
				}
			}
		}
	}

	/// <summary>
	/// Removes rows hidden by conditions from both the DOM and the row collection, and shrinks any
	/// row span that crossed a removed row. Removal waits until the scan ends so the row indexes
	/// used as span coordinates stay valid throughout it.
	/// </summary>
	private void RemoveConditionalTableRows(TableRows tableRows) {
		// First create a list with the rows to remove. Then delete those rows and
		// update the table row pointer.

		System.Collections.Generic.List<Row> deletedRows = new System.Collections.Generic.List<Row>();
		// We'll use this dictionary to store RowSpan pointers
		// so that we don't mistakenly decrementthe wrong row span.
		System.Collections.Generic.Dictionary<string, Cell> rowSpanDictionary = new System.Collections.Generic.Dictionary<string, Cell>();

		// Determine which rows to remove
		for (int rowIndex = 0; rowIndex < tableRows.Count; rowIndex++) {
			Row row = tableRows.Item(rowIndex);

			// preprocess row to check for cells with row span > 1
			for (int columnIndex = 0; columnIndex < row.Count; columnIndex++) {
				Cell cell = row.Item(columnIndex);
				if (cell.CellRows > 1) {
					// row span is > 1
					// record all "virtual" row spans made up by current row span
					// using columnIndex, and rowIndex
					for (int span = cell.CellRows - 1; span >= 0; span--) {
						// Each spanning cell registers the coordinate column:row for every row it
						// covers, its own row included. For example, a cell at column 0, row 1
						// with CellRows 3 registers 0:1, 0:2 and 0:3. The first cell to claim a
						// coordinate keeps it.
						string coordinates = string.Format("{0}:{1}", columnIndex, rowIndex + span);
						if (!rowSpanDictionary.ContainsKey(coordinates)) {
							rowSpanDictionary[coordinates] = cell;
						}
					}
				}
			}

			bool preserveRow = PreserveRow(row);

			if (!preserveRow) {
				deletedRows.Add(row);
				// Check row span dictionary for existing
				// row spans for the deleted cell.
				for (int columnIndex = 0; columnIndex < row.Count; columnIndex++) {
					string coordinates = string.Format("{0}:{1}", columnIndex, rowIndex);
					// Each column position of a dropped row that falls inside a span decrements
					// that span once. In the example above, dropping row 2 leaves the cell with
					// CellRows 2.
					if (rowSpanDictionary.ContainsKey(coordinates)) {
						Cell rowSpanCell = rowSpanDictionary[coordinates];
						rowSpanCell.DecrementCellRows();
					}
				}
			}

		}

		foreach (Row deletedRow in deletedRows) {
			// A row that is already detached has no parent and is only removed from the
			// collection.
			XmlNode rowsNode = (XmlNode)deletedRow.Node.ParentNode;
			if (rowsNode != null) {
				rowsNode.RemoveChild(deletedRow.Node);
			}

			// Remove the row from the collection.
			tableRows.Remove(deletedRow);
		}
	}

	/// <summary>
	/// Shades every remaining heading or footing cell, numbers the columns, and queues cells
	/// covered by spans. Conditional rows are removed first, so the span counts used below have
	/// already been reduced.
	/// </summary>
	private void UpdateTableHeadingFooting(TableRows rows, TableFormat appliedFormat) {
		// Default values
		string hfRgbColor = string.Empty;

		// Apply catalog values
		if (appliedFormat != null) {
			string tblHFColor = appliedFormat.TblHFColor;
			int tblHFFill = appliedFormat.TblHFFill;
			hfRgbColor = this.GetRgbColor(tblHFFill, tblHFColor);
		}

		RemoveConditionalTableRows(rows);

		// Apply cell over-rides and Spanning properties.
		// Loop through each row remaining and each cell in that row.
		// Do background overrides from CellRgb and spanning stuff.
		System.Collections.Generic.List<Cell> cellsToRemove = new System.Collections.Generic.List<Cell>();
		for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++) {
			Row row = rows.Item(rowIndex);
			for (int columnIndex = 0; columnIndex < row.Count; columnIndex++) {
				Cell cell = row.Item(columnIndex);

				// Cell background color either overrides the inherited Catalog shading OR the cell fill value
				// gets applied to the HF row default color.
				if (cell.CellColor != null) {
					string cellRgbColor = cell.CellColor;
					int cellFill = cell.CellFill;

					string rgbColor = this.GetRgbColor(cellFill, cellRgbColor);
					XmlNode cellNode = cell.Node;
					XmlElement cellRgb = m_MifXmlDocument.CreateElement(string.Empty, "CellRgb", MifWifConstants.m_DefaultNameSpace);
					cellRgb.SetAttribute(MifWifConstants.m_ValueAttribute, rgbColor);
					cellNode.AppendChild(cellRgb);
				} else if (hfRgbColor != string.Empty) {
					// There's no CellColor override value. However,  hfRgbColor may have a value
					// and we'll need a CellRgb element to assign the RGB color attribute to.
					XmlNode cellNode = cell.Node;
					XmlElement cellRgb = m_MifXmlDocument.CreateElement(string.Empty, "CellRgb", MifWifConstants.m_DefaultNameSpace);
					cellRgb.SetAttribute(MifWifConstants.m_ValueAttribute, hfRgbColor);
					cellNode.AppendChild(cellRgb);
				}

                XmlElement cellElement = cell.Node as XmlElement;
                if (cellElement != null) {
                  // Column numbers are one-based positions in the row as it stands, so the third
                  // cell gets column 3.
                  cellElement.SetAttribute("column", (columnIndex + 1).ToString());
                }

				// Spanning Cells - REMOVE them for now.
				if (cell.CellColumns > 1 || cell.CellRows > 1) {
					// A cell with CellColumns 2 and CellRows 2 at row r, column c queues (r, c+1),
					// (r+1, c) and (r+1, c+1). It never queues itself, because the right-span loop
					// starts at 1 and the below-span loop starts one row down.
					for (int column = 1; column < cell.CellColumns; column++) {
						// remove right spans
						cellsToRemove.Add(row.Item(columnIndex + column));
					}
					for (int row2 = 1; row2 < cell.CellRows; row2++) {
						// remove below spans
						Row spanRow = rows.Item(rowIndex + row2);
						for (int column2 = 0; column2 < cell.CellColumns; column2++) {
							cellsToRemove.Add(spanRow.Item(columnIndex + column2));
						}
					}
				}
			}
		}

		// Cells are detached only after the whole grid is scanned, so row.Item indexes stay
		// aligned with the unmodified rows while spans are examined.
		RemoveTableCells(rows, cellsToRemove);
	}

	/// <summary>
	/// Shades body cells in a repeating pattern: shadePeriod rows or columns in the catalog body
	/// color, then altShadePeriod in the alternate color. It also removes conditional rows, numbers
	/// columns and queues cells covered by spans. For each cell, an explicit CellColor wins first.
	/// Next comes a CellFill from 0 to 15 applied to the catalog body color, and last the pattern
	/// color.
	/// </summary>
	private void UpdateTableBody(Body body, TableFormat appliedFormat) {
		// Default values
		string tblBodyColor = string.Empty;
		string bodyRgbColor = string.Empty;
		string altBodyRgbColor = string.Empty;
		string defaultRgbColor = string.Empty;
		int shadePeriod = 0;
		int altShadePeriod = 0;
		// Without a catalog format, every pattern color stays empty, so only cells with their own
		// color or fill get a CellRgb.
		string shadeByColumns = "No";

		// Apply catalog values
		if (appliedFormat != null) {
			// Shade by overrides anything in the catalog
			shadeByColumns = appliedFormat.TblShadeByColumn;

			tblBodyColor = appliedFormat.TblBodyColor;
			int tblBodyFill = appliedFormat.TblBodyFill;
			shadePeriod = appliedFormat.TblShadePeriod;
			bodyRgbColor = this.GetRgbColor(tblBodyFill, tblBodyColor);

			string tblXColor = appliedFormat.TblXColor;
			int tblXFill = appliedFormat.TblXFill;
			altShadePeriod = appliedFormat.TblAltShadePeriod;
			altBodyRgbColor = this.GetRgbColor(tblXFill, tblXColor);
		}

		// Odd/Even Shade Period Settings
		if (shadePeriod == 0 && altShadePeriod > 0) {
			bodyRgbColor = altBodyRgbColor;
		} else if (shadePeriod > 0 && altShadePeriod == 0) {
			altBodyRgbColor = bodyRgbColor;
		}

		RemoveConditionalTableRows(body);

		// Start Fill Settings Code
		///////////////////////////
		// Iterate through each row in the table starting with body.
		// Reset repeat count to zero for each table.
		int shadeRepeatCount = 0;

		// Table  Set line/row repeat count for odd/even shading.
		// Defaults to no line/row repeat count.
		defaultRgbColor = bodyRgbColor;

		System.Collections.Generic.List<Cell> cellsToRemove = new System.Collections.Generic.List<Cell>();
		for (int rowIndex = 0; rowIndex < body.Count; rowIndex++) {
			Row row = body.Item(rowIndex);

			if (string.Compare(shadeByColumns, "No", StringComparison.OrdinalIgnoreCase) == 0) {
				// Select Row shading expects a PATTERN:
				// R1:Odd ->,R2:Even ->, reset to R1.
				if (shadeRepeatCount >= shadePeriod + altShadePeriod) {
					shadeRepeatCount = 0;
				}
				// White space or null is interpreted as No Fill.
				if (shadeRepeatCount < shadePeriod) {
					defaultRgbColor = bodyRgbColor;
				} else if (shadeRepeatCount < shadePeriod + altShadePeriod) {
					defaultRgbColor = altBodyRgbColor;
				}
			}

			// Iterate through each cell in the row.
			int shadeColumnCount = 0;
			for (int columnIndex = 0; columnIndex < row.Count; columnIndex++) {
				// Checked for each cell. A value that is neither Yes nor No, compared without
				// case, applies neither pattern, and the seeded color carries over.
				if (string.Compare(shadeByColumns, "Yes", StringComparison.OrdinalIgnoreCase) == 0) {
					// Select Column shading expects a PATTERN:
					// C1:Odd ->,C2:Even ->, reset to C1.
					if (shadeColumnCount >= shadePeriod + altShadePeriod) {
						shadeColumnCount = 0;
					}
					// White space or null is interpreted as No Fill.
					if (shadeColumnCount < shadePeriod) {
						defaultRgbColor = bodyRgbColor;
					} else if (shadeColumnCount < shadePeriod + altShadePeriod) {
						defaultRgbColor = altBodyRgbColor;
					}
				}

				Cell cell = row.Item(columnIndex);

				// Cell fill settings
				if (cell.CellColor != null) {
					// Direct Formatting over-rides any fill format settings
					string cellRgbColor = cell.CellColor;
					int cellFill = cell.CellFill;
					string rgbColor = this.GetRgbColor(cellFill, cellRgbColor);
					XmlNode cellNode = cell.Node;
					XmlElement cellRgb = m_MifXmlDocument.CreateElement(string.Empty, "CellRgb", MifWifConstants.m_DefaultNameSpace);
					cellRgb.SetAttribute(MifWifConstants.m_ValueAttribute, rgbColor);
					cellNode.AppendChild(cellRgb);
				} else if (cell.CellFill >= 0 && cell.CellFill <= 15 && cell.CellColor == null) {
					// Cell Fill setting is applied to Catalog body color
					int cellFill = cell.CellFill;
					// A fill with no cell color of its own is applied to the catalog body color,
					// not the pattern color. So fill 3 on a body color that resolves to #000000
					// gives #808080, even on an alternate row.
					string rgbColor = this.GetRgbColor(cellFill, tblBodyColor);
					XmlNode cellNode = cell.Node;
					XmlElement cellRgb = m_MifXmlDocument.CreateElement(string.Empty, "CellRgb", MifWifConstants.m_DefaultNameSpace);
					cellRgb.SetAttribute(MifWifConstants.m_ValueAttribute, rgbColor);
					cellNode.AppendChild(cellRgb);
				} else if (defaultRgbColor != string.Empty) {
					// Apply Odd/Even/Reset color setting
					XmlNode cellNode = cell.Node;
					XmlElement cellRgb = m_MifXmlDocument.CreateElement(string.Empty, "CellRgb", MifWifConstants.m_DefaultNameSpace);
					cellRgb.SetAttribute(MifWifConstants.m_ValueAttribute, defaultRgbColor);
					cellNode.AppendChild(cellRgb);
				}

                XmlElement cellElement = cell.Node as XmlElement;
                if (cellElement != null) {
                  cellElement.SetAttribute("column", (columnIndex + 1).ToString());
                }

				// Spanning Cells - REMOVE them for now.
				if (cell.CellColumns > 1 || cell.CellRows > 1) {
					// The same span queueing as in UpdateTableHeadingFooting; cells queued here
					// are removed only if they are empty.
					for (int column = 1; column < cell.CellColumns; column++) {
						// remove right spans
						cellsToRemove.Add(row.Item(columnIndex + column));
					}
					for (int row2 = 1; row2 < cell.CellRows; row2++) {
						// remove below spans
						Row spanRow = body.Item(rowIndex + row2);
						for (int column2 = 0; column2 < cell.CellColumns; column2++) {
							cellsToRemove.Add(spanRow.Item(columnIndex + column2));
						}
					}
				}

				// The counters advance after every cell and row, whether or not the cell received
				// a color.
				shadeColumnCount++;
			}
			shadeRepeatCount++;
		}
		RemoveTableCells(body, cellsToRemove);
	}

	/// <summary>
	/// Rewrites each TblCellMargins value list into left, top, right and bottom attributes in
	/// points. Tokens equal to the unit are skipped, a trailing double quote is stripped, and
	/// numbers are taken in that order, each converted from the units attribute to pt. Tokens after
	/// the fourth are ignored. With fewer than four numbers, the element is left unchanged.
	/// </summary>
	private void UpdateTableCellMargins() {
		XmlNodeList tableCellMarginsList = m_MifXmlDocument.SelectNodes("//wwmif:TblCellMargins", MifWifConstants.sm_NamespaceManager);
		foreach (XmlElement tableCellMarginsElement in tableCellMarginsList) {
			string margins = tableCellMarginsElement.GetAttribute(MifWifConstants.m_ValueAttribute);
			string unit = tableCellMarginsElement.GetAttribute(MifWifConstants.m_UnitsAttribute);
			if (margins != string.Empty && unit != string.Empty) {
				string left = string.Empty, right = string.Empty, top = string.Empty, bottom = string.Empty;
				string[] arrMargins = margins.Split(' ');
				for (int i = 0; i < arrMargins.Length; i++) {
					if (arrMargins[i].EndsWith("\"")) {
						arrMargins[i] = arrMargins[i].Substring(0, arrMargins[i].Length - 1);
					}
					if (arrMargins[i] != unit) {
						if (left == string.Empty) {
							left = arrMargins[i];
							left = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(left), unit, "pt"));
						} else if (top == string.Empty) {
							top = arrMargins[i];
							top = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(top), unit, "pt"));
						} else if (right == string.Empty) {
							right = arrMargins[i];
							right = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(right), unit, "pt"));
						} else if (bottom == string.Empty) {
							bottom = arrMargins[i];
							bottom = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(bottom), unit, "pt"));
						}
					}
				}
				if (left != string.Empty && right != string.Empty && top != string.Empty && bottom != string.Empty) {
					tableCellMarginsElement.RemoveAttribute(MifWifConstants.m_ValueAttribute);
					tableCellMarginsElement.RemoveAttribute(MifWifConstants.m_UnitsAttribute);
                    tableCellMarginsElement.SetAttribute("left", left);
                    tableCellMarginsElement.SetAttribute("right", right);
                    tableCellMarginsElement.SetAttribute("top", top);
                    tableCellMarginsElement.SetAttribute("bottom", bottom);
				}
			}
		}
	}

	/// <summary>
	/// Converts ShapeRect and BRect value lists into left, top, width and height attributes in
	/// points and sets the units to pt. It uses the same token rules as the cell margins.
	/// UpdateFrameDimensions, which runs next, acts only on ShapeRect elements that still have a
	/// value attribute after this.
	/// </summary>
	private void UpdateGraphics() {
		// Frame graphics are normally anchored.
		// Convert the position and size of shape and bounding rectangles to points.
		XmlNodeList graphicsList = m_MifXmlDocument.SelectNodes("//wwmif:ShapeRect", MifWifConstants.sm_NamespaceManager);
		XmlNodeList ovalList = m_MifXmlDocument.SelectNodes("//wwmif:BRect", MifWifConstants.sm_NamespaceManager);
		System.Collections.ArrayList nodeArray = new System.Collections.ArrayList();
		nodeArray.Add(graphicsList);
		nodeArray.Add(ovalList);

		foreach (XmlNodeList list in nodeArray) {
			foreach (XmlElement listElement in list) {
				string values = listElement.GetAttribute(MifWifConstants.m_ValueAttribute);
				string unit = listElement.GetAttribute(MifWifConstants.m_UnitsAttribute);
				if (values != string.Empty && unit != string.Empty) {
					string left = string.Empty, width = string.Empty, top = string.Empty, height = string.Empty;
					string[] arrValues = values.Split(' ');
					for (int i = 0; i < arrValues.Length; i++) {
						if (arrValues[i].EndsWith("\"")) {
							arrValues[i] = arrValues[i].Substring(0, arrValues[i].Length - 1);
						}
						if (arrValues[i] != unit) {
							if (left == string.Empty) {
								left = arrValues[i];
								left = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(left), unit, "pt"));
							} else if (top == string.Empty) {
								top = arrValues[i];
								top = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(top), unit, "pt"));
							} else if (width == string.Empty) {
								width = arrValues[i];
								width = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(width), unit, "pt"));
							} else if (height == string.Empty) {
								height = arrValues[i];
								height = FrameUtils.ConvertToString(Units.Convert(FrameUtils.StringToDouble(height), unit, "pt"));
							}
						}
					}
					if (left != string.Empty && width != string.Empty && top != string.Empty && height != string.Empty) {
						listElement.RemoveAttribute(MifWifConstants.m_ValueAttribute);
						listElement.RemoveAttribute(MifWifConstants.m_UnitsAttribute);
						listElement.SetAttribute(MifWifConstants.m_UnitsAttribute, "pt");
                        listElement.SetAttribute("left", left);
                        listElement.SetAttribute("width", width);
                        listElement.SetAttribute("top", top);
                        listElement.SetAttribute("height", height);
					}
				}
			}
		}
	}

	/// <summary>
	/// Splits the ShapeRect value list into left, top, width and height without converting units or
	/// stripping quotes, and keeps the units attribute. It needs both the value and units
	/// attributes, which UpdateGraphics removes from the elements it converts.
	/// </summary>
	private void UpdateFrameDimensions() {
		// Frame graphics are normally anchored.
		// Split the shape rectangle values into left, top, width and height attributes.
		XmlNodeList graphicsList = m_MifXmlDocument.SelectNodes("//wwmif:ShapeRect", MifWifConstants.sm_NamespaceManager);

		foreach (XmlElement graphicsElement in graphicsList) {
			string values = graphicsElement.GetAttribute(MifWifConstants.m_ValueAttribute);
			string unit = graphicsElement.GetAttribute(MifWifConstants.m_UnitsAttribute);
			if (values != string.Empty && unit != string.Empty) {
				string left = string.Empty, width = string.Empty, top = string.Empty, height = string.Empty;
				string[] arrValues = values.Split(' ');
				for (int i = 0; i < arrValues.Length; i++) {
					if (arrValues[i] != unit) {
						if (left == string.Empty) {
							left = arrValues[i];
						} else if (top == string.Empty) {
							top = arrValues[i];
						} else if (width == string.Empty) {
							width = arrValues[i];
						} else if (height == string.Empty) {
							height = arrValues[i];
						}
					}
				}
				if (left != string.Empty && width != string.Empty && top != string.Empty && height != string.Empty) {
					graphicsElement.RemoveAttribute(MifWifConstants.m_ValueAttribute);
                    graphicsElement.SetAttribute("left", left);
                    graphicsElement.SetAttribute("width", width);
                    graphicsElement.SetAttribute("top", top);
                    graphicsElement.SetAttribute("height", height);
				}
			}
		}
	}

	/// <summary>
	/// Adds a number attribute to each PgfNumString holding the numeric value of its autonumber
	/// text. The method is chosen by the list type stored for the sibling PgfTag in
	/// m_ListLevelDictionary. Tags without a stored ListStyle get no attribute. List types other
	/// than the roman, alpha and decimal ones get number 0, the initial value.
	/// </summary>
	private void UpdatePgfNumStrings() {
		XmlNodeList pgfNumStringList = m_MifXmlDocument.SelectNodes("//wwmif:PgfNumString", MifWifConstants.sm_NamespaceManager);

		foreach (XmlElement pgfNumStringElement in pgfNumStringList) {
			int valueByType = 0;

			string number = "0";
			XmlElement parentElement = pgfNumStringElement.ParentNode as XmlElement;
			string value = pgfNumStringElement.GetAttribute(MifWifConstants.m_ValueAttribute);

			if (parentElement != null) {
				XmlNodeList childNodeList = parentElement.SelectNodes("wwmif:PgfTag", MifWifConstants.sm_NamespaceManager);
				if (childNodeList.Count > 0) {
					XmlElement childElement = (XmlElement)childNodeList[0];
					string pgfTagValue = childElement.GetAttribute(MifWifConstants.m_ValueAttribute);

					if (pgfTagValue != string.Empty) {
						// Any PgfNumString whose parent has a PgfTag known to the catalog
						// collection gets a number, not only those inside the catalog itself.
						if (m_ListLevelDictionary.ContainsKey(pgfTagValue)) {
							ListStyle listStyle = (ListStyle)m_ListLevelDictionary.GetByKey(pgfTagValue);

							// Roman numerials require some special handling.
							if (listStyle.Type == "lower-roman" || listStyle.Type == "upper-roman") {
								int lastNumber = 0;
								char lastCharacter = ' ';
								foreach (char character in value) {
									if (Char.IsLetter(character)) {
										int currentNumber = RomanNumeralToInteger(character.ToString());
										if (lastNumber >= currentNumber || lastNumber == 0) {
											valueByType = valueByType + currentNumber;
										} else {
											// Using current character and previous character determine cumulative number.
											int doubleCharCurrentNumber = RomanNumeralToInteger(lastCharacter.ToString() + character.ToString());
											valueByType = valueByType + doubleCharCurrentNumber - lastNumber;
										}
										lastNumber = currentNumber;
										lastCharacter = character;
									}
								}

								number = valueByType.ToString();
							} else if (listStyle.Type == "lower-alpha" || listStyle.Type == "upper-alpha") {
								// Process character by character; the last letter wins.
								foreach (char character in value) {
									if (Char.IsLetter(character)) {
										// So 'b.' gives 2, and a letter outside A to Z gives 0.
										valueByType = AlphaCharacterToInteger(character.ToString());
									}
								}

								number = valueByType.ToString();
							} else if (listStyle.Type == "decimal") {
								// Using a StringBuilder to parse out the desired numeric characters 0-9 or "."
								StringBuilder sb = new StringBuilder();

								// Cull the valid numeric characters and trim any trailing '.'
								foreach (char character in value) {
									// Example: '1.2.3.' collects '1.2.3.', and the trailing period
									// is then trimmed to '1.2.3'. Text with no digits gives an
									// empty string, so no attribute is set.
									if (Char.IsDigit(character) || character == '.') {
										sb.Append(character);
									}
								}

								if (sb.Length >1 ) {
									if (sb[sb.Length-1] == '.') {
										sb.Remove(sb.Length - 1, 1);
									}
								}

								number = sb.ToString();
							}

							if (number != null && number != string.Empty) {
								pgfNumStringElement.SetAttribute("number", number);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Dispatches each marker by the value of its MType child. Value 2 goes to index processing, 8
	/// to hypertext and 9 to cross-reference aliases; every marker, whatever its type, also gets a
	/// unique-ID alias. One linkContextDefined map is shared by all hypertext markers, so a second
	/// link into the same parent causes a split. Errors for one marker are logged as warnings and
	/// the loop continues.
	/// </summary>
	private void UpdateMarkers() {
		try {
			System.Collections.Generic.Dictionary<XmlNode, bool> linkContextDefined = new System.Collections.Generic.Dictionary<XmlNode, bool>();

			XmlNodeList markerList = m_MifXmlDocument.SelectNodes( "//wwmif:MType", MifWifConstants.sm_NamespaceManager);
			foreach (XmlElement markerNode in markerList ) {
				try {
					// The MType element's parent is the marker itself, which the Process methods
					// receive.
					XmlElement markerParentNode = markerNode.ParentNode as XmlElement;
					if (markerParentNode != null) {
					  if (markerNode.GetAttribute(MifWifConstants.m_ValueAttribute) == "2") {
						this.ProcessIndexMarker(markerParentNode);
					  } else if (markerNode.GetAttribute(MifWifConstants.m_ValueAttribute) == "8") {
						ProcessHypertextMarker(linkContextDefined, markerParentNode);
					  } else if (markerNode.GetAttribute(MifWifConstants.m_ValueAttribute) == "9") {
						this.ProcessXRefMarker( markerParentNode );
					  }
					  // Runs after the type-specific handler. Since it also inserts directly after
					  // the marker, its alias ends up before any element those handlers inserted
					  // there.
					  this.ProcessUniqueID(markerParentNode);
					}
				} catch(Exception ex) {
						for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
							Log.User.Warn(exception.Message);
					}
				}
			}
		} catch(Exception ex) {
			for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
				Log.User.Warn(exception.Message);
			}
		}
	}

    // This handles the HotspotCmdStr elements found in Hotspots
	private void ProcessHotspotLinks() {
		try {
			System.Collections.Generic.Dictionary<XmlNode, bool> linkContextDefined = new System.Collections.Generic.Dictionary<XmlNode, bool>();
			XmlNodeList hotspotCmdStrList = m_MifXmlDocument.SelectNodes("//wwmif:HotspotCmdStr", MifWifConstants.sm_NamespaceManager);
			foreach (XmlElement hotspotCmdStrNode in hotspotCmdStrList ) {
				// Elements without a value attribute are skipped. An empty value still reaches the
				// parser, where neither pattern matches.
				if(!hotspotCmdStrNode.HasAttribute( "value" ) ) continue;
			  string markerValue = hotspotCmdStrNode.GetAttribute( "value" );
			  ProcessHypertextMessage( linkContextDefined, hotspotCmdStrNode, hotspotCmdStrNode, markerValue, "Hotspot", string.Empty, string.Empty);
              linkContextDefined.Clear(); // hotspots need to be reset after every occurance
			}
		} catch (Exception ex) {
			for (Exception  exception = ex; exception != null; exception = exception.InnerException) {
				Log.User.Warn(exception.Message);
			}
		}
	}

    /// <summary>
    /// Writes one IndexMarker after the marker for a group of entries, nesting each entry inside
    /// the previous one so the list becomes index levels. For example, entries [A, B] with sort
    /// keys [a] give IndexMarker/Entry(A, Sort a)/Entry(B). The link attribute is page when the
    /// parser reported a link-back, and none otherwise. Each call inserts directly after the
    /// marker, so a later group lands before an earlier one in document order. An empty group
    /// writes nothing.
    /// </summary>
    private void EmitIndexEntry( XmlElement markerNode, bool linkBack, List<string> indexEntries, List<string> sortEntries ) {
      if (indexEntries.Count > 0) {
        XmlElement indexMarker = m_MifXmlDocument.CreateElement(string.Empty, "IndexMarker", MifWifConstants.m_DefaultNameSpace);
        // Without a parent, the IndexMarker is still built but never attached to the document.
        if (markerNode.ParentNode != null) {
          markerNode.ParentNode.InsertAfter(indexMarker, markerNode);
        }
        if (linkBack) { indexMarker.SetAttribute("link", "page"); } else {indexMarker.SetAttribute("link", "none" ); }

        XmlElement lastEntry = indexMarker;
        for( int index = 0; index < indexEntries.Count; ++index ) {
          string indexEntry = indexEntries[index];
          // <Entry>
          XmlElement entry = m_MifXmlDocument.CreateElement(string.Empty, "Entry", MifWifConstants.m_DefaultNameSpace);
          // lastEntry starts as the IndexMarker and then moves to each new Entry, which produces
          // the nesting.
          lastEntry.AppendChild(entry);
          // <Content>
          XmlElement content = m_MifXmlDocument.CreateElement( string.Empty, "Content", MifWifConstants.m_DefaultNameSpace );
          entry.AppendChild(content);
          // <TextRun>
          XmlElement textRun = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_TextRunElement, MifWifConstants.m_DefaultNameSpace);
          content.AppendChild(textRun);
          // <Text>
          XmlElement text = m_MifXmlDocument.CreateElement(string.Empty, "Text", MifWifConstants.m_DefaultNameSpace);
          textRun.AppendChild(text);
          text.SetAttribute(MifWifConstants.m_ValueAttribute, indexEntry);

          // The boundries of the 'indexEntries' list may not be the same as the 'sortEntries' list
          // Therefore we need to check that an entry exists before we attempt to create a sort entry.
          if (index < sortEntries.Count) {
            // <Sort>
            string sortEntry = sortEntries[index];
            XmlElement sort = m_MifXmlDocument.CreateElement(string.Empty, "Sort", MifWifConstants.m_DefaultNameSpace);
            entry.AppendChild(sort);
            // <TextRun>
            XmlElement sortTextRun = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_TextRunElement, MifWifConstants.m_DefaultNameSpace);
            sort.AppendChild(sortTextRun);
            // <Text>
            XmlElement sortText = m_MifXmlDocument.CreateElement(string.Empty, "Text", MifWifConstants.m_DefaultNameSpace);
            sortTextRun.AppendChild(sortText);
            sortText.SetAttribute( MifWifConstants.m_ValueAttribute, sortEntry );
          }

          lastEntry = entry;
        }
      }
    }

	/// <summary>
	/// Parses the MText of an index marker into groups of entries and sort keys and hands each
	/// group to EmitIndexEntry. A separator token flushes the group collected so far, and the last
	/// group is flushed after the End token. Entries and sort keys that are empty after trimming
	/// are dropped.
	/// </summary>
	private void ProcessIndexMarker(XmlElement markerNode) {
	  // Find the containing element.
	  if (markerNode != null) {
		XmlNode markerParentNode = markerNode.ParentNode;
		if (markerParentNode != null) {
		  XmlElement markerTitleValueNode = markerNode.SelectSingleNode( "wwmif:MText", MifWifConstants.sm_NamespaceManager) as XmlElement;
		  if (markerTitleValueNode != null) {
			string text = markerTitleValueNode.GetAttribute(MifWifConstants.m_ValueAttribute);
			if(!string.IsNullOrEmpty(text)) {
			  List<string> indexEntries = new List<string>();
			  List<string> sortEntries = new List<string>();
			  IndexMarkerParser parser = new IndexMarkerParser(text);

			  // Scan for index entries: "indexentry, indexentry, .../ sortkey, sortkey, ...; linkback"
			  parser.Reset();
			  IndexMarkerParser.Token token = parser.GetNext();
			  while (token != IndexMarkerParser.Token.End) {
					switch (token) {
					case IndexMarkerParser.Token.IndexEntry: {
							string scopedIndexEntry = parser.TokenText;
							string columnDecodedIndexEntry = scopedIndexEntry.Trim();
							if (columnDecodedIndexEntry.Length > 0) {
								// Add the trimmed entry to our list.
								indexEntries.Add(columnDecodedIndexEntry);
							}
							break;
						}
					case IndexMarkerParser.Token.SortEntry: {
							string scopedSortEntry = parser.TokenText;
							string columnDecodedSortEntry = scopedSortEntry.Trim();
							if (columnDecodedSortEntry.Length > 0) {
								// Add the trimmed sort entry to our list.
								sortEntries.Add(columnDecodedSortEntry);
							}
							break;
						}
					case IndexMarkerParser.Token.IndexEntriesSeparator: {
                  // If we're starting a new group of index entries then
                  // emit the transformed element buffered thus far.
                  EmitIndexEntry(markerNode, parser.LinkBack, indexEntries, sortEntries);

                  // Now clear the lists of index and sort entries to being a new list.
                  indexEntries.Clear();
                  sortEntries.Clear();
                }
						break;
					}
					token = parser.GetNext();
			  }
              // Flushes the final group, which has no trailing separator. If the text ended with a
              // separator, the lists are empty here and nothing is written.
              EmitIndexEntry( markerNode, parser.LinkBack, indexEntries, sortEntries );
			}
		  }
		}
	  }
	}

	/// <summary>
	/// Creates one link element, but only when there is a url or an anchor. Each optional attribute
	/// is added only when its value is non-empty, and the qualifier, object type, unique ID and
	/// marker type go in the FrameInfo namespace. The link goes right after
	/// paramInsertAfterElement, or is appended to the parent when that element is null or is the
	/// parent itself.
	/// </summary>
	private void InsertLinkElement(XmlNode paramParentNode, XmlElement paramInsertAfterElement,
								   string url, string anchor, string anchorQualifier,
								   string objectType, string markerMTypeName, string uniqueID) {
	  if (paramParentNode != null) {
		if (url.Length > 0 || anchor.Length > 0) {
		  XmlElement link = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_LinkElement, MifWifConstants.m_DefaultNameSpace);
		  if (url.Length > 0 ) {
			link.SetAttribute("url", url );
		  }
		  if (anchor.Length > 0 ) {
			link.SetAttribute("anchor", anchor );
		  }
		  if (anchorQualifier.Length > 0) {
			link.SetAttribute("anchor-qualifier", MifWifConstants.m_FrameInfoNameSpace, anchorQualifier );
		  }
		  if (objectType.Length > 0) {
                link.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, objectType);
		  }
		  if (uniqueID.Length > 0) {
			link.SetAttribute( "Unique", MifWifConstants.m_FrameInfoNameSpace, uniqueID );
		  }
		  if (markerMTypeName.Length > 0) {
                link.SetAttribute("MTypeName", MifWifConstants.m_FrameInfoNameSpace, markerMTypeName);
		  }
		  if (paramInsertAfterElement != null && paramInsertAfterElement != paramParentNode) {
			paramParentNode.InsertAfter(link, paramInsertAfterElement);
		  } else {
			paramParentNode.AppendChild(link);
		  }
		}
	  }
	}

	/// <summary>
	/// Splits a container at pivotNode; ProcessHypertextMessage calls it when the parent already
	/// holds a link. A new element with the same name and attributes is inserted right after the
	/// original. It receives clones of the listed state children that precede the pivot, and then
	/// the pivot and all later siblings are moved into it. For example, Run[Font, Text1, Marker,
	/// Text2] split on Marker leaves Run[Font, Text1] followed by Run[Font copy, Marker, Text2]. If
	/// the parent is not an element or has no parent, nothing moves and the parent is returned as
	/// it is (null when it is not an element).
	/// </summary>
	private XmlNode SplitOnNode(XmlNode parentNode, XmlNode pivotNode) {
	  XmlElement parentElement = parentNode as XmlElement;
	  XmlElement leftElement;
	  if (parentElement != null && parentElement.ParentNode != null) {
      // Created with the same prefix, local name and namespace, so it is the same element type as
      // the original.
      leftElement = m_MifXmlDocument.CreateElement(parentElement.Prefix, parentElement.LocalName, parentElement.NamespaceURI);

      // Copy existing attributes to new element
      foreach (XmlAttribute attribute in parentElement.Attributes) {
        XmlAttribute newAttribute = m_MifXmlDocument.CreateAttribute(attribute.Prefix, attribute.LocalName, attribute.NamespaceURI);
        newAttribute.Value = attribute.Value;
        leftElement.Attributes.Append(newAttribute);
      }

      // Copy unclosed elements (the stack) to the new element
		  foreach (XmlNode node in parentElement.ChildNodes) {
			// Only children before the pivot are scanned for state to copy; a null pivot causes
			// all of them to be scanned.
			if (node == pivotNode) break;

			// Matches on LocalName, so namespace prefixes do not matter, and the dictionary
			// comparer ignores case.
			if (smElementsToCloneOnSplit.ContainsKey(node.LocalName)) {
			  XmlNode newNode = node.CloneNode(true);
			  leftElement.AppendChild(newNode);
			}
		  }

		  // Now append the remainder of the unsplit siblings to the new node
		  for (XmlNode node = pivotNode; node != null;) {
			// NextSibling is read before the move, because AppendChild detaches the node from its
			// current siblings.
			XmlNode next = node.NextSibling;
			leftElement.AppendChild(node);
			node = next;
		  }

		  // And insert the new node
		  parentElement.ParentNode.InsertAfter(leftElement, parentElement);
		} else {
		  leftElement = parentElement;
		}
		return leftElement;
	}

    /// <summary>
    /// Parses a hypertext command and inserts the matching alias or link after
    /// paramInsertAfterElement. The message form is tried first, then the bare form; commands
    /// missing from the action table, and empty arguments, are ignored. For link actions, a parent
    /// already recorded in paramLinkContextDefined is split first, and the parent that received the
    /// link is then recorded.
    /// </summary>
    private void ProcessHypertextMessage(Dictionary<XmlNode, bool> paramLinkContextDefined, XmlNode paramParentNode, XmlElement paramInsertAfterElement, string paramHypertextMessage, string paramObjectType, string paramMTypeName, string paramUniqueID) {
        Match matchHypertext = smHypertextWithMessageRegex.Match(paramHypertextMessage);
        if (!matchHypertext.Success) {
            matchHypertext = smHypertextWithoutMessageRegex.Match(paramHypertextMessage);
        }
        if (matchHypertext.Success) {
            string command = matchHypertext.Groups["command"].Value;
            string argument = matchHypertext.Groups["argument"].Value;
            // displaymessage is also considered a valid hypertext commands; but contains no links
            if (argument.Length > 0 && smHypertextCommandToAction.ContainsKey(command)) {
                string action = smHypertextCommandToAction[command];
                switch (action) {
                    case "newlink": {
                            // This currently cannot be implemented as a LINK because there is no XRef equivalent anymore.
                            // A new link "context" would need to be created via an "anchor" and then a blank link to a unique ID...
                            XmlElement aliasesElement = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasesElement, MifWifConstants.m_DefaultNameSpace);
                            XmlElement alias = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasElement, MifWifConstants.m_DefaultNameSpace);
                            alias.SetAttribute(MifWifConstants.m_ValueAttribute, argument);
                            alias.SetAttribute("qualifier", MifWifConstants.m_FrameInfoNameSpace, string.Empty);
                            alias.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, paramObjectType);
                            // FM 8.0 Object-Classic does not have unique IDs, skip if no unique ID
                            if (paramUniqueID.Length > 0) {
                                alias.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, paramUniqueID);
                            }
                            if (paramMTypeName.Length > 0) {
                                alias.SetAttribute("MTypeName", MifWifConstants.m_FrameInfoNameSpace, paramMTypeName);
                            }
                            aliasesElement.AppendChild(alias);
                            if (paramInsertAfterElement != null && paramInsertAfterElement != paramParentNode) {
                                paramParentNode.InsertAfter(aliasesElement, paramInsertAfterElement);
                            } else {
                                paramParentNode.AppendChild(aliasesElement);
                            }
                            break;
                        }
                    case "gotolink": {
                            // Link to a paragraph in another topic/anchor via fileName#anchorID
                            string url = string.Empty, anchor = string.Empty, anchorQualifier = string.Empty;
                            // Example: 'other.fm:Intro' gives a url resolved from other.fm against
                            // the source file and the anchor Intro. Text with no colon is used
                            // whole as the anchor, with no url. Colon-separated parts after the
                            // second are ignored.
                            string[] bits = argument.Split(':');
                            if (bits.Length > 1) {
                                url = ResolveRelativePath(bits[0]);
                                anchorQualifier = string.Empty;
                                anchor = anchorQualifier + bits[1];
                            } else {
                                anchor = argument;
                            }
                            // When this parent already holds a link, the insert point and the
                            // siblings after it move into a copy of the parent, and the new link
                            // goes there.
                            if (paramLinkContextDefined.ContainsKey(paramParentNode)) {
                                paramParentNode = SplitOnNode(paramParentNode, paramInsertAfterElement);
                            }
                            InsertLinkElement(paramParentNode, paramInsertAfterElement, url, anchor, string.Empty, paramObjectType, paramMTypeName, paramUniqueID);
                            // Records the parent that actually received the link, which after a
                            // split is the new copy.
                            paramLinkContextDefined.Add(paramParentNode, true);
                            break;
                        }
                    case "openfile": {
                            // Link to another FM file, resolve it relative to our file
                            string url = string.Empty;
                            // The whole argument is the file path; no anchor is produced.
                            url = ResolveRelativePath(argument);
                            if (paramLinkContextDefined.ContainsKey(paramParentNode)) {
                                paramParentNode = SplitOnNode(paramParentNode, paramInsertAfterElement);
                            }
                            InsertLinkElement(paramParentNode, paramInsertAfterElement, url, string.Empty, string.Empty, paramObjectType, paramMTypeName, paramUniqueID);
                            paramLinkContextDefined.Add(paramParentNode, true);
                            break;
                        }
                    case "url": {
                            // Link to a URL, which uses fileName#anchorID or just fileName
                            string url = string.Empty, anchor = string.Empty, anchorQualifier = string.Empty;
                            // Example: 'site/page.html#top' gives url site/page.html and anchor
                            // top. The url is used as written and is not resolved against the
                            // source file.
                            string[] bits = argument.Split('#');
                            if (bits.Length > 1) {
                                url = bits[0];
                                anchorQualifier = string.Empty;
                                anchor = anchorQualifier + bits[1];
                            } else {
                                url = argument;
                            }
                            if (paramLinkContextDefined.ContainsKey(paramParentNode)) {
                                paramParentNode = SplitOnNode(paramParentNode, paramInsertAfterElement);
                            }
                            InsertLinkElement(paramParentNode, paramInsertAfterElement, url, anchor, anchorQualifier, paramObjectType, paramMTypeName, paramUniqueID);
                            paramLinkContextDefined.Add(paramParentNode, true);
                            break;
                        }
                    case "gotoobjectid": {
                            // Link to an object, like a map ID, in a map file/branch/context.  Uses mapFile:mapType id
                            string[] bits = argument.Split(':');
                            if (bits.Length == 0) { break; } // ignore what may be a malformed gotoobjectid
                            string url = string.Empty, anchor = string.Empty, anchorQualifier = string.Empty;
                            // Example: 'map.fm:2 123' resolves map.fm as the url and, because the
                            // type part is 2, uses anchor 123 with no qualifier. 'map.fm:5 abc'
                            // gives qualifier 5fm and anchor 5fmabc. An id part without a second
                            // space-separated token leaves the anchor empty.
                            string file = bits[0];
                            if (file.Length > 0) {
                                url = ResolveRelativePath(file);
                            }
                            if (bits.Length > 1) {
                                string idMap = bits[1];
                                bits = idMap.Split(' ');
                                if (bits.Length > 1 && !string.IsNullOrEmpty(bits[1])) {
                                    if (string.Compare(bits[0], "2", StringComparison.Ordinal) == 0) {
                                        anchorQualifier = string.Empty;
                                    } else {
                                        anchorQualifier = bits[0] + "fm";
                                    }
                                    anchor = anchorQualifier + bits[1];
                                }
                            }
                       
                           if (paramLinkContextDefined.ContainsKey(paramParentNode)) {
                                paramParentNode = SplitOnNode(paramParentNode, paramInsertAfterElement);
                            }

                            InsertLinkElement(paramParentNode, paramInsertAfterElement, url, anchor, anchorQualifier, paramObjectType, paramMTypeName, paramUniqueID);
                            paramLinkContextDefined.Add(paramParentNode, true);
                        }
                        break;
                    default:
                        // Don't handle the link tokens, because there isn't enough information yet.
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the marker's optional Unique and MTypeName values, which default to empty strings. It
    /// passes the MText value to ProcessHypertextMessage with the marker's parent as container and
    /// the marker as insert point. A marker with no MText, or an empty one, produces nothing.
    /// </summary>
    private void ProcessHypertextMarker(Dictionary<XmlNode, bool> linkContextDefined, XmlElement markerNode) {
        XmlElement markerParentNode = markerNode.ParentNode as XmlElement;
        if (markerParentNode != null) {
            XmlElement uniqueIDElement = markerNode.SelectSingleNode("wwmif:Unique", MifWifConstants.sm_NamespaceManager) as XmlElement;
            string uniqueID;
            if (uniqueIDElement != null) {
                uniqueID = uniqueIDElement.GetAttribute(MifWifConstants.m_ValueAttribute);
            } else {
                uniqueID = string.Empty;
            }
            XmlElement markerTypeNameElement = markerNode.SelectSingleNode("wwmif:MTypeName", MifWifConstants.sm_NamespaceManager) as XmlElement;
            string markerTypeName;
            if (markerTypeNameElement != null) {
                markerTypeName = markerTypeNameElement.GetAttribute(MifWifConstants.m_ValueAttribute);
            } else {
                markerTypeName = string.Empty;
            }

            XmlElement markerTextValueNode = markerNode.SelectSingleNode("wwmif:MText", MifWifConstants.sm_NamespaceManager) as XmlElement;
            if (markerTextValueNode != null) {
                string markerValue = markerTextValueNode.GetAttribute(MifWifConstants.m_ValueAttribute);
                if (markerValue != string.Empty) {
                    ProcessHypertextMessage(linkContextDefined, markerNode.ParentNode, markerNode, markerValue, "Marker", markerTypeName, uniqueID);
                }
            }
        }
    }

	/// <summary>
	/// Adds an Aliases element right after the marker, holding an Alias whose value is the MText
	/// prefixed with Xfm, with qualifier Xfm and object type Marker. Unique and MTypeName are
	/// copied when present. A missing or empty MText adds nothing.
	/// </summary>
	private void ProcessXRefMarker(XmlElement markerNode) {
		XmlElement markerParentNode = markerNode.ParentNode as XmlElement;
		if (markerParentNode != null) {
		  XmlElement markerTextValueNode = markerNode.SelectSingleNode("wwmif:MText", MifWifConstants.sm_NamespaceManager) as XmlElement;
		  if(markerTextValueNode != null) {
			string markerValue = markerTextValueNode.GetAttribute(MifWifConstants.m_ValueAttribute);
			if (markerValue != string.Empty) {
				XmlElement aliasesElement = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasesElement, MifWifConstants.m_DefaultNameSpace);
				XmlElement alias = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasElement, MifWifConstants.m_DefaultNameSpace);
				alias.SetAttribute(MifWifConstants.m_ValueAttribute, "Xfm" + markerValue);
				alias.SetAttribute("qualifier", MifWifConstants.m_FrameInfoNameSpace, "Xfm");
				// Set the object type attribute to 'Marker'.
				alias.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace,"Marker");

				// If possible set the unique attribute if it exists. FM 8.0 Obj-classic does not have a unique value
				XmlElement uniqueElement = markerNode.SelectSingleNode("wwmif:Unique", MifWifConstants.sm_NamespaceManager) as XmlElement;
				if (uniqueElement != null) {
					alias.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, uniqueElement.GetAttribute(MifWifConstants.m_ValueAttribute));
				}

				// If possible set the marker type name attribute if it exists.
				XmlElement markerTypeNameElement = markerNode.SelectSingleNode("wwmif:MTypeName", MifWifConstants.sm_NamespaceManager) as XmlElement;
				if (markerTypeNameElement != null) {
					alias.SetAttribute("MTypeName", MifWifConstants.m_FrameInfoNameSpace, markerTypeNameElement.GetAttribute(MifWifConstants.m_ValueAttribute));
				}

				aliasesElement.AppendChild(alias);
				markerParentNode.InsertAfter(aliasesElement, markerNode);
				}
			}
		}
	}

	/// <summary>
	/// Adds an Alias built from the marker's Unique value with the prefix 1fm, placed right after
	/// the marker; markers without a non-empty Unique get none. UpdateMarkers calls this for every
	/// marker, so a cross-reference marker can end up with two Aliases elements.
	/// </summary>
	private void ProcessUniqueID(XmlElement markerNode) {
		XmlElement markerParentNode = markerNode.ParentNode as XmlElement;
		if(markerParentNode != null) {
		  XmlElement uniqueIDNode = markerNode.SelectSingleNode("wwmif:Unique", MifWifConstants.sm_NamespaceManager) as XmlElement;
		  if(uniqueIDNode != null) {
			string uniqueID = uniqueIDNode.GetAttribute(MifWifConstants.m_ValueAttribute);
			if (uniqueID != string.Empty) {
				XmlElement aliasesElement = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasesElement, MifWifConstants.m_DefaultNameSpace);
				XmlElement alias = m_MifXmlDocument.CreateElement(string.Empty, MifWifConstants.m_AliasElement, MifWifConstants.m_DefaultNameSpace);
				alias.SetAttribute(MifWifConstants.m_ValueAttribute, "1fm" + uniqueID);
				alias.SetAttribute("qualifier", MifWifConstants.m_FrameInfoNameSpace, "1fm");
				alias.SetAttribute("ObjectType", MifWifConstants.m_FrameInfoNameSpace, "Marker");
				alias.SetAttribute("Unique", MifWifConstants.m_FrameInfoNameSpace, uniqueID);

				// If possible set the marker type name attribute if it exists.
				XmlElement markerTypeNameElement = markerNode.SelectSingleNode("wwmif:MTypeName", MifWifConstants.sm_NamespaceManager) as XmlElement;
				if (markerTypeNameElement != null) {
					alias.SetAttribute("MTypeName", MifWifConstants.m_FrameInfoNameSpace, markerTypeNameElement.GetAttribute(MifWifConstants.m_ValueAttribute));
				}

				aliasesElement.AppendChild(alias);
				markerParentNode.InsertAfter(aliasesElement, markerNode);
				}
			}
		}
	}

	/// <summary>
	/// Resolves a MIF color tag to CMYK percentages. A catalog color is used directly, unless it is
	/// a tint: then its base color is resolved recursively and each component multiplied by the
	/// tint percentage over 100. A tag missing from the catalog is matched against the RGB
	/// color-name pattern and converted from its red, green and blue groups. Anything else,
	/// including a null tag or no catalog, leaves all four at 0, which GetRgbColor turns into
	/// #ffffff.
	/// </summary>
	private void GetMIFColorAsCMYKComponents(string mifColor, out float cyan, out float magenta, out float yellow, out float black) {
		cyan = 0;
		magenta = 0;
		yellow = 0;
		black = 0;

		if (mifColor != null && mifColor != string.Empty && m_ColorCatalog != null) {
			Color.Color cmykColor = m_ColorCatalog.GetColor(mifColor);
			if (cmykColor == null) {
				Match match = MifWifConstants.m_RgbColorNameEx.Match(mifColor);
				if (match.Success) {
					// Each group is read as an integer; RGBToCMYK clamps the values to the 0 to
					// 255 range.
					int red = FrameUtils.StringToInt32(match.Groups["red"].Value);
					int green = FrameUtils.StringToInt32(match.Groups["green"].Value);
					int blue = FrameUtils.StringToInt32(match.Groups["blue"].Value);
					RGBToCMYK(red, green, blue, out cyan, out magenta, out yellow, out black);
				}
			} else {
				if (!String.IsNullOrEmpty(cmykColor.ColorTintBaseColor)) {
					GetMIFColorAsCMYKComponents(cmykColor.ColorTintBaseColor, out cyan, out magenta, out yellow, out black);
					float percentage = cmykColor.ColorTintPercentage/100;
					cyan = cyan*percentage;
					magenta = magenta*percentage;
					yellow = yellow*percentage;
					black = black*percentage;
				} else {
					cyan = cmykColor.ColorCyan;
					magenta = cmykColor.ColorMagenta;
					yellow = cmykColor.ColorYellow;
					black = cmykColor.ColorBlack;
				}
			}
		}
	}

	/// <summary>
	/// Chains both steps: the color tag goes to CMYK and then to #rrggbb, and the fill adjustment
	/// follows. Fill 0 keeps the color, written in uppercase hex, and fill 7 gives #FFFFFF. Fill 15
	/// gives none when the color matches the RGB pattern.
	/// </summary>
	private string GetRgbColor(int fill, string mifColor) {
		string result;
		float cyan, magenta, yellow, black;
		GetMIFColorAsCMYKComponents(mifColor, out cyan, out magenta, out yellow, out black);
		string rgbColor = GetRgbColor(cyan, magenta, yellow, black);
		result = GetRgbFillValue(fill, rgbColor);

		return result;
	}

    // Static use only!
	private static string GetRgbColor(float cyan, float magenta, float yellow, float black) {
		StringBuilder sb = new StringBuilder("#");
		sb.Append(string.Format("{0:x2}", (uint)CMYKComponentToRGBComponent(cyan, black)));
		sb.Append(string.Format("{0:x2}", (uint)CMYKComponentToRGBComponent(magenta, black)));
		sb.Append(string.Format("{0:x2}", (uint)CMYKComponentToRGBComponent(yellow, black)));
		return sb.ToString();
	}

    // Static use only!
	private static float RGBIntToFloat(int component) {
		// RGB values range from 0-255
		float result;
		// Clamps out-of-range input: -5 gives 0, 300 gives 1, and 51 gives 0.2.
		if (component < 0) {
			result = 0;
		} else if (component > 255) {
			result = 1;
		} else {
			result = (float)component / 255;
		}
        return result;
	}

    // Static use only!
	private static float Minimum(float alpha, float beta) {
		float result = alpha;
		if (beta < alpha) {
			result = beta;
		}
		return result;
	}

    // Static use only!
    private static void RGBToCMYK(int red, int green, int blue, out float cyan, out float magenta, out float yellow, out float black) {
        // K is the smallest of 1 − R, 1 − G and 1 − B. Each of C, M and Y is then (1 − channel −
        // K) / (1 − K), and all four are scaled to percentages. For example, 255, 0, 0 gives K 0,
        // C 0, M 100, Y 100, which GetRgbColor maps back to #ff0000.
        float normRed = RGBIntToFloat(red );
        float normGreen = RGBIntToFloat(green );
        float normBlue = RGBIntToFloat(blue );

        black = 1.0f;

        // Calculate black value.
        black = Minimum( black, 1.0f - normRed );
        black = Minimum( black, 1.0f - normGreen );
        black = Minimum( black, 1.0f - normBlue );

        // Calculate CMY based on black value.
        cyan = ( 1.0f - normRed - black ) / ( 1.0f - black );
        magenta = ( 1.0f - normGreen - black ) / ( 1.0f - black );
        yellow = ( 1.0f - normBlue - black ) / ( 1.0f - black );

        cyan = cyan * 100.0f;
        magenta = magenta * 100.0f;
        yellow = yellow * 100.0f;
        black = black * 100.0f;
    }

    // Static use only!
	private static uint CMYKComponentToRGBComponent(float cmy_component, float k_component) {
		// A value that does not fit a uint, such as the negative result of a percentage above 100,
		// throws inside checked and is caught, which yields 0.
		uint result = 0;
		try{
			float rgbComponent = 255.0f * (1.0f - cmy_component / 100.0f) * (1.0f - k_component / 100.0f);
			result = checked((uint)rgbComponent);
		} catch {
		}
		return result;
	}

    // Static use only!
	private static string GetRgbFillValue(int fillValue, string rgbValue) {
		// The result stays none only when the fill is 15 and the color matches m_RgbRegEx.
		// Otherwise the string is parsed two hex digits per channel, each channel is blended
		// toward white by the fill percentage, and the result is written as uppercase hex. For
		// example, #000000 with fill 3 (half) gives 0.5 × 0 + 0.5 × 255 = 127.5, rounded to 128,
		// so #808080.
		string result = "none";

		// No fill == 15 and transparent.
		if (fillValue != 15 || !MifWifConstants.m_RgbRegEx.IsMatch(rgbValue)) {
			// Parse 2 hex digits at a time and convert them to their equivalent
			string rgbRed = rgbValue.Substring(1, 2);
			string rgbGreen = rgbValue.Substring(3, 2);
			string rgbBlue = rgbValue.Substring(5, 2);
			uint red = 0;
			uint green = 0;
			uint blue = 0;
			// If a channel's hex is invalid, the channels already parsed keep their values and the
			// rest stay 0, so they read as black before the fill is applied.
			try {
				red = Convert.ToUInt32(rgbRed, 16);
				green = Convert.ToUInt32(rgbGreen, 16);
				blue = Convert.ToUInt32(rgbBlue, 16);
			} catch {
			}

			// Convert the Fill code to a percentage
			float fillPercent = GetPercentColorFill(fillValue);

			// Calculate the RGB component values from the Fill percentage.
			uint newRed = AdjustColorComponentByFillPercentage(red, fillPercent);
			uint newGreen = AdjustColorComponentByFillPercentage(green, fillPercent);
			uint newBlue = AdjustColorComponentByFillPercentage(blue, fillPercent);

			// Form the RGB hex string.
			StringBuilder sb = new StringBuilder("#");
			sb.Append(string.Format("{0:x2}", newRed).ToUpper());
			sb.Append(string.Format("{0:x2}", newGreen).ToUpper());
			sb.Append(string.Format("{0:x2}", newBlue).ToUpper());
			result = sb.ToString();
		}

		return result;
	}

    // Static use only!
	private static uint AdjustColorComponentByFillPercentage(uint colorComponent, float fillPercentage) {
		uint computedValue;

		uint newColorComponent = (uint)(colorComponent < 0 ? 0 : (colorComponent > 255) ? 255 : colorComponent);
		float newFillPercentage = fillPercentage < 0 ? 0 : (fillPercentage > 1 ? 1 : fillPercentage);

		// The component is first capped at 255, then blended as fillPercentage × component + (1 −
		// fillPercentage) × 255 and rounded to the nearest whole number, with ties to even. For
		// example, 200 at 0.5 gives 100 + 127.5 = 227.5, which rounds to 228.
		computedValue = Convert.ToUInt32(fillPercentage * newColorComponent + (1-fillPercentage) * 255);

		return computedValue;
	}

    // Static use only!
	private static float GetPercentColorFill(int mifValue) {
		float result;
		// Maps fill codes 0 to 7 onto the share of the color kept: 0 keeps all of it, 3 half and 7
		// none. Any other code, including 15, falls back to half.
		switch (mifValue) {
			case 0:
				result = 1.0f;
				break;
			case 1:
				result = .9f;
				break;
			case 2:
				result = .7f;
				break;
			case 3:
				result = .5f;
				break;
			case 4:
				result = .3f;
				break;
			case 5:
				result = .1f;
				break;
			case 6:
				result = .03f;
				break;
			case 7:
				result = 0.0f;
				break;
			default:
				result = .5f;
				break;
		}
		return result;
	}

    // Static use only!
	private static int RomanNumeralToInteger(string romanNumeral) {
		// Handles the single numerals and the six subtractive pairs without regard to case; any
		// other string, such as IL, returns 0.
		romanNumeral = romanNumeral.ToUpper();
		int result;
		switch (romanNumeral) {
			case "I":
				result = 1;
				break;
			case "IV":
				result = 4;
				break;
			case "V":
				result = 5;
				break;
			case "IX":
				result = 9;
				break;
			case "X":
				result = 10;
				break;
			case "XL":
				result = 40;
				break;
			case "L":
				result = 50;
				break;
			case "XC":
				result = 90;
				break;
			case "C":
				result = 100;
				break;
			case "CD":
				result = 400;
				break;
			case "D":
				result = 500;
				break;
			case "CM":
				result = 900;
				break;
			case "M":
				result = 1000;
				break;
			default:
				result = 0;
				break;
		}
		return result;
	}

    // Static use only!
	private static int AlphaCharacterToInteger(string alphaValue) {
		// Maps A to Z, in either case, onto 1 to 26; any other string, including one of several
		// letters, gives 0.
		alphaValue = alphaValue.ToUpper();
		int result;

		switch (alphaValue) {
			case "A":
				result = 1;
				break;
			case "B":
				result = 2;
				break;
			case "C":
				result = 3;
				break;
			case "D":
				result = 4;
				break;
			case "E":
				result = 5;
				break;
			case "F":
				result = 6;
				break;
			case "G":
				result = 7;
				break;
			case "H":
				result = 8;
				break;
			case "I":
				result = 9;
				break;
			case "J":
				result = 10;
				break;
			case "K":
				result = 11;
				break;
			case "L":
				result = 12;
				break;
			case "M":
				result = 13;
				break;
			case "N":
				result = 14;
				break;
			case "O":
				result = 15;
				break;
			case "P":
				result = 16;
				break;
			case "Q":
				result = 17;
				break;
			case "R":
				result = 18;
				break;
			case "S":
				result = 19;
				break;
			case "T":
				result = 20;
				break;
			case "U":
				result = 21;
				break;
			case "V":
				result = 22;
				break;
			case "W":
				result = 23;
				break;
			case "X":
				result = 24;
				break;
			case "Y":
				result = 25;
				break;
			case "Z":
				result = 26;
				break;
			default:
				result = 0;
				break;
		}
		return result;
	}

	/// <summary>
	/// Does the following steps:
	/// If it's a fully qualified path (C:\...) on the same root as the original file, then the root is removed
	/// from the pathToResolve.
	/// It then makes the path relative to the original file and normalizes out relative path elments (i.e. '..')
	/// </summary>
	private string ResolveRelativePath(string pathToResolve) {
		// The source file comes from marker links and MIF hypertext. It be can fully qualified paths
		// on WIn32 systems. Local paths work best, so remove the root shared with the original file
		// from the source path to shorten the resulting file paths.
		if (System.IO.Path.IsPathRooted(pathToResolve)) {
			// Example: with the original file in C:\proj\, the path C:\docs\a.fm shares the root
			// C:\ (compared without case) and becomes docs\a.fm. It is then combined with C:\proj
			// into C:\proj\docs\a.fm before normalizing. A path on a different root stays
			// absolute, because Path.Combine returns a rooted second argument as it is.
			string sourceFileRoot = FileUtil.GetPathRoot(pathToResolve);
			string originalFileRoot = FileUtil.GetPathRoot(m_OriginalFile);
			if(string.Compare(sourceFileRoot, originalFileRoot, true ) == 0) {
				pathToResolve = pathToResolve.Remove(0, sourceFileRoot.Length);
			}
		}

		string pathToSourceFile = FileUtil.GetDirectoryName(m_OriginalFile);
		string unresolvedPath = Path.Combine( pathToSourceFile, pathToResolve );

		string resolvedPath;
		try {
			// If normalizing fails, the input is returned, possibly without its root, instead of
			// the combined path.
			resolvedPath = FileUtil.GetAbsoluteFrom(unresolvedPath, Environment.CurrentDirectory, FileAttributes.Directory);
		} catch {
			resolvedPath = pathToResolve;
		}

		return resolvedPath;
	}
  }// End of WifDocumentAdapter
}// End of namespace
