/*
 * Drives publishing for one engine target: it picks the documents to build, converts each one
 * through a tool adapter into a conversion document and a WIF document, then runs each pipeline's
 * XSLT stages over the results with a set of extension objects. A Files index, read from and
 * written back to the target's files-info path, records generated files with their checksums and
 * dependencies. On a rerun, entries that are still valid are copied forward and only changed work
 * is redone. Generate is the entry point: it loads the old index, rebuilds a new one, converts,
 * transforms, then deletes stale outputs or, after an abort, merges the old entries back before
 * saving. State kept between calls is per-thread buffers, a per-thread start date and one shared
 * hash object guarded by a lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO; // For reading and writing files
using System.IO.Compression;
using Org.Mentalis.Utilities;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text; // For character encoding.
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Diagnostics;

using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Logging;
using SyveTia.Common.Windows;
using SyveTia.Common.Util;
using SyveTia.Common;
using SyveTia.Common.Resources;
using SyveTia.Common.Xml.Files;
using SyveTia.Tools;
using SyveTia.Imaging;

using SyveTia.Common.Xsl.Extension;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Engine.Extension;

using SyveTia.Imaging.Xsl.Extension;
using EngineMessages = SyveTia.Publish.Core.Resources.Messages;
using EngineStrings = SyveTia.Publish.Core.Resources.Strings;
using CommonMessages = SyveTia.Common.Resources.Messages;
using CommonStrings = SyveTia.Common.Resources.Strings;
using File = SyveTia.Common.Xml.Files.File;
using Log = SyveTia.Common.Logging.Log;
using Exec = SyveTia.Common.Xsl.Extension.Exec;
using IDepends = SyveTia.Common.Xml.Files.IDepends;
using Depends = SyveTia.Common.Xml.Files.Depends;

using SyveTia.License;

namespace SyveTia.Publish.Core.Engine
{
    using Files = SyveTia.Common.Xml.Files.Files;
   /// <summary>
   /// Holds only static members; every method works on arguments passed in, plus the few static
   /// fields below.
   /// </summary>
   internal class Engine
   {
      #region Constants

      /// <summary>
      /// Public namespace string for a mode; none of the code here reads it.
      /// </summary>
      public static readonly string ModeNameSpace = "urn:SyveTia-Engine-Mode";
      /// <summary>
      /// Type tag of the index entry that records where the index file itself lives. LoadInfo and
      /// Generate compare it against the current path to decide whether the old index can be
      /// reused.
      /// </summary>
      public static readonly string LocationFilesInfoPathType = "location:filesinfopath";
      /// <summary>
      /// Type tag of the index entry that records the output directory. Like the files-info tag, it
      /// is excluded from deletion in TidyFiles and always carried forward by ResetGeneratedFiles.
      /// </summary>
      public static readonly string LocationOutputPathType = "location:outputpath";
      /// <summary>
      /// Type tag for conversion documents. AddDerivedFile adds the source document's includes as
      /// extra dependencies only for entries of this type.
      /// </summary>
      public static readonly string EngineConversionType = "engine:conversion";
      /// <summary>
      /// Type tag for the PDF-variant conversion document that Generate builds when per-document or
      /// per-group PDF output is requested.
      /// </summary>
      public static readonly string EngineConversionPDFType = "engine:conversionpdf";
      /// <summary>
      /// Type tag for WIF documents produced by ActionCreateWIF, or re-registered by Generate when
      /// an earlier WIF is still up to date.
      /// </summary>
      public static readonly string EngineWIFType = "engine:wif";
      /// <summary>
      /// Absolute URI of an empty XML file under the format helpers directory. It is handed to the
      /// ExslDocument extension in ActionTransform.
      /// </summary>
      public static readonly Uri EmptyUri = new Uri(Path.Combine(Format.FormatFactory.HelpersDirectoryPath, "SyveTia", "Xml", "empty.xml"));
      /// <summary>
      /// In evaluation mode, Generate keeps only the first this-many documents and logs an error
      /// for each one it drops.
      /// </summary>
      private static readonly int smEvaluationDocumentLimit = 8; // only generate 8 docs for evaluation
      /// <summary>
      /// Read once when the type initializes, then passed to both the Progress and ExslDocument
      /// extension objects for every transform.
      /// </summary>
      private static readonly long smMemoryThreshold = SystemUtil.ApplicationEngineMemoryThreshold();

      /// <summary>
      /// Standard format names that draw an "unsupported" warning in CheckFormat. The static
      /// constructor fills it; lookups use the dictionary's default ordinal, case-sensitive
      /// comparison.
      /// </summary>
      private static Dictionary<string, bool> smUnsupportedFormats = new Dictionary<string, bool>();
      /// <summary>
      /// Checked by CheckFormat after the unsupported set. The static constructor adds nothing to
      /// it, so it matches only if another member fills it.
      /// </summary>
      private static Dictionary<string, bool> smDeprecatedFormats = new Dictionary<string, bool>();
      #endregion

      #region Private Members
      /// <summary>
      /// Per-thread so that concurrent Generate calls on different threads each hand their own
      /// start time to the DateTimeUtilities extension. The field initializer runs only on the
      /// thread that initializes the type, so other threads see the default DateTime until Generate
      /// assigns it.
      /// </summary>
      [ThreadStatic]
      static private DateTime smGenerationStartDate = new DateTime();
      /// <summary>
      /// Fixed one-element input document for every transform. Stylesheets receive their real data
      /// through the Global* parameters and extension objects, not through this input.
      /// </summary>
      private static readonly string smTransformInput =
           "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
           "<TransformInput />";

      /// <summary>
      /// Asks the license service on each call rather than caching the answer. Generate uses it to
      /// cap the document count, and ActionTransform uses it to turn on the imaging watermark.
      /// </summary>
      private static bool EvaluationOnly()
      {
         return SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().EvaluationOnly();
      }

      /// <summary>
      /// Also asked on each call. ActionTransform uses the result to choose between a working Exec
      /// extension and an ExecDisabled one.
      /// </summary>
      private static bool ExecAllowed()
      {
         return SyveTiaContainerApplication.GetService<ISyveTiaLicensedApplication>().ExecAllowed();
      }
      #endregion

      #region supporting methods
      // For performance, reuse a StringBuilder instance per thread.
      [ThreadStatic]
      private static StringBuilder smProjectAsXPathDocumentBuffer;

      /// <summary>
      /// Lazily creates the calling thread's buffer with an initial capacity of 8192. The caller
      /// must reset Length before use, because the buffer keeps whatever the previous call on this
      /// thread wrote.
      /// </summary>
      private static StringBuilder GetProjectAsXPathDocumentBuffer()
      {
         if (smProjectAsXPathDocumentBuffer == null)
         {
            smProjectAsXPathDocumentBuffer = new StringBuilder(8192);
         }
         return smProjectAsXPathDocumentBuffer;
      }

      /// <summary>
      /// Drops the thread's buffer once it has grown past 8192, so one very large project does not
      /// pin a large buffer to the thread for good. The next Get call then starts again at 8192.
      /// </summary>
      private static void ReturnProjectAsXPathDocumentBuffer()
      {
         if ((smProjectAsXPathDocumentBuffer != null)&&
             (smProjectAsXPathDocumentBuffer.Capacity > 8192))
         {
            smProjectAsXPathDocumentBuffer = null;
         }
      }

      // For performance, reuse a StringBuilder instance per thread.
      [ThreadStatic]
      private static StringBuilder smDocumentCollectionChecksumBuffer;

      /// <summary>
      /// Same lazy per-thread pattern as the project buffer, used only by
      /// GetDocumentCollectionChecksum. The caller must clear Length first.
      /// </summary>
      private static StringBuilder GetDocumentCollectionChecksumBuffer()
      {
         if (smDocumentCollectionChecksumBuffer == null)
         {
            smDocumentCollectionChecksumBuffer = new StringBuilder(8192);
         }
         return smDocumentCollectionChecksumBuffer;
      }

      /// <summary>
      /// Releases the checksum buffer when it has grown beyond its starting 8192 capacity. For
      /// example, a 50,000-character serialization causes the next call to allocate a fresh buffer.
      /// </summary>
      private static void ReturnDocumentCollectionChecksumBuffer()
      {
         if ((smDocumentCollectionChecksumBuffer != null) &&
             (smDocumentCollectionChecksumBuffer.Capacity > 8192))
         {
            smDocumentCollectionChecksumBuffer = null;
         }
      }


      #endregion

      /// <summary>
      /// Serializes the project into the thread's reusable buffer, then parses that text into a
      /// read-only XPathDocument. The result becomes the GlobalProject parameter for every stage in
      /// Generate. Because the buffer is reused, the string must be fully read before
      /// ReturnProjectAsXPathDocumentBuffer can discard it.
      /// </summary>
      public static XPathDocument GetProjectAsXPathDocument(Project.Project project, FormatTarget formatTarget)
      {
         XPathDocument xPathDocument = null;

         StringBuilder buffer = GetProjectAsXPathDocumentBuffer();
         // The buffer may still hold text from an earlier call on this thread, so it is emptied
         // before the writer appends to it.
         buffer.Length = 0;
         using (StringWriter stringWriter = new StringWriter(buffer))
         {
            XmlTextWriter writer = null;
            try
            {
               // The save settings narrow the serialized project to what this target processes:
               // documents marked as included and to be processed, with empty groups dropped and
               // the given format target used as the filter.
               SaveSettings saveSettings = new SaveSettings();
               saveSettings.SaveAsStationery = false;
               saveSettings.FilterFormatTarget = formatTarget;
               saveSettings.FilterDocumentsByIsIncludedFlag = true;
               saveSettings.FilterDocumentsByProcessFlag = true;
               saveSettings.FilterEmptyGroups = true;
               // Copies all of the project's format targets into the settings, in addition to
               // setting the single filter target.
               saveSettings.Targets.AddRange(project.TargetManager.FormatTargets);
               writer = new XmlTextWriter(stringWriter);

               project.Serialize(writer, saveSettings);

            }
            finally
            {
               if (writer != null)
               {
                  // Closing the XML writer flushes any pending output into the StringWriter.
                  // Without this, buffer.ToString() below could miss the last elements.
                  writer.Close();
               }
            }
         }

         // The XPathDocument is built from a snapshot string of the buffer, so the buffer can be
         // released or reused afterward without affecting the document.
         using (StringReader stringReader = new StringReader(buffer.ToString()))
         {
            xPathDocument = new XPathDocument(stringReader);
         }

         ReturnProjectAsXPathDocumentBuffer();

         return xPathDocument;
      }

      /// <summary>
      /// Asks the tool adapter to rewrite unique IDs inside an existing document. It throws
      /// FileNotFoundException if the path is missing, and CannotUpdateIDsInDocumentException if
      /// the adapter reports failure.
      /// </summary>
      public static void UpdateUniqueIDs(IToolAdapter toolAdapter, string documentPath)
      {
         if (LongPathIO.FileExists(documentPath))
         {
            // this call will fail if the format is not a format that needs to have the ids updated.
            if (!toolAdapter.UpdateUniqueIDs(documentPath, null))
            {
               throw new CannotUpdateIDsInDocumentException(documentPath);
            }
         }
         else
         {
            throw new FileNotFoundException(CommonStrings.FileNotFoundFormat(documentPath), documentPath);
         }
      }

      /// <summary>
      /// Runs after the field initializers, so both dictionaries already exist when the unsupported
      /// names are added. The names must match Format.Info.Name exactly for CheckFormat to find
      /// them.
      /// </summary>
      static Engine()
      {
         smUnsupportedFormats.Add("WinHelp", true);
         smUnsupportedFormats.Add("Microsoft Reader", true);
         smUnsupportedFormats.Add("Palm Reader", true);
         smUnsupportedFormats.Add("Simple HTML", true);
         smUnsupportedFormats.Add("Sun JavaHelp 1.1.3", true);
         smUnsupportedFormats.Add("Wiki - Confluence", true);
         smUnsupportedFormats.Add("Wiki - MediaWiki", true);
         smUnsupportedFormats.Add("Wiki - MoinMoin", true);
         smUnsupportedFormats.Add("XML+XSL", true);
      }

      /// <summary>
      /// Deletes any old preview-info file, then asks the adapter to render preview images into the
      /// same directory as that file. On success it returns a one-entry Files record typed
      /// "preview:images", with a dependency on the conversion document's current checksum. On
      /// failure it throws, unless progress was aborted, in which case the returned collection is
      /// empty.
      /// </summary>
      public static Files ActionCreatePreviewImages(IProgress progress, IToolAdapter toolAdapter, string documentPath, string groupID, string documentID, string conversionDocumentPath, string wifDocumentPath, string previewImagesInfoPath)
      {
         Files files = new Files();

         if (LongPathIO.FileExists(previewImagesInfoPath))
         {
            LongPathIO.DeleteFile(previewImagesInfoPath);
         }
         if (toolAdapter.CreatePreviewImages(progress, conversionDocumentPath, wifDocumentPath, FileUtil.GetDirectoryName(previewImagesInfoPath), previewImagesInfoPath))
         {
            // The entry stores the preview-info file's own checksum and the adapter's checksum.
            // Pipeline, category, use and deploy fields are left empty.
            files.AddFile(
               previewImagesInfoPath,
               string.Empty,
               "preview:images",
               FileUtil.GetChecksum(previewImagesInfoPath),
               string.Empty,
               groupID,
               documentID,
               string.Empty,
               toolAdapter.Checksum,
               string.Empty,
               string.Empty,
               string.Empty);
            files[previewImagesInfoPath].Dependencies.AddDependency(conversionDocumentPath, FileUtil.GetChecksum(conversionDocumentPath), groupID, documentID);
         }
         else
         {
         // check if the action was aborted, in which case apparently the
         // docuement (failed to) generate, but we shouldn't throw an exception
            if (!progress.Abort) // when paused, we don't want an exception
            {
               // Any accumulated progress alerts become the inner exception's message, so the
               // adapter's explanation travels with the thrown
               // PreviewImagesCreationFailedException.
               Exception ex = null;
               if (progress.Alerts.Count > 0)
               {
                  ex = new Exception(progress.AlertsAsString);
               }
               throw new PreviewImagesCreationFailedException(ex, documentPath);
            }
         }
         return files;
      }

      /// <summary>
      /// Registers a file derived from documentPath in the given index. Any existing entry for the
      /// derived path is replaced. The new entry stores the derived file's checksum, the project
      /// and action checksums, and a dependency on the source's current checksum. Generate calls it
      /// both for freshly built files and for files found up to date, so the index always reflects
      /// the checksums on disk at registration time.
      /// </summary>
      private static void AddDerivedFile(Files files, string documentPath, string projectChecksum, string groupID, string documentID, string actionChecksum, string derivedDocumentPath, string derivedFileType)
      {
         // Removing first means a stale entry's dependency list is not kept alongside the new one.
         if (files.Contains(derivedDocumentPath))
         {
            files.RemoveFile(derivedDocumentPath);
         }
         files.AddFile(
            derivedDocumentPath,
            string.Empty,
            derivedFileType,
            FileUtil.GetChecksum(derivedDocumentPath),
            projectChecksum,
            groupID,
            documentID,
            string.Empty,
            actionChecksum,
            string.Empty,
            string.Empty,
            string.Empty);

         IFile file = files[derivedDocumentPath];
         file.Dependencies.AddDependency(
            documentPath,
            FileUtil.GetChecksum(documentPath),
            groupID,
            documentID);

         // Only conversion documents pick up include dependencies; WIF and other derived types
         // depend only on their direct source.
         if (derivedFileType == EngineConversionType)
         {
            // follow up with the includes as well
            List<Project.Project> projects = Project.ProjectManager.Instance.FindProjectsWithDocument(documentPath);
            if (projects.Count > 0)
            {
               Project.Project project = projects[0];
               // Each include path is hashed as a dependency; ActionGetFileIncludes returns an
               // empty list unless the mapped adapter is "Helper Adapter".
               List<string> includes = ActionGetFileIncludes(documentPath, project);
               foreach (string includedDocumentPath in includes)
               {
                  file.Dependencies.AddDependency(
                     includedDocumentPath,
                     FileUtil.GetChecksum(includedDocumentPath),
                     groupID,
                     documentID);
               }
            }
         }
      }

      /// <summary>
      /// Deletes any existing output, then has the tool adapter copy the source document to
      /// conversionDocumentPath, applying variables, conditions, condition expressions and
      /// cross-reference formats. On success the derived file is registered under
      /// conversionDocumentType. On failure any partly written output is removed, and an exception
      /// is thrown unless the real progress was aborted.
      /// </summary>
      public static Files ActionCreateConversionDocument(IProgress progress, IToolAdapter toolAdapter, string documentPath, string projectChecksum, string groupID, string documentID, string conversionDocumentPath, string conversionDocumentType, bool reapplyListTemplates, Hashtable variables, Hashtable conditions, Hashtable conditionalExpressions, ArrayList xrefFormats, string toolAdapterVariant)
      {
         Files files = new Files();

         // Deleting first ensures that any file found at this path afterward was written by this
         // call, which the cleanup below relies on.
         if (LongPathIO.FileExists(conversionDocumentPath))
         {
            LongPathIO.DeleteFile(conversionDocumentPath);
         }
         bool result;
         // The adapter receives a wrapper around progress, while the abort decision below reads
         // the original progress object. This is how a pause is told apart from a genuine failure.
         using (IProgress suppressAbortProgress = new ProgressHideAbort(progress))
         {
             result =
                toolAdapter.DuplicateDocumentAndApplySettings(
                  suppressAbortProgress,
                  documentPath,
                  conversionDocumentPath,
                  reapplyListTemplates,
                  variables,
                  conditions,
                  conditionalExpressions,
                  xrefFormats,
                  toolAdapterVariant);
         }

         if (result)
         {
            // The project checksum passed in is the configuration change-ID string built by
            // UpdateConversionDocument. It is stored on the entry so later UpToDate checks can
            // compare against it.
            AddDerivedFile(files, documentPath, projectChecksum, groupID, documentID, toolAdapter.Checksum, conversionDocumentPath, conversionDocumentType);
         }
         else if (LongPathIO.FileExists(conversionDocumentPath))
         {
         // delete the conversion document if one was created (apparently it was created with errors)
            LongPathIO.DeleteFile(conversionDocumentPath);
         }

         if (!result)
         {
         // check if the action was aborted, in which case apparently the
         // docuement (failed to) convert, but we shouldn't throw an exception
            if (!progress.Abort) // when paused, we don't want an exception
            {
               Exception ex = null;
               if (progress.Alerts.Count > 0)
               {
                  ex = new Exception(progress.AlertsAsString);
               }
               // Carries both the source and the intended output path so the log can name each
               // one.
               throw new CannotDuplicateDocumentAndApplySettingsException(ex, documentPath, conversionDocumentPath);
            }
         }

         return files;
      }

      /// <summary>
      /// Same delete-run-register pattern as conversion: the adapter generates the WIF XML from the
      /// conversion document, with the original document path passed alongside. The WIF entry is
      /// registered with an empty project checksum and a dependency on the conversion document, not
      /// on the original source.
      /// </summary>
      public static Files ActionCreateWIF(IProgress progress, IToolAdapter toolAdapter, string documentPath, string groupID, string documentID, string conversionDocumentPath, string wifDocumentPath)
      {
         Files files = new Files();

         if (LongPathIO.FileExists(wifDocumentPath))
         {
            LongPathIO.DeleteFile(wifDocumentPath);
         }
         bool result;
         using (IProgress suppressAbortProgress = new ProgressHideAbort(progress))
         {
             // The original documentPath is passed alongside the conversion file; only
             // conversionDocumentPath becomes the recorded dependency.
             result = toolAdapter.GenerateXML(suppressAbortProgress, conversionDocumentPath, documentPath, wifDocumentPath);
         }

         if (result)
         {
            // Passing conversionDocumentPath as the source makes the WIF's freshness depend on the
            // conversion document's checksum.
            AddDerivedFile(files, conversionDocumentPath, string.Empty, groupID, documentID, toolAdapter.Checksum, wifDocumentPath, EngineWIFType);
         }
         else
         {
         // check if the action was aborted, in which case apparently the
         // docuement (failed to) generate, but we shouldn't throw an exception
            if (!progress.Abort) // when paused, we don't want an exception
            {
               Exception ex = null;
               if (progress.Alerts.Count > 0)
               {
                  ex = new Exception(progress.AlertsAsString);
               }
               throw new WIFDocumentCreationFailedException(ex, wifDocumentPath, documentPath);
            }
         }
         return files;
      }

      /// <summary>
      /// Runs one XSLT stage: it loads the named transform, wires up parameters and extension
      /// objects, executes it on a fixed dummy input, and parses the stylesheet's output as a Files
      /// list of what it produced. It returns an empty collection when the transform manager has no
      /// transform for the path. Generate merges the result into both the generated and input
      /// indexes.
      /// </summary>
      public static Files ActionTransform(
         IProgress progress,
         Extension.Project projectExtension,
         Extension.Adapter adapterExtension,
         StageInfo previousStageInfoExtension,
         StageInfo stageInfoExtension,
         Extension.Environment environmentExtension,
         XPathDocument projectXPathDocument,
         string pipelineName,
         ITransformManager transformManager,
         string transformPath,
         Files inputFiles,
         Files generatedFiles,
         Files previousGeneratedFiles,
         Hashtable parameters)
      {
         Files files = new Files();

         ITransform transform = transformManager.GetTransform(transformPath);
         if (transform != null)
         {
            // Update is called before the transform is used, matching what
            // PreflightPipelinesAndStages does ahead of time for every stage.
            transform.Update();
            // The Progress extension is disposed when the stage ends. It receives the memory
            // threshold plus both stage-info objects, which the retry logic in Generate compares
            // afterward.
            using (SyveTia.Common.Xsl.Extension.Progress progressExtension = new SyveTia.Common.Xsl.Extension.Progress(progress, smMemoryThreshold, true, previousStageInfoExtension, stageInfoExtension))
            {
               XsltArgumentList xsltArgumentList = new XsltArgumentList();
               // determine if this is an evaluation run
               var evaluationOnly = EvaluationOnly();

               // This navigator is built once and shared by GlobalFiles and the Imaging extension,
               // so both see the same snapshot of generated files taken at the start of the stage.
               XPathDocument generatedFilesXPathDocument = generatedFiles.SerializeToXPathDocument();
               // GlobalInput holds only files produced during the current run, while GlobalFiles
               // holds the whole carried-forward index for the target.
               xsltArgumentList.AddParam("GlobalInput", "", inputFiles.SerializeToXPathDocument().CreateNavigator().Select("/"));
               xsltArgumentList.AddParam("GlobalPipelineName", "", pipelineName);
               xsltArgumentList.AddParam("GlobalProject", "", projectXPathDocument.CreateNavigator().Select("/"));
               xsltArgumentList.AddParam("GlobalFiles", "", generatedFilesXPathDocument.CreateNavigator().Select("/"));

               // Every stage parameter is passed as a string under an empty namespace URI, so each
               // value must be non-null for ToString to succeed.
               if (parameters != null)
               {
                  foreach (string key in parameters.Keys)
                  {
                     xsltArgumentList.AddParam(key.ToString(), "", parameters[key].ToString());
                  }
               }

               long projectDocumentsCount = projectExtension.GetProjectDocumentsCount();
               // The Exec timeout grows by 300 per project document plus a base of 300. For
               // example, 10 documents give 10 * 5 * 60 + 300 = 3300.
               long timeout = ((projectDocumentsCount * 5) * 60) + 300;
               // Both variants take the same arguments, so stylesheets call the same namespace
               // whether or not the license permits running external programs.
               Exec execExtension;
               if (ExecAllowed())
               {
                  execExtension = new Exec(progress, projectExtension.GetTargetOutputDirectoryPath(), projectExtension.GetTargetLogDirectoryPath(), timeout);
               }
               else
               {
                  execExtension = new ExecDisabled(progress, projectExtension.GetTargetOutputDirectoryPath(), projectExtension.GetTargetLogDirectoryPath(), timeout);
               }
               // get license file watermark state, so it can be set in the imaging extension
               var displayWatermark = evaluationOnly;
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Progress.NameSpace, progressExtension);
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Log.NameSpace, new SyveTia.Common.Xsl.Extension.Log());
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Files.NameSpace, new SyveTia.Common.Xsl.Extension.Files(generatedFiles, previousGeneratedFiles));
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.FileSystem.NameSpace, new SyveTia.Common.Xsl.Extension.FileSystem());
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Fonts.NameSpace, new SyveTia.Common.Xsl.Extension.Fonts());
               // The URI and ExslDocument extensions both cast the transform's resolver to
               // ExtendedUrlResolver, so a transform must supply that resolver type.
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.URI.NameSpace, new SyveTia.Common.Xsl.Extension.URI((ExtendedUrlResolver) 
                  transform.Resolver));
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.StringUtilities.NameSpace, SyveTia.Common.Xsl.Extension.StringUtilities.Singleton);
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.Units.NameSpace, SyveTia.Common.Xsl.Extension.Units.Singleton);
               xsltArgumentList.AddExtensionObject(Extension.Project.NameSpace, projectExtension);
               xsltArgumentList.AddExtensionObject(Extension.Adapter.NameSpace, adapterExtension);
               xsltArgumentList.AddExtensionObject(StageInfo.NameSpace, stageInfoExtension);
               xsltArgumentList.AddExtensionObject(SyveTia.Imaging.Xsl.Extension.Imaging.NameSpace, new SyveTia.Imaging.Xsl.Extension.Imaging(generatedFilesXPathDocument, displayWatermark));
               xsltArgumentList.AddExtensionObject(
                   ExslDocument.NameSpace,
                   new ExslDocument(projectExtension.GetProjectDataDirectoryPath(), (ExtendedUrlResolver)transform.Resolver, EmptyUri, smMemoryThreshold));
               xsltArgumentList.AddExtensionObject(Exec.NameSpace, execExtension);
               xsltArgumentList.AddExtensionObject(MultiSearchReplaceExtension.NameSpace, new MultiSearchReplaceExtension());
               xsltArgumentList.AddExtensionObject(NodeSet.NameSpace, new NodeSet());
               xsltArgumentList.AddExtensionObject(Extension.Environment.NameSpace, environmentExtension);
               xsltArgumentList.AddExtensionObject(ZipExtension.NameSpace, new ZipExtension());
               // ExecPython is built from the Exec object just registered, and Sass from
               // ExecPython. These registrations must stay in this order, or the lookups return
               // null.
               xsltArgumentList.AddExtensionObject(ExecPython.NameSpace, new ExecPython((Exec)xsltArgumentList.GetExtensionObject(Exec.NameSpace), transformManager.UriMapper));
               xsltArgumentList.AddExtensionObject(Sass.NameSpace, new Sass((ExecPython)xsltArgumentList.GetExtensionObject(ExecPython.NameSpace)));

               // Every stage of one Generate run receives the same start date, taken from the
               // per-thread field that Generate sets.
               xsltArgumentList.AddExtensionObject(SyveTia.Common.Xsl.Extension.DateTimeUtilities.NameSpace,
                   new SyveTia.Common.Xsl.Extension.DateTimeUtilities(smGenerationStartDate));

               // The lock serializes executions that share the same transform instance, since the
               // same transform object is held by the manager across calls.
               lock (transform.SyncRoot)
               {
                  try
                  {
                     // note: to improve performance, output the results to a file
                     // instead of loading them all in memory just to build a Files instance
                     string outputFilesPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
                     using (StringReader stringReader = new StringReader(smTransformInput))
                     {
                        using (XmlTextReader xmlTextReader = new XmlTextReader(stringReader))
                        {
                           // Output goes to a unique temp file in UTF-16. It is read back with the
                           // same encoding, so the two encodings must stay matched.
                           using (StreamWriter streamWriter = new StreamWriter(outputFilesPath, false, Encoding.Unicode, 8192))
                           {
                              transform.Execute(xmlTextReader, xsltArgumentList, streamWriter);
                           }
                        }
                     }

                     using (StreamReader streamReader = new StreamReader(outputFilesPath, Encoding.Unicode, false, 8192))
                     {
                        // The stylesheet output is expected to be a serialized Files list. A stage
                        // whose output is not in that form fails here, and Generate logs it as a
                        // stage failure.
                        files.Read(streamReader);
                     }
                     LongPathIO.DeleteFile(outputFilesPath);
                  }
                  catch
                  {
                     throw;
                  }
               }
               xsltArgumentList = null;
            }
         }
         return files;
      }

      /// <summary>
      /// Returns the paths of files that documentPath includes, as reported by the tool adapter
      /// mapped to its extension. Only the "Helper Adapter" is asked; any other mapping yields an
      /// empty list. The adapter cache is disposed before returning.
      /// </summary>
      public static List<string> ActionGetFileIncludes(string documentPath, Project.Project project)
      {
         List<string> includedFilePaths = new List<string>();

         using (ToolAdapterCache toolAdapterCache = new ToolAdapterCache())
         {
            string documentExtension = Path.GetExtension(documentPath);
            // The mapping is looked up by extension including the dot, for example ".md", exactly
            // as Path.GetExtension returns it.
            string toolAdapterName = project.FileMappingManager.GetToolAdapterName(documentExtension);
            if (toolAdapterName == "Helper Adapter")
            {
               toolAdapterCache.GetAdapter(toolAdapterName, project.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName)).GetFileIncludes(documentPath, includedFilePaths);
            }
         }
         return includedFilePaths;
      }

      /// <summary>
      /// Returns true only when the index has an entry at this path whose Type equals the given
      /// tag. A missing entry, or an entry of another type, counts as changed.
      /// </summary>
      private static bool LocationUnchanged(Files files, string path, string type)
      {
         bool result = false;

         IFile file = null;
         if (files.Contains(path))
         {
         // if the file has the correct data/type, it was already added on an
         // earlier run of preflight, so don't add it again.
            file = files[path];
         }
         if ((file != null) && (file.Type.Equals(type)))
         {
            result = true;
         }

         return result;
      }

      /// <summary>
      /// Fills files from the saved index. It is first cleared, so the caller's collection never
      /// mixes runs. An unreadable index is logged as a warning and treated as empty, while
      /// out-of-memory is rethrown. If either recorded location differs from the paths passed in,
      /// the whole index is discarded and only the two location entries remain. For example, moving
      /// the output directory makes every document look unbuilt.
      /// </summary>
      public static void LoadInfo(Project.Project project, string filesInfoPath, string outputPath, Files files)
      {
         files.Clear();

         if (LongPathIO.FileExists(filesInfoPath))
         {
            try
            {
               // FileMode.Open only opens an existing file; the existence check above keeps a
               // missing index from reaching this line.
               using (FileStream fileStream = new FileStream(filesInfoPath, FileMode.Open))
               {
                  using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                  {
                     files.Read(streamReader);
                  }
               }
            }
            catch (OutOfMemoryException)
            {
               Log.User.Error(EngineMessages.OutOfMemory);
               throw;
            }
            catch (Exception ex) // if something went wrong when trying to deserialize the info, table of contents, or index delete the files file and its contents but not the directory
            {
               Log.User.Warn(EngineMessages.UnableToReadGeneratedFilesInfoFormat(filesInfoPath, project.Name));
               // Walks the whole inner-exception chain so each nested message is logged on its own
               // line.
               while (ex != null)
               {
                  Log.User.Warn(ex.Message);
                  ex = ex.InnerException;
               }
               // Clears again because Read may have added part of the entries before it failed.
               files.Clear();
            }
         }

         // Checks both locations; the short-circuit OR still leads to the same reset whichever one
         // differs.
         if ((!LocationUnchanged(files, filesInfoPath, LocationFilesInfoPathType)) ||
             (!LocationUnchanged(files, outputPath, LocationOutputPathType)))
         {
            files.Clear();
            // Location entries carry only a path and a type; all checksum and ID fields are empty.
            files.AddFile(filesInfoPath, string.Empty, LocationFilesInfoPathType, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            files.AddFile(outputPath, string.Empty, LocationOutputPathType, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
         }
      }

      /// <summary>
      /// Writes the index as UTF-8, creating its directory if needed and overwriting any older
      /// file. Failures other than out-of-memory are only logged as warnings, so a generation run
      /// still finishes when the index cannot be saved.
      /// </summary>
      public static void SaveInfo(Project.Project project, string filesInfoPath, Files files)
      {
         try
         {
            string filesInfoDirectoryPath = FileUtil.GetDirectoryName(filesInfoPath);
            if (!LongPathIO.DirectoryExists(filesInfoDirectoryPath))
            {
               LongPathIO.CreateDirectory(filesInfoDirectoryPath);
            }

            // FileMode.Create truncates an existing file, so the saved index holds exactly the
            // entries in files.
            using (FileStream fileStream = new FileStream(filesInfoPath, FileMode.Create))
            {
               using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
               {
                  files.Write(streamWriter);
               }
            }
         }
         catch (OutOfMemoryException)
         {
            Log.User.Error(EngineMessages.OutOfMemory);
            throw;
         }
         catch (Exception ex)
         {
            Log.User.Warn(EngineMessages.UnableToSaveGeneratedFilesInfoFormat(filesInfoPath, project.Path));
            while (ex != null)
            {
               Log.User.Warn(ex.Message);
               ex = ex.InnerException;
            }
         }
      }

      /// <summary>
      /// The hash object is shared across calls. ComputeHash on one instance is not meant for
      /// concurrent use, so each use locks the instance.
      /// </summary>
      private static readonly HashAlgorithm smHashAlgorithm = new SHA1CryptoServiceProvider();

      /// <summary>
      /// Serializes every document in the collection with default save settings into one string,
      /// then hashes its UTF-8 bytes with SHA-1 and returns Base64 text. SHA-1 yields 20 bytes, so
      /// the result is always 28 characters, even for an empty collection. Generate passes this
      /// value into the Project extension for stylesheets.
      /// </summary>
      private static string GetDocumentCollectionChecksum(NodeCollection documentCollection)
      {
         StringBuilder buffer = GetDocumentCollectionChecksumBuffer();
         buffer.Length = 0;

         using (StringWriter stringWriter = new StringWriter(buffer))
         {
            XmlTextWriter writer = null;
            try
            {
               SaveSettings saveSettings = new SaveSettings();

               writer = new XmlTextWriter(stringWriter);
               // Documents are written in collection order, so the same documents in a different
               // order give a different checksum.
               foreach (Document document in documentCollection)
               {
                  ((Document)document).Serialize(writer, saveSettings);
               }
            }
            finally
            {
               if (writer != null)
               {
                  writer.Close();
               }
            }
         }

         byte[] hashBytes = (new UTF8Encoding()).GetBytes(buffer.ToString());
         string checksum;
         // The lock is taken only around ComputeHash; serialization above runs unlocked and uses
         // this thread's own buffer.
         lock (smHashAlgorithm)
         {
            checksum = Convert.ToBase64String(smHashAlgorithm.ComputeHash(hashBytes));
         }

         ReturnDocumentCollectionChecksumBuffer();

         return checksum;
      }

      /// <summary>
      /// Builds this run's starting index by copying over entries from the previous index that are
      /// still valid. A copied entry keeps all its fields and its dependencies that have non-empty
      /// paths. Entries for documents about to be rebuilt, or depending on them, are left out so
      /// their outputs get regenerated. It stops early on abort, leaving generatedFiles partly
      /// filled.
      /// </summary>
      private static void ResetGeneratedFiles(IProgress progress, Project.Project project, FormatTarget formatTarget, NodeCollection documentsToGenerate, PipelinesByDependencies pipelinesByDependencies, Files previousGeneratedFiles, Files generatedFiles)
      {
         generatedFiles.Clear();

         bool isFileInFormat;

         //build up a collection of pipeline names in the format
         Dictionary<string, bool> formatPipelineUnion = new Dictionary<string, bool>(StringComparer.Ordinal);
         // The union lists every pipeline this run will execute; entries from other pipelines are
         // never tied to the current run's work.
         foreach (IPipeline formatPipeline in pipelinesByDependencies)
         {
            formatPipelineUnion[formatPipeline.Name] = true;
         }

         // Membership is judged against the project and this format target, and is consulted only
         // for entries that have both a group ID and a document ID.
         ProjectMembership projectMembership = new ProjectMembership(project, formatTarget);

         foreach (IFile generatedFileInfo in previousGeneratedFiles)
         {
            isFileInFormat = false;
            //always move these forward
            if (generatedFileInfo.Type.Equals(LocationFilesInfoPathType) ||
               generatedFileInfo.Type.Equals(LocationOutputPathType))
            {
               isFileInFormat = true;
            }
            else
            {
            // Simple file path validation.  If csv objects don't have path, checksum, type, etc, then do not add to file info alltogether.
               isFileInFormat = true;

               // The checks run in this order. Empty path drops the entry. A pipeline not run now
               // keeps it. A missing group or document ID drops it. A non-member drops it. A
               // document being rebuilt drops it. Any dependency on such a document drops it. For
               // example, an image whose dependency has a document ID in documentsToGenerate is
               // dropped even though its own document ID is not.
               if (generatedFileInfo.Path.Length == 0) // skip the entire group if a csv has path zero
               {
                  isFileInFormat = false;
               }
               else if (!String.IsNullOrEmpty(generatedFileInfo.Pipeline) && !formatPipelineUnion.ContainsKey(generatedFileInfo.Pipeline)) // files of pipelines outside this format are kept
               {
                  isFileInFormat = true;
               }
               else if (generatedFileInfo.GroupID.Length == 0 || generatedFileInfo.DocumentID.Length == 0) // cannot confirm membership w/o a documentid
               {
                  isFileInFormat = false;
               }
               else if (!projectMembership.Member(generatedFileInfo)) // save as stationary may cause changes to the files.csv
               {
                  isFileInFormat = false;
               }
               else if (documentsToGenerate.ContainsKey(generatedFileInfo.DocumentID))
               {
               // to be ungenerated, so don't copy it
                  isFileInFormat = false;
               }
               else // scan dependancies, make sure no dependency has a docid that is about to be ungenerated, e.g., if document.include.1 changed, for example, then image.bmp.1 shouldn't be copied over
               {
                  // The loop does not stop at the first match; one match is enough, and later
                  // dependencies cannot turn the result back to true.
                  foreach (IDepends dependencyFileInfo in generatedFileInfo.Dependencies)
                  {
                     if (documentsToGenerate.ContainsKey(dependencyFileInfo.DocumentID))
                     {
                    // to be ungenerated, so don't copy it
                        isFileInFormat = false;
                     }
                  }
               }

               if (isFileInFormat)
               {
                  // Even a valid entry is dropped if its file is gone from disk, so a later run
                  // rebuilds it instead of trusting the index.
                  isFileInFormat = LongPathIO.FileExists(generatedFileInfo.Path);
               }
            }

            if (isFileInFormat)
            {
               generatedFiles.AddFile(
                  generatedFileInfo.Path,
                  generatedFileInfo.DisplayName,
                  generatedFileInfo.Type,
                  generatedFileInfo.Checksum,
                  generatedFileInfo.ProjectChecksum,
                  generatedFileInfo.GroupID,
                  generatedFileInfo.DocumentID,
                  generatedFileInfo.Pipeline,
                  generatedFileInfo.ActionChecksum,
                  generatedFileInfo.Category,
                  generatedFileInfo.Use,
                  generatedFileInfo.Deploy);

               IFile file = generatedFiles[generatedFileInfo.Path];

               // add the path's previous dependencies if its not about to be regenerated

               foreach (IDepends dependency in generatedFileInfo.Dependencies)
               {
                  // Empty-path dependencies are skipped so they are not copied into the new index.
                  if (dependency.Path.Length > 0
                     // n.b. the documentidcsv has already been validated above as not being in the documents-to-be-generated collection, so they are not checked here
                     )
                  {
                     file.Dependencies.AddDependency(dependency.Path, dependency.Checksum, dependency.GroupID, dependency.DocumentID);
                  }
               }
            }
            //else do not add the path to the files collection (i.e. all of the above logic is basically to figure out which docs to regenerate)

            if (progress.Abort)
            {
               return;
            }
         }
      }

      /// <summary>
      /// Calls Update on the transform of every stage in every pipeline before any document is
      /// processed, with nested progress steps sized to the pipeline and stage counts. The first
      /// failure to load a transform sets abort instead of throwing, so Generate then skips
      /// document work; the loading problem itself is reported elsewhere.
      /// </summary>
      private static void PreflightPipelinesAndStages(IProgress progressHideAbort, IEngineTarget engineTarget, PipelinesByDependencies pipelinesByDependencies)
      {
         using (progressHideAbort.CreateStep(pipelinesByDependencies.Count))
         {
            foreach (IPipeline pipeline in pipelinesByDependencies)
            {
               // Checked per pipeline as well as per stage, so an abort set while loading one
               // pipeline also skips the remaining pipelines.
               if (progressHideAbort.Abort)
               {
                  return;
               }
               using (progressHideAbort.CreateStep(pipeline.Stages.Count))
               {
                  foreach (IStage action in pipeline.Stages)
                  {
                     using (progressHideAbort.CreateStep(1))
                     {
                        if (progressHideAbort.Abort)
                        {
                           break;
                        }

                        try
                        {
                           ITransform transform = engineTarget.TransformManager.GetTransform(action.Action);
                           if (transform != null)
                           {
                              transform.Update();
                           }
                        }
                        catch
                        {
                        // let the loading problems be alerted on at the time of loading the format
                           progressHideAbort.SetAbort(true);
                           // Break leaves only the current stage loop; the abort check at the top
                           // of the pipeline loop then returns.
                           break;
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Makes sure an up-to-date conversion document exists for one document and records it in
      /// both indexes. If this run's index already has it current, it is only added to inputFiles.
      /// If the previous run's index has it current, it is added to both without reconversion.
      /// Otherwise the adapter rebuilds it. Non-fatal failures are logged as errors and the run
      /// continues; license and out-of-memory errors are rethrown.
      /// </summary>
      private static void UpdateConversionDocument(IProgress progress, IToolAdapter toolAdapter, IEngineTarget engineTarget, Files previousGeneratedFiles, Files generatedFiles, Files inputFiles, Document document, string conversionDocumentPath, string conversionDocumentType, String toolAdapterVariant)
      {
         // add the checksums of various dependancies to build the conversion document's checksum (e.g. make sure if the target or target adapter changes, the document is regenerated)
         String conversionDocumentChecksum = string.Format("{0}:{1}", engineTarget.ConfigurationChangeID, engineTarget.Project.AdapterConfigurations.ChangeID);

         // If the latest conversion document already exists, just reuse it and skip document conversion because it is expensive.
         // The Generated Files Index stores the Configuration Change ID and Checksums for imported documents and tool adapters
         // Did the setting in the config file change between generated files?  Did the adapter plugin change between generated files?
         if (!generatedFiles.Contains(conversionDocumentPath) ||
             !generatedFiles[conversionDocumentPath].UpToDate(conversionDocumentChecksum, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum))
         {

            // If the generated File (this run) is out of date, check the generated file from the last run
            // If that generated file from the last check is up to date, add it to the generated file copy
            // n.b. it looks at conversionDocumentPath, not generatedFiles, because generatedFiles was already proven not to contain this _up to date_ doc, while previousGeneratedFiles still might.
            if (!previousGeneratedFiles.Contains(conversionDocumentPath) ||
                !previousGeneratedFiles[conversionDocumentPath].UpToDate(conversionDocumentChecksum, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum))
            {
               // Actually generate the conversion document
               try
               {
                   // Cross-reference formats are looked up under the adapter name, with " (PDF)"
                   // appended for the PDF variant, so the PDF variant can have its own format
                   // list.
                   string id = toolAdapter.Name;
                   if (toolAdapterVariant.Equals("PDF"))
                   {
                       id = toolAdapter.Name + " (PDF)";
                   }
                  Files partialFiles = Engine.ActionCreateConversionDocument(
                     progress,
                     toolAdapter,
                     document.Path,
                     conversionDocumentChecksum,
                     (document.RootNode as Group).GroupID,
                     document.DocumentID,
                     conversionDocumentPath,
                     conversionDocumentType,
                     false,
                     engineTarget.ConfigurationVariables,
                     engineTarget.ConfigurationConditions,
                     engineTarget.ConfigurationConditionExpressions,
                     engineTarget.GetConfigurationXRefFormats(id),
                     toolAdapterVariant);

                  // Merging into inputFiles makes the new conversion document visible to the
                  // stages through GlobalInput, while generatedFiles keeps it in the saved index.
                  generatedFiles.Merge(partialFiles);
                  inputFiles.Merge(partialFiles);

                  partialFiles = null;
               }
               catch (System.ComponentModel.LicenseException ex)
               {
                  Log.User.Error(ex.Message);
                  throw;
               }
               catch (OutOfMemoryException)
               {
                  Log.User.Error(EngineMessages.OutOfMemory);
                  throw;
               }
               catch (Exception ex)
               {
                  // The exception is not rethrown, so the document is left without a conversion
                  // output. The later WIF step for the same document finds no file and skips it.
                  while (ex != null)
                  {
                     Log.User.Warn(ex.Message);
                     ex = ex.InnerException;
                  }
                  if (toolAdapterVariant.Equals("PDF"))
                  {
                      Log.User.Error(EngineMessages.ConversionPDFOutputMissingFormat(document.Path));
                  }
                  else
                  {
                      Log.User.Error(EngineMessages.ConversionOutputMissingFormat(document.Path));
                  }
               }
            }
            else
            {
               // AddDerivedFile recomputes the checksums from disk, so the reused file is recorded
               // with its current values instead of the copies stored in the old index.
               AddDerivedFile(generatedFiles, document.Path, conversionDocumentChecksum, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, conversionDocumentPath, conversionDocumentType);
               AddDerivedFile(inputFiles, document.Path, conversionDocumentChecksum, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, conversionDocumentPath, conversionDocumentType);
               return;
            }
         }
         else
         {
            // This run's index already holds the file, so only the input set for the current
            // stages needs it.
            AddDerivedFile(inputFiles, document.Path, conversionDocumentChecksum, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, conversionDocumentPath, conversionDocumentType);
         }
      }

      /// <summary>
      /// Delete previously generated files that are no longer generated, then remove directories left empty.
      /// </summary>
      /// <param name="progress"></param>
      /// <param name="previousGeneratedFiles"></param>
      /// <param name="generatedFiles"></param>
      private static void TidyFiles(IProgress progress, Files previousGeneratedFiles, Files generatedFiles)
      {
         // The outer step is split in two: deleting stale files, then removing emptied
         // directories.
         using (progress.CreateStep(2)) // step 1: delete files
         {
         // step 1: delete files
            Hashtable directories;
            using (progress.CreateStep(0))
            {
               directories = new Hashtable();
               // A previous entry counts as stale when the new index lacks its path. The two
               // location entries are never deleted.
               foreach (IFile filesInfo in previousGeneratedFiles)
               {
                  File file = (File)filesInfo;

                  // if the file is not in the new generated files and is not an empty path (type empty path)
                  if (!generatedFiles.Contains(file.Path) &&
                     (!file.Type.Equals(LocationFilesInfoPathType)) &&
                     (!file.Type.Equals(LocationOutputPathType)))
                  {
                     try
                     {
                        if (LongPathIO.FileExists(file.Path))
                        {
                           LongPathIO.DeleteFile(file.Path);
                           // The parent directory of each deleted file is recorded as a candidate
                           // for removal. The Hashtable ignores duplicates, so many files in one
                           // folder give one candidate.
                           directories[FileUtil.GetDirectoryName(file.Path)] = 1;
                        }
                        else if (LongPathIO.DirectoryExists(file.Path))
                        {
                           // An entry that is itself a directory becomes a candidate without being
                           // deleted here; it is removed below only once it is empty.
                           directories[file.Path] = 1;
                        }
                     }
                     catch (OutOfMemoryException)
                     {
                        Log.User.Error(EngineMessages.OutOfMemory);
                        throw;
                     }
                     catch (Exception ex)
                     {
                     // the file could not be deleted so we are left with cruft, but we don't want the engine to stop
                        Log.User.Warn(CommonStrings.DeleteFileFailedFormat(file.Path));
                        while (ex != null)
                        {
                           Log.User.Warn(ex.Message);
                           ex = ex.InnerException;
                        }
                     }
                  }
               }
            }

         // step 2: delete path if it's empty
            IProgressStep cleanDirStep = progress.CreateStep(0);
            try
            {
               string[] directoryPaths = new string[directories.Count];
               directories.Keys.CopyTo(directoryPaths, 0);
               // Array.Sort orders the candidate paths, so a child such as "out\a\b" sorts after
               // its parent "out\a". Walking the array from the end handles the child first, which
               // lets the parent be empty by the time it is checked. A parent is only tried if it
               // was itself recorded as a candidate.
               Array.Sort(directoryPaths);
               for (int i = directoryPaths.Length - 1; i >= 0; i--) // we're going to shrink the collection while running through it, so need to go BACKWARDS
               {
                  string directoryPath = directoryPaths[i];
                  // Only directories with no files and no subdirectories are deleted, so
                  // directories still holding files are kept.
                  if (LongPathIO.DirectoryExists(directoryPath) &&
                      LongPathIO.GetFiles(directoryPath).Length == 0 &&
                      LongPathIO.GetDirectories(directoryPath).Length == 0)
                  {
                     try
                     {
                        LongPathIO.DeleteDirectory(directoryPath);
                     }
                     catch (OutOfMemoryException)
                     {
                        Log.User.Error(EngineMessages.OutOfMemory);
                        throw;
                     }
                     catch (Exception ex)
                     {
                     // if the file could not be deleted, catch the exception,
                     // don't let the engine crash, but continue.  It's not fatal
                        Log.User.Warn(CommonStrings.DeleteDirectoryFailedFormat(directoryPath));
                        while (ex != null)
                        {
                           Log.User.Warn(ex.Message);
                           ex = ex.InnerException;
                        }
                     }
                  }
               }
            }
            finally
            {
               if (cleanDirStep != null)
               {
                  cleanDirStep.Dispose();
               }
            }
         }

      }

      /// <summary>
      /// Used after an aborted run in place of TidyFiles. It copies each previous entry whose path
      /// the new index lacks, along with its dependencies that have non-empty paths, so the saved
      /// index still lists outputs that were neither rebuilt nor deleted. Entries with an empty
      /// path are skipped.
      /// </summary>
      private static void MergeFiles(Files previousGeneratedFiles, Files generatedFiles)
      {
         foreach (IFile filesInfo in previousGeneratedFiles)
         {
            File file = (File)filesInfo;

            // if the file is not in the new generated files
            if (!generatedFiles.Contains(file.Path) &&
               (!file.Path.Length.Equals(0)))
            {
               generatedFiles.AddFile(
                  file.Path,
                  file.DisplayName,
                  file.Type,
                  file.Checksum,
                  file.ProjectChecksum,
                  file.GroupID,
                  file.DocumentID,
                  file.Pipeline,
                  file.ActionChecksum,
                  file.Category,
                  file.Use,
                  file.Deploy);

               IFile file2 = generatedFiles[file.Path];
               foreach (IDepends depends in file.Dependencies)
               {
                  Depends depends2 = (Depends)depends;
                  if (depends2.Path.Length > 0)
                  {
                     file2.Dependencies.AddDependency(depends2.Path, depends2.Checksum, depends2.GroupID, depends2.DocumentID);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Convenience overload that runs every requested task, report pipelines included.
      /// </summary>
      public static void Generate(IProgress progress, IEngineTarget engineTarget, INodeCollection requestedDocumentsToGenerate, IFormatTaskList tasks)
      {
         Generate(progress, engineTarget, requestedDocumentsToGenerate, tasks, false);
      }

      /// <param name="requestedDocumentsToGenerate"> All documents to be generated</param>
      public static void Generate(IProgress progress, IEngineTarget engineTarget, INodeCollection requestedDocumentsToGenerate, IFormatTaskList tasks, Boolean skipReports)
      {
         // When the DebugEngineStatus setting is true, stages and actions are timed and the
         // timings are logged.
         bool debugEngineStatus = AppConfig.Get("DebugEngineStatus", false);

         // One generation per engine target at a time. The start date is kept per thread and the
         // hash object is locked where it is used.
         lock (engineTarget.SyncRoot)
         {
            using (EngineLog engineLog = new EngineLog(progress, engineTarget))
            {
               using (new CaptureThreadLogEvents(engineTarget.Project.Logger))
               using (new CaptureThreadLogEvents(engineLog))
               {
                  // Used both to log the start and finish and, through the per-thread field, to
                  // give every transform the same start date.
                  DateTime startDate = DateTime.Now;
                  string dateTimeFormat = "h:mm:ss tt, yyyy-MM-dd";
                  smGenerationStartDate = startDate;
                  Log.User.Info(EngineMessages.GenerationStartedAtFormat(startDate.ToString(dateTimeFormat)));

                  string productName = System.Windows.Forms.Application.ProductName;
                  string productVersion = VersionUtil.DisplayVersion(System.Windows.Forms.Application.ProductVersion);
                  Log.User.Info(EngineMessages.RunningProductVersionFormat(productName, productVersion));

                  // Both checks only log; neither stops the run.
                  CheckFormatVersion(engineTarget);
                  CheckFormat(engineTarget);

                  // update timestamps and counts on plugins
                  engineTarget.UpdatePlugins();

                  try
                  {
                     // Steps below use the wrapped progress so that stage failures can set and
                     // clear a local abort. Whether the user aborted is read from the original
                     // progress object.
                     using (IProgress progressHideAbort = new ProgressHideAbort(progress))
                     {
                        using (progressHideAbort.CreateStep(1)) // outer->1
                        {
                           StopWatch stopWatchStage = new StopWatch();
                           StopWatch stopWatchAction = new StopWatch();

                           Project.Project project = engineTarget.Project;

                           Files previousGeneratedFiles = new Files();
                           // The previous index is loaded before anything is deleted or written.
                           // If its locations no longer match, it holds just the two location
                           // entries.
                           LoadInfo(project, engineTarget.FilesInfoPath, engineTarget.OutputDirectoryPath, previousGeneratedFiles);
                           Files generatedFiles = new Files();

                           // Flattens the requested groups and container documents into leaf
                           // documents that can actually be converted for this target.
                           NodeCollection documentsToGenerate = FilterFiles(requestedDocumentsToGenerate, project, engineTarget.FormatTarget);

                           // Work proceeds only if the format loaded cleanly and there is
                           // something to build, or the format can generate with no documents at
                           // all.
                           if ((documentsToGenerate.Count > 0 || engineTarget.Format.Capabilities.GenerateEmptyProject)
                                && engineTarget.Format.LoadExceptionMessage == null)
                           {
                              // In evaluation mode, for example with 10 documents and a limit of
                              // 8, the first 8 in collection order are kept and documents 9 and 10
                              // are each logged as an error and skipped.
                              if (EvaluationOnly() && documentsToGenerate.Count > smEvaluationDocumentLimit)
                              {
                                 NodeCollection documentsToGenerateEvaluation = new NodeCollection(smEvaluationDocumentLimit);
                                 int docIndex = 0;
                                 foreach (Node doc in documentsToGenerate)
                                 {
                                    docIndex++;
                                    if (docIndex <= smEvaluationDocumentLimit)
                                    {
                                       documentsToGenerateEvaluation.Add(doc);
                                    }
                                    else
                                    {
                                       string msg = EngineMessages.EvaluationDocumentLimitExceededFormat(smEvaluationDocumentLimit, doc.Name);
                                       Log.User.Error(msg);
                                    }
                                 }
                                 documentsToGenerate = documentsToGenerateEvaluation;
                              }
                              using (IProgressStep processStep = progressHideAbort.CreateStep(4)) // inner->2 (2 sub)
                              {
                                 // An empty pipeline value on a task means every pipeline of the
                                 // format; the union removes names repeated across tasks.
                                 List<string> allowedTaskPipelineNames = GetPipelineNamesForTasks(tasks, engineTarget.Format.Pipelines);

                                 if (skipReports)
                                 {
                                    // When skipping reports and no task names a pipeline, the list
                                    // is first filled with every pipeline. Then names starting
                                    // with "Report-", in any case, are removed. For example,
                                    // "Main" and "report-links" leave just "Main".
                                    if (allowedTaskPipelineNames.Count == 0)
                                    {
                                       foreach (IPipeline pipeline in engineTarget.Format.Pipelines)
                                       {
                                          allowedTaskPipelineNames.Add(pipeline.Name);
                                       }
                                    }
                                    allowedTaskPipelineNames.RemoveAll(name => name.StartsWith("Report-", StringComparison.OrdinalIgnoreCase));
                                 }

                                 // Gives the pipelines in the order they run, restricted to the
                                 // allowed names; later loops iterate this collection in that
                                 // order.
                                 PipelinesByDependencies pipelinesByDependencies = new PipelinesByDependencies(allowedTaskPipelineNames, engineTarget.Format.Pipelines);

                                 //  Get the combinded format change checksum (Used to signal new indices in the generated Files.xml)
                                 string documentCollectionChecksum;

                                 // preflight changed formats - don't want to be calling getffconversionfiletype in parallel
                                 using (progressHideAbort.CreateStep(2))
                                 {
                                    using (IProgressStep step = progressHideAbort.CreateStep(0))
                                    {
                                       step.Status = EngineMessages.PreflightPipelinesAndStages;
                                       Log.User.Info(step.Status);
                                       if (debugEngineStatus)
                                       {
                                          stopWatchStage.Reset();
                                       }
                                       // Preflight runs before ResetGeneratedFiles, so a transform
                                       // that fails to load aborts the run before any document is
                                       // touched.
                                       PreflightPipelinesAndStages(progressHideAbort, engineTarget, pipelinesByDependencies);
                                       if (debugEngineStatus)
                                       {
                                          step.Status = EngineMessages.ExecutedStageWithTimeFormat("Pre-flight transforms", (stopWatchStage.Peek() / 10000.0).ToString());
                                          Log.User.Info(step.Status);
                                       }
                                    }

                                    // Computed from the filtered, possibly evaluation-trimmed
                                    // documents, and later passed to the Project extension.
                                    documentCollectionChecksum = GetDocumentCollectionChecksum(documentsToGenerate);

                                    using (IProgressStep step = progressHideAbort.CreateStep(0))
                                    {
                                       step.Status = string.Format(EngineMessages.InitializingFileInfo, project.Name);
                                       Log.User.Info(step.Status);
                                       // Initializes the indexForThisRun ("generatedFiles") even with the path included in the documentids.csv
                                       //  Also, only copies the old index (previousGeneratedFiles) if the inclusion pattern of the new project and the destroy file are the same
                                       //  n.b. only excludes documents to be regenerated from being copyied
                                       ResetGeneratedFiles(progressHideAbort, project, engineTarget.FormatTarget, documentsToGenerate, pipelinesByDependencies, previousGeneratedFiles, generatedFiles);
                                    }
                                 }

                                 // since this need to look up the existing generated document prior to generation, no wider progress step parallelization possible
                                 try // even in the event of an abort, need to do a certain amount of cleanup (deallocation) by falling through to the finally block
                                 {
                                    // If preflight or the reset aborted, the finally block below
                                    // still runs, so the index is saved from a merge rather than a
                                    // tidy.
                                    if (!progressHideAbort.Abort)
                                    {
                                       //represents the documents currently being generated, as opposed tot he collection of all documents in the project 
                                       Files inputFiles = new Files();

                                       // this section scales with the number of selected documents
                                       using (IProgressStep updateConversionDocumentStep = progressHideAbort.CreateStep(documentsToGenerate.Count))
                                       {
                                          // One adapter cache serves the whole document loop, so
                                          // each adapter is created once per run rather than once
                                          // per document.
                                          using (ToolAdapterCache toolAdapterCache = new ToolAdapterCache())
                                          {
                                             if (debugEngineStatus)
                                             {
                                                stopWatchStage.Reset();
                                             }

                                             updateConversionDocumentStep.Status = string.Format(EngineMessages.UpdatingDocuments, project.Name);
                                             Log.User.Info(updateConversionDocumentStep.Status);

                                             int documentCount = 0;
                                             foreach (Document document in documentsToGenerate)
                                             {
                                                documentCount++;

                                                using (progressHideAbort.CreateStep(1))
                                                {
                                                   // determine the appropriate 'engine' (i.e. tool adapter) to use to create the conversion document
                                                   string documentExtension = Path.GetExtension(document.Path);
                                                   // An extension with no mapping never reaches here,
                                                   // because FilterFiles already skips those documents.
                                                   string toolAdapterName = project.FileMappingManager.GetToolAdapterName(documentExtension);
                                                   IToolAdapter toolAdapter = toolAdapterCache.GetAdapter(toolAdapterName, engineTarget.Project.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName));

                                                   string wifDocumentPath;

                                                   // note: Step 4 sub-divided into 1 for conversion document creation and 1 for wif generation
                                                   using (IProgressStep applyDocumentSettingsStep = progressHideAbort.CreateStep(2))
                                                   {
                                                      // The per-document data directory for this target
                                                      // must exist before any converted file is written
                                                      // into it. Failure to create it is logged and
                                                      // rethrown, which ends the run.
                                                      if (!LongPathIO.DirectoryExists(document.DataDirectoryForTarget(engineTarget.FormatTarget)))
                                                      {
                                                         try
                                                         {
                                                            LongPathIO.CreateDirectory(document.DataDirectoryForTarget(engineTarget.FormatTarget));
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                            while (ex != null)
                                                            {
                                                               Log.User.Error(ex.Message);
                                                               ex = ex.InnerException;
                                                            }
                                                            throw;
                                                         }
                                                      }

                                                      // The build folder (not used by the tool adapter) is especially basic.  Because we can modulate the file name to whatever we want (for making documents in a batch), if it happens that two documents have the same filename, it will be a problem when the next adapter needs to use it.
                                                      // Therefore, use the basic name to make a forced-unique path to store computer generated documents
                                                      string basicXMLDocumentPath = Path.Combine(document.DataDirectoryForTarget(engineTarget.FormatTarget), Path.GetFileName(document.Path));

                                                      //createbasicXMLDocument
                                                      string xmlDocumentPath = Path.ChangeExtension(basicXMLDocumentPath, documentExtension + "wif");

                                                      using (IProgressStep step = progressHideAbort.CreateStep(2))  // Step 5: Create a conversion document
                                                      {
                                                         step.Status = EngineMessages.ApplyingSettingsToDocumentFormat(Path.GetFileName(document.Path), documentCount.ToString(), documentsToGenerate.Count.ToString());
                                                         Log.User.Info(step.Status);

                                                         if (!progressHideAbort.Abort)
                                                         {
                                                            using (IProgressStep substep = progressHideAbort.CreateStep(1))
                                                            {
                                                               if (debugEngineStatus)
                                                               {
                                                                  stopWatchAction.Reset();
                                                               }

                                                               // The XML variant is always attempted; it is the
                                                               // conversion document the WIF step needs.
                                                               UpdateConversionDocument(progressHideAbort, toolAdapter, engineTarget, previousGeneratedFiles, generatedFiles, inputFiles, document, xmlDocumentPath, EngineConversionType, "XML");

                                                               if (debugEngineStatus)
                                                               {
                                                                  substep.Status = EngineMessages.AppliedSettingsToDocumentWithTimeFormat(Path.GetFileName(document.Path), (stopWatchAction.Peek() / 10000.0).ToString());
                                                                  Log.User.Info(substep.Status);
                                                               }
                                                            }
                                                         }

                                                         //if conversion generates output selector file, it needs to call SetParseUrls (setting the parse parameter to true)
                                                         if (!progressHideAbort.Abort)
                                                         {
                                                            using (IProgressStep substep = progressHideAbort.CreateStep(1))
                                                            {
                                                               // The settings are compared to the exact lowercase
                                                               // string "true" below; any other value, including
                                                               // "True", does not enable PDF output.
                                                               string targetName = engineTarget.FormatTarget.GetActiveFormatSetting("pdf-target-dependency");

                                                               string perDocumentPDF = engineTarget.FormatTarget.GetActiveFormatSetting("pdf-per-document");

                                                               string perGroupPDF = engineTarget.FormatTarget.GetActiveFormatSetting("pdf-per-group");

                                                               // A named PDF target dependency suppresses the
                                                               // per-document PDF conversion here.
                                                               if (string.IsNullOrEmpty(targetName))
                                                               {
                                                                  // If the format doesn't specifically declare that a certain target should be created, or not... 

                                                                  // create a PDF for the target if required (regardless of whether TargetDependency was true or not, it can be overridden at this point)
                                                                  if (perDocumentPDF == "true" || perGroupPDF == "true")
                                                                  {
                                                                     // Same naming rule with "pdf". For example,
                                                                     // "Guide.docxwif" becomes "Guide.docxpdf".
                                                                     string pdfDocumentPath = Path.ChangeExtension(xmlDocumentPath, documentExtension + "pdf");

                                                                     if (debugEngineStatus)
                                                                     {
                                                                        stopWatchAction.Reset();
                                                                     }

                                                                     UpdateConversionDocument(progressHideAbort, toolAdapter, engineTarget, previousGeneratedFiles, generatedFiles, inputFiles, document, pdfDocumentPath, EngineConversionPDFType, "PDF");

                                                                     if (debugEngineStatus)
                                                                     {
                                                                        substep.Status = EngineMessages.AppliedSettingsToDocumentWithTimeFormat(Path.GetFileName(document.Path), (stopWatchAction.Peek() / 10000.0).ToString());
                                                                        Log.User.Info(substep.Status);
                                                                     }
                                                                  }
                                                               }
                                                            }
                                                         }

                                                      }

                                                      //build a WIF for this document
                                                      if (!progressHideAbort.Abort)
                                                      {
                                                         using (IProgressStep wifStep = progressHideAbort.CreateStep(1))
                                                         {
                                                            wifStep.Status = EngineMessages.GeneratingWIFFormat(Path.GetFileName(document.Path), documentCount.ToString(), documentsToGenerate.Count.ToString());
                                                            Log.User.Info(wifStep.Status);

                                                            // The WIF is built only when the conversion document
                                                            // exists on disk, so a document whose conversion
                                                            // failed gets no WIF and no error here.
                                                            if (LongPathIO.FileExists(xmlDocumentPath))
                                                            {
                                                               // The WIF name drops the last extension of the
                                                               // conversion file. For example, "Guide.docxwif"
                                                               // gives "Guide.wif".
                                                               wifDocumentPath = PathWithCaching.Combine(
                                                                  document.DataDirectoryForTarget(engineTarget.FormatTarget),
                                                                  Path.GetFileNameWithoutExtension(xmlDocumentPath) + ".wif");
                                                               // note that the checksum is not computed until the file info is added in ActionCreateWIF->AddDerivedFile(afi)

                                                               //if generated files don't have the file up to date
                                                               if (!generatedFiles.Contains(wifDocumentPath) ||
                                                                   !generatedFiles[wifDocumentPath].UpToDate(
                                                                          string.Empty,
                                                                          (document.RootNode as Group).GroupID,
                                                                          document.DocumentID,
                                                                          toolAdapter.Checksum))
                                                               {
                                                                  //and previous generated files don't have the file up to date
                                                                  if (!previousGeneratedFiles.Contains(wifDocumentPath) ||
                                                                      !previousGeneratedFiles[wifDocumentPath].UpToDate(
                                                                          string.Empty,
                                                                          (document.RootNode as Group).GroupID,
                                                                          document.DocumentID,
                                                                          toolAdapter.Checksum))
                                                                  {
                                                                     //then generate the wif document.
                                                                     try
                                                                     {
                                                                        if (debugEngineStatus)
                                                                        {
                                                                           stopWatchAction.Reset();
                                                                        }
                                                                        //note this does not get called for pdf's........
                                                                        Files partialFiles = Engine.ActionCreateWIF(progressHideAbort, toolAdapter, document.Path, (document.RootNode as Group).GroupID, document.DocumentID, xmlDocumentPath, wifDocumentPath);

                                                                        inputFiles.Merge(partialFiles);
                                                                        generatedFiles.Merge(partialFiles);

                                                                        partialFiles = null;


                                                                        if (debugEngineStatus)
                                                                        {
                                                                           wifStep.Status = EngineMessages.GeneratedWIFWithTimeFormat(Path.GetFileName(document.Path), (stopWatchAction.Peek() / 10000.0).ToString());
                                                                           Log.User.Info(wifStep.Status);
                                                                        }
                                                                     }
                                                                     catch (System.ComponentModel.LicenseException ex)
                                                                     {
                                                                        Log.User.Error(ex.Message);
                                                                        throw;
                                                                     }
                                                                     catch (OutOfMemoryException)
                                                                     {
                                                                        Log.User.Error(EngineMessages.OutOfMemory);
                                                                        // Out-of-memory also sets the local abort before
                                                                        // rethrowing, so the outer finally saves the index
                                                                        // by merging rather than tidying.
                                                                        progressHideAbort.SetAbort(true);
                                                                        throw;
                                                                     }
                                                                     catch (Exception ex)
                                                                     {
                                                                        // Other WIF failures are logged as errors and
                                                                        // swallowed, so the loop moves on to the next
                                                                        // document.
                                                                        while (ex != null)
                                                                        {
                                                                           Log.User.Error(ex.Message);
                                                                           ex = ex.InnerException;
                                                                        }
                                                                     }
                                                                  }
                                                                  else
                                                                  {
                                                                     // A still-current WIF from the previous run is
                                                                     // re-registered with fresh checksums in both indexes
                                                                     // instead of being rebuilt.
                                                                     AddDerivedFile(generatedFiles, xmlDocumentPath, string.Empty, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, wifDocumentPath, EngineWIFType);
                                                                     AddDerivedFile(inputFiles, xmlDocumentPath, string.Empty, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, wifDocumentPath, EngineWIFType);
                                                                  }
                                                               }
                                                               else
                                                               {
                                                                  AddDerivedFile(inputFiles, xmlDocumentPath, string.Empty, (document.RootNode as Group).GroupID, document.DocumentID, toolAdapter.Checksum, wifDocumentPath, EngineWIFType);
                                                               }
                                                            }
                                                         }
                                                      }
                                                   }

                                                   // Abort is checked after each document's steps so
                                                   // that no further documents start.
                                                   if (progressHideAbort.Abort)
                                                   {
                                                      break;
                                                   }
                                                } // progressHideAbort.CreateStep(1)
                                                   //These two collects here are _one way_ to keep the framemaker conversion and sax parser creation objects down, but they actually appear to slow this stage down a lot (convert stage from 200ms to 300ms per doc)
                                                GC.GetTotalMemory(true);
                                                // Forces a full collection and finalizer pass after
                                                // each document, before the next document is
                                                // converted.
                                                GC.WaitForPendingFinalizers();
                                                GC.GetTotalMemory(true);
                                             }
                                             // debug code for this stage
                                             if (debugEngineStatus)
                                             {
                                                updateConversionDocumentStep.Status = EngineMessages.ExecutedStageWithTimeFormat("WIF", (stopWatchStage.Peek() / 10000.0).ToString());
                                                Log.User.Info(updateConversionDocumentStep.Status);
                                             }
                                          }
                                       }


                                       //generate action
                                       if (!progressHideAbort.Abort)
                                       {
                                          // this step represents a big chunk of time for building PDFs (first iteration) as well as stylsheet generation (subsequent 
                                          using (IProgressStep step = progressHideAbort.CreateStep(pipelinesByDependencies.Count))
                                          {
                                             step.Status = string.Format(EngineMessages.GeneratingOutput, project.Name, engineTarget.FormatTarget.Name, engineTarget.Format.Info.Name);
                                             Log.User.Info(step.Status);

                                             // Built once for all pipelines. Stages see the
                                             // project as it was when output generation began.
                                             XPathDocument xPathDocument = GetProjectAsXPathDocument(project, engineTarget.FormatTarget);

                                             Hashtable parameters = new Hashtable();
                                             // The Project extension receives the number of all
                                             // documents in the project, not just the ones being
                                             // generated, plus the checksum of the documents being
                                             // generated.
                                             Extension.Project projectExtension = new Extension.Project(project, engineTarget, project.GroupManager.GetAllDocuments(true).Count, documentCollectionChecksum);
                                             Extension.Environment environment = new Extension.Environment(allowedTaskPipelineNames);

                                             // force clean up of possible framemaker process
                                             GC.GetTotalMemory(true);
                                             GC.WaitForPendingFinalizers();
                                             GC.GetTotalMemory(true);
                                             // Extra memory pressure is declared for the duration
                                             // of the pipelines and removed in the finally block
                                             // below, whether the pipelines end normally or by
                                             // exception.
                                             long storedMemoryPressure = SystemUtil.ApplicationEngineMemoryPressure();
                                             GC.AddMemoryPressure(storedMemoryPressure);

                                             try
                                             {
                                                int pipelineCount = 0;
                                                // Pipelines run in dependency order; each stage's
                                                // output is merged before the next stage runs, so
                                                // later stages see earlier results in GlobalInput
                                                // and GlobalFiles.
                                                foreach (IPipeline pipeline in pipelinesByDependencies)
                                                {

                                                   // Each pipeline gets its own toolAdapterCache for the same reasons that each pipeline document vector gets its own PDFExtractor
                                                   // In the case of pdfextractor, the memory pressure needs to "yo-yo" up and down between pipelines to be able to handle docs with a lot of conversions
                                                   using (ToolAdapterCache toolAdapterCache = new ToolAdapterCache())
                                                   {
                                                      if (progressHideAbort.Abort) break;
                                                      // Each pipeline gets its own Adapter extension object, using the previously created tool adapter cache specific to that pipeline
                                                      // necessary because otherwise each pipeline would reuse the same "PDFExtractor"-holding "PDFAdapter" instance (of which there is only one 
                                                      // per type of extension in the cache, and it is created in the ToolAdapterCache constructor)
                                                      Extension.Adapter adapter = new Extension.Adapter(progressHideAbort, project, toolAdapterCache);

                                                      pipelineCount++;
                                                      Log.User.Info(EngineMessages.GeneratingPipelineFormat(pipeline.Name, pipelineCount.ToString(), pipelinesByDependencies.Count.ToString()));

                                                      using (progressHideAbort.CreateStep(pipeline.Stages.Count))
                                                      {
                                                         foreach (IStage action in pipeline.Stages)
                                                         {
                                                            if (progressHideAbort.Abort) break;

                                                            using (IProgressStep substep = progressHideAbort.CreateStep(1))
                                                            {
                                                               // The single parameters table is refilled for each
                                                               // stage, so a stage never sees another stage's
                                                               // parameters. Duplicate parameter names in one stage
                                                               // make Add throw.
                                                               parameters.Clear();
                                                               foreach (Parameter parameter in action.Parameters)
                                                               {
                                                                  parameters.Add(parameter.Name, parameter.Value);
                                                               }

                                                               // A fresh stage-info pair is made for each stage;
                                                               // the retry loop below compares them to see whether
                                                               // a rerun changed anything.
                                                               StageInfo prevStageInfoExt = new StageInfo();
                                                               StageInfo stageInfoExt = new StageInfo(prevStageInfoExt);

                                                               int retryAttempts = 0;
                                                               bool retryTransform = true;
                                                               while (retryTransform)
                                                               {
                                                                  retryAttempts++;
                                                                  // The loop runs once unless the check after the try
                                                                  // block asks for a retry.
                                                                  retryTransform = false;  // Unless changed in the catch clause, this should just run once.  The catch clause may change it.   Then it should revert back, of course.

                                                                  try
                                                                  {
                                                                     if (debugEngineStatus)
                                                                     {
                                                                        stopWatchAction.Reset();
                                                                        substep.Status = EngineMessages.StageFormat(action.Action);
                                                                        Log.User.Info(substep.Status);
                                                                     }

                                                                     Files files = Engine.ActionTransform(progressHideAbort, projectExtension, adapter, stageInfoExt, prevStageInfoExt, environment, xPathDocument, pipeline.Name, engineTarget.TransformManager, action.Action, inputFiles, generatedFiles, previousGeneratedFiles, parameters);
                                                                     // Tagging the returned files with the pipeline name
                                                                     // is what lets ResetGeneratedFiles keep them on
                                                                     // later runs that skip this pipeline.
                                                                     files.SetPipeline(pipeline.Name);
                                                                     generatedFiles.Merge(files);
                                                                     inputFiles.Merge(files);
                                                                     files = null;

                                                                     if (debugEngineStatus)
                                                                     {
                                                                        substep.Status = EngineMessages.ExecutedStageWithTimeFormat(action.Action, (stopWatchAction.Peek() / 10000.0).ToString());
                                                                        Log.User.Info(substep.Status);
                                                                     }
                                                                  }
                                                                  catch (OutOfMemoryException)
                                                                  {
                                                                     Log.User.Error(EngineMessages.PipelineStageTransformFailedFormat(pipeline.Name, action.Action));
                                                                     Log.User.Error(EngineMessages.OutOfMemory);
                                                                     progressHideAbort.SetAbort(true);
                                                                     throw;
                                                                  }
                                                                  catch (Exception ex)
                                                                  {
                                                                     Log.User.Error(EngineMessages.PipelineStageTransformFailedFormat(pipeline.Name, action.Action));
                                                                     // The full exception text is logged first. Then each
                                                                     // level of the chain is logged, with the line,
                                                                     // position and source URI added for XSLT errors that
                                                                     // carry a positive line number.
                                                                     Log.User.Error(ex.ToString());
                                                                     while (ex != null)
                                                                     {
                                                                        if (ex is XsltException)
                                                                        {
                                                                           XsltException xsltException = ex as XsltException;
                                                                           if (xsltException.LineNumber > 0)
                                                                           {
                                                                              Log.User.Error(CommonMessages.ErrorAtLinePositionSourceUriFormat(xsltException.LineNumber, xsltException.LinePosition, xsltException.SourceUri));
                                                                           }
                                                                        }
                                                                        Log.User.Error(ex.Message);
                                                                        ex = ex.InnerException;
                                                                     }
                                                                     // A failed stage sets the local abort, which skips
                                                                     // the remaining stages and pipelines and makes the
                                                                     // final step merge instead of tidy.
                                                                     progressHideAbort.SetAbort(true);
                                                                  }
                                                                  finally
                                                                  {
                                                                     // Runs after every attempt, successful or not, so
                                                                     // memory from the finished stage is collected before
                                                                     // the next one starts.
                                                                     GC.GetTotalMemory(true);
                                                                     GC.WaitForPendingFinalizers();
                                                                     GC.GetTotalMemory(true);
                                                                  }

                                                                  // A retry happens only when the user has not aborted
                                                                  // and the local abort was set with the
                                                                  // Exit32BitNeeded reason. Any other failure ends the
                                                                  // loop with abort still set.
                                                                  if (!progress.Abort && progressHideAbort.Abort && progressHideAbort.AbortReason == AbortReasonEnum.Exit32BitNeeded)
                                                                  {
                                                                     // this is to cope with the case where there is a problem with any clones of the transform manager on 32 bit.
                                                                     // in this case, there might be added stages with missing transforms. Use a new clone of the transform manager to
                                                                     // re-execute the transformations on the same transform manager could give internal compiler exceptions

                                                                     // Check to see if the transform list was unchanged between before and after run
                                                                     if (prevStageInfoExt.Count > 0 && prevStageInfoExt != stageInfoExt)
                                                                     {
                                                                        //changing the stage info is a way to see if the engine will just tough through for a certain 
                                                                        //number of times (too give the plugin loads and transformmanagerclones a chance to even out
                                                                        //in other words only do it N times when the run is actually changing things
                                                                        retryAttempts = 0;
                                                                     }

                                                                     // Limit the number of reiterations in 32-bit mode to 10 just to guarantee termination.
                                                                     if (retryAttempts > 10 && !System.Environment.Is64BitProcess)
                                                                     {
                                                                        Log.User.Error(EngineMessages.PipelineStageTransformFailedFormat(pipeline.Name, action.Action));
                                                                        Log.User.Error(EngineMessages.StageRetryAttemptsExceeded);
                                                                        progress.SetAbort(true);
                                                                     }
                                                                     else
                                                                     {
                                                                        retryTransform = true;
                                                                        // Clearing the local abort lets the next attempt,
                                                                        // and later stages, run.
                                                                        progressHideAbort.SetAbort(false);
                                                                     }
                                                                  }

                                                                  // clone the current info -> next run should be the same
                                                                  stageInfoExt = new StageInfo(prevStageInfoExt);
                                                               }
                                                            }
                                                         }
                                                      }
                                                   }
                                                }
                                             }
                                             finally
                                             {
                                                // Matches the AddMemoryPressure call above with the
                                                // same stored amount.
                                                GC.RemoveMemoryPressure(storedMemoryPressure);
                                             }
                                          }
                                       }
                                       // From here, inputFiles is no longer used; only
                                       // generatedFiles carries on into the save.
                                       inputFiles = null;
                                    }
                                 }
                                 finally // the files to copy loop -- the complex part
                                 {

                                    // Runs whether the work finished, aborted or threw, so the
                                    // index on disk always matches what the run left behind.
                                    using (IProgressStep step = progressHideAbort.CreateStep(0))
                                    {
                                       step.Status = string.Format(EngineMessages.GeneratingOutput, project.Name, engineTarget.FormatTarget.Name, engineTarget.Format.Info.Name);
                                       Log.User.Info(step.Status);

                                       if (!progressHideAbort.Abort)
                                       {
                                          // Only a run without abort may delete old outputs; this
                                          // run's index is then taken as the full list of what
                                          // should exist.
                                          TidyFiles(progressHideAbort, previousGeneratedFiles, generatedFiles);
                                       }
                                       else
                                       {
                                          // After an abort nothing is deleted, and old entries are
                                          // merged back so later runs can still find and clean up
                                          // their files.
                                          MergeFiles(previousGeneratedFiles, generatedFiles);
                                       }

                                       // Puts the location entries back when they are missing, so
                                       // the next LoadInfo finds matching locations and can reuse
                                       // this index.
                                       if (!LocationUnchanged(generatedFiles, engineTarget.FilesInfoPath, LocationFilesInfoPathType))
                                       {
                                          generatedFiles.AddFile(engineTarget.FilesInfoPath, string.Empty, LocationFilesInfoPathType, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                                       }
                                       if (!LocationUnchanged(generatedFiles, engineTarget.OutputDirectoryPath, LocationOutputPathType))
                                       {
                                          generatedFiles.AddFile(
                                             engineTarget.OutputDirectoryPath,
                                             string.Empty,
                                             LocationOutputPathType,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty,
                                             string.Empty);
                                       }

                                       // Failures here are only logged, so an exception thrown
                                       // earlier in the try block is the one that propagates.
                                       SaveInfo(project, engineTarget.FilesInfoPath, generatedFiles);
                                    }
                                 } // finally
                              } // progressHideAbort.CreateStep(2)
                           }
                           else
                           {
                              // A format that failed to load lists its load errors, one log line
                              // each, in place of generating.
                              if (engineTarget.Format.LoadExceptionMessage != null)
                              {
                                 foreach (string errMsg in engineTarget.Format.LoadExceptionMessage)
                                 {
                                    Log.User.Error(errMsg);
                                 }
                              }

                              // Checked separately because both reasons for skipping can apply at
                              // once, and each gets its own message.
                              if (documentsToGenerate.Count < 1)
                              {
                                 Log.User.Info(EngineStrings.NoDocumentsToGenerate);
                              }
                           }
                           previousGeneratedFiles = null;
                           generatedFiles = null;

                        } // progressHideAbort.CreateStep(1) // step 1: "main"  
                     } //progressHideAbort
                  }
                  finally
                  {
                     // Runs even when generation throws, so the finish time and total are always
                     // logged. The elapsed time uses the floor of the total hours, so 26 hours 5
                     // minutes 7 seconds prints as "26:05:07".
                     DateTime finishDate = DateTime.Now;
                     Log.User.Info(EngineMessages.GenerationFinishedAtFormat(finishDate.ToString(dateTimeFormat)));
                     TimeSpan timeDifference = finishDate.Subtract(startDate);
                     string elapsedTimeMessage = EngineStrings.TotalTimeFormat(string.Format("{0:D2}:{1:D2}:{2:D2}", Convert.ToInt32(Math.Floor(timeDifference.TotalHours)), timeDifference.Minutes, timeDifference.Seconds));
                     Log.User.Info(elapsedTimeMessage);

                     GC.GetTotalMemory(true);
                     GC.WaitForPendingFinalizers();
                     GC.GetTotalMemory(true);
                  }
               } //using CaptureThreadLogEvents(engineLog) & (engineTarget.Project.Logger)
            } // engine Log
         } // lock
      } // distinct static Generate method

      /// <summary>
      /// Logs the format version in use, replacing the literal "{Current}" with the runtime version
      /// for display. When the project's format version differs from the current value, it logs a
      /// legacy-version warning; it never throws.
      /// </summary>
      private static void CheckFormatVersion(IEngineTarget engineTarget)
      {
         string version = engineTarget.Project.FormatVersion;
         if (version == "{Current}")
         {
            version = engineTarget.Project.RuntimeVersion;
         }

         Log.User.Info(EngineMessages.UsingFormatVersionFormat(version));

         if (engineTarget.Project.FormatVersion != Project.Project.FormatVersionValueCurrent)
         {
            String formatVersion = engineTarget.Project.FormatVersion != Project.Project.FormatVersionValueCurrent
                ? engineTarget.Project.FormatVersion
                : engineTarget.Project.RuntimeVersion;
            // The supported-library check gives the same warning text in both branches, so either
            // way the run continues with a warning.
            if (PublisherApplication.Application.SupportedFormatLibrary(formatVersion))
            {
               Log.User.Warn(EngineMessages.UsingLegacyFormatVersionFormat(formatVersion));
            }
            else
            {
               Log.User.Warn(EngineMessages.UsingLegacyFormatVersionFormat(formatVersion));
            }
         }

      }

      /// <summary>
      /// Warns about unsupported or deprecated formats, but only in the two listed application
      /// editions and only for formats of the Standard type. Custom formats never warn.
      /// </summary>
      private static void CheckFormat(IEngineTarget engineTarget)
      {
         // only warn on standard formats
         if (PublisherApplication.Application.ID == ApplicationID.SyveTiaPublisherProfessional
             || PublisherApplication.Application.ID == ApplicationID.SyveTiaPublisherPro)
         {
            if (engineTarget.Format.Info.Type == FormatType.Standard)
            {
               if (smUnsupportedFormats.ContainsKey(engineTarget.Format.Info.Name))
               {
                  Log.User.Warn(EngineMessages.FormatUnsupportedFormat(engineTarget.Format.Info.Name));
               }
               else if (smDeprecatedFormats.ContainsKey(engineTarget.Format.Info.Name))
               {
                  Log.User.Warn(EngineMessages.FormatDeprecatedFormat(engineTarget.Format.Info.Name));
               }
            }
         }
      }

      /// <summary>
      /// Get the names of all Pipelines that will need to execute to perform the requested tasks.
      /// </summary>
      /// <param name="taskList">The task list.</param>
      /// <param name="pipelines">The pipelines.</param>
      /// <returns>A list of pipeline names.</returns>
      private static List<string> GetPipelineNamesForTasks(IFormatTaskList taskList, IPipelines pipelines)
      {
         // Ordinal keys make pipeline names case-sensitive, so "Main" and "main" stay separate
         // entries.
         Dictionary<string, bool> pipelineNameUnion = new Dictionary<string, bool>(StringComparer.Ordinal);
         foreach (FormatTask task in taskList)
         {
            // A task without a pipeline adds every pipeline of the format; an empty task list
            // returns an empty list.
            if (string.IsNullOrEmpty(task.Pipeline))
            {
               foreach (IPipeline pipeline in pipelines)
               {
                  pipelineNameUnion[pipeline.Name] = true;
               }
            }
            else
            {
               pipelineNameUnion[task.Pipeline] = true;
            }
         }

         // Key order is whatever the dictionary yields; PipelinesByDependencies decides the order
         // in which they run.
         return new List<string>(pipelineNameUnion.Keys);
      }

      /// <summary>
      /// Recursively flattens groups and container documents into leaf documents, removing
      /// duplicates by key and keeping first-seen order. A leaf is kept only when it is included
      /// and processed for the target, exists on disk, has a mapped tool adapter, and is not a
      /// "Helper Adapter" document in the "PDF" format. Skipped leaves are logged; an empty group
      /// adds nothing.
      /// </summary>
      private static NodeCollection FilterFiles(INodeCollection requestedDocumentsToGenerate, Project.Project project, FormatTarget formatTarget)
      {
         NodeCollection actualDocumentsToGenerate = new NodeCollection(requestedDocumentsToGenerate.Count);

         foreach (INode node in requestedDocumentsToGenerate)
         {
            if (node is Group)
            {
               Group group = node as Group;

               if (group.Nodes.Count > 0)
               {
                  // filter the group and any of its children, adding to the collection
                  foreach (Document document in FilterFiles(group.Nodes, project, formatTarget))
                  {
                     // The same document reached through two groups is added once.
                     if (!actualDocumentsToGenerate.ContainsKey(document.Key))
                     {
                        actualDocumentsToGenerate.Add(document);
                     }
                  }
               }
            }
            else if (node is Document)
            {
               Document document = node as Document;

               // A container document is never converted itself; only its filtered children are
               // added.
               if (document.IsContainer)
               {
                  // only filter the document's children, adding them to the collection
                  foreach (Document child in FilterFiles(document.Nodes, project, formatTarget))
                  {
                     if (!actualDocumentsToGenerate.ContainsKey(child.Key))
                     {
                        actualDocumentsToGenerate.Add(child);
                     }
                  }
               }
               else if (document.IsIncluded(formatTarget) && document.Process(formatTarget))
               {
                  // don't try to convert a file if it doesn't exist
                  if (!LongPathIO.FileExists(document.Path))
                  {
                     Log.User.Warn(EngineMessages.GenerationSkipForFileNotFoundFormat(document.Path));
                     continue;
                  }

                  // determine the engine to use to delegate processing duties to
                  string documentExtension = Path.GetExtension(document.Path);
                  string toolAdapterName = project.FileMappingManager.GetToolAdapterName(documentExtension);
                  // Documents mapped to the "Helper Adapter" are skipped with a warning when the
                  // format is named "PDF", and kept for other formats.
                  if ((toolAdapterName == "Helper Adapter") &&
                     (formatTarget.Format.Info.Name == "PDF"))
                  {
                     Log.User.Warn(EngineMessages.GenerationSkipPDFWordFrameMakerOnlyFormat(document.Path));
                  }
                  else if (toolAdapterName != string.Empty)
                  {
                     if (!actualDocumentsToGenerate.ContainsKey(document.Key))
                     {
                        actualDocumentsToGenerate.Add(document);
                     }
                  }
                  else
                  {
                     // no tool adapter, log an info message
                     string msg = EngineStrings.SkippingFileNoToolAdapterFormat(document.Path, documentExtension);
                     Log.User.Info(msg);
                  }
               }
            }
         }

         return actualDocumentsToGenerate;
      }

      /// <summary>
      /// Removes everything a target has generated. The saved index is loaded, and TidyFiles is run
      /// against an empty index so every non-location entry is deleted. Then the target data
      /// directory is removed, and an index with only the two location entries is saved. A later
      /// Generate therefore sees matching locations but no reusable files and rebuilds all.
      /// </summary>
      internal static void DeleteGeneratedFiles(IProgress progress, IEngineTarget engineTarget)
      {
         using (progress.CreateStep(1)) // step 1: tidy up -- delete
         {

            Files previousGeneratedFiles = new Files();
            LoadInfo(engineTarget.Project, engineTarget.FilesInfoPath, engineTarget.OutputDirectoryPath, previousGeneratedFiles);
            Files newGeneratedFiles = new Files();
            // With an empty new index, every recorded file is stale, and every directory left
            // empty by deleting those files is removed.
            TidyFiles(progress, previousGeneratedFiles, newGeneratedFiles);

            //delete the target data directory
            try
            {
               // Directory delete failures, other than out-of-memory, are logged as warnings so
               // the fresh index is still written.
               FileUtil.DeleteDirectory(engineTarget.DataDirectoryPath, true, false);
            }
            catch (OutOfMemoryException)
            {
               Log.User.Error(EngineMessages.OutOfMemory);
               throw;
            }
            catch (Exception ex)
            {
            // the directory could not be deleted, don't let the engine crash, but continue.  It is not fatal
               Log.User.Warn(CommonStrings.DeleteDirectoryFailedFormat(engineTarget.DataDirectoryPath));
               while (ex != null)
               {
                  Log.User.Warn(ex.Message);
                  ex = ex.InnerException;
               }
            }

            newGeneratedFiles.AddFile(
               engineTarget.FilesInfoPath,
               string.Empty,
               LocationFilesInfoPathType,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty);
            newGeneratedFiles.AddFile(
               engineTarget.OutputDirectoryPath,
               string.Empty,
               LocationOutputPathType,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty,
               string.Empty);
            // Saving this minimal index keeps the locations recorded, so the next LoadInfo does
            // not discard them as changed.
            SaveInfo(engineTarget.Project, engineTarget.FilesInfoPath, newGeneratedFiles);

            previousGeneratedFiles = null;
            newGeneratedFiles = null;
         }

      }
   }
}
