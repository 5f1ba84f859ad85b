/*
 * Tracks and rebuilds the preview outputs of one document for a preview format target: a
 * conversion file, a wif file, preview image info, then HTML, styles and overrides from three
 * wwtransform stylesheets. All outputs live in the document's data directory for the preview
 * target. A Files record, loaded from and saved to preview.info, stores what each output was built
 * from. The *UpToDate methods compare that record with current IDs and checksums, and Generate
 * runs only the failing stages, in order, under one shared lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Common.Xml;
using SyveTia.Common.Xml.Files;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Common.Xsl.Extension;
using SyveTia.Publish.Core.Engine;
using SyveTia.Publish.Core.Engine.Extension;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Preview
{
    using Files = SyveTia.Common.Xml.Files.Files;
	/// <summary>
	/// Class <c>PreviewDocument</c> contains all paths and information associated with a document for preview.
	/// </summary>
	public class PreviewDocument : DisposableBase, IPreviewDocument
	{
		/// <summary>
		/// These three stylesheet URIs are resolved through the transform manager's URI mapper.
		/// Their mapped files also feed GetTransformActionChecksum, so editing a stylesheet makes
		/// the matching output stale.
		/// </summary>
		private static readonly string HTMLTransformUriAsString = "wwtransform:preview/document.xsl";
		private static readonly string StylesTransformUriAsString = "wwtransform:preview/styles.xsl";
		private static readonly string OverridesTransformUriAsString = "wwtransform:preview/overrides.xsl";

		/// <summary>
		/// Every up-to-date check and the whole of Generate lock on this object. Monitor locks are
		/// re-entrant, so UpToDate and Generate can call the other locked checks on the same
		/// thread.
		/// </summary>
		private readonly Object mSyncRoot = new Object();

		private readonly FormatTarget mActiveFormatTarget;
		private readonly FormatTarget mPreviewFormatTarget;
		private readonly string mDataDirectoryPath;

		/// <summary>
		/// The document is held weakly, so this object does not keep it alive; the Document
		/// property returns null once it has been collected.
		/// </summary>
		private WeakReference mWeakReferenceToDocument;

		private Engine.ITransformManager mTransformManager;

		/// <summary>
		/// This value is captured once at construction. It is an empty string when no tool adapter
		/// is registered for the document's extension.
		/// </summary>
		private string mToolAdapterChecksum;

		private string mInfoPath;
		/// <summary>
		/// Holds one record per output path. Generate merges new records into it after each stage
		/// and writes it back to mInfoPath.
		/// </summary>
		private Files mInfo;
		private string mConversionPath;
		private string mWIFPath;
		private string mPreviewImagesInfoPath;
		private string mHTMLPath;
		private string mStylesPath;
		private string mOverridesPath;
		/// <summary>
		/// Set only for the duration of Generate. The Generating property reads it without taking
		/// the lock, so it can be polled while Generate holds the lock.
		/// </summary>
		private bool mGenerating;

		private EventHandler mGenerateComplete;

		/// <summary>
		/// The service must return a UriSchemeMapper, because the result is cast with as and then
		/// used directly. The wwprojfile scheme gets a base that is a file inside the project's
		/// UserFilesDirectory.
		/// </summary>
		public PreviewDocument( FormatTarget activeFormatTarget, FormatTarget previewFormatTarget, Document document )
		{
			// register a dummy URI for the project files scheme
			UriSchemeMapper uriMapper =
				SyveTiaContainerApplication.GetService<PreviewFormatFactory>().CreateUriMapper( previewFormatTarget.FormatInfo ) as UriSchemeMapper;
			List<Uri> uriList = new List<Uri>();
			uriList.Add( new Uri( Path.Combine( document.Project.UserFilesDirectory, "dummy.component" ) ) );
			uriMapper.RegisterSchemeBaseUris( "wwprojfile", uriList );

			mActiveFormatTarget = activeFormatTarget;
			mPreviewFormatTarget = previewFormatTarget;
			// Every output path below is built from this directory, which the document supplies
			// for the preview target and not for the active target.
			mDataDirectoryPath = document.DataDirectoryForTarget( mPreviewFormatTarget );

			mWeakReferenceToDocument = new WeakReference( document );

			// The transform manager is built on the same mapper that has the wwprojfile scheme
			// registered, so the preview stylesheets can use that scheme.
			mTransformManager = new Engine.TransformManager( uriMapper );

			mToolAdapterChecksum = GetToolAdapterChecksum( document );

			mInfoPath = Path.Combine( mDataDirectoryPath, "preview.info" );
			mInfo = new Files();

			// The conversion file's extension comes from the source document. For example, a
			// document "a.docx" gives ".docx" plus "wif", so the file is "preview.docxwif" in the
			// data directory.
			mConversionPath = Path.ChangeExtension( Path.Combine( mDataDirectoryPath, "preview.extension" ), Path.GetExtension( document.Path ) + "wif" );
			mWIFPath = Path.Combine( mDataDirectoryPath, "preview.wif" );
			mPreviewImagesInfoPath = Path.Combine( mDataDirectoryPath, "preview_images.xml" );
			mHTMLPath = Path.Combine( mDataDirectoryPath, "preview.html" );
			mStylesPath = Path.Combine( mDataDirectoryPath, "preview.css" );
			mOverridesPath = Path.Combine( mDataDirectoryPath, "preview_overrides.css" );

			mGenerating = false;

			// This loads the stored records from preview.info into mInfo, so the first up-to-date
			// checks compare against earlier runs instead of an empty record set.
			Engine.Engine.LoadInfo( document.GroupManager.Project, mInfoPath, FileUtil.GetDirectoryName( mInfoPath ), mInfo );
		}

		/// <summary>
		/// Drops the references to the document, the transform manager, the info records and the
		/// paths so they can be collected. Read-only fields and the lock object are left as they
		/// are.
		/// </summary>
		protected override void OnDispose( bool disposing )
		{
			mWeakReferenceToDocument = null;

			mTransformManager = null;

			mInfoPath = null;
			mInfo = null;

			mConversionPath = null;
			mWIFPath = null;
			mPreviewImagesInfoPath = null;
			mHTMLPath = null;
			mStylesPath = null;
			mOverridesPath = null;
		}

		/// <summary>
		///   <para>Object is used for synchronization.</para>
		/// </summary>
		public Object SyncRoot
		{
			get { return mSyncRoot; }
		}

		public Document Document
		{
			get
			{
				Document document = null;
				// If the target is collected between IsAlive and Target, the as cast still yields
				// null. Every caller has to handle a null document.
				if( mWeakReferenceToDocument.IsAlive ) {
					document = mWeakReferenceToDocument.Target as Document;
				}

				return document;
			}
		}

		/// <summary>
		///   <para>Gets the active format target.</para>
		/// </summary>
		public FormatTarget ActiveFormatTarget
		{
			get { return mActiveFormatTarget; }
		}

		/// <summary>
		///   <para>Gets the full path for all information associated with the active target.
		///   (Engine TargetPreview info file)</para>
		/// </summary>
		public String FilesInfoPath
		{
			get { return Path.Combine( mDataDirectoryPath, "preview.info" ); }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's format.</para>
		/// </summary>
		public String FormatDirectoryPath
		{
			// A preview document has no format, project format or override directory of its own,
			// so these properties return an empty string.
			get { return String.Empty; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's files directory.</para>
		/// </summary>
		public String ProjectFilesDirectory
		{
			// This dereferences Document, so it only works while the document is still alive.
			get { return Document.GroupManager.Project.UserFilesDirectory; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's project format.</para>
		/// </summary>
		public String ProjectFormatDirectory
		{
			get { return String.Empty; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's project override directory.</para>
		/// </summary>
		public String ProjectTargetOverrideDirectory
		{
			get { return String.Empty; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's output directory.</para>
		/// </summary>
		public String OutputDirectoryPath
		{
			// Preview outputs are written to the data directory, so the output path and the data
			// path are the same.
			get { return mDataDirectoryPath; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's data
		///   directory.</para>
		/// </summary>
		public String DataDirectoryPath
		{
			get { return mDataDirectoryPath; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's main content.</para>
		/// </summary>
		public String HTMLPath
		{
			get { return mHTMLPath; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's styles.</para>
		/// </summary>
		public String StylesPath
		{
			get { return mStylesPath; }
		}

		/// <summary>
		///   <para>Gets the full path for the active target's overrides.</para>
		/// </summary>
		public String OverridesPath
		{
			get { return mOverridesPath; }
		}

		/// <summary>
		///   <para>Gets a value indicating if the active target's document is currently being generated.</para>
		/// </summary>
		public bool Generating
		{
			get { return mGenerating; }
		}

		/// <summary>
		///   <para>Event that is fired when a document's generation process is complete (success or failure).</para>
		/// </summary>
		public event EventHandler GenerateComplete
		{
			add
			{
				// This event is raised from RaiseGenerateComplete at the end of every Generate
				// call.
				mGenerateComplete += value;
			}

			remove
			{
				mGenerateComplete -= value;
			}
		}

		/// <summary>
		/// Computes the checksum once per document: the document's extension is mapped to a tool
		/// adapter name through the project's file mapping. If that tool is registered, a temporary
		/// adapter is created only to read its Checksum and is disposed at once.
		/// </summary>
		private string GetToolAdapterChecksum( Document document )
		{
			string toolAdapterChecksum = "";

			string extension = Path.GetExtension( document.Path );
			string tool = document.Group.GroupManager.Project.FileMappingManager.GetToolAdapterName( extension );
			// If the mapped tool is not registered, the checksum stays an empty string, and the
			// conversion, wif and image records are then compared against that empty value.
			if( SyveTia.Tools.ToolFactory.Instance.ContainsTool( tool ) ) {
				using( IToolAdapter toolAdapter = SyveTia.Tools.ToolFactory.Instance.Create( tool, document.Project.AdapterConfigurations.GetToolAdapterConfiguration( tool ), false ) ) {
					toolAdapterChecksum = toolAdapter.Checksum;
				}
			}

			return toolAdapterChecksum;
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   conversion document.</para>
		/// </summary>
		/// <returns></returns>
		public bool ConversionUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				// A missing document or a missing record both count as out of date, so a collected
				// document or a first run always reports false.
				if( document != null && mInfo.Contains( mConversionPath ) ) {
					IFile conversionFile = mInfo[mConversionPath];
					// The conversion record is keyed on the document's UpdateUniqueIDs, root group
					// ID, document ID and tool adapter checksum. A change to any of these makes
					// the conversion stale.
					if( conversionFile.UpToDate( document.UpdateUniqueIDs.ToString(), ((Group)document.RootNode).GroupID, document.DocumentID, mToolAdapterChecksum ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   WIF document.</para>
		/// </summary>
		/// <returns></returns>
		public bool WIFUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				if( document != null && mInfo.Contains( mWIFPath ) ) {
					IFile wifFile = mInfo[mWIFPath];
					// Unlike the conversion check, the wif and preview image checks pass an empty
					// string in place of UpdateUniqueIDs. They depend only on the group ID, the
					// document ID and the adapter checksum.
					if( wifFile.UpToDate( String.Empty, ((Group)document.RootNode).GroupID, document.DocumentID, mToolAdapterChecksum ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   preview images.</para>
		/// </summary>
		/// <returns></returns>
		public bool PreviewImagesUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				if( document != null && mInfo.Contains( mPreviewImagesInfoPath ) ) {
					IFile previewImagesFile = mInfo[mPreviewImagesInfoPath];
					if( previewImagesFile.UpToDate( String.Empty, ((Group)document.RootNode).GroupID, document.DocumentID, mToolAdapterChecksum ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		/// Resolves a wwtransform URI to its local file, joins the path and the file's checksum as
		/// "path:checksum", and returns an MD5 of that string. A stylesheet that moves or whose
		/// content changes therefore gives a different value.
		/// </summary>
		private String GetTransformActionChecksum( String transformUriAsString )
		{
			string transformUriAsLocalPathString = mTransformManager.UriMapper.MapUri( transformUriAsString ).LocalPath;
			string toBeHashedString = transformUriAsLocalPathString + ":" + FileUtil.GetChecksum( transformUriAsLocalPathString );
			return StringUtilities.Singleton.MD5Checksum( toBeHashedString );
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   HTML.</para>
		/// </summary>
		/// <returns></returns>
		public bool HTMLUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				if( document != null && mInfo.Contains( mHTMLPath ) ) {
					IFile htmlFile = mInfo[mHTMLPath];
					// HTML is keyed on ":" plus the active target ID and on the HTML stylesheet
					// checksum. The project ChangeID is left out, so project changes alone do not
					// make the HTML stale.
					String projectChecksum = String.Empty + ":" + mActiveFormatTarget.TargetID;
					if( htmlFile.UpToDate( projectChecksum, ((Group)document.RootNode).GroupID, document.DocumentID, GetTransformActionChecksum( HTMLTransformUriAsString ) ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   styles.</para>
		/// </summary>
		/// <returns></returns>
		public bool StylesUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				if( document != null && mInfo.Contains( mStylesPath ) ) {
					IFile stylesFile = mInfo[mStylesPath];
					// Styles and overrides are keyed on the project ChangeID and the active target
					// ID. For example, ChangeID 7 and target "T1" give "7:T1", so any project
					// change or a switch of target makes them stale.
					if( stylesFile.UpToDate( document.Group.GroupManager.Project.ChangeID.ToString() + ":" + mActiveFormatTarget.TargetID, ((Group)document.RootNode).GroupID, document.DocumentID, GetTransformActionChecksum( StylesTransformUriAsString ) ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   overrides.</para>
		/// </summary>
		/// <returns></returns>
		public bool OverridesUpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				Document document = Document;
				if( document != null && mInfo.Contains( mOverridesPath ) ) {
					IFile overridesFile = mInfo[mOverridesPath];
					if( overridesFile.UpToDate( document.Group.GroupManager.Project.ChangeID.ToString() + ":" + mActiveFormatTarget.TargetID, ((Group)document.RootNode).GroupID, document.DocumentID, GetTransformActionChecksum( OverridesTransformUriAsString ) ) ) {
						up_to_date = true;
					}
				}

				return up_to_date;
			}
		}

		/// <summary>
		///   <para>Returns a value indicating if all necessary data has been created for the
		///   active target's document.</para>
		/// </summary>
		/// <returns></returns>
		public bool UpToDate()
		{
			lock( mSyncRoot ) {
				bool up_to_date = false;
				// This short-circuits at the first stale output. Its order matches the order in
				// which Generate builds the outputs.
				if( ConversionUpToDate() && WIFUpToDate() && PreviewImagesUpToDate() && HTMLUpToDate() && StylesUpToDate() && OverridesUpToDate() ) {
					up_to_date = true;
				}

				return up_to_date;
			}
		}

		/// <summary>
		/// Each stage below has the same shape: the engine writes the output and the new records
		/// are merged into mInfo. On any exception the progress is marked aborted and the exception
		/// is rethrown, so the caller's finally blocks still run.
		/// </summary>
		private void CreateConversionDocument( IProgress progress, IToolAdapter toolAdapter, Document document )
		{
			try {
				Hashtable variables = ActiveFormatTarget.EngineTarget.ConfigurationVariables;
				Hashtable conditions = ActiveFormatTarget.EngineTarget.ConfigurationConditions;
				Hashtable conditionExpressions = ActiveFormatTarget.EngineTarget.ConfigurationConditionExpressions;
				ArrayList xrefFormats = ActiveFormatTarget.EngineTarget.GetConfigurationXRefFormats( toolAdapter.Name );
				// The conversion is run with the active target's configuration variables,
				// conditions, condition expressions and cross-reference formats, even though the
				// output goes to the preview target's data directory.
				Files files = Engine.Engine.ActionCreateConversionDocument( progress, toolAdapter, document.Path, document.UpdateUniqueIDs.ToString(), ((Group)document.RootNode).GroupID, document.DocumentID, mConversionPath, Engine.Engine.EngineConversionType, false, variables, conditions, conditionExpressions, xrefFormats, "XML" );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		private void GenerateWIF( IProgress progress, IToolAdapter toolAdapter, Document document )
		{
			try {
				// The wif step is given the conversion path as well as its own output path, which
				// is why Generate runs the conversion first.
				Files files = Engine.Engine.ActionCreateWIF( progress, toolAdapter, document.Path, ((Group)document.RootNode).GroupID, document.DocumentID, mConversionPath, mWIFPath );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		private void CreatePreviewImages( IProgress progress, IToolAdapter toolAdapter, Document document )
		{
			try {
				// Preview images are given both the conversion path and the wif path, so they are
				// built after those two stages.
				Files files = Engine.Engine.ActionCreatePreviewImages( progress, toolAdapter, document.Path, ((Group)document.RootNode).GroupID, document.DocumentID, mConversionPath, mWIFPath, mPreviewImagesInfoPath );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		private void GenerateHTML( IProgress progress, Engine.Extension.Project projectExtension, Adapter adapterExtension, Engine.Extension.Environment environmentExtension, XPathDocument projectXPathDocument, Files inputFiles )
		{
			try {
				// Any existing HTML file is deleted before the transform. If the transform fails,
				// no earlier preview.html is left at this path.
				if( LongPathIO.FileExists( mHTMLPath ) ) {
					LongPathIO.DeleteFile( mHTMLPath );
				}

				// New StageInfo objects are created for each transform, so nothing carries over
				// between the HTML, styles and overrides runs.
				StageInfo tempInfo = new StageInfo();
				StageInfo extensionTransformStageInfo = new StageInfo();
				// mInfo is passed in twice alongside the shared input set, and the records the
				// transform returns are merged back into it.
				Files files = Engine.Engine.ActionTransform( progress, projectExtension, adapterExtension, tempInfo, extensionTransformStageInfo, environmentExtension, projectXPathDocument, "preview", mTransformManager, HTMLTransformUriAsString, inputFiles, mInfo, mInfo, null );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		private void GenerateStyles( IProgress progress, Engine.Extension.Project projectExtension, Adapter adapterExtension, Engine.Extension.Environment environmentExtension, XPathDocument projectXPathDocument, Files inputFiles )
		{
			try {
				if( LongPathIO.FileExists( mStylesPath ) ) {
					LongPathIO.DeleteFile( mStylesPath );
				}

				StageInfo tempInfo = new StageInfo();
				StageInfo extensionTransformStageInfo = new StageInfo();
				Files files = Engine.Engine.ActionTransform( progress, projectExtension, adapterExtension, tempInfo, extensionTransformStageInfo, environmentExtension, projectXPathDocument, "preview", mTransformManager, StylesTransformUriAsString, inputFiles, mInfo, mInfo, null );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		private void GenerateOverrides( IProgress progress, Engine.Extension.Project projectExtension, Adapter adapterExtension, Engine.Extension.Environment environmentExtension, XPathDocument projectXPathDocument, Files inputFiles )
		{
			try {
				if( LongPathIO.FileExists( mOverridesPath ) ) {
					LongPathIO.DeleteFile( mOverridesPath );
				}

				StageInfo tempInfo = new StageInfo();
				StageInfo extensionTransformStageInfo = new StageInfo();
				Files files = Engine.Engine.ActionTransform( progress, projectExtension, adapterExtension, tempInfo, extensionTransformStageInfo, environmentExtension, projectXPathDocument, "preview", mTransformManager, OverridesTransformUriAsString, inputFiles, mInfo, mInfo, null );
				mInfo.Merge( files );
			} catch {
				progress.SetAbort( true );
				throw;
			}
		}

		/// <summary>
		///   <para>Generates all necessary information for the active target.</para>
		/// </summary>
		/// <param name="progress"></param>
		public void Generate( IProgress progress )
		{
			lock( mSyncRoot ) {
				try {
					// Generating is set inside the lock, and the outer finally clears it and
					// raises GenerateComplete. This happens even when nothing needs rebuilding,
					// the progress was aborted, or a stage throws.
					mGenerating = true;
					using( progress.CreateStep( 1 ) ) {
						// If every output is already current, or the progress was aborted, the
						// call does no work but still raises GenerateComplete.
						if( !progress.Abort && !UpToDate() ) {
							Document document = Document;
							// Nothing is generated when the document has been collected or its
							// source file no longer exists on disk.
							if( !progress.Abort && document != null && LongPathIO.FileExists( document.Path ) ) {
								try {
									// The data directory is created on demand, because every
									// output path and preview.info live inside it.
									if( !LongPathIO.DirectoryExists( mDataDirectoryPath ) ) {
										LongPathIO.CreateDirectory( mDataDirectoryPath );
									}

									// The numbers given to CreateStep match the nested blocks
									// here. This block holds two child blocks, and each
									// CreateStep(3) below wraps three CreateStep(1) blocks.
									using( progress.CreateStep( 2 ) ) {
										// One adapter cache serves the tool stages and the Adapter
										// extension used by the transforms. It is disposed only
										// after all six stages are done.
										using( ToolAdapterCache toolAdapterCache = new ToolAdapterCache() ) {
											using( progress.CreateStep( 1 ) ) {
												if( !progress.Abort ) {
													// A tool adapter is only fetched when one of the
													// three tool-driven outputs is stale. Otherwise the
													// cache is still created and passed to the
													// transforms.
													if( !ConversionUpToDate() || !WIFUpToDate() || !PreviewImagesUpToDate() ) {
														string extension = Path.GetExtension( document.Path );
														string toolAdapterName = document.Group.GroupManager.Project.FileMappingManager.GetToolAdapterName( extension );
														IToolAdapter toolAdapter = toolAdapterCache.GetAdapter(
															toolAdapterName,
															document.Project.AdapterConfigurations.GetToolAdapterConfiguration( toolAdapterName ) );

														using( progress.CreateStep( 3 ) ) {
															using( progress.CreateStep( 1 ) ) {
																// Each stage checks its own up-to-date state again
																// just before it runs, because an earlier stage
																// merges new records into mInfo.
																if( !progress.Abort && !ConversionUpToDate() ) {
																	if( !progress.Abort ) {
																		CreateConversionDocument( progress, toolAdapter, document );
																	}
																}
															}

															using( progress.CreateStep( 1 ) ) {
																if( !progress.Abort ) {
																	if( !WIFUpToDate() ) {
																		GenerateWIF( progress, toolAdapter, document );
																	}
																}
															}

															using( progress.CreateStep( 1 ) ) {
																if( !progress.Abort ) {
																	if( !PreviewImagesUpToDate() ) {
																		CreatePreviewImages( progress, toolAdapter, document );
																	}
																}
															}
														}
													}
												}
											}

											using( progress.CreateStep( 3 ) ) {
												Files inputFiles = new Files();

												// The engine target combines the active and preview
												// targets and points at this document's preview.info
												// path.
												EngineTargetPreview target = new EngineTargetPreview( mActiveFormatTarget, mPreviewFormatTarget, mInfoPath );
												Engine.Extension.Project projectExtension = new Engine.Extension.Project( document.Group.GroupManager.Project, target, 1, "" );
												Adapter adapterExtension = new Adapter( progress, document.Group.GroupManager.Project, toolAdapterCache );
												// The transform environment is set to a single
												// "Preview" entry.
												Engine.Extension.Environment environmentExtension = new Engine.Extension.Environment( new List<string>( new String[] {
														"Preview"
													} ) );

												// The project is read as XPath using the preview
												// format target. That document is shared by all
												// three transforms.
												XPathDocument paths = Engine.Engine.GetProjectAsXPathDocument( document.Group.GroupManager.Project, mPreviewFormatTarget );

												using( progress.CreateStep( 1 ) ) {
													// All three transforms share the same extensions,
													// project document and input file set.
													if( !progress.Abort && !HTMLUpToDate() ) {
														GenerateHTML( progress, projectExtension, adapterExtension, environmentExtension, paths, inputFiles );
													}
												}

												using( progress.CreateStep( 1 ) ) {
													if( !progress.Abort ) {
														if( !StylesUpToDate() ) {
															GenerateStyles( progress, projectExtension, adapterExtension, environmentExtension, paths, inputFiles );
														}
													}
												}

												using( progress.CreateStep( 1 ) ) {
													if( !progress.Abort ) {
														if( !OverridesUpToDate() ) {
															GenerateOverrides( progress, projectExtension, adapterExtension, environmentExtension, paths, inputFiles );
														}
													}
												}
											}
										}
									}
								} finally {
									// The records are saved in a finally block, so the records
									// merged by stages that finished are kept even if a later
									// stage throws.
									Engine.Engine.SaveInfo( document.GroupManager.Project, mInfoPath, mInfo );
								}
							}
						}
					}
				} finally {
					mGenerating = false;
					// This is raised while the lock is still held, so handlers run on the
					// generating thread before another caller can enter Generate or a check.
					RaiseGenerateComplete();
				}
			}
		}

		private void RaiseGenerateComplete()
		{
			// The null check covers the case of no subscribers, since an event with no handlers is
			// null.
			if( mGenerateComplete != null ) {
				mGenerateComplete( this, EventArgs.Empty );
			}
		}
	}
}
