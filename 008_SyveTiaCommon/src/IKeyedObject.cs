using System;

namespace SyveTia.Common
{
	public delegate void KeyChangedEventHandler(object sender, KeyChangedEventArgs args);

	/// <summary>
	/// An object with a string key that tells its owning collection when it is added, removed or
	/// re-keyed.
	/// </summary>
	public interface IKeyedObject
	{
		string Key { get; set; }

		event KeyChangedEventHandler KeyChanged;

		bool OnAddedToCollection(IKeyedObjectCollection collection);
		bool OnRemovedFromCollection(IKeyedObjectCollection collection);
	}

	/// <summary>
	/// A keyed object that also reports its property changes.
	/// </summary>
	public interface IKeyedSubObject : IKeyedObject, ISubObject
	{
	}

	/// <summary>
	/// A collection of keyed objects reached by key.
	/// </summary>
	public interface IKeyedObjectCollection
	{
		IKeyedSubObject this[string key] { get; set; }

		void Add(IKeyedSubObject item);
		bool ContainsKey(string key);
		bool Contains(IKeyedSubObject item);
		void Remove(string key);
		void Remove(IKeyedSubObject item);
	}
}
