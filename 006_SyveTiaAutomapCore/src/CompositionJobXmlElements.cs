namespace SyveTia.Automap.Core
{
	/// <summary>The XML element and attribute names used in CMP files.</summary>
	public static class CompositionJobXmlElements
	{
		/// <summary>The top-level element.</summary>
		public const string CompositionJob = "CompositionJob";
		/// <summary>Version attribute of composition job element.</summary>
		public const string Version = "version";
		/// <summary>Name attribute of composition job element.</summary>
		public const string Name = "name";
		/// <summary>Jobs container element.</summary>
		public const string Jobs = "Jobs";
		/// <summary>A cmp job.</summary>
		public const string Job = "Job";
		/// <summary>Path attribute of job.</summary>
		public const string Path = "path";
		/// <summary>Role attribute of job.</summary>
		public const string Role = "role";
		/// <summary>Build attribute of job.</summary>
		public const string Build = "build";
		/// <summary>Target attribute of job.</summary>
		public const string Target = "target";
		/// <summary>Shell role value.</summary>
		public const string RoleShell = "shell";
		/// <summary>Parcel role value.</summary>
		public const string RoleParcel = "parcel";
		/// <summary>Infer role value.</summary>
		public const string RoleInfer = "infer";
		/// <summary>MergeSettings element.</summary>
		public const string MergeSettings = "MergeSettings";
		/// <summary>Title attribute of MergeSettings.</summary>
		public const string Title = "title";
		/// <summary>Discover attribute of MergeSettings.</summary>
		public const string Discover = "discover";
		/// <summary>MCE TOC element.</summary>
		public const string TOC = "TOC";
		/// <summary>MCE Group element.</summary>
		public const string Group = "Group";
		/// <summary>Context attribute of Group element.</summary>
		public const string Context = "context";

		/// <summary>Destination element.</summary>
		public const string Destination = "Destination";

		/// <summary>DeployTarget element.</summary>
		public const string DestinationLegacy = "DeployTarget";

		/// <summary>DeploySettings element.</summary>
		public const string DeploySettings = "DeploySettings";

		/// <summary>DeploySetting element.</summary>
		public const string DeploySetting = "DeploySetting";

		/// <summary>Name of a DeploySetting.</summary>
		public const string DeploySettingName = "Name";
		
	}

	//
	//	The role for a CMP (when composing)
	//
	/// <summary>The expected role of the project when composing a merged output (CMP).</summary>
	public enum CompositionRole
	{
		/// <summary>Infer role based on merge project</summary>
		Infer,
		/// <summary>Act as a shell in the CMP</summary>
		Shell,
		/// <summary>Act as a parcel in the CMP</summary>
		Parcel
	}

	//
	//	Property identifiers
	//
	/// <summary>Property identifiers.</summary>
	public enum NodePropertyID
	{
		// node properties
		/// <summary>Parent node.</summary>
		Parent = 0,
		/// <summary>Node index.</summary>
		Index,
		/// <summary>Node name.</summary>
		Name
	}

	/// <summary>Property identifiers for a DocumentNode.</summary>
	public enum DocumentNodePropertyID
	{
		// document node properties
		/// <summary>Source document path.</summary>
		Path
	}

	/// <summary>Property identifiers for a GroupNode.</summary>
	public enum GroupNodePropertyID
	{
		// group node properties
		/// <summary>Group name.</summary>
		Name,
		/// <summary>Group script.</summary>
		Script
	}

	/// <summary>Property identifiers for a MergeNode.</summary>
	public enum MergeNodePropertyID
	{
		// merge node properties
		/// <summary>Merge node text.</summary>
		Text,
		/// <summary>Merge node parent.</summary>
		Parent
	}

	/// <summary>Property identifiers for a group MergeNode.</summary>
	public enum GroupMergeNodePropertyID
	{
		// merge node properties

		/// <summary>Merge node context.</summary>
		Context,
		/// <summary>Merge node name</summary>
		Title,
		/// <summary>Merge node name for TOC.</summary>
		Name
		
	}

	/// <summary>Property identifiers for a Job.</summary>
	public enum JobPropertyID
	{
		// job properties
		/// <summary>Job name.</summary>
		Name,
		/// <summary>Path to the source project.</summary>
		Path,
		/// <summary>Composition Job?</summary>
		FrameVersion,
		/// <summary>Pre-build script.</summary>
		PreBuildScript,
		/// <summary>Post-build script.</summary>
		PostBuildScript,
		/// <summary>Should reports be generated?</summary>
		SkipReports,
		/// <summary>Should build log be verbose?</summary>
		VerboseLogging
	}

	/// <summary>Property identifiers for a Target.</summary>
	public enum TargetPropertyID
	{
		// target properties
		/// <summary>Target name.</summary>
		Name,
		/// <summary>Format (derivative) of the target.</summary>
		FormatName,
		/// <summary>Type of format (derivative).</summary>
		FormatType,
		/// <summary>Output path for the target.</summary>
		DeployTarget,
		/// <summary>Deployment type/scope for the target.</summary>
		DeployScope,
		/// <summary>Should the target be built?</summary>
		Build,
		/// <summary>Pre-build script.</summary>
		PreBuildScript,
		/// <summary>Post-build script.</summary>
		PostBuildScript,
		/// <summary>Should the target output be cleaned prior to build?</summary>
		CleanOutput
	}

	/// <summary>Property identifiers for a BuildInfo.</summary>
	public enum JobInfoPropertyID
	{
		//build info properties
		/// <summary>Build name.</summary>
		Name,
		/// <summary>Path to the build file.</summary>
		Path,
		/// <summary>Is the build scheduled?</summary>
		Scheduled,
		/// <summary>Is the build suspended (ie. not running)?</summary>
		Suspended,
		/// <summary>Is the build currently running?</summary>
		Running,
		/// <summary>When the build was last run.</summary>
		LastRun,
		/// <summary>When the build will be next run.</summary>
		NextRun,
		/// <summary>The project path.</summary>
		ProjectPath
	}

	/// <summary>Property identifiers for a EnvironmentVariable.</summary>
	enum VariablePropertyID
	{
		//Environment Var properties
		/// <summary>Varaible name.</summary>
		Name,
		/// <summary>Variable value.</summary>
		Value,
		/// <summary>Should the var look for a value in doc first?</summary>
		UseDocumentValue
	}

	/// <summary>Property identifiers for a Condition.</summary>
	enum ConditionPropertyID
	{
		//Condition properties
		/// <summary>Variable this condition references (by name).</summary>
		Name,
		/// <summary>Should nodes that reference this condition be visible?</summary>
		Visible,
		/// <summary>Should nodes whose conditions is this get passed through untouched?</summary>
		PassThrough,
		/// <summary>Should the value for this condition come from variables?</summary>
		UseDocumentValue
	}

	/// <summary>The type of script (hook) to be performed.</summary>
	public enum ScriptAction
	{
		/// <summary>The pre-build script.</summary>
		PreBuild,
		/// <summary>The post-build script.</summary>
		PostBuild,
		/// <summary>A pre-build script to customize the document roster</summary>
		GetDocuments
	}

	/// <summary>The state of a job after it completes.</summary>
	public enum StatusResult
	{
		/// <summary>The job has terminated in an unknown state.</summary>
		Unknown = -1,
		/// <summary>The job has completed successfully.</summary>
		OK,
		/// <summary>The job has completed with errors.</summary>
		Error,
		/// <summary>The job was aborted by a user.</summary>
		Aborted
	}

	/// <summary>The kind of job.</summary>
	public enum JobKind
	{
		/// <summary>The job is a publishing job.</summary>
		Publishing,
		/// <summary>The job is a composition job.</summary>
		Composition
	}

	/// <summary>The event (callback) prototype for a Job.</summary>
	public delegate void JobChangedEventHandler(JobChangedEventArgs args);
	/// <summary>The event (callback) prototype for a JobInfo.</summary>
	public delegate void JobInfoChangedEventHandler(JobInfoChangedEventArgs args);

	/// <summary>The style of an output directory or network based output.</summary>
	public enum EOutputType
	{
		/// <summary>The target is output directly as a directory.</summary>
		NORMAL,
		/// <summary>The target is a packed network based output.</summary>
		NETWORK
	};
	/// <summary>Defines declarations used to register mime extensions with the interface framework.</summary>
	public struct Declarations
	{
		/// <summary>The Automap environment list namespace declaration.</summary>
		public const string SchemaVersion = "urn:SyveTia-AutomapEnvList";
	}
}
