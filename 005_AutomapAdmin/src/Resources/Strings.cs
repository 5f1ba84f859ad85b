namespace AutomapAdmin.Resources
{
    using System;
    using System.Resources;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.4.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]    
    public class Strings {
        
        private static System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;

        private static System.Globalization.CultureInfo _resourceCulture;
        
        public Strings() {
        }
        
        /// <summary>
        /// Represents an object instance that can be used for synchronizing thread access.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceManager == null)) {
                    System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if ((_resourceManager == null)) {
                            System.Resources.ResourceManager temp = new System.Resources.ResourceManager("AutomapAdmin.Resources.Strings", typeof(Strings).Assembly);
                            System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
                        }
                    }
                    finally {
                        System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
			set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job aborted..
        /// </summary>
        public static string Aborted {
            get {
                return ResourceManager.GetString("Aborted", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter.
        /// </summary>
        public static string Adapter {
            get {
                return ResourceManager.GetString("Adapter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build.
        /// </summary>
        public static string Build {
            get {
                return ResourceManager.GetString("Build", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Project File.
        /// </summary>
        public static string ChooseProject {
            get {
                return ResourceManager.GetString("ChooseProject", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Stationery File.
        /// </summary>
        public static string ChooseStationery {
            get {
                return ResourceManager.GetString("ChooseStationery", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Condition.
        /// </summary>
        public static string Condition {
            get {
                return ResourceManager.GetString("Condition", _resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confluence.
        /// </summary>
        public static string CustomDeployment_wiki_confluence {
            get {
                return ResourceManager.GetString("CustomDeployment_wiki-confluence", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MediaWiki.
        /// </summary>
        public static string CustomDeployment_wiki_mediawiki {
            get {
                return ResourceManager.GetString("CustomDeployment_wiki-mediawiki", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MoinMoin (deprecated).
        /// </summary>
        public static string CustomDeployment_wiki_moinmoin {
            get {
                return ResourceManager.GetString("CustomDeployment_wiki-moinmoin", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Rule.
        /// </summary>
        public static string DefaultRule {
            get {
                return ResourceManager.GetString("DefaultRule", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error deploying target..
        /// </summary>
        public static string DeployError {
            get {
                return ResourceManager.GetString("DeployError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Job {0}.
        /// </summary>
        public static string EditJobTitle {
            get {
                return ResourceManager.GetString("EditJobTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Target Output.
        /// </summary>
        public static string EditTargetOuputTitle {
            get {
                return ResourceManager.GetString("EditTargetOuputTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Evaluation License ({0} days left).
        /// </summary>
        public static string EvaluationLicense {
            get {
                return ResourceManager.GetString("EvaluationLicense", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expired.
        /// </summary>
        public static string Expired {
            get {
                return ResourceManager.GetString("Expired", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension.
        /// </summary>
        public static string FileExtension {
            get {
                return ResourceManager.GetString("FileExtension", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string FileListName {
            get {
                return ResourceManager.GetString("FileListName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string FileListPath {
            get {
                return ResourceManager.GetString("FileListPath", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension Mappings.
        /// </summary>
        public static string FileMappingsTitle {
            get {
                return ResourceManager.GetString("FileMappingsTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File System.
        /// </summary>
        public static string FileSystem {
            get {
                return ResourceManager.GetString("FileSystem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Finish.
        /// </summary>
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Destination Settings.
        /// </summary>
        public static string FolderDeployEditor {
            get {
                return ResourceManager.GetString("FolderDeployEditor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string Format {
            get {
                return ResourceManager.GetString("Format", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Options.
        /// </summary>
        public static string GeneralTitle {
            get {
                return ResourceManager.GetString("GeneralTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group Name.
        /// </summary>
        public static string GroupName {
            get {
                return ResourceManager.GetString("GroupName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden.
        /// </summary>
        public static string Hidden {
            get {
                return ResourceManager.GetString("Hidden", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Source.
        /// </summary>
        public static string InputSource {
            get {
                return ResourceManager.GetString("InputSource", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid arguments passed to Expert..
        /// </summary>
        public static string InvalidArguments {
            get {
                return ResourceManager.GetString("InvalidArguments", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Information.
        /// </summary>
        public static string JobInfo {
            get {
                return ResourceManager.GetString("JobInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the directory where jobs reside.
        /// </summary>
        public static string JobsDirSelect {
            get {
                return ResourceManager.GetString("JobsDirSelect", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Jobs.
        /// </summary>
        public static string JobsGridStatusPluralText {
            get {
                return ResourceManager.GetString("JobsGridStatusPluralText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Job.
        /// </summary>
        public static string JobsGridStatusText {
            get {
                return ResourceManager.GetString("JobsGridStatusText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Result.
        /// </summary>
        public static string LastResult {
            get {
                return ResourceManager.GetString("LastResult", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Run.
        /// </summary>
        public static string LastRun {
            get {
                return ResourceManager.GetString("LastRun", _resourceCulture);
            }
        }
        
        public static string LicenseError {
            get {
                return ResourceManager.GetString("LicenseError", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Status.
        /// </summary>
        public static string LicenseInfo {
            get {
                return ResourceManager.GetString("LicenseInfo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Location {
            get {
                return ResourceManager.GetString("Location", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never.
        /// </summary>
        public static string Never {
            get {
                return ResourceManager.GetString("Never", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Job Wizard (Build {0}.{1}).
        /// </summary>
        public static string NewJobWizardTitle {
            get {
                return ResourceManager.GetString("NewJobWizardTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Target Output.
        /// </summary>
        public static string NewTargetOutputTitle {
            get {
                return ResourceManager.GetString("NewTargetOutputTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table of Contents.
        /// </summary>
        public static string NewTOCLabel {
            get {
                return ResourceManager.GetString("NewTOCLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Next &gt;.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next Run.
        /// </summary>
        public static string NextRun {
            get {
                return ResourceManager.GetString("NextRun", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Output Deployment Targets Found..
        /// </summary>
        public static string NoDeplyTargetsFound {
            get {
                return ResourceManager.GetString("NoDeplyTargetsFound", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Notification Settings.
        /// </summary>
        public static string NotificationTitle {
            get {
                return ResourceManager.GetString("NotificationTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Destinations.
        /// </summary>
        public static string OutputDestinationsTitle {
            get {
                return ResourceManager.GetString("OutputDestinationsTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passthrough.
        /// </summary>
        public static string Passthrough {
            get {
                return ResourceManager.GetString("Passthrough", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string Property {
            get {
                return ResourceManager.GetString("Property", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher Project.
        /// </summary>
        public static string PublisherProject {
            get {
                return ResourceManager.GetString("PublisherProject", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher Project Files (*.{0}; *.{1}).
        /// </summary>
        public static string PublisherProjectFilesFilter {
            get {
                return ResourceManager.GetString("PublisherProjectFilesFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher Project (*.{0}).
        /// </summary>
        public static string PublisherProjectFilter {
            get {
                return ResourceManager.GetString("PublisherProjectFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher Stationery.
        /// </summary>
        public static string PublisherStationery {
            get {
                return ResourceManager.GetString("PublisherStationery", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher Stationery File (*.{0}).
        /// </summary>
        public static string PublisherStationeryFilter {
            get {
                return ResourceManager.GetString("PublisherStationeryFilter", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ready.
        /// </summary>
        public static string Ready {
            get {
                return ResourceManager.GetString("Ready", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        public static string Report {
            get {
                return ResourceManager.GetString("Report", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume Job.
        /// </summary>
        public static string ResumeJob {
            get {
                return ResourceManager.GetString("ResumeJob", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieving documents....
        /// </summary>
        public static string RetrievingDocuments {
            get {
                return ResourceManager.GetString("RetrievingDocuments", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running.
        /// </summary>
        public static string Running {
            get {
                return ResourceManager.GetString("Running", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scanning documents....
        /// </summary>
        public static string ScanningDocuments {
            get {
                return ResourceManager.GetString("ScanningDocuments", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scheduled.
        /// </summary>
        public static string Scheduled {
            get {
                return ResourceManager.GetString("Scheduled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Script generated {0} documents..
        /// </summary>
        public static string ScriptGenerated {
            get {
                return ResourceManager.GetString("ScriptGenerated", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Script reported {0} documents..
        /// </summary>
        public static string ScriptReportedNumDocs {
            get {
                return ResourceManager.GetString("ScriptReportedNumDocs", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for server....
        /// </summary>
        public static string SearchingForServer {
            get {
                return ResourceManager.GetString("SearchingForServer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select directory.
        /// </summary>
        public static string SelectDirectory {
            get {
                return ResourceManager.GetString("SelectDirectory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting.
        /// </summary>
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Type.
        /// </summary>
        public static string SourceType {
            get {
                return ResourceManager.GetString("SourceType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the directory where jobs will stage outputs.
        /// </summary>
        public static string StageDirSelect {
            get {
                return ResourceManager.GetString("StageDirSelect", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suspended.
        /// </summary>
        public static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suspend Job.
        /// </summary>
        public static string SuspendJob {
            get {
                return ResourceManager.GetString("SuspendJob", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Configuration.
        /// </summary>
        public static string TargetConfiguration {
            get {
                return ResourceManager.GetString("TargetConfiguration", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Name.
        /// </summary>
        public static string TargetName {
            get {
                return ResourceManager.GetString("TargetName", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target &lt;{0}&gt; was not generated..
        /// </summary>
        public static string TargetNotGeneratedFormat {
            get {
                return ResourceManager.GetString("TargetNotGeneratedFormat", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Selection.
        /// </summary>
        public static string TargetSelection {
            get {
                return ResourceManager.GetString("TargetSelection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template.
        /// </summary>
        public static string Template {
            get {
                return ResourceManager.GetString("Template", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the directory where templates reside.
        /// </summary>
        public static string TemplateDirSelect {
            get {
                return ResourceManager.GetString("TemplateDirSelect", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined output deployment target.
        /// </summary>
        public static string UndefinedDeploymentConfiguration {
            get {
                return ResourceManager.GetString("UndefinedDeploymentConfiguration", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited.
        /// </summary>
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled.
        /// </summary>
        public static string Untitled {
            get {
                return ResourceManager.GetString("Untitled", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled {0}.
        /// </summary>
        public static string UntitledProjectNum {
            get {
                return ResourceManager.GetString("UntitledProjectNum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use document value.
        /// </summary>
        public static string UseDocumentValue {
            get {
                return ResourceManager.GetString("UseDocumentValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validating server....
        /// </summary>
        public static string ValidatingServer {
            get {
                return ResourceManager.GetString("ValidatingServer", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable.
        /// </summary>
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        public static string Visible {
            get {
                return ResourceManager.GetString("Visible", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warnings.
        /// </summary>
        public static string Warnings {
            get {
                return ResourceManager.GetString("Warnings", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace.
        /// </summary>
        public static string WorkspaceMenu {
            get {
                return ResourceManager.GetString("WorkspaceMenu", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage workspaces...
        /// </summary>
        public static string ManageWorkspacesMenuItem {
            get {
                return ResourceManager.GetString("ManageWorkspacesMenuItem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Workspaces.
        /// </summary>
        public static string WorkspacesTitle {
            get {
                return ResourceManager.GetString("WorkspacesTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace.
        /// </summary>
        public static string WorkspaceTitle {
            get {
                return ResourceManager.GetString("WorkspaceTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string WorkspaceNameLabel {
            get {
                return ResourceManager.GetString("WorkspaceNameLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs folder:.
        /// </summary>
        public static string WorkspaceJobsFolderLabel {
            get {
                return ResourceManager.GetString("WorkspaceJobsFolderLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Staging folder:.
        /// </summary>
        public static string WorkspaceStagingFolderLabel {
            get {
                return ResourceManager.GetString("WorkspaceStagingFolderLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...
        /// </summary>
        public static string WorkspaceBrowse {
            get {
                return ResourceManager.GetString("WorkspaceBrowse", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;Save.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string WorkspaceAdd {
            get {
                return ResourceManager.GetString("WorkspaceAdd", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string WorkspaceEdit {
            get {
                return ResourceManager.GetString("WorkspaceEdit", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string WorkspaceRemove {
            get {
                return ResourceManager.GetString("WorkspaceRemove", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs Folder.
        /// </summary>
        public static string WorkspaceJobsFolderColumn {
            get {
                return ResourceManager.GetString("WorkspaceJobsFolderColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Staging Folder.
        /// </summary>
        public static string WorkspaceStagingFolderColumn {
            get {
                return ResourceManager.GetString("WorkspaceStagingFolderColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace {0} ({1}).
        /// </summary>
        public static string WorkspaceWindowTitle {
            get {
                return ResourceManager.GetString("WorkspaceWindowTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destinations:.
        /// </summary>
        public static string WorkspaceDestinationsLabel {
            get {
                return ResourceManager.GetString("WorkspaceDestinationsLabel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The combined output destination list for this workspace and its parent workspace, if applicable..
        /// </summary>
        public static string WorkspaceDestinationsHelp {
            get {
                return ResourceManager.GetString("WorkspaceDestinationsHelp", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}Empty (0 destinations). Unchecking all output destinations in a job in this workspace clears this workspace file..
        /// </summary>
        public static string WorkspaceDestinationsFromFile {
            get {
                return ResourceManager.GetString("WorkspaceDestinationsFromFile", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}Inherited from workspace {1} - {2} destination(s).
        /// </summary>
        public static string WorkspaceDestinationsInherited {
            get {
                return ResourceManager.GetString("WorkspaceDestinationsInherited", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string WorkspaceDestinationsColumn {
            get {
                return ResourceManager.GetString("WorkspaceDestinationsColumn", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destinations (list may be incomplete).
        /// </summary>
        public static string DestinationListIncomplete {
            get {
                return ResourceManager.GetString("DestinationListIncomplete", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Edit Job {0}&quot; resource.
        /// </summary>
        public static string EditJobTitleFormat(object arg0) {
            return string.Format(_resourceCulture, EditJobTitle, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Evaluation License ({0} days left)&quot; resource.
        /// </summary>
        public static string EvaluationLicenseFormat(object arg0) {
            return string.Format(_resourceCulture, EvaluationLicense, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;{0} Jobs&quot; resource.
        /// </summary>
        public static string JobsGridStatusPluralTextFormat(object arg0) {
            return string.Format(_resourceCulture, JobsGridStatusPluralText, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;{0} Job&quot; resource.
        /// </summary>
        public static string JobsGridStatusTextFormat(object arg0) {
            return string.Format(_resourceCulture, JobsGridStatusText, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;New Job Wizard (Build {0}.{1})&quot; resource.
        /// </summary>
        public static string NewJobWizardTitleFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, NewJobWizardTitle, arg0, arg1);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Publisher Project Files (*.{0}; *.{1})&quot; resource.
        /// </summary>
        public static string PublisherProjectFilesFilterFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, PublisherProjectFilesFilter, arg0, arg1);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Publisher Project (*.{0})&quot; resource.
        /// </summary>
        public static string PublisherProjectFilterFormat(object arg0) {
            return string.Format(_resourceCulture, PublisherProjectFilter, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Publisher Stationery File (*.{0})&quot; resource.
        /// </summary>
        public static string PublisherStationeryFilterFormat(object arg0) {
            return string.Format(_resourceCulture, PublisherStationeryFilter, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Script reported {0} documents.&quot; resource.
        /// </summary>
        public static string ScriptReportedNumDocsFormat(object arg0) {
            return string.Format(_resourceCulture, ScriptReportedNumDocs, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Untitled {0}&quot; resource.
        /// </summary>
        public static string UntitledProjectNumFormat(object arg0) {
            return string.Format(_resourceCulture, UntitledProjectNum, arg0);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Workspace {0} ({1})&quot; resource.
        /// </summary>
        public static string WorkspaceWindowTitleFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, WorkspaceWindowTitle, arg0, arg1);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;{0}Empty (0 destinations). Unchecking all output destinations in a job in this workspace clears this workspace file.&quot; resource.
        /// </summary>
        public static string WorkspaceDestinationsFromFileFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, WorkspaceDestinationsFromFile, arg0, arg1, arg2);
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;{0}Inherited from workspace {1} - {2} destination(s).&quot; resource.
        /// </summary>
        public static string WorkspaceDestinationsInheritedFormat(object arg0, object arg1, object arg2) {
            return string.Format(_resourceCulture, WorkspaceDestinationsInherited, arg0, arg1, arg2);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to &quot;{0}&quot;.
        /// </summary>
        public static string MoveToWorkspace {
            get {
                return ResourceManager.GetString("MoveToWorkspace", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy to &quot;{0}&quot;.
        /// </summary>
        public static string CopyToWorkspace {
            get {
                return ResourceManager.GetString("CopyToWorkspace", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This Job: {0}.
        /// </summary>
        public static string DestinationThisJob {
            get {
                return ResourceManager.GetString("DestinationThisJob", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;This Job: {0}&quot; resource.
        /// </summary>
        public static string DestinationThisJobFormat(object arg0) {
            return string.Format(_resourceCulture, DestinationThisJob, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local ({0}): {1}.
        /// </summary>
        public static string DestinationLocal {
            get {
                return ResourceManager.GetString("DestinationLocal", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Local ({0}): {1}&quot; resource.
        /// </summary>
        public static string DestinationLocalFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, DestinationLocal, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output destinations - {0}.
        /// </summary>
        public static string DeployDestinationsTitle {
            get {
                return ResourceManager.GetString("DeployDestinationsTitle", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Gets resource message info for the &quot;Output destinations - {0}&quot; resource.
        /// </summary>
        public static string DeployDestinationsTitleFormat(object arg0) {
            return string.Format(_resourceCulture, DeployDestinationsTitle, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace.
        /// </summary>
        public static string WorkspaceTab {
            get {
                return ResourceManager.GetString("WorkspaceTab", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local.
        /// </summary>
        public static string LocalTab {
            get {
                return ResourceManager.GetString("LocalTab", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local destinations, use instead of workspace destinations at deploy time..
        /// </summary>
        public static string LocalDestinationsHelp {
            get {
                return ResourceManager.GetString("LocalDestinationsHelp", _resourceCulture);
            }
        }
        
        public class ResourceNames {
            
            /// <summary>
            ///   Looks up a localized string similar to Job aborted..
            /// </summary>
            public const string Aborted = "Aborted";
            
            /// <summary>
            ///   Looks up a localized string similar to Adapter.
            /// </summary>
            public const string Adapter = "Adapter";
            
            /// <summary>
            ///   Looks up a localized string similar to Build.
            /// </summary>
            public const string Build = "Build";
            
            /// <summary>
            ///   Looks up a localized string similar to Choose Project File.
            /// </summary>
            public const string ChooseProject = "ChooseProject";
            
            /// <summary>
            ///   Looks up a localized string similar to Choose Stationery File.
            /// </summary>
            public const string ChooseStationery = "ChooseStationery";
            
            /// <summary>
            ///   Looks up a localized string similar to Condition.
            /// </summary>
            public const string Condition = "Condition";
            
            public const string Copyright = "Copyright";
            
            /// <summary>
            ///   Looks up a localized string similar to Confluence.
            /// </summary>
            public const string CustomDeployment_wiki_confluence = "CustomDeployment_wiki-confluence";
            
            /// <summary>
            ///   Looks up a localized string similar to MediaWiki.
            /// </summary>
            public const string CustomDeployment_wiki_mediawiki = "CustomDeployment_wiki-mediawiki";
            
            /// <summary>
            ///   Looks up a localized string similar to MoinMoin (deprecated).
            /// </summary>
            public const string CustomDeployment_wiki_moinmoin = "CustomDeployment_wiki-moinmoin";
            
            /// <summary>
            ///   Looks up a localized string similar to Default Rule.
            /// </summary>
            public const string DefaultRule = "DefaultRule";
            
            /// <summary>
            ///   Looks up a localized string similar to Error deploying target..
            /// </summary>
            public const string DeployError = "DeployError";
            
            /// <summary>
            ///   Looks up a localized string similar to Documents.
            /// </summary>
            public const string Documents = "Documents";
            
            /// <summary>
            ///   Looks up a localized string similar to Edit Job {0}.
            /// </summary>
            public const string EditJobTitle = "EditJobTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Edit Target Output.
            /// </summary>
            public const string EditTargetOuputTitle = "EditTargetOuputTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Error.
            /// </summary>
            public const string Error = "Error";
            
            /// <summary>
            ///   Looks up a localized string similar to Evaluation License ({0} days left).
            /// </summary>
            public const string EvaluationLicense = "EvaluationLicense";
            
            /// <summary>
            ///   Looks up a localized string similar to Expired.
            /// </summary>
            public const string Expired = "Expired";
            
            /// <summary>
            ///   Looks up a localized string similar to Extension.
            /// </summary>
            public const string FileExtension = "FileExtension";
            
            /// <summary>
            ///   Looks up a localized string similar to Name.
            /// </summary>
            public const string FileListName = "FileListName";
            
            /// <summary>
            ///   Looks up a localized string similar to Path.
            /// </summary>
            public const string FileListPath = "FileListPath";
            
            /// <summary>
            ///   Looks up a localized string similar to Extension Mappings.
            /// </summary>
            public const string FileMappingsTitle = "FileMappingsTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to File System.
            /// </summary>
            public const string FileSystem = "FileSystem";
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Finish.
            /// </summary>
            public const string Finish = "Finish";
            
            /// <summary>
            ///   Looks up a localized string similar to Folder.
            /// </summary>
            public const string Folder = "Folder";
            
            /// <summary>
            ///   Looks up a localized string similar to Folder Destination Settings.
            /// </summary>
            public const string FolderDeployEditor = "FolderDeployEditor";
            
            /// <summary>
            ///   Looks up a localized string similar to Format.
            /// </summary>
            public const string Format = "Format";
            
            /// <summary>
            ///   Looks up a localized string similar to General Options.
            /// </summary>
            public const string GeneralTitle = "GeneralTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Group Name.
            /// </summary>
            public const string GroupName = "GroupName";
            
            /// <summary>
            ///   Looks up a localized string similar to Hidden.
            /// </summary>
            public const string Hidden = "Hidden";
            
            /// <summary>
            ///   Looks up a localized string similar to Input Source.
            /// </summary>
            public const string InputSource = "InputSource";
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid arguments passed to Expert..
            /// </summary>
            public const string InvalidArguments = "InvalidArguments";
            
            /// <summary>
            ///   Looks up a localized string similar to Job Information.
            /// </summary>
            public const string JobInfo = "JobInfo";
            
            /// <summary>
            ///   Looks up a localized string similar to Select the directory where jobs reside.
            /// </summary>
            public const string JobsDirSelect = "JobsDirSelect";
            
            /// <summary>
            ///   Looks up a localized string similar to {0} Jobs.
            /// </summary>
            public const string JobsGridStatusPluralText = "JobsGridStatusPluralText";
            
            /// <summary>
            ///   Looks up a localized string similar to {0} Job.
            /// </summary>
            public const string JobsGridStatusText = "JobsGridStatusText";
            
            /// <summary>
            ///   Looks up a localized string similar to Last Result.
            /// </summary>
            public const string LastResult = "LastResult";
            
            /// <summary>
            ///   Looks up a localized string similar to Last Run.
            /// </summary>
            public const string LastRun = "LastRun";
            
            public const string LicenseError = "LicenseError";
            
            /// <summary>
            ///   Looks up a localized string similar to License Status.
            /// </summary>
            public const string LicenseInfo = "LicenseInfo";
            
            /// <summary>
            ///   Looks up a localized string similar to Location.
            /// </summary>
            public const string Location = "Location";
            
            /// <summary>
            ///   Looks up a localized string similar to Name.
            /// </summary>
            public const string Name = "Name";
            
            /// <summary>
            ///   Looks up a localized string similar to Never.
            /// </summary>
            public const string Never = "Never";
            
            /// <summary>
            ///   Looks up a localized string similar to New Job Wizard (Build {0}.{1}).
            /// </summary>
            public const string NewJobWizardTitle = "NewJobWizardTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to New Target Output.
            /// </summary>
            public const string NewTargetOutputTitle = "NewTargetOutputTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Table of Contents.
            /// </summary>
            public const string NewTOCLabel = "NewTOCLabel";
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Next &gt;.
            /// </summary>
            public const string Next = "Next";
            
            /// <summary>
            ///   Looks up a localized string similar to Next Run.
            /// </summary>
            public const string NextRun = "NextRun";
            
            /// <summary>
            ///   Looks up a localized string similar to No.
            /// </summary>
            public const string No = "No";
            
            /// <summary>
            ///   Looks up a localized string similar to No Output Deployment Targets Found..
            /// </summary>
            public const string NoDeplyTargetsFound = "NoDeplyTargetsFound";
            
            /// <summary>
            ///   Looks up a localized string similar to Job Notification Settings.
            /// </summary>
            public const string NotificationTitle = "NotificationTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;OK.
            /// </summary>
            public const string OK = "OK";
            
            /// <summary>
            ///   Looks up a localized string similar to Output Destinations.
            /// </summary>
            public const string OutputDestinationsTitle = "OutputDestinationsTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Passthrough.
            /// </summary>
            public const string Passthrough = "Passthrough";
            
            /// <summary>
            ///   Looks up a localized string similar to Property.
            /// </summary>
            public const string Property = "Property";
            
            /// <summary>
            ///   Looks up a localized string similar to Publisher Project.
            /// </summary>
            public const string PublisherProject = "PublisherProject";
            
            /// <summary>
            ///   Looks up a localized string similar to Publisher Project (*.{0}).
            /// </summary>
            public const string PublisherProjectFilter = "PublisherProjectFilter";
            
            /// <summary>
            ///   Looks up a localized string similar to Publisher Stationery.
            /// </summary>
            public const string PublisherStationery = "PublisherStationery";
            
            /// <summary>
            ///   Looks up a localized string similar to Publisher Stationery File (*.{0}).
            /// </summary>
            public const string PublisherStationeryFilter = "PublisherStationeryFilter";
            
            /// <summary>
            ///   Looks up a localized string similar to Ready.
            /// </summary>
            public const string Ready = "Ready";
            
            /// <summary>
            ///   Looks up a localized string similar to Report.
            /// </summary>
            public const string Report = "Report";
            
            /// <summary>
            ///   Looks up a localized string similar to Reset.
            /// </summary>
            public const string Reset = "Reset";
            
            /// <summary>
            ///   Looks up a localized string similar to Resume Job.
            /// </summary>
            public const string ResumeJob = "ResumeJob";
            
            /// <summary>
            ///   Looks up a localized string similar to Retrieving documents....
            /// </summary>
            public const string RetrievingDocuments = "RetrievingDocuments";
            
            /// <summary>
            ///   Looks up a localized string similar to Running.
            /// </summary>
            public const string Running = "Running";
            
            /// <summary>
            ///   Looks up a localized string similar to Scanning documents....
            /// </summary>
            public const string ScanningDocuments = "ScanningDocuments";
            
            /// <summary>
            ///   Looks up a localized string similar to Scheduled.
            /// </summary>
            public const string Scheduled = "Scheduled";
            
            /// <summary>
            ///   Looks up a localized string similar to Script generated {0} documents..
            /// </summary>
            public const string ScriptGenerated = "ScriptGenerated";
            
            /// <summary>
            ///   Looks up a localized string similar to Script reported {0} documents..
            /// </summary>
            public const string ScriptReportedNumDocs = "ScriptReportedNumDocs";
            
            /// <summary>
            ///   Looks up a localized string similar to Searching for server....
            /// </summary>
            public const string SearchingForServer = "SearchingForServer";
            
            /// <summary>
            ///   Looks up a localized string similar to Select directory.
            /// </summary>
            public const string SelectDirectory = "SelectDirectory";
            
            /// <summary>
            ///   Looks up a localized string similar to Setting.
            /// </summary>
            public const string Setting = "Setting";
            
            /// <summary>
            ///   Looks up a localized string similar to Source Type.
            /// </summary>
            public const string SourceType = "SourceType";
            
            /// <summary>
            ///   Looks up a localized string similar to Select the directory where jobs will stage outputs.
            /// </summary>
            public const string StageDirSelect = "StageDirSelect";
            
            /// <summary>
            ///   Looks up a localized string similar to Status.
            /// </summary>
            public const string Status = "Status";
            
            /// <summary>
            ///   Looks up a localized string similar to Suspended.
            /// </summary>
            public const string Suspended = "Suspended";
            
            /// <summary>
            ///   Looks up a localized string similar to Suspend Job.
            /// </summary>
            public const string SuspendJob = "SuspendJob";
            
            /// <summary>
            ///   Looks up a localized string similar to Target Configuration.
            /// </summary>
            public const string TargetConfiguration = "TargetConfiguration";
            
            /// <summary>
            ///   Looks up a localized string similar to Target Name.
            /// </summary>
            public const string TargetName = "TargetName";
            
            /// <summary>
            ///   Looks up a localized string similar to Target &lt;{0}&gt; was not generated..
            /// </summary>
            public const string TargetNotGeneratedFormat = "TargetNotGeneratedFormat";
            
            /// <summary>
            ///   Looks up a localized string similar to Output Selection.
            /// </summary>
            public const string TargetSelection = "TargetSelection";
            
            /// <summary>
            ///   Looks up a localized string similar to Template.
            /// </summary>
            public const string Template = "Template";
            
            /// <summary>
            ///   Looks up a localized string similar to Select the directory where templates reside.
            /// </summary>
            public const string TemplateDirSelect = "TemplateDirSelect";
            
            /// <summary>
            ///   Looks up a localized string similar to Undefined output deployment target.
            /// </summary>
            public const string UndefinedDeploymentConfiguration = "UndefinedDeploymentConfiguration";
            
            /// <summary>
            ///   Looks up a localized string similar to Unlimited.
            /// </summary>
            public const string Unlimited = "Unlimited";
            
            /// <summary>
            ///   Looks up a localized string similar to Untitled.
            /// </summary>
            public const string Untitled = "Untitled";
            
            /// <summary>
            ///   Looks up a localized string similar to Untitled {0}.
            /// </summary>
            public const string UntitledProjectNum = "UntitledProjectNum";
            
            /// <summary>
            ///   Looks up a localized string similar to Use document value.
            /// </summary>
            public const string UseDocumentValue = "UseDocumentValue";
            
            /// <summary>
            ///   Looks up a localized string similar to Validating server....
            /// </summary>
            public const string ValidatingServer = "ValidatingServer";
            
            /// <summary>
            ///   Looks up a localized string similar to Value.
            /// </summary>
            public const string Value = "Value";
            
            /// <summary>
            ///   Looks up a localized string similar to Variable.
            /// </summary>
            public const string Variable = "Variable";
            
            /// <summary>
            ///   Looks up a localized string similar to Version.
            /// </summary>
            public const string Version = "Version";
            
            /// <summary>
            ///   Looks up a localized string similar to Visible.
            /// </summary>
            public const string Visible = "Visible";
            
            /// <summary>
            ///   Looks up a localized string similar to Warnings.
            /// </summary>
            public const string Warnings = "Warnings";
            
            /// <summary>
            ///   Looks up a localized string similar to Yes.
            /// </summary>
            public const string Yes = "Yes";
            
            /// <summary>
            ///   Looks up a localized string similar to Workspace.
            /// </summary>
            public const string WorkspaceMenu = "WorkspaceMenu";
            
            /// <summary>
            ///   Looks up a localized string similar to Manage workspaces....
            /// </summary>
            public const string ManageWorkspacesMenuItem = "ManageWorkspacesMenuItem";
            
            /// <summary>
            ///   Looks up a localized string similar to Manage Workspaces.
            /// </summary>
            public const string WorkspacesTitle = "WorkspacesTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Workspace.
            /// </summary>
            public const string WorkspaceTitle = "WorkspaceTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Name:.
            /// </summary>
            public const string WorkspaceNameLabel = "WorkspaceNameLabel";
            
            /// <summary>
            ///   Looks up a localized string similar to Jobs folder:.
            /// </summary>
            public const string WorkspaceJobsFolderLabel = "WorkspaceJobsFolderLabel";
            
            /// <summary>
            ///   Looks up a localized string similar to Staging folder:.
            /// </summary>
            public const string WorkspaceStagingFolderLabel = "WorkspaceStagingFolderLabel";
            
            /// <summary>
            ///   Looks up a localized string similar to ....
            /// </summary>
            public const string WorkspaceBrowse = "WorkspaceBrowse";
            
            /// <summary>
            ///   Looks up a localized string similar to Cancel.
            /// </summary>
            public const string Cancel = "Cancel";
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Save.
            /// </summary>
            public const string Close = "Close";
            
            /// <summary>
            ///   Looks up a localized string similar to Add.
            /// </summary>
            public const string WorkspaceAdd = "WorkspaceAdd";
            
            /// <summary>
            ///   Looks up a localized string similar to Edit.
            /// </summary>
            public const string WorkspaceEdit = "WorkspaceEdit";
            
            /// <summary>
            ///   Looks up a localized string similar to Remove.
            /// </summary>
            public const string WorkspaceRemove = "WorkspaceRemove";
            
            /// <summary>
            ///   Looks up a localized string similar to Jobs Folder.
            /// </summary>
            public const string WorkspaceJobsFolderColumn = "WorkspaceJobsFolderColumn";
            
            /// <summary>
            ///   Looks up a localized string similar to Staging Folder.
            /// </summary>
            public const string WorkspaceStagingFolderColumn = "WorkspaceStagingFolderColumn";
            
            /// <summary>
            ///   Looks up a localized string similar to Workspace {0} ({1}).
            /// </summary>
            public const string WorkspaceWindowTitle = "WorkspaceWindowTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Destinations:.
            /// </summary>
            public const string WorkspaceDestinationsLabel = "WorkspaceDestinationsLabel";
            
            /// <summary>
            ///   Looks up a localized string similar to The combined output destination list for this workspace and its parent workspace, if applicable..
            /// </summary>
            public const string WorkspaceDestinationsHelp = "WorkspaceDestinationsHelp";
            
            /// <summary>
            ///   Looks up a localized string similar to {0}Empty (0 destinations). Unchecking all output destinations in a job in this workspace clears this workspace file..
            /// </summary>
            public const string WorkspaceDestinationsFromFile = "WorkspaceDestinationsFromFile";
            
            /// <summary>
            ///   Looks up a localized string similar to {0}Inherited from workspace {1} - {2} destination(s).
            /// </summary>
            public const string WorkspaceDestinationsInherited = "WorkspaceDestinationsInherited";
            
            /// <summary>
            ///   Looks up a localized string similar to Name.
            /// </summary>
            public const string WorkspaceDestinationsColumn = "WorkspaceDestinationsColumn";
            
            /// <summary>
            ///   Looks up a localized string similar to Destinations (list may be incomplete).
            /// </summary>
            public const string DestinationListIncomplete = "DestinationListIncomplete";
            
            /// <summary>
            ///   Looks up a localized string similar to Move to &quot;{0}&quot;.
            /// </summary>
            public const string MoveToWorkspace = "MoveToWorkspace";
            
            /// <summary>
            ///   Looks up a localized string similar to Copy to &quot;{0}&quot;.
            /// </summary>
            public const string CopyToWorkspace = "CopyToWorkspace";
            
            /// <summary>
            ///   Looks up a localized string similar to This Job: {0}.
            /// </summary>
            public const string DestinationThisJob = "DestinationThisJob";
            
            /// <summary>
            ///   Looks up a localized string similar to Local ({0}): {1}.
            /// </summary>
            public const string DestinationLocal = "DestinationLocal";
            
            /// <summary>
            ///   Looks up a localized string similar to Output destinations - {0}.
            /// </summary>
            public const string DeployDestinationsTitle = "DeployDestinationsTitle";
            
            /// <summary>
            ///   Looks up a localized string similar to Workspace.
            /// </summary>
            public const string WorkspaceTab = "WorkspaceTab";
            
            /// <summary>
            ///   Looks up a localized string similar to Local.
            /// </summary>
            public const string LocalTab = "LocalTab";
            
            /// <summary>
            ///   Looks up a localized string similar to Local destinations, use instead of workspace destinations at deploy time..
            /// </summary>
            public const string LocalDestinationsHelp = "LocalDestinationsHelp";
        }
    }
}
