/*
 * Declares the contracts for the format-trait model: classes with common values and items, rule
 * traits, rule-trait sets and groups, each with typed collection, list, dictionary and enumerator
 * interfaces. IFormatTraitInfo is the root. It has a Load method taking a file name as a string,
 * and string-keyed dictionaries for Classes, Settings, RuleTraitSets and Groups. A rule trait
 * links back into that model through its Group and its own Classes dictionary. A rule-trait set
 * holds Properties and Options dictionaries and an IFormatTraitInfo reference. The list and
 * dictionary interfaces copy the shape of the non-generic collection types but return concrete
 * element types such as ClassCommonValue or RuleTrait instead of object.
 */
using System;
using System.Collections;
using SyveTia.Common.Collections;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
	/// <summary>
	/// A string Value paired with a DisplayName; IFormatTraitClass exposes a collection of these as
	/// CommonValues.
	/// </summary>
	public interface IClassCommonValue
	{
		string Value { get; }
		string DisplayName { get; }
	}
	
	/// <summary>
	/// Typed collection of ClassCommonValue objects. Unlike the rule-trait collections further
	/// down, it does not extend ICollection, so an instance cannot be passed where a non-generic
	/// collection is expected.
	/// </summary>
	public interface IClassCommonValueCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(ClassCommonValue[] array, int arrayIndex);
		IClassCommonValueEnumerator GetEnumerator();
	}
	
	/// <summary>
	/// Repeats the members of System.Collections.IList with ClassCommonValue in place of object, on
	/// top of the read-only collection members.
	/// </summary>
	public interface IClassCommonValueList : IClassCommonValueCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		ClassCommonValue this[int index] { get; set; }
		int Add(ClassCommonValue value);
		void Clear();
		bool Contains(ClassCommonValue value);
		int IndexOf(ClassCommonValue value);
		void Insert(int index, ClassCommonValue value);
		void Remove(ClassCommonValue value);
		void RemoveAt(int index);
	}

	/// <summary>
	/// IClassCommonValueCollection.GetEnumerator returns this type, and it has Current and
	/// MoveNext, so foreach works over the collection by the C# enumerator pattern with Current
	/// typed as ClassCommonValue, even though IEnumerator is not implemented.
	/// </summary>
	public interface IClassCommonValueEnumerator
	{
		ClassCommonValue Current { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// A named entry with a display name; IFormatTraitClass exposes a collection of these as
	/// ClassItems.
	/// </summary>
	public interface IClassItem
	{
		string Name { get; }
		string DisplayName { get; }
	}

	/// <summary>
	/// Follows the same pattern as the common-value collection: no ICollection base, and a typed
	/// enumerator that foreach can use by pattern.
	/// </summary>
	public interface IClassItemCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(ClassItem[] array, int arrayIndex);
		IClassItemEnumerator GetEnumerator();
	}

	public interface IClassItemList : IClassItemCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		ClassItem this[int index] { get; set; }
		int Add(ClassItem value);
		void Clear();
		bool Contains(ClassItem value);
		int IndexOf(ClassItem value);
		void Insert(int index, ClassItem value);
		void Remove(ClassItem value);
		void RemoveAt(int index);
	}

	public interface IClassItemEnumerator
	{
		ClassItem Current { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Name is the only settable member. CommonValues and ClassItems are typed as the collection
	/// interfaces, not the list interfaces, so code holding only this interface has no Add or
	/// Remove on them.
	/// </summary>
	public interface IFormatTraitClass
	{
		string Name { get; set; }
		string Match { get; }
		string ValidatorName { get; }
		IClassCommonValueCollection CommonValues { get; }
		IClassItemCollection ClassItems { get; }
	}
	
	/// <summary>
	/// All four dictionaries are keyed by string. Settings holds RuleTrait values, the same value
	/// type as the Properties and Options of each IRuleTraitSet.
	/// </summary>
	public interface IFormatTraitInfo
	{
		IRuleTraitClassDictionary Classes { get; }
		IRuleTraitDictionary Settings { get; }
		IRuleTraitSetDictionary RuleTraitSets { get; }
		IGroupDictionary Groups { get; }
		void Load(string file);
	}
	
	/// <summary>
	/// Named group for format traits. It is separate from the document-tree IGroup in
	/// SyveTia.Publish.Core.Project.Documents.
	/// </summary>
	public interface IGroup
	{
		string Name { get; }
		string DisplayName { get; }
	}

	public interface IGroupCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(Group[] array, int arrayIndex);
		IGroupEnumerator GetEnumerator();
	}
	
	/// <summary>
	/// Because it extends IStringGroupCollection, enumerating the dictionary itself yields
	/// NameGroupPair entries (key plus group), while Values yields only Group objects and Keys only
	/// the strings.
	/// </summary>
	public interface IGroupDictionary : IStringGroupCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		Group this[string key] { get; set; }
		IStringCollection Keys { get; }
		IGroupCollection Values { get; }
		void Add(string key, Group value);
		void Clear();
		bool Contains(string key);
		void Remove(string key);
	}
	
	public interface IGroupList : IGroupCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		Group this[int index] { get; set; }
		int Add(Group value);
		void Clear();
		bool Contains(Group value);
		int IndexOf(Group value);
		void Insert(int index, Group value);
		void Remove(Group value);
		void RemoveAt(int index);
	}
	
	public interface IGroupEnumerator
	{
		Group Current { get; }
		bool MoveNext();
		void Reset();
	}
	
	/// <summary>
	/// Type tells whether the trait is a Setting, Property or Option. Group resolves to the IGroup
	/// of this namespace, not the document-tree IGroup, because that namespace is not imported in
	/// this file. Classes maps names to FormatTraitClass entries for this trait.
	/// </summary>
	public interface IRuleTrait
	{
		string Name { get; }
		string DisplayName { get; }
		FormatTraitType Type { get; }
		IGroup Group { get; }
		string DefaultValue { get; }
		IRuleTraitClassDictionary Classes { get; }
		bool AllowsInput { get; }
	}

	/// <summary>
	/// Unlike the class and group collections, the rule-trait collections extend ICollection.
	/// Count, IsSynchronized and SyncRoot redeclare members of the same signature, but the typed
	/// CopyTo and GetEnumerator differ from ICollection.CopyTo(Array, int) and
	/// IEnumerable.GetEnumerator, so an implementer must supply both forms.
	/// </summary>
	public interface IRuleTraitClassCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(FormatTraitClass[] array, int arrayIndex);
		IRuleTraitClassEnumerator GetEnumerator();
	}
	
	/// <summary>
	/// String-keyed map to FormatTraitClass. Enumerating it yields NameFormatTraitClassPair entries
	/// through IStringFormatTraitClassEnumerator; Values yields the classes alone.
	/// </summary>
	public interface IRuleTraitClassDictionary : IStringRuleTraitClassCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		FormatTraitClass this[string key] { get; set; }
		IStringCollection Keys { get; }
		IRuleTraitClassCollection Values { get; }
		void Add(string key, FormatTraitClass value);
		void Clear();
		bool Contains(string key);
		void Remove(string key);
	}

	public interface IRuleTraitClassList : IRuleTraitClassCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		FormatTraitClass this[int index] { get; set; }
		int Add(FormatTraitClass value);
		void Clear();
		bool Contains(FormatTraitClass value);
		int IndexOf(FormatTraitClass value);
		void Insert(int index, FormatTraitClass value);
		void Remove(FormatTraitClass value);
		void RemoveAt(int index);
	}

	/// <summary>
	/// IEnumerator already declares Current as object; this typed Current hides it, so an
	/// implementer provides both, usually one of them explicitly.
	/// </summary>
	public interface IRuleTraitClassEnumerator : IEnumerator
	{
		FormatTraitClass Current { get; }
		bool MoveNext();
		void Reset();
	}
	
	public interface IRuleTraitCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(RuleTrait[] array, int arrayIndex);
		IRuleTraitEnumerator GetEnumerator();
	}
	
	/// <summary>
	/// String-keyed map of RuleTrait, used as IFormatTraitInfo.Settings and as the Properties and
	/// Options of every IRuleTraitSet.
	/// </summary>
	public interface IRuleTraitDictionary : IStringRuleTraitCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		RuleTrait this[string key] { get; set; }
		IStringCollection Keys { get; }
		IRuleTraitCollection Values { get; }
		void Add(string key, RuleTrait value);
		void Clear();
		bool Contains(string key);
		void Remove(string key);
	}

	public interface IRuleTraitList : IRuleTraitCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		RuleTrait this[int index] { get; set; }
		int Add(RuleTrait value);
		void Clear();
		bool Contains(RuleTrait value);
		int IndexOf(RuleTrait value);
		void Insert(int index, RuleTrait value);
		void Remove(RuleTrait value);
		void RemoveAt(int index);
	}

	public interface IRuleTraitEnumerator : IEnumerator
	{
		RuleTrait Current { get; }
		bool MoveNext();
		void Reset();
	}
	
	/// <summary>
	/// Groups traits under a Category string and splits them into Properties and Options
	/// dictionaries. The IFormatTraitInfo reference lets code that holds only the set reach the
	/// classes, settings and groups of the whole model.
	/// </summary>
	public interface IRuleTraitSet
	{
		string Category { get; }
		IRuleTraitDictionary Properties { get; }
		IRuleTraitDictionary Options { get; }
		IFormatTraitInfo FormatTraitInfo { get; }
	}

	public interface IRuleTraitSetCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(RuleTraitSet[] array, int arrayIndex);
		IRuleTraitSetEnumerator GetEnumerator();
	}
	
	public interface IRuleTraitSetDictionary : IStringRuleTraitSetCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		RuleTraitSet this[string key] { get; set; }
		IStringCollection Keys { get; }
		IRuleTraitSetCollection Values { get; }
		void Add(string key, RuleTraitSet value);
		void Clear();
		bool Contains(string key);
		void Remove(string key);
	}

	public interface IRuleTraitSetList : IRuleTraitSetCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		RuleTraitSet this[int index] { get; set; }
		int Add(RuleTraitSet value);
		void Clear();
		bool Contains(RuleTraitSet value);
		int IndexOf(RuleTraitSet value);
		void Insert(int index, RuleTraitSet value);
		void Remove(RuleTraitSet value);
		void RemoveAt(int index);
	}

	public interface IRuleTraitSetEnumerator : IEnumerator
	{
		RuleTraitSet Current { get; }
		bool MoveNext();
		void Reset();
	}
	
	/// <summary>
	/// Its name differs from the IStringRuleTraitClassCollection it extends. It is an index-based
	/// list of NameFormatTraitClassPair entries, and nothing in the interface ties an entry's
	/// position to its name.
	/// </summary>
	public interface IStringFormatTraitClassList : IStringRuleTraitClassCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair this[int index] { get; set; }
		int Add(SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair entry);
		void Clear();
		bool Contains(SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair entry);
		int IndexOf(SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair entry);
		void Insert(int index, SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair entry);
		void Remove(SyveTia.Publish.Core.FormatTraitInfo.NameFormatTraitClassPair entry);
		void RemoveAt(int index);
	}

	/// <summary>
	/// As an IDictionaryEnumerator it also carries the non-generic Entry (a DictionaryEntry), Key
	/// and Value typed as object. These typed members hide them, so an implementer supplies both
	/// sets; Current and Entry share the type NameFormatTraitClassPair.
	/// </summary>
	public interface IStringFormatTraitClassEnumerator : IDictionaryEnumerator
	{
		NameFormatTraitClassPair Current { get; }
		NameFormatTraitClassPair Entry { get; }
		string Key { get; }
		FormatTraitClass Value { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Base of IGroupDictionary. Unlike the string-keyed rule-trait collections it does not extend
	/// ICollection.
	/// </summary>
	public interface IStringGroupCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(NameGroupPair[] array, int arrayIndex);
		IStringGroupEnumerator GetEnumerator();
	}
	
	public interface IStringGroupList : IStringGroupCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		NameGroupPair this[int index] { get; set; }
		int Add(NameGroupPair entry);
		void Clear();
		bool Contains(NameGroupPair entry);
		int IndexOf(NameGroupPair entry);
		void Insert(int index, NameGroupPair entry);
		void Remove(NameGroupPair entry);
		void RemoveAt(int index);
	}

	/// <summary>
	/// Has the same Current, Entry, Key and Value shape as the rule-trait dictionary enumerators,
	/// but it does not extend IDictionaryEnumerator, so it cannot be used where one is expected.
	/// </summary>
	public interface IStringGroupEnumerator
	{
		NameGroupPair Current { get; }
		NameGroupPair Entry { get; }
		string Key { get; }
		Group Value { get; }
		bool MoveNext();
		void Reset();
	}
	
	public interface IStringRuleTraitClassCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(NameFormatTraitClassPair[] array, int arrayIndex);
		IStringFormatTraitClassEnumerator GetEnumerator();
	}
	
	public interface IStringRuleTraitCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(NameRuleTraitPair[] array, int arrayIndex);
		IStringRuleTraitEnumerator GetEnumerator();
	}
	
	public interface IStringRuleTraitList : IStringRuleTraitCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		NameRuleTraitPair this[int index] { get; set; }
		int Add(NameRuleTraitPair entry);
		void Clear();
		bool Contains(NameRuleTraitPair entry);
		int IndexOf(NameRuleTraitPair entry);
		void Insert(int index, NameRuleTraitPair entry);
		void Remove(NameRuleTraitPair entry);
		void RemoveAt(int index);
	}

	public interface IStringRuleTraitEnumerator : IDictionaryEnumerator
	{
		NameRuleTraitPair Current { get; }
		NameRuleTraitPair Entry { get; }
		string Key { get; }
		RuleTrait Value { get; }
		bool MoveNext();
		void Reset();
	}
	
	/// <summary>
	/// Entries are CategoryRuleTraitSetPair, keyed by a category string, which matches the Category
	/// member of IRuleTraitSet.
	/// </summary>
	public interface IStringRuleTraitSetCollection : ICollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }
		void CopyTo(CategoryRuleTraitSetPair[] array, int arrayIndex);
		IStringRuleTraitSetEnumerator GetEnumerator();
	}

	public interface IStringRuleTraitSetList : IStringRuleTraitSetCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		CategoryRuleTraitSetPair this[int index] { get; set; }
		int Add(CategoryRuleTraitSetPair entry);
		void Clear();
		bool Contains(CategoryRuleTraitSetPair entry);
		int IndexOf(CategoryRuleTraitSetPair entry);
		void Insert(int index, CategoryRuleTraitSetPair entry);
		void Remove(CategoryRuleTraitSetPair entry);
		void RemoveAt(int index);
	}

	public interface IStringRuleTraitSetEnumerator : IDictionaryEnumerator
	{
		CategoryRuleTraitSetPair Current { get; }
		CategoryRuleTraitSetPair Entry { get; }
		string Key { get; }
		RuleTraitSet Value { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Read through IRuleTrait.Type. The values are 0, 1 and 2 in declaration order, and the names
	/// match the Settings dictionary of IFormatTraitInfo and the Properties and Options
	/// dictionaries of IRuleTraitSet.
	/// </summary>
	public enum FormatTraitType
	{
		Setting,
		Property,
		Option
	}
}
