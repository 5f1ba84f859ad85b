/*
 * Describes what a processing target exposes to the engine: its directory paths, transform
 * manager, format, project and configuration data. It also provides operations for plugins,
 * pass-through conditions, cross-reference formats, default rule traits, and deleting generated
 * files with progress feedback. SyncRoot gives callers a shared object to lock on.
 */
using System.Collections;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Format;
using SyveTia.Publish.Core.Project;

namespace SyveTia.Publish.Core.Engine
{
	public interface IEngineTarget
	{
		object SyncRoot{get;}

		string FilesInfoPath { get; }
		string ProjectFilesDirectoryPath { get; }
		string ProjectFormatDirectoryPath { get; }
		string ProjectTargetOverrideDirectoryPath{get;}
		string OutputDirectoryPath { get; }
		string ReportsDirectoryPath { get; }
		string DataDirectoryPath { get; }

		ITransformManager TransformManager {get;}
		FormatTraitInfo.FormatTraitInfo FormatTraitInfo { get; }
		Project.Project Project { get; }
		IFormat Format { get; }
		FormatTarget FormatTarget{ get; }
		string ProjectTargetLogDirectoryPath{get;}

		string ConfigurationName { get;}
		string ConfigurationID { get;}
		string ConfigurationChangeID { get;}

		/// <summary>
		/// These are non-generic Hashtables, so keys and values come back as object and need casts.
		/// </summary>
		Hashtable ConfigurationVariables { get; }
		Hashtable ConfigurationConditions { get; }
		Hashtable ConfigurationConditionExpressions { get; }

		void UpdatePlugins();
		bool GetConfigurationConditionIsPassThrough( string conditionName );
		ArrayList GetConfigurationXRefFormats( string type );
        IRuleTraitSet GetDefaultRuleTraits(string ruleType);
		void DeleteGeneratedFiles(IProgress progress);
	}
}
