/*
 * Scans a set of project nodes with tool adapters to refresh book structures and to collect the
 * conditions used in the documents. The run step works in two stages. ScanBooks walks the nodes,
 * corrects document types, expands book documents into their scanned components and syncs those
 * into the existing node tree, gathering the non-book documents it reaches. ScanDocuments then
 * asks each included, processed document's adapter for its conditions and merges them into
 * Conditions through UpdateConditions. Adapters are looked up by file extension, cached per
 * adapter name and disposed with the task. Cancel is checked after each node, and a cancelled scan
 * leaves Conditions unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;

using SyveTia.Publish.Core.Resources;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;

using SyveTia.Tools;

namespace SyveTia.Publish.Core.Tasks
{
    /// <summary>
    /// Class for defining a task that is to be run in another thread.
    /// </summary>
    public class ScanConditionsTask : ProjectTask
    {
        private FormatTarget mFormatTarget;
        private INodeCollection mNodes;
        private TargetManager mTargetManager;
        /// <summary>
        /// Cache of adapters created by GetTool, keyed by adapter name; this task owns them and
        /// disposes them in OnDispose.
        /// </summary>
        private Dictionary<string,IToolAdapter> mTools;
        private Hashtable mConditionsHash;
        /// <summary>
        /// The run creates an empty collection when none was assigned; a preset collection is
        /// updated in place, so its existing conditions keep their settings.
        /// </summary>
        private ConditionCollection mConditions;

        /// <summary>
        /// Maps the two folder-like entry kinds to group type strings; any other kind yields
        /// "normal".
        /// </summary>
        private static string ConvertDocumentEntryTypeToGroupType(DocumentEntry.DocumentType groupEntryDocumentType){
            string retValue;
            switch (groupEntryDocumentType){
                case DocumentEntry.DocumentType.BookGroup:
                    retValue = "book-group";
                    break;
                case DocumentEntry.DocumentType.BookFolder:
                    retValue = "book-folder";
                    break;
                default:
                    retValue = "normal";
                    break;
            }
            return retValue;
        }
        
        /// <summary>
        /// Maps a scanned entry kind to the type string stored on Document nodes; unlisted kinds
        /// fall back to "normal".
        /// </summary>
        public static string ConvertDocumentEntryTypeToDocumentType(DocumentEntry.DocumentType documentEntryDocumentType){
            string retValue;
            switch (documentEntryDocumentType){
                case DocumentEntry.DocumentType.NORMAL_DOCUMENT:
                    retValue = "normal";
                    break;
                case DocumentEntry.DocumentType.TOC:
                    retValue = "toc";
                    break;
                case DocumentEntry.DocumentType.INDEX:
                    retValue = "index";
                    break;
                case DocumentEntry.DocumentType.FRONT_MATTER:
                    retValue = "front-matter";
                    break;
                case DocumentEntry.DocumentType.BOOK:
                    retValue = "book";
                    break;
                default:
                    retValue = "normal";
                    break;
            }
            return retValue;
        }
        
        /// <summary>
        /// Builds a node tree from an adapter's component list. Book folders and groups become
        /// Group nodes with their items as children. Book entries become Document nodes with their
        /// items as children, and other entries become leaf documents. Plain strings become
        /// included normal documents, and any other object is skipped.
        /// </summary>
        private static void TranslateComponentsToNodes(IList components, INodeCollection nodes){
            for (int i = 0; i < components.Count; i++){
                object component = components[i];
                if (component is DocumentEntry){
                    DocumentEntry documentEntry = component as DocumentEntry;
                    if (documentEntry.Type == DocumentEntry.DocumentType.BookFolder || documentEntry.Type == DocumentEntry.DocumentType.BookGroup){
                        string groupType = ConvertDocumentEntryTypeToGroupType(documentEntry.Type);
                        Group group = new Group(documentEntry.Path, groupType, documentEntry.Included);
                        nodes.Add(group);
                        TranslateComponentsToNodes(documentEntry.Items, group.Nodes);
                    } else{
                        string path = documentEntry.Path;
                        string type = ConvertDocumentEntryTypeToDocumentType(documentEntry.Type);
                        Document document = new Document(
									        path, type, documentEntry.Included);
                        nodes.Add(document);
                        if (documentEntry.Type == DocumentEntry.DocumentType.BOOK){
                            TranslateComponentsToNodes(documentEntry.Items, document.Nodes);
                        }
                    }
                } else if (component is string){
                    string path = component as string;
                    string type = "normal";
                    Document document = new Document(
								        path, type, true);
                    nodes.Add(document);
                }
            }
        }
        
        /// <summary>
        /// Remove existing nodes that don't exist in the scanned nodes.  I.e. remove nodes that fell off.
        /// </summary>
        /// <param name="existingNodes"></param>
        /// <param name="scannedNodes"></param>
        private static void SyncBookNodes_RemoveOutOfDate(INodeCollection existingNodes, INodeCollection scannedNodes)
        {
            // The index advances only when the node is kept. After a Delete, the next node must
            // have moved into position i, so Delete has to remove the node from this collection
            // for the loop to progress.
            for (int i = 0; i < existingNodes.Count; /*go forward or stay the same in loop*/){
                INode existingNode = existingNodes[i];
                // Nodes are matched by type and name path, not by reference, because the scanned
                // tree consists of newly built objects.
                INode scannedNode = scannedNodes.Find(delegate(INode paramNode) { return existingNode.EqualsTypeAndNamePath(paramNode); });
                if (null != scannedNode){
                    // Node found in document
                    i++;
                }
                else
                {   // Node not found in document at all, so delete it
                    existingNode.Delete();
                }
            }
        }
        
        /// <summary>
        /// Appends a shallow duplicate of each scanned node that has no match; SyncBookNodes
        /// settles its position and children afterwards.
        /// </summary>
        private static void SyncBookNodes_AddNew(INodeCollection existingNodes, INodeCollection scannedNodes)
        {
            foreach (Node scannedNode in scannedNodes)
            {
                INode existingNode = existingNodes.Find(delegate(INode paramNode) { return scannedNode.EqualsTypeAndNamePath(paramNode); });
                if (null == existingNode){
                    // Node not found, so add it
                    INode newNode = scannedNode.DuplicateShallow();
                    existingNodes.Add(newNode);
                }
            }
        }
        
        /// <summary>
        /// Copies only the type string and the included flag, and only when both nodes are groups
        /// or both are documents; child nodes are left to the recursive sync.
        /// </summary>
        private static void SyncBookNodes_UpdateInfo(INode existingNode, INode scannedNode)
        {
            if (existingNode is Group)
            {
                Group existingGroup = existingNode as Group;
                Group scannedGroup = scannedNode as Group;
                if ((null != existingGroup) && (null != scannedGroup))
                {
                    if (String.CompareOrdinal(existingGroup.Type, scannedGroup.Type) != 0)
                    {
                        existingGroup.Type = scannedGroup.Type;
                    }
                    if (existingGroup.Included != scannedGroup.Included)
                    {
                        existingGroup.Included = scannedGroup.Included;
                    }
                }
            } else if (existingNode is Document) {
                Document existingDocument = existingNode as Document;
                Document scannedDocument = scannedNode as Document;
                if ((null != existingDocument) && (null != scannedDocument))
                {
                    if (String.CompareOrdinal(existingDocument.Type, scannedDocument.Type) != 0)
                    {
                        existingDocument.Type = scannedDocument.Type;
                    }
                    if (existingDocument.Included != scannedDocument.Included)
                    {
                        existingDocument.Included = scannedDocument.Included;
                    }
                }
            }
        }
        
        /// <summary>
        /// Makes the existing tree match the scanned one, keeping the existing node objects
        /// wherever a match exists. Example: with existing A,B,C and scanned C,A,D, removal leaves
        /// A,C and adding gives A,C,D. Then C is repositioned to 0 and A to 1, giving C,A,D, and
        /// each match's children are synced recursively.
        /// </summary>
        private static void SyncBookNodes(INodeCollection existingNodes, INodeCollection scannedNodes){
            SyncBookNodes_RemoveOutOfDate(existingNodes, scannedNodes);
            SyncBookNodes_AddNew(existingNodes, scannedNodes);
            // i is the scanned node's position, and it advances even for a scanned node without a
            // match.
            int i = 0;
            foreach (INode scannedNode in scannedNodes){
                Node existingNode = existingNodes.Find(delegate(INode paramNode) { return scannedNode.EqualsTypeAndNamePath(paramNode); }) as Node;
                if (null != existingNode)
                {
                    // Node found, so update everything about the node except keep current child items
                    SyncBookNodes_UpdateInfo(existingNode, scannedNode);
                    if (existingNode.Index != i)
                    {
                        existingNode.Reposition(i);
                    }
                    // Now update child items...
                    SyncBookNodes(existingNode.Nodes, scannedNode.Nodes);
                }
                i++;
            }
        }
        
        public override string TaskTitle
        {
            get{ return Strings.ScanningDocsTitle; }
        }
        
        public ConditionCollection Conditions
        {
            get
            {
                return mConditions;
            }
            set
            {
                mConditions = value;
            }
        }
        
        /// <summary>
        /// Shared setup for the public constructor: keeps the project's target manager for adapter
        /// lookups and starts an empty adapter cache.
        /// </summary>
        private ScanConditionsTask(Project.Project project)
            : base(project)
        {
            mTargetManager = project.TargetManager;
            mTools = new Dictionary<string, IToolAdapter>();
        }
        public ScanConditionsTask(Project.Project project, FormatTarget formatTarget, INodeCollection nodes)
            : this(project)
        {
            mFormatTarget = formatTarget;
            // Copies the node references into a new collection, so later changes to the caller's
            // collection do not alter the set being scanned; the nodes themselves are shared.
            mNodes = new NodeCollection(nodes.Count);
            foreach (Node node in nodes)
            {
                mNodes.Add(node);
            }
        }

        /// <summary>
        /// Called at the start of each run step, so Conditions is not null when UpdateConditions
        /// runs.
        /// </summary>
        private void CreateCollections()
        {
            mConditionsHash = new Hashtable();
            if (null == Conditions)
            {
                Conditions = new ConditionCollection();
            }
        }

        #region OnRunTask
        /// <summary>
        /// Replaces the base run step, so RunTask subscribers are not called. Any exception fails
        /// the task and stores the exception chain as the result; cancellation takes precedence
        /// over both success and failure.
        /// </summary>
        protected override void OnRunTask(ProjecTaskRunEventArgs workEventArgs)
        {   
            bool success = true;
                        
            CreateCollections();

            try {
                using (IProgressStep mid = workEventArgs.Progress.CreateStep(2))
                {   // starting step 1 + 2
                    INodeCollection docs = new NodeCollection();
                    using (IProgressStep step1 = workEventArgs.Progress.CreateStep(1))
                    {   // starting step 1
                        INodeCollection existingDocs = new NodeCollection();
                        mNodes.CollectDocuments(true, existingDocs);
                        // This status counts the documents already under the nodes before books
                        // are expanded; the second step's status counts the documents actually
                        // gathered.
                        step1.Status = Strings.ScanningDocumentsFormat(existingDocs.Count);
                        // Fills docs with the non-book documents found, which can include
                        // documents newly added from book components.
                        ScanBooks(mNodes, workEventArgs, docs);
                    }
                    using (IProgressStep step2 = workEventArgs.Progress.CreateStep(1))
                    {   // starting step 2
                        step2.Status = Strings.ScanningDocumentsFormat(docs.Count);
                        ScanDocuments(docs, workEventArgs);
                    }
                }
                // A scan that did not throw but raised alerts still reports Success, with the
                // alerts text as its result.
                if (workEventArgs.Progress.Alerts.Count > 0) {
                    workEventArgs.Result = workEventArgs.Progress.AlertsAsString;
                }
            } catch (Exception exc) {
                workEventArgs.Result = WWException.ExceptionChainToString(exc);
                success = false;
            }

            if(workEventArgs.Cancel) {
                workEventArgs.TaskStatus = ProjectTaskStatus.Cancel;
            } else {
                workEventArgs.TaskStatus = (true == success ? ProjectTaskStatus.Success : ProjectTaskStatus.Failed);
            }
        }
        #endregion OnRunTask

        /// <summary>
        /// Recursive: groups are walked directly, and a book document is synced with its scanned
        /// components and then walked. Documents without a project, documents already gathered and
        /// documents with no adapter for their extension are skipped. A book whose adapter returns
        /// no components is neither synced nor gathered.
        /// </summary>
        private void ScanBooks(INodeCollection nodes, ProjecTaskRunEventArgs workEventArgs, INodeCollection documents)
        {
            using (workEventArgs.Progress.CreateStep(nodes.Count))
            {
                foreach(Node node in nodes)
                {
                    using (IProgressStep step = workEventArgs.Progress.CreateStep(1))
                    {
                        if (node is Group)
                        {
                            ScanBooks(node.Nodes, workEventArgs, documents);
                        } else if (node is Document) {
                            Document document = node as Document;
                            // The Contains check keeps a document reached twice from being scanned
                            // or gathered twice.
                            if(document.Project != null && !documents.Contains(document)) {
                                step.Status = Strings.ScanningFormat(document.Name);
                                string extension = Path.GetExtension(document.Name);
                                IToolAdapter adapter = GetTool(extension);
                                if(adapter != null) {
                                    DocumentEntry.DocumentType type = adapter.GetDocumentType(workEventArgs.Progress, document.Path);
                                    string docType = ConvertDocumentEntryTypeToDocumentType(type);
                                    // A type change is applied only when the document becomes or
                                    // stops being a book, or when the scan reports front-matter,
                                    // toc or index. Example: a stored "toc" with a scanned
                                    // "normal" stays "toc", while a stored "normal" with a scanned
                                    // "index" becomes "index".
                                    if (String.CompareOrdinal(docType, document.Type) != 0) {
                                        if ((0 == String.CompareOrdinal(docType, "book")) || (0 == String.CompareOrdinal(document.Type, "book")))
                                        {
                                            // we must have been converted into a book type or back from being a book type
                                            document.Type = docType;
                                        } else if ((0 == String.CompareOrdinal(docType, "front-matter")) ||  (0 == String.CompareOrdinal(docType, "toc")) || (0 == String.CompareOrdinal(docType, "index"))) {
                                            document.Type = docType;
                                        }
                                    }
                                    if (type == DocumentEntry.DocumentType.BOOK) {
                                        ArrayList components = new ArrayList();
                                        adapter.GetBookComponents(workEventArgs.Progress, document.Path, components);
                                        if(components.Count > 0) {
                                            INodeCollection scannedNodes = new NodeCollection();
                                            TranslateComponentsToNodes(components, scannedNodes);
                                            // The document's existing child nodes are synced
                                            // rather than replaced, so their objects and settings
                                            // survive a rescan.
                                            SyncBookNodes(document.Nodes, scannedNodes);
                                            ScanBooks(document.Nodes, workEventArgs, documents);
                                        }
                                    } else {
                                        documents.Add(document);
                                    }
                                }
                            }
                        }
                    }
                    // Checked after each node; returning here ends only this level of recursion,
                    // and each outer level stops at its own check.
                    if(workEventArgs.Cancel) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Collects conditions from each gathered document that has a project, is included for the
        /// format target and passes Process for it. The conditions table accumulates across all
        /// documents, while the variables table is cleared for each one, so only the conditions
        /// feed UpdateConditions.
        /// </summary>
        private void ScanDocuments(INodeCollection documents, ProjecTaskRunEventArgs workEventArgs)
        {
            // One-element path array reused for each document's adapter call.
            string[] path = new string[1];
            Hashtable conditions = new Hashtable();
            Hashtable docVars = new Hashtable();

            using (workEventArgs.Progress.CreateStep(documents.Count))
            {
                foreach(Node node in documents)
                {   //for each found document scan it for the conditions and vars 
                    using (IProgressStep step = workEventArgs.Progress.CreateStep(1))
                    {
                        if (node is Document)
                        {
                            Document document = node as Document;
                            if(document.Project != null && document.IsIncluded(mFormatTarget)){
                                if(document.Process(mFormatTarget)) {
                                    step.Status = Strings.ScanningFormat(document.Name);
                                    string extension = Path.GetExtension(document.Name);
                                    IToolAdapter adapter = GetTool(extension);
                                    if(adapter != null)
                                    {
                                        path[0] = document.Path;
                                        docVars.Clear();
                                        adapter.GetDocumentComponents(workEventArgs.Progress,
                                            path, conditions, docVars, null, null, null, null, null, null, null, null);
                                    }
                                }
                            }
                        }
                    }
                    if(workEventArgs.Cancel) {
                        break;
                    }
                }
            }
            // A cancelled scan has seen only some documents, and applying its partial table would
            // remove conditions used only by the documents it did not reach.
            if(!workEventArgs.Cancel) {
                UpdateConditions(conditions);
            }
        }

        /// <summary>
        /// Update internal ArrayList of conditions based on the given Hashtable.  The Hashtable
        /// is a combination of the condition names and its visibility, where a Hashtable entry
        /// of the form <name, value> corresponds to an ArrayList call of <ConditionSettings>.
        /// If an item in the given Hashtable isn't listed in the internal ArrayList
        /// then it's added to the internal ArrayList.  If an item listed in the internal ArrayList
        /// doesn't exist in the given Hashtable then it's removed from the internal ArrayList.
        /// </summary>
        /// <param name="conditions">Hashtable that contains condition names and visibility to update
        /// the internal ArrayList by.</param>
        public void UpdateConditions(Hashtable conditions)
        {
            //loop through the ArrayList searching for conditions that no longer exist in the Hashtable
            for (int i = Conditions.Count - 1; i >= 0; i--){
                //take item from ArrayList
                Condition foundCondition = Conditions[i];
                //if it doesn't exist in the Hashtable then remove it from the ArrayList
                if (false == (true == conditions.ContainsKey(foundCondition.Name))){
                    // Walking backwards keeps the indexes of the items not yet visited valid after
                    // RemoveAt.
                    Conditions.RemoveAt(i);
                }
            }
            //loop through the Hashtable checking if any items don't exist in the ArrayList
            foreach (DictionaryEntry entry in conditions){
                //create a condition object from the key and value (key=condition name, val=condition visibility)
                string condName = entry.Key.ToString();
                // Existing conditions are left untouched, so a visibility already set on them is
                // kept; only new names take the scanned visibility.
                if (false == Conditions.ContainsKey(condName))
                {   //since item doesn't exist in ArrayList add it
                    // Only the exact, case-sensitive value "visible" makes the new condition
                    // visible; any other value makes it hidden.
                    bool condVis = (entry.Value.ToString() == "visible" ? true : false);
                    Condition condition = new Condition(condName, condVis, false, false);
                    Conditions.Add(condition);
                }
            }
        }
        
        /// <summary>
        /// Maps the extension to an adapter name through the project's file mappings and returns
        /// the cached adapter for that name, creating and caching it on first use. A null or empty
        /// name yields null. A failed creation is not cached, so it is tried again for the next
        /// document with that extension.
        /// </summary>
        private IToolAdapter GetTool(string extension)
        {
            //see if we've taken a reference to this adapter already
            IToolAdapter adapter = null;
            string adapterName = mTargetManager.Project.FileMappingManager.GetToolAdapterName(extension);
            if(adapterName != null && mTools.ContainsKey(adapterName)) {
                adapter = mTools[adapterName];
            } else {
                if (adapterName != null && (string.Empty != adapterName)) {
                        
                    adapter = ToolFactory.Instance.Create(adapterName,
                        mTargetManager.Project.AdapterConfigurations.GetToolAdapterConfiguration(adapterName), true);
                    if(adapter != null) {
                        mTools.Add(adapterName, adapter);
                    }
                }
            }
            return adapter;
        }

        /// <summary>
        /// Disposes each cached adapter and empties the cache before the base disposes the progress
        /// object.
        /// </summary>
        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                IDictionaryEnumerator enumerator = mTools.GetEnumerator();
                while (enumerator.MoveNext()) {
                        IToolAdapter adapter = (IToolAdapter)enumerator.Value;
                        adapter.Dispose();
                }
                mTools.Clear();
                mNodes = null;
            }
            base.OnDispose(disposing);
        }
    }
}
