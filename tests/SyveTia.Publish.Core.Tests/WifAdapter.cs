/*
 * Implements the tool adapter contract for documents already in WIF form, with real file work only
 * in the steps that generation and preview use. DuplicateDocumentAndApplySettings copies the
 * source to the conversion path, and GenerateXML copies that copy to the WIF path.
 * CreatePreviewImages writes an images list with no entries. Stop sets a flag that Stopped
 * reports. The remaining members return fixed results without reading or writing any file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Tests
{
  // A document adapter for documents that already are WIF (".wifdoc"): the conversion document is
  // a copy of the source and GenerateXML hands that copy on as the WIF. The build puts this
  // assembly in ../Adapters, where ToolFactory looks for adapter libraries; the Word and FrameMaker
  // adapters refuse without a licence key, so generation and preview are tested from behind
  // that check through this one.
  [ToolAdapterExtension(".wifdoc", "WifDocs")]
  public class WifAdapter : IToolAdapter
  {
    /// <summary>
    /// Must stay equal to the extension in the ToolAdapterExtension attribute. The tests build
    /// document names from this constant so that this adapter is the one chosen for them.
    /// </summary>
    public const string Extension = ".wifdoc";

    /// <summary>
    /// Configuration returns this same instance each time, so entries a caller adds persist.
    /// DefaultConfiguration instead returns a new empty dictionary on every call.
    /// </summary>
    readonly Dictionary<string, string> mConfiguration = new Dictionary<string, string>();
    /// <summary>
    /// Set by Stop and never cleared. None of the copy methods check it.
    /// </summary>
    bool mStopped;

    /// <summary>
    /// Both accessors discard the handler, so callers can subscribe but no status update is ever
    /// raised.
    /// </summary>
    public event UpdateStatusEventHandler UpdateStatus { add { } remove { } }

    public string Name { get { return "WIF"; } }
    public string Checksum { get { return "wif-1"; } }
    public bool EvaluationLicense { get { return false; } }
    public bool TemporaryLicense { get { return false; } }
    public Dictionary<string, string> DefaultConfiguration { get { return new Dictionary<string, string>(); } }
    public Dictionary<string, string> Configuration { get { return mConfiguration; } }

    public bool Create(ISyveTiaApplication app, Dictionary<string, string> configuration) { return true; }
    public void Stop() { mStopped = true; }
    public bool Stopped() { return mStopped; }
    public void Dispose() { }

    public DocumentEntry.DocumentType GetDocumentType(IProgress progress, string documentPath) { return DocumentEntry.DocumentType.Normal; }

    /// <summary>
    /// Returns true without filling any list or dictionary, so scans of these documents report no
    /// styles, conditions, variables, markers or cross-references.
    /// </summary>
    public bool GetDocumentComponents(IProgress progress, IList filePathList, IDictionary conditionsHash, IDictionary conditionExpressionsHash, IDictionary variablesHash, IDictionary paragraphStylesHash, IDictionary characterStylesHash, IDictionary tableStylesHash, IDictionary markerTypesHash, IDictionary graphicStylesHash, IDictionary pageStylesHash, IList xrefsList) { return true; }
    public bool GetBookComponents(IProgress progress, string document, IList filesList) { return false; }
    public bool GetFileIncludes(string documentPath, IList includeFiles) { return true; }
    public bool CheckForUniqueId(string filename, string uniqueID) { return false; }
    public void CheckForUniqueIds(Hashtable fileUniqueHash) { }
    public bool ReanchorDiscussion(out string uniquePath, out string uniqueID) { uniquePath = null; uniqueID = null; return false; }
    public bool NavigateDiscussion(string docPath, string uniqueID) { return false; }
    public bool UpdateUniqueIDs(string docPath, Hashtable uniqueIDsHash) { return false; }

    /// <summary>
    /// The variables, conditions, cross-reference formats and type are ignored, so the conversion
    /// document is an exact copy of the source. Overwrite is on, so a later build replaces an
    /// earlier copy.
    /// </summary>
    public bool DuplicateDocumentAndApplySettings(IProgress progress, string documentPath, string duplicateDocumentPath, bool reapplyListTemplates, IDictionary variables, IDictionary conditions, IDictionary conditionExpressions, IList xrefFormats, string type)
    {
      File.Copy(documentPath, duplicateDocumentPath, true);
      return true;
    }

    public bool GenerateXML(IProgress progress, string documentPath, string originalDocumentPath, string xmlPath)
    {
      // Copies documentPath, the conversion copy, rather than originalDocumentPath. Overwrite lets
      // repeated generations reuse the same WIF path.
      File.Copy(documentPath, xmlPath, true);
      return true;
    }

    // The WIF has no pictures: the images info lists none.
    public bool CreatePreviewImages(IProgress ParamProgress, string ParamDocumentPath, string ParamDocumentWIFPath, string ParamPreviewDirectoryPath, string ParamPreviewImagesInfoPath)
    {
      // WriteAllText replaces any earlier info file. Nothing is written to the preview directory.
      File.WriteAllText(ParamPreviewImagesInfoPath, "<Images/>");
      return true;
    }

    /// <summary>
    /// Every PostScript and PDF request is refused, returning false or 0 with no output.
    /// </summary>
    public bool GeneratePostScriptForImage(IProgress progress, Hashtable attributes, string postScriptPath) { return false; }
    public bool GeneratePostScriptForImage(IProgress progress, Hashtable attributes, string postScriptPath, double effectiveWidthPx, double effectiveHeightPx) { return false; }
    public long GeneratePostScriptForPDF(IProgress progress, string originalDocumentPath, string documentPath, int pageNumberOffset, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, string postScriptFilePath) { return 0; }
    public bool GeneratePDF(IProgress progress, string originalDocumentPath, string documentPath, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, string pdfJobSettings, string pdfFilePath) { return false; }
    public bool GeneratePDFWithSaveAs(IProgress progress, string originalDocumentPath, string documentPath, bool singleFile, IDictionary tocStyles, IDictionary projectFiles, string pdfJobSettings, string pdfFilePath) { return false; }
  }
}
