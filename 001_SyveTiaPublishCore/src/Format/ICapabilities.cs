/*
 * Exposes a format's capabilities as an enumerable of Capability entries. Typed accessors cover
 * the merge switches, empty-project generation, deployment action and feature strings, composition
 * transform and descriptor names, and the list of deployment actions.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Represents a Capabilities object with custom IEnumerable information.
	/// </summary>
	public interface ICapabilities:System.Collections.Generic.IEnumerable<Capability>
	{
		int Count{get;}
		bool GenerateEmptyProject {get;}
		bool Merge {get;}
		bool MergeContext {get;}
		bool MergeOrder {get;}
		bool MergeTitle {get;}
		bool MergeTOCEntries {get;}
		string DeploymentActionID {get;}
    string DeploymentActionUri { get; }
		string DeploymentInfoType {get;}
		string DeploymentFeatures {get;}
		string CompositionTransformUri {get;}
		string CompositionDescriptorName {get;}
		string CompositionShellDescriptorName {get;}
		List<String> DeploymentActions{ get; }
	}
}
