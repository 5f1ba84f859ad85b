/*
 * Holds the project-level contracts: configuration settings and their collections, and document
 * and format configuration dictionaries keyed by string ID. It also covers options and properties
 * that record through ValueSource where their value came from, the IProjectCache of conditions,
 * variables, cross-reference formats and expressions, and the event delegates for project, target,
 * rule, option and property changes. Many small enums give numeric IDs for the fields of each kind
 * of object. Several of them reuse the same numbers, so an ID has meaning only together with its
 * enum type.
 */
using System;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Common.Logging;
using SyveTia.Imaging;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.PluginSDK;
using SyveTia.Publish.Core.Preview;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.Core.Services;
using SyveTia.Publish.Core.Tasks;

namespace SyveTia.Publish.Core.Project
{
	#region Interfaces
	/// <summary>
	/// Extends ICloneable, so a setting can be copied through Clone, which returns object and needs
	/// a cast.
	/// </summary>
	public interface IConfigurationSetting : ICloneable
	{
		string Name { get; }
		string Value { get; set; }
	}

	public interface IConfigurationSettingCollection : System.Collections.IEnumerable
	{
		// Indexers
		IConfigurationSetting this[string key] { get; }

		// Properties
		bool IsReadOnly { get; }
		int Count { get; }

		// Methods
		bool ContainsKey(string key);
		void Remove(string key);
	}

	/// <summary>
	/// Typed over ICollection. The indexer and Contains take a string configuration ID; the
	/// dictionary form below adds Clear and Remove but no Add, unlike
	/// IFormatConfigurationDictionary.
	/// </summary>
	public interface IDocumentConfigurationCollection : System.Collections.ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }

		DocumentConfiguration this[string documentConfigID] { get; }

		void CopyTo(DocumentConfiguration[] array, int arrayIndex);
		IDocumentConfigurationEnumerator GetEnumerator();

		bool Contains(string documentConfigID);
	}

	public interface IDocumentConfigurationDictionary : IDocumentConfigurationCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }

		void Clear();
		void Remove(string key);
	}

	public interface IDocumentConfigurationEnumerator : System.Collections.IEnumerator
	{
		DocumentConfiguration Current { get; }
		bool MoveNext();
		void Reset();
	}

	public interface IFormatConfigurationCollection : System.Collections.ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }

		FormatConfiguration this[string documentConfigID] { get; }

		void CopyTo(FormatConfiguration[] array, int arrayIndex);
		IFormatConfigurationEnumerator GetEnumerator();

		bool Contains(string documentConfigID);
	}

	public interface IFormatConfigurationDictionary : IFormatConfigurationCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }

		void Add(FormatConfiguration documentConfiguration);
		void Clear();
		void Remove(string key);
	}

	public interface IFormatConfigurationEnumerator : System.Collections.IEnumerator
	{
		FormatConfiguration Current { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Same shape as IProperty: a settable Name, a string Value, and the ValueSource that records
	/// where the value came from.
	/// </summary>
	public interface IOption
	{
		string Name { get; set; }
		string Value { get; set; }
		ValueSource Source { get; set; }
	}

	/// <summary>
	/// The cache holds all the durable stuff in a project.
	/// </summary>
	public interface IProjectCache
	{
		ConditionCollection Conditions { get; }
		VariableCollection Variables { get; }
		XRefFormatSet XRefFormatsSt { get; }

		System.Collections.Generic.List<string> Expressions { get; }
	}

	public interface IProperty
	{
		string Name { get; set; }
		string Value { get; set; }
		ValueSource Source { get; set; }
	}

	/// <summary>
	/// Unlike IConfigurationSettingCollection it has no IsReadOnly, and its indexer returns
	/// IProperty by string key.
	/// </summary>
	public interface IPropertyCollection : System.Collections.IEnumerable
	{
		// Indexers
		IProperty this[string key] { get; }

		// Properties
		int Count { get; }

		// Methods
		void Remove(string key);
		bool ContainsKey(string key);
	}
	#endregion

	#region Event Delegates
	/// <summary>
	/// Takes only the event arguments, with no sender, like the project and option handlers; the
	/// format-target, target and rule handlers take a sender first.
	/// </summary>
	public delegate void DirtyStatusChangedEventHandler(ProjectEventArgs args);

	public delegate void FormatTargetEventHandler(object sender, FormatTargetEventArgs args);
	public delegate void TargetEventHandler(object sender, TargetEventArgs args);
	public delegate void ProjectEventHandler(ProjectEventArgs args);
	public delegate void RuleEventHandler(object sender, RuleEventArgs args);
	public delegate void RuleRemovedEventHandler(object sender, RuleRemovedEventArgs args);
	public delegate void RuleReparentedEventHandler(object sender, RuleParentChangedEventArgs args);
	
	public delegate void OptionAddedEventHandler(OptionEventArgs args);
	public delegate void OptionRemovedEventHandler(OptionRemovedEventArgs args);
	public delegate void PropertyAddedEventHandler(PropertyEventArgs args);
	public delegate void PropertyRemovedEventHandler(PropertyRemovedEventArgs args);
	#endregion

	#region Enumerations
	/// <summary>
	/// Takes its values from NodeConfigurationEntryPropertyID, so Name is 1 and Value is 2, and an
	/// ID cast between the two enums keeps its meaning.
	/// </summary>
	public enum AdapterConfigurationEntryPropertyID
	{
		Name = NodeConfigurationEntryPropertyID.Name,
		Value = NodeConfigurationEntryPropertyID.Value
	}

	public enum ConditionPropertyID
	{
		Name = 0,
		Value = 1,
		Passthrough = 2,
		UseDocumentValue = 3
	}

	/// <summary>
	/// Has no access modifier, so it is internal to the assembly. Count is 0 here, while the public
	/// OptionColPropertyIDs and PropertyColPropertyIDs use 10.
	/// </summary>
	enum ConfigSettingCollectionPropIDs
	{
		Count = 0
	}

	enum ConfigurationSettingPropIDs
	{
		Name = 10,
		Value = 11
	}

	/// <summary>
	/// Only four distinct values exist before Print: Global 0, GlobalDocument 1, Target 2, and
	/// TargetDocument 3 (1 + Target). AllOutputTypes and General both equal 0, so calling ToString
	/// on the value 0 may give any of the three names, and a switch can label 0 only once.
	/// </summary>
	public enum ConfigurationType
	{
		Global = 0,
		GlobalDocument = 1,
		Target = 2,
		TargetDocument = 1 + Target,
		// Names the user interface uses: the global configuration applies to every output type.
		AllOutputTypes = Global,
		General = Global,
		Print = 4,
	}

	public enum GroupMergeNodePropertyID
	{
		Context = 0,
		Title = 1
	}

	public enum MergeNodePropertyID
	{
		Text = 0,
		Parent = 1
	}

	public enum MergeSettingsPropertyID
	{
		Title = 0,
		Enabled = 1
	}

	public enum NodeConfigurationEntryPropertyID
	{
		Name = 1,
		Value = 2
	}

	public enum OptionColPropertyIDs
	{
		Count = 10
	}

	public enum OptionPropertyIDs
	{
		Name = 10,
		Value = 11,
		Source = 12
	}

	public enum ProjectAction
	{
		Opened = 0,
		Closed = 1,
		Created = 2
	}

	public enum ProjectConvertAction
	{
		Convert = 0,
		NoConvert = 1,
		Prompt = 2
	}

	public enum ProjectSettingPropertyID
	{
		Name = 1,
		Value = 2
	}

	public enum PropertyColPropertyIDs
	{
		Count = 10
	}

	public enum PropertyPropertyIDs
	{
		Name = 10,
		Value = 11,
		Source = 12
	}

	public enum RulePropertyID
	{
		Name = 0,
		ParentRuleKey = 1
	}

	/// <summary>
	/// None, Undefined and Unknown are three separate values (0, 9 and 10), so a check for one of
	/// them does not catch the others.
	/// </summary>
	public enum RuleType
	{
		None = 0,
		Character = 1,
		Graphic = 2,
		Marker = 3,
		Page = 4,
		Paragraph = 5,
		Table = 6,
		Header = 7,
		Custom = 8,
		Undefined = 9,
		Unknown = 10,
	}

	public enum TargetManagerPropertyID
	{
		Targets = 0
	}

	/// <summary>
	/// No explicit values, so Name through DeployScope are 0 to 3.
	/// </summary>
	public enum TargetPropertyID
	{
		Name,
		OutputDirectory,
		DeployKey,
		DeployScope
	}

	public enum ValueSource
	{
		None = 0,
		/// <summary>
		/// Option came from a contained paragraph rule
		/// </summary>
		Paragraph,
		/// <summary>
		/// Option came from a topic catalog
		/// </summary>
		Catalog,
		/// <summary>
		/// Explicit is 3. The named sources run from 0 (None) to 5 (Inherit), and the names that
		/// follow continue from 6 (Default) to 23 (User), with no two names sharing a value.
		/// </summary>
		Explicit,
		/// <summary>
		/// Precedence is lower than Explicit, but Explicit needs to prevent matching case from overriding DoNotEmit
		/// </summary>
		DoNotEmit,
		/// <summary>
		/// Precedence is lower than DoNotEmit, but intended to be a middle priority with combined None result
		/// </summary>
		Inherit,
		// Sources the user interface's property editors name.
		Default, Local, Unknown, DocParagraph, Document, NoEmit, NotSet, Parent, Inherited, Undefined,
		Custom, Value, DefaultValue, NotSpecified, Panel, Override, Project, User
	}

	public enum VariablePropertyIDs
	{
		Name = 0,
		Value = 1,
		UseDocumentValue = 2
	}

	public enum XRefFormatPropertyIDs
	{
		Key = 0,
		Value = 1,
		UseDocumentValue = 2
	}
	#endregion
}
