/*
 * Names the XML namespace, prefix, element and attribute names of a format definition document, so
 * code that reads or writes one can share a single spelling for each. The fields are static
 * readonly rather than const, so other assemblies read the values from this class at run time
 * instead of copying them in when they are compiled.
 */
namespace SyveTia.Publish.Core.Format
{
	public sealed class FormatElements
	{
		public FormatElements() { }

		public static readonly string Namespace = "urn:SyveTia-Engine-Format-Schema";
		public static readonly string Prefix = "wwformat";

		/// <summary>
		/// Element names, spelled with the same case as the field names.
		/// </summary>
		public static readonly string Format = "Format";
		public static readonly string Capabilities = "Capabilities";
		public static readonly string Capability = "Capability";
		public static readonly string Pipelines = "Pipelines";
		public static readonly string Pipeline = "Pipeline";
		public static readonly string Depends = "Depends";
		public static readonly string Stage = "Stage";
		public static readonly string Parameter = "Parameter";
		public static readonly string TaskGroups = "TaskGroups";
		public static readonly string TaskGroup = "TaskGroup";
		public static readonly string Tasks = "Tasks";
		public static readonly string Task = "Task";
		public static readonly string EntryPoint = "EntryPoint";

		/// <summary>
		/// Attribute names are all lower case, unlike the element names.
		/// </summary>
		public static readonly string VersionAttribute = "version";
		public static readonly string NameAttribute = "name";
		public static readonly string ValueAttribute = "value";
		public static readonly string PipelineAttribute = "pipeline";
		public static readonly string TypeAttribute = "type";
		public static readonly string ActionAttribute = "action";
		public static readonly string StringIDAttribute = "stringid";
		public static readonly string ScopeAttribute = "scope";
		public static readonly string CategoryAttribute = "category";
	}
}
