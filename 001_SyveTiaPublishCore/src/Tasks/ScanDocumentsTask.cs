/*
 * Scans project documents through tool adapters chosen by file extension, in two progress steps.
 * The first step walks groups and books, expands each book's components into child nodes, syncs
 * them with the existing hierarchy, and collects the plain documents. The second step scans each
 * included document for conditions, condition expressions, variables, styles and cross-reference
 * formats. Results go both into the project cache and into task-wide tables, which Merge folds
 * into the global target's style rules and into each format target's configuration. The cache is
 * saved only when the run neither threw nor was cancelled, and the project file is rewritten only
 * when that was requested. Adapter instances are cached per adapter name and disposed along with
 * the task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Cache;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Services;
using SyveTia.Tools;

namespace SyveTia.Publish.Core.Tasks
{
    public class ScanDocumentsTask : ProjectTask
    {
        /// <summary>
        /// Each flag chooses which result tables CreateCollections builds, and every later use of a
        /// table checks the same flag. Set the flags before the task runs.
        /// </summary>
        private bool mScanVariables = true;
        private bool mScanConditions = true;
        private bool mScanXrefs = true;
        private bool mScanStyles = true;
        
        #region Document Entry Conversion
        /// <summary>
        /// Maps the two group-like entry types to group type strings; any other value falls back to
        /// "normal", though TranslateComponentsToNodes only calls this for BookFolder and
        /// BookGroup.
        /// </summary>
        static private string ConvertDocumentEntryTypeToGroupType( DocumentEntry.DocumentType groupEntryDocumentType )
        {
            switch ( groupEntryDocumentType )
            {
                case DocumentEntry.DocumentType.BookFolder:
                    return "book-folder";
                case DocumentEntry.DocumentType.BookGroup:
                    return "book-group";  
            }

            return "normal";
        }

        /// <summary>
        /// Produces the type strings stored in Document.Type, which ScanBooks compares ordinally.
        /// BookFolder, BookGroup and any unlisted value all become "normal".
        /// </summary>
        static public string ConvertDocumentEntryTypeToDocumentType( DocumentEntry.DocumentType documentEntryDocumentType )
        {
            switch ( documentEntryDocumentType )
            {
                case DocumentEntry.DocumentType.Normal:
                    return "normal";
                case DocumentEntry.DocumentType.TableOfContents:
                    return "toc";
                case DocumentEntry.DocumentType.Index:
                    return "index";
                case DocumentEntry.DocumentType.FrontMatter:
                    return "front-matter";
                case DocumentEntry.DocumentType.Book:
                    return "book";
            }

            return "normal";
        }

        /// <summary>
        /// Recursively builds nodes from an adapter's book components. Folder and group entries
        /// become Group nodes holding their children. Other entries become Document nodes, and only
        /// Book entries get their children translated. Plain strings become included "normal"
        /// documents, and components of any other type are dropped.
        /// </summary>
        static private void TranslateComponentsToNodes( IList components, INodeCollection nodes )
        {
            for ( int i = 0; i < components.Count; i++ )
            {
                object component = components[i];
                if ( component is DocumentEntry )
                {
                    DocumentEntry documentEntry = component as DocumentEntry;
                    if ( documentEntry.Type == DocumentEntry.DocumentType.BookFolder ||
                         documentEntry.Type == DocumentEntry.DocumentType.BookGroup )
                    {
                        string groupType = ConvertDocumentEntryTypeToGroupType( documentEntry.Type );
                        Group group = new Group( documentEntry.Path, groupType, documentEntry.Included );
                        nodes.Add( group );
                        // Children go into the new group's own collection, so the nesting of the
                        // component list is kept.
                        TranslateComponentsToNodes( documentEntry.Items, group.Nodes );
                    }
                    else
                    {
                        string path = documentEntry.Path;
                        string type = ConvertDocumentEntryTypeToDocumentType( documentEntry.Type );
                        Document document = new Document( path, type, documentEntry.Included );
                        nodes.Add( document );
                        if ( documentEntry.Type == DocumentEntry.DocumentType.Book )
                        {
                            TranslateComponentsToNodes( documentEntry.Items, document.Nodes );
                        }
                    }
                }
                else if ( component is string )
                {
                    // A bare string carries only a path, so it gets the default type and is always
                    // included.
                    string path = component as string;
                    string type = "normal";
                    Document document = new Document( path, type, true );
                    nodes.Add( document );
                }
            }
        }
        #endregion

        #region Book Sync
        /// <summary>
        /// Removes existing nodes that are out of date with respect to the scanned nodes.
        /// </summary>
        /// <param name="existingNodes">node colelction to manipulate.</param>
        /// <param name="scannedNodes">nodes returned by scan.</param>
        static private void SyncBookNodes_RemoveOutOfDate( INodeCollection existingNodes, INodeCollection scannedNodes )
        {
            // The index only advances when a node is kept. A deleted node is expected to leave the
            // collection, which shifts the next node into the same slot. Nodes match when
            // EqualsTypeAndNamePath holds, so a node whose type changed counts as a different node
            // and is removed.
            int index = 0;
            while ( index < existingNodes.Count )
            {
                INode existingNode = existingNodes[ index ];

                INode found = scannedNodes.Find( delegate( INode paramNode )
                {
                    return existingNode.EqualsTypeAndNamePath( paramNode );
                } );

                if ( found != null )
                {
                    index++;
                }
                else
                {
                    existingNode.Delete();
                }
            }
        }

        /// <summary>
        /// Adds new scanned nodes that do not exist to the exsiting hierarchy.
        /// </summary>
        /// <param name="existingNodes">node colelction to manipulate.</param>
        /// <param name="scannedNodes">nodes returned by scan.</param>
        static private void SyncBookNodes_AddNew( INodeCollection existingNodes, INodeCollection scannedNodes )
        {
            // A shallow copy of each scanned node is appended when no existing node has the same
            // type and name path. SyncBookNodes then recurses into every matched node, new ones
            // included, to bring their children in line.
            foreach ( INode node in scannedNodes )
            {
                Node scannedNode = (Node)node;
                INode exists = existingNodes.Find( delegate( INode paramNode )
                {
                    return scannedNode.EqualsTypeAndNamePath( paramNode );
                } );

                // Because existingNodes grows during this loop, two scanned nodes with the same
                // type and path add only one copy.
                if ( exists == null )
                {
                    INode newNode = scannedNode.DuplicateShallow();
                    existingNodes.Add( newNode );
                }
            }
        }

        /// <summary>
        /// Updates node information with new values.
        /// </summary>
        /// <param name="existingNode">node to update.</param>
        /// <param name="scannedNode">node to get info from.</param>
        static private void SyncBookNodes_UpdateInfo( INode existingNode, INode scannedNode )
        {
            // Copies Type and Included from the scanned node onto the existing one when both are
            // Groups or both are Documents; for a mismatched pair the cast yields null and nothing
            // changes. Each value is compared first, so setters run only on a real difference.
            if ( existingNode is Group )
            {
                Group first = existingNode as Group;
                Group second = scannedNode as Group;

                if ( first != null && second != null )
                {
                    if ( string.Compare( first.Type, second.Type, StringComparison.Ordinal ) != 0 )
                    {
                        first.Type = second.Type;
                    }

                    if ( first.Included != second.Included )
                    {
                        first.Included = second.Included;
                    }
                }
            }
            else if ( existingNode is Document )
            {
                Document first = existingNode as Document;
                Document second = scannedNode as Document;

                if ( first != null && second != null )
                {
                    if ( string.Compare( first.Type, second.Type, StringComparison.Ordinal ) != 0 )
                    {
                        first.Type = second.Type;
                    }

                    if ( first.Included != second.Included )
                    {
                        first.Included = second.Included;
                    }
                }
            }
        }

        /// <summary>
        /// Synchronize the scanned book nodes with the existing book structure.
        /// </summary>
        /// <remarks>
        /// The purpose of this method is not to maintain the Included settings of
        /// documents or groups, but to make sure, the newly scanned nodes are 
        /// included because this step happens before the scan of the documents.
        /// </remarks>
        /// <param name="existingNodes">Existing nodes</param>
        /// <param name="scannedNodes">Newly scanned nodes</param>
        static private void SyncBookNodes( INodeCollection existingNodes, INodeCollection scannedNodes )
        {
            // Removing before adding means existingNodes ends up with no unmatched nodes and a
            // match for each scanned node before positions are set below.
            SyncBookNodes_RemoveOutOfDate( existingNodes, scannedNodes );
            SyncBookNodes_AddNew( existingNodes, scannedNodes );

            // The index is the scanned node's position, and the matching existing node is moved
            // there. For example, with existing [A, B] and scanned [B, A], B is repositioned from
            // 1 to 0, giving [B, A]. A is then found at index 1 already and stays put.
            int index = 0;
            foreach ( INode node in scannedNodes )
            {
                INode scannedNode = node;
                Node existingNode = existingNodes.Find( delegate( INode paramNode )
                {
                    return scannedNode.EqualsTypeAndNamePath( paramNode );
                } ) as Node;

                if ( existingNode != null )
                {
                    SyncBookNodes_UpdateInfo( existingNode, scannedNode );

                    // Syncronize index.
                    //
                    if ( existingNode.Index != index )
                    {
                        existingNode.Reposition( index );
                    }

                    // Recurses with both sides' child collections, so the whole book tree is
                    // synced level by level.
                    SyncBookNodes( existingNode.Nodes, scannedNode.Nodes );
                }

                index++;
            }
        }
        #endregion

        #region Properties
        public override string TaskTitle
        {
            get
            {
                return SyveTia.Publish.Core.Resources.Strings.ScanningDocsTitle;
            }
        }

        /// <summary>
        /// When true, OnRunTask clears the project cache before scanning. Merge then syncs the
        /// cache and target collections and passes the flag into each collection merge. The private
        /// constructor sets it to false.
        /// </summary>
        public bool SyncList
        {
            get
            {
                return mSyncList;
            }
            set
            {
                mSyncList = value;
            }
        }

        /// <summary>
        /// When false, variables are still recorded in the project cache per document but are
        /// neither collected task-wide nor merged into targets.
        /// </summary>
        public bool ScanVariables
        {
            get
            {
                return mScanVariables;
            }
            set
            {
                mScanVariables = value;
            }
        }

        /// <summary>
        /// When false, conditions and condition expressions still reach the project cache but are
        /// not merged into target configurations.
        /// </summary>
        public bool ScanConditions
        {
            get
            {
                return mScanConditions;
            }
            set
            {
                mScanConditions = value;
            }
        }

        /// <summary>
        /// When false, cross-references still reach the project cache, but no per-adapter xref
        /// format lists are built or merged.
        /// </summary>
        public bool ScanXrefs
        {
            get
            {
                return mScanXrefs;
            }
            set
            {
                mScanXrefs = value;
            }
        }

        /// <summary>
        /// Styles are the only results merged into the global target alone; they have no
        /// per-document cache entries in this task.
        /// </summary>
        public bool ScanStyles
        {
            get
            {
                return mScanStyles;
            }
            set
            {
                mScanStyles = value;
            }
        }
        #endregion

        /// <summary>
        /// Shared setup for the public constructor. mTools starts empty and is filled lazily by
        /// GetTool.
        /// </summary>
        private ScanDocumentsTask( Project.Project project )
            : base( project )
        {
            mSyncList = false;
            mTargetManager = project.TargetManager;
            mTools = new Dictionary<string, IToolAdapter>();
        }

        public ScanDocumentsTask( Project.Project project, FormatTarget formatTarget, INodeCollection nodes, bool doSaveAfterScan = false )
            : this( project )
        {
            mFormatTarget = formatTarget;

            // We are using a clone of the node collection for thread-safety 
            // The parameter was pointing to the actual node collection 
            // which was causing a multi-threading issue.
            mNodes = new NodeCollection( nodes.Count );
            foreach ( Node node in nodes )
            mNodes.Add( node );

            // When true, the project file is rewritten after a successful merge and cache save.
            mSaveAfterScan = doSaveAfterScan;
        }

        /// <summary>
        /// Runs at the start of each run and gives fresh tables only to the enabled categories. A
        /// disabled category keeps whatever its field already held, which is null on a first run.
        /// </summary>
        private void CreateCollections()
        {
            if ( mScanConditions )
            {
                mConditions = new Hashtable();
                mConditionExpressions = new Hashtable();
            }

            if ( mScanVariables )
            {
                mVariables = new Hashtable();
            }

            if ( mScanStyles )
            {
                mParagraphStyles = new Hashtable();
                mCharacterStyles = new Hashtable();
                mTableStyles = new Hashtable();
                mMarkerTypes = new Hashtable();
                mGraphicStyles = new Hashtable();
                mPageStyles = new Hashtable();
            }

            if ( mScanXrefs )
            {
                mAdapterXrefFormats = new Hashtable();
            }
        }

        protected override void OnRunTask( ProjecTaskRunEventArgs workEventArgs )
        {
            // Stays true unless an exception is caught, and it gates merging, saving and the final
            // status.
            bool saveCache = true;
            CreateCollections();

            if ( mSyncList )
            {
                // After clearing, the cache holds only what this run scans; Merge later calls
                // Cache.Sync against that.
                mTargetManager.Project.Cache.Clear();
            }

            try
            {
                // If every category is switched off, only the book step runs, so the outer step is
                // sized 1 instead of 2.
                bool onlyDocumentsToScan = !mScanConditions && !mScanStyles && !mScanVariables && !mScanXrefs;
                int totalSteps = onlyDocumentsToScan ? 1 : 2;

                // Main step to ensure proper # of steps.
                using ( workEventArgs.Progress.CreateStep( totalSteps ) )
                {
                    // Filled by ScanBooks with plain documents only; book documents contribute
                    // their children, not themselves.
                    INodeCollection documents = new NodeCollection();

                    // Book Step
                    //
                    using ( IProgressStep step = workEventArgs.Progress.CreateStep( 1 ) )
                    {
                        INodeCollection nodes = new NodeCollection();
                        // This collection is used only for the count shown in the status text;
                        // ScanBooks walks mNodes itself.
                        mNodes.CollectDocuments( true, nodes );

                        step.Status = SyveTia.Publish.Core.Resources.Strings.ScanningDocumentsFormat( nodes.Count );
                        ScanBooks( mNodes, (ProjecTaskRunEventArgs)workEventArgs, documents );
                    }

                    if ( !onlyDocumentsToScan )
                    {
                        // Document Step
                        //
                        using ( IProgressStep step = workEventArgs.Progress.CreateStep( 1 ) )
                        {
                            step.Status = SyveTia.Publish.Core.Resources.Strings.ScanningDocumentsFormat( documents.Count );
                            ScanDocuments( documents, (ProjecTaskRunEventArgs)workEventArgs );
                        }
                    }
                }

                // Scan Complete
                //
                if ( workEventArgs.Progress.Alerts.Count > 0 )
                {
                    // Alerts raised during the scan become the result text, even though the status
                    // can still end up Success.
                    workEventArgs.Result = workEventArgs.Progress.AlertsAsString;
                }
            }
            catch ( Exception e )
            {
                // The exception is not rethrown. Its whole chain becomes the result text, and
                // saveCache turns false, so nothing is merged and the status becomes Failed.
                workEventArgs.Result = WWException.ExceptionChainToString( e );
                saveCache = false;
            }

            // A cancelled run also skips merging and saving, even when no error occurred.
            if ( saveCache && !workEventArgs.Cancel)
            {
                // Merge settings
                //
                Merge();
                Project.Cache.Save();

                // Save is separated from Merge so the UI can have a taller process.
                if (mSaveAfterScan)
                    Save();
            }

            // Cancellation wins over failure: a run that threw and was cancelled reports
            // Cancelled.
            workEventArgs.TaskStatus = workEventArgs.Cancel ? ProjectTaskStatus.Cancelled : saveCache ? ProjectTaskStatus.Success : ProjectTaskStatus.Failed;
        }

        /// <summary>
        /// Overwrites the project file at Project.Path; FileMode.Create truncates the old content.
        /// The stationery flag is derived from that path, and stationery also gets a manifest after
        /// the XML is written.
        /// </summary>
        internal void Save()
        {
            #region Acquire File Stream
            using (FileStream stream = LongPathIO.OpenFile(Project.Path, FileMode.Create))
            {
                SaveSettings settings = new SaveSettings();
                settings.SaveAsStationery = SyveTia.Publish.Core.Project.Project.IsStationeryFile( Project.Path );
                // All of the manager's format targets are handed to the serializers through the
                // settings object.
                settings.Targets.AddRange(mTargetManager.FormatTargets);
                #endregion

                using ( XmlTextWriter writer = new XmlTextWriter( stream, System.Text.Encoding.UTF8 ) )
                {
                    writer.Formatting = Formatting.Indented;
                    Serialize( writer, settings );
                    writer.Flush();
                }

                if ( settings.SaveAsStationery )
                {
                    StationeryBuilder.CreateManifest( Project.Path );
                }
            }
        }

        internal void Serialize( XmlWriter writer, SaveSettings settings )
        {
            #region WRITE PROJECT HEADER
            // Elements are written in a fixed order: project attributes, origin, formats, groups,
            // configurations, file mappings, adapter configurations, then settings.
            writer.WriteStartDocument();
            writer.WriteStartElement(ProjectElements.Project, ProjectElements.Namespace);

            // PROJECT ELEMENT
            writer.WriteAttributeString(ProjectElements.Version, SyveTia.Publish.Core.Project.Project.CurrentVersion.ToString(4));
            // For stationery, the project and change ids are left out, as are the origin, groups
            // and settings elements below.
            if (!settings.SaveAsStationery)
            {
                writer.WriteAttributeString(ProjectElements.ProjectID, Project.ProjectID);
            }
            if (!settings.SaveAsStationery)
            {
                writer.WriteAttributeString(ProjectElements.ChangeID, Project.ChangeID);
            }
            writer.WriteAttributeString(ProjectElements.RuntimeVersion, PublisherApplication.Application.VersionDirectoryName);
            writer.WriteAttributeString(ProjectElements.FormatVersion, Project.FormatVersion);

            // ORIGIN ELEMENT
            if (!settings.SaveAsStationery)
            {
                Project.Origin.Serialize(writer);
            }
            // FORMATS
            mTargetManager.SerializeFormats(writer, settings);

            // GROUPS ELEMENT
            if (!settings.SaveAsStationery)
            {
                Project.GroupManager.Serialize(writer, settings);
            }

            // CONFIGURATIONS
            mTargetManager.SerializeConfigurations(writer, settings);

            // MAPPINGS WRITING
            Project.FileMappingManager.Serialize(writer, settings);
            // ADAPTERS WRITING
            Project.AdapterConfigurations.Serialize(writer);

            // SETTINGS ELEMENT
            if (!settings.SaveAsStationery)
            {
                Project.Settings.Serialize(writer);
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            #endregion
        }

        /// <summary>
        /// Walks nodes recursively. Groups are descended into, and each document is typed by its
        /// adapter. A book's components are synced into its child nodes and walked in turn, while
        /// plain documents are queued in documents. A document without a matching adapter is
        /// neither retyped nor queued.
        /// </summary>
        private void ScanBooks( INodeCollection nodes, ProjecTaskRunEventArgs workEventArgs, INodeCollection documents )
        {
            // The step is sized to the node count, and each node opens one sub-step, so progress
            // advances once per node at each level.
            using ( workEventArgs.Progress.CreateStep( nodes.Count ) )
            {
                foreach (Node node in nodes)
                {
                    using (IProgressStep step = workEventArgs.Progress.CreateStep(1))
                    {
                        if (node is Group)
                        {
                            ScanBooks(node.Nodes, workEventArgs, documents);
                        }
                        else if (node is Document)
                        {
                            Document document = node as Document;
                            // The Contains check stops a document that is reached twice from being
                            // typed and queued twice.
                            if (document.Project != null
                                && !documents.Contains(document))
                            {
                                step.Status = SyveTia.Publish.Core.Resources.Strings.ScanningFormat(document.Name);

                                // Adapter Type?
                                string extension = System.IO.Path.GetExtension(document.Name);
                                IToolAdapter tool = GetTool(extension);
                                if (tool != null)
                                {
                                    DocumentEntry.DocumentType type = tool.GetDocumentType(
                                        workEventArgs.Progress, document.Path );

                                    // Update Node Type
                                    //
                                    string newNodeType = ConvertDocumentEntryTypeToDocumentType( type );
                                    // The type changes only when the old or new type is "book", or
                                    // the new type is front-matter, toc or index. For example, a
                                    // "toc" document that the adapter now reports as Normal keeps
                                    // "toc", while a "normal" document reported as Index becomes
                                    // "index".
                                    if ( string.Compare( newNodeType, document.Type, StringComparison.Ordinal ) != 0 )
                                    {
                                        if ( string.Compare( newNodeType, "book", StringComparison.Ordinal ) == 0 || 
                                             string.Compare( document.Type, "book", StringComparison.Ordinal ) == 0 )
                                        {
                                            document.Type = newNodeType;
                                        }
                                        else if ( string.Compare( newNodeType, "front-matter", StringComparison.Ordinal ) == 0 ||
                                                  string.Compare( newNodeType, "toc", StringComparison.Ordinal ) == 0 ||
                                                  string.Compare( newNodeType, "index", StringComparison.Ordinal ) == 0 )
                                        {
                                            document.Type = newNodeType;
                                        }
                                    }

                                    // Scan Book
                                    //
                                    if ( type == DocumentEntry.DocumentType.Book )
                                    {
                                        // Get Nested Components
                                        //
                                        ArrayList bookComponents = new ArrayList();
                                        // If the adapter returns no components, the sync below is
                                        // skipped, so the book's existing child nodes are left as
                                        // they are rather than cleared.
                                        tool.GetBookComponents( workEventArgs.Progress,
                                                     document.Path, bookComponents );

                                        // Convert Components To Nodes
                                        //
                                        if ( bookComponents.Count > 0 )
                                        {
                                            INodeCollection nodeCollection = new NodeCollection();
                                            TranslateComponentsToNodes( bookComponents, nodeCollection );
                                            SyncBookNodes( document.Nodes, nodeCollection );
                                            // Nested books are handled by this same recursion, so
                                            // only leaf documents reach the documents list.
                                            ScanBooks( document.Nodes, workEventArgs, documents );
                                        }
                                    }
                                    else
                                    {
                                        // Queueing depends on the adapter's reported type, not on
                                        // document.Type, which may have kept its earlier value.
                                        documents.Add( document );
                                    }
                                }
                            }
                        }
                    }

                    // A nested call returns on cancellation, and each caller then sees the same
                    // flag after its current node and returns too, so the whole walk unwinds.
                    if ( workEventArgs.Cancel )
                        return;
                }
            }
        }

        private void ScanDocuments( INodeCollection documents, ProjecTaskRunEventArgs workEventArgs )
        {
            // These per-document containers are reused and cleared for every document. The style
            // tables passed to the adapter are the task-wide ones, so styles accumulate across all
            // documents; they are null when ScanStyles was off at the first run.
            string[] filenames = new string[ 1 ];
            Hashtable conditions = new Hashtable();
            Hashtable conditionExpressions = new Hashtable();
            Hashtable variables = new Hashtable();
            ArrayList xrefs = new ArrayList();

            using ( workEventArgs.Progress.CreateStep( documents.Count ) )
            {
                // Perform scan.
                //
                foreach (Node node in documents)
                {
                    using (IProgressStep step = workEventArgs.Progress.CreateStep(1))
                    {
                        if (node is Document)
                        {
                            Document document = node as Document;
                            // Only documents that belong to a project, are included for
                            // mFormatTarget and are processed for it get scanned; the rest still
                            // advance progress by one step.
                            if (document.Project != null
                                && document.IsIncluded(mFormatTarget)
                                && document.Process(mFormatTarget))
                            {
                                step.Status = SyveTia.Publish.Core.Resources.Strings.ScanningFormat(document.Name);

                                // Get loaded tool adaptor
                                string extension = System.IO.Path.GetExtension(document.Name);
                                IToolAdapter tool = GetTool(extension);
                                if (tool != null)
                                {
                                    filenames[0] = document.Path;
                                    // Clearing first ensures the cache references added below tie
                                    // this document only to its own values.
                                    conditions.Clear();
                                    conditionExpressions.Clear();
                                    variables.Clear();
                                    xrefs.Clear();

                                    // finally scan the document.
                                    //
                                    tool.GetDocumentComponents( workEventArgs.Progress, filenames, conditions, conditionExpressions, variables, mParagraphStyles, mCharacterStyles, mTableStyles, mMarkerTypes, mGraphicStyles, mPageStyles, xrefs);

                                    ProjectCache cache = Project.Cache;
                                    // Save off the conditions to the cache & group & our global table
                                    IDictionaryEnumerator iter = conditions.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        string condition = iter.Key.ToString();
                                        // Cache entries and document references are recorded
                                        // whatever the scan flags are. Only the task-wide table is
                                        // gated, and there the first value seen for a name wins
                                        // over later documents.
                                        cache.AddCondition(condition, iter.Value.ToString());
                                        cache.AddRefToCond(document, condition);

                                        // global table
                                        if (mScanConditions && !mConditions.ContainsKey(condition))
                                            mConditions.Add(condition, iter.Value);
                                    }

                                    // Save off the condition expressions to the cache & group & our global table
                                    iter = conditionExpressions.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        string condition = iter.Key.ToString();
                                        // Condition expressions are stored in the cache by name
                                        // only; their values reach only the task-wide table.
                                        cache.AddConditionExpression(condition);
                                        cache.AddRefToCondExpr(document, condition);

                                        // global table
                                        if (mScanConditions && !mConditionExpressions.ContainsKey(condition))
                                            mConditionExpressions.Add(condition, iter.Value);
                                    }

                                    // Save off the variables to the cache & group & our global table
                                    iter = variables.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        string variable = iter.Key.ToString();
                                        cache.AddVariable(variable, iter.Value.ToString());
                                        cache.AddRefToVariable(document, variable);

                                        // global table
                                        if (mScanVariables && !mVariables.ContainsKey(variable))
                                            mVariables.Add( variable, iter.Value );
                                    }

                                    // Save off the xrefs to the cache & our global table
                                    foreach ( DocumentXRef xref in xrefs )
                                    {
                                        // Cross-references are recorded in the cache under the
                                        // adapter's name, because formats are kept per adapter.
                                        cache.AddXRef( xref.Key, xref.Value, tool.Name );

                                        // global table
                                        if ( mScanXrefs )
                                        {
                                            Hashtable xrefFormats;
                                            // mAdapterXrefFormats maps each adapter name to its
                                            // own table of xref keys, created on first use. Within
                                            // an adapter, the first value for a key wins.
                                            if ( mAdapterXrefFormats.ContainsKey( tool.Name ) )
                                            {
                                                xrefFormats = mAdapterXrefFormats[ tool.Name ] as Hashtable;
                                            }
                                            else
                                            {
                                                // Create new Hashtable for collecting Xref format info for specific adapter type
                                                //
                                                xrefFormats = new Hashtable();
                                                mAdapterXrefFormats.Add( tool.Name, xrefFormats );
                                            }

                                            if ( !xrefFormats.ContainsKey( xref.Key ) )
                                            {
                                                xrefFormats.Add( xref.Key, xref.Value );
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Cancellation is checked after each document, so a document already being
                    // scanned is finished first.
                    if ( workEventArgs.Cancel )
                        return;
                }
            }
        }

        /// <summary>
        /// Merges the global settings with the current project settings.
        /// </summary>
        protected void Merge()
        {
            // Since TargetManager takes care of making sure one of the Targets is the
            // Global target, we can just grab it already known and reference it.
            Configuration projectConfiguration = mTargetManager.GlobalTarget.Configuration;

            // Styles are merged only into the global target's configuration, while conditions,
            // variables and xref formats are merged into every format target. When SyncList is
            // set, the cache is synced and saved here, and OnRunTask saves it again afterwards.
            if (mSyncList)
            {
                mTargetManager.Project.Cache.Sync();           // getting rid of anything that was deleted
                mTargetManager.Project.Cache.Save();
            }

            // The only thing that is stored at the target level are
            // the styles.  This should probably be moved to the global
            // targets at some point.
            if (mScanStyles)
            {
                projectConfiguration.GetRuleCollection( RuleType.Paragraph ).Merge( mParagraphStyles );
                projectConfiguration.GetRuleCollection( RuleType.Character ).Merge( mCharacterStyles );
                projectConfiguration.GetRuleCollection( RuleType.Table ).Merge( mTableStyles );
                projectConfiguration.GetRuleCollection( RuleType.Marker ).Merge( mMarkerTypes );
                projectConfiguration.GetRuleCollection( RuleType.Graphic ).Merge( mGraphicStyles );
                projectConfiguration.GetRuleCollection( RuleType.Page ).Merge( mPageStyles );
            }

            // each target has its own list for conditions, variables, and Xrefs
            foreach (FormatTarget formatTarget in mTargetManager.FormatTargets)
            {
                Configuration configuration = formatTarget.Configuration;

                if (mSyncList)
                {
                    // Only sync collections if we are scanning those collections

                    SynchronizationSettings syncSettings = new SynchronizationSettings();
                    // Each target gets its own sync settings object with Create and Update both
                    // off.
                    syncSettings.Create = false;
                    syncSettings.Update = false;

                    if (mScanConditions)
                        configuration.SyncConditionsWithCache(syncSettings);
                    if (mScanVariables)
                        configuration.SyncVariablesWithCache(syncSettings);
                    if (mScanXrefs)
                        configuration.SyncXRefFormatsWithCache(syncSettings);
                }

                if (mScanConditions)
                {
                    // The SyncList flag is passed on to the collection merge. Condition
                    // expressions are added to the cache again on every target's pass.
                    configuration.Conditions.Merge(mConditions, mSyncList);
                    foreach (string conditionExpression in mConditionExpressions.Keys)
                    {
                        mTargetManager.Project.Cache.AddConditionExpression(conditionExpression);
                    }
                }

                if (mScanVariables)
                    configuration.Variables.Merge(mVariables, mSyncList);

                if ( mScanXrefs )
                {
                    foreach( string toolAdapterName in mAdapterXrefFormats.Keys )
                    {
                        Hashtable xrefFormatList = mAdapterXrefFormats[ toolAdapterName ] as Hashtable;
                        // Each adapter's formats are merged under two format types, for example
                        // "A" and "A (PDF)" for an adapter named A. Each missing type list is
                        // created before its merge.
                        foreach ( string xrefSubType in new string[] { toolAdapterName, string.Format( "{0} (PDF)", toolAdapterName ) } )
                        {
                            if ( !configuration.XRefFormats.ContainsXRefFormatsForType( xrefSubType ) )
                            {
                                configuration.XRefFormats.AddXRefFormat( xrefSubType );
                            }
                            configuration.XRefFormats.GetXRefFormats( xrefSubType ).Merge( xrefFormatList, mSyncList );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the extension, including its leading dot or empty when there is none, to an adapter
        /// name through the file mappings. A cached adapter is reused if one exists. Otherwise a
        /// new one is made from the adapter's configuration, and a null or empty name yields null.
        /// A null result from the factory is not cached, so the next lookup tries again.
        /// </summary>
        private IToolAdapter GetTool(string extension)
        {
            IToolAdapter tool = null;
            string toolAdapterName =
                mTargetManager.Project.FileMappingManager.GetToolAdapterName(extension);

            if ((toolAdapterName != null) && mTools.ContainsKey(toolAdapterName))
            {
                tool = mTools[toolAdapterName];
            } else if ((toolAdapterName != null) && (toolAdapterName != string.Empty)) 
            {
                tool = ToolFactory.Instance
                        .Create(toolAdapterName, 
                                mTargetManager.Project.AdapterConfigurations.GetToolAdapterConfiguration(toolAdapterName), true);
                if (tool != null)
                    mTools.Add(toolAdapterName, tool);
            }
            return tool;
        }

        protected override void OnDispose(bool disposing)
        {
            if ( disposing )
            {
                // The dictionary's enumerator also implements IDictionaryEnumerator, so Value
                // yields each cached adapter for disposal.
                IDictionaryEnumerator iter = (IDictionaryEnumerator)mTools.GetEnumerator();
                while (iter.MoveNext())
                    ((IToolAdapter)iter.Value).Dispose();

                mTools.Clear();
                // The task's node list is dropped with the adapters, before base disposal runs.
                mNodes = null; // release lock on file path
            }

            base.OnDispose(disposing);
        }

        /// <summary>
        /// The target whose include and process settings decide which documents ScanDocuments
        /// reads.
        /// </summary>
        private FormatTarget mFormatTarget;
        /// <summary>
        /// A copy of the caller's root nodes; ScanBooks walks and syncs from here.
        /// </summary>
        private INodeCollection mNodes;
        private TargetManager mTargetManager;
        /// <summary>
        /// Adapters keyed by adapter name. Each one is created once per task by GetTool and
        /// disposed in OnDispose.
        /// </summary>
        private Dictionary<string, IToolAdapter> mTools;

        private bool mSyncList;
        private bool mSaveAfterScan;

        // combined scanning results from all the documents in this (i.e. mFormatTarget) target
        private Hashtable mConditions;
        /// <summary>
        /// Keys are condition expressions, filled from every scanned document when condition
        /// scanning is on; Merge copies each key into the cache.
        /// </summary>
        private Hashtable mConditionExpressions;
        private Hashtable mVariables;

        /// <summary>
        /// Style tables are filled by the adapters themselves during ScanDocuments and merged into
        /// the global target's rule collections.
        /// </summary>
        private Hashtable mParagraphStyles;
        private Hashtable mCharacterStyles;
        private Hashtable mTableStyles;
        private Hashtable mMarkerTypes;
        private Hashtable mGraphicStyles;
        private Hashtable mPageStyles;
        /// <summary>
        /// Maps an adapter name to a Hashtable of xref key to value, built only when xref scanning
        /// is on.
        /// </summary>
        private Hashtable mAdapterXrefFormats;
    }
}
