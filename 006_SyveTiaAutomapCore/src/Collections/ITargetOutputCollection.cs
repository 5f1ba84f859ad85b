using System;

namespace SyveTia.Automap.Core.Collections
{
	/// <summary>
	/// Defines size, enumerators, and synchronization methods for strongly typed collections.
	/// </summary>
	public interface ITargetOutputCollection
	{
		/// <summary>
		/// Gets the number of elements contained in the collection.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets a boolean value indicating whether access to the collection
		/// is Synchronized (thread-safe).
		/// </summary>
		bool IsSynchronized { get; }

		/// <summary>
		/// Gets an System.Object that can be used to synchronize access to the collection.
		/// </summary>
		object SyncRoot { get; }



		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional
		/// System.Array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional System.Array that is the destination of the elements
		/// copied from the collection. The System.Array must have zero-based
		/// indexing.
		/// </param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins</param>
		void CopyTo(TargetOutput[] array, int arrayIndex);

		/// <summary>
		/// Returns an enumerator that can iterate through the collection.
		/// </summary>
		/// <returns>An ITargetOutputEnumerator for the collection.</returns>
		ITargetOutputEnumerator GetEnumerator();

	}

	/// <summary>
	/// Supports simple iteration over a strongly typed collection.
	/// </summary>
	public interface ITargetOutputEnumerator
	{
		/// <summary>
		/// Gets the current element in the collection.
		/// </summary>
		TargetOutput Current { get; }

		/// <summary>
		/// Advances the enumerator to the next element of the strongly typed collection.
		/// </summary>
		/// <returns>
		/// true if the enumerator was successfully advanced to the next element, or
		/// false if the enumerator has passed the end of the collection.
		/// </returns>
		bool MoveNext();

		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element
		/// in the collection.
		/// </summary>
		void Reset();
	}

	/// <summary>
	/// Represents a strongly typed collection of objects that can be individually
	/// accessed by index.
	/// </summary>
	public interface ITargetOutputList : ITargetOutputCollection
	{
		/// <summary>
		/// Gets a boolean value indicating whether the collection
		/// has a fixed size.
		/// </summary>
		bool IsFixedSize { get; }

		/// <summary>
		/// Gets a boolean value indicating whether the collection
		/// is read-only.
		/// </summary>
		bool IsReadOnly { get; }

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		TargetOutput this[int index] { get; set; }

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="value">
		/// The TargetOutput to add to the collection.
		/// </param>
		/// <returns>The position into which the new element was inserted.</returns>
		int Add(TargetOutput value);

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		void Clear();


		/// <summary>
		/// Determines whether the collection contains a specific
		/// value.
		/// </summary>
		/// <param name="value">The TargetOutput to locate in the collection.</param>
		/// <returns>
		/// true if the TargetOutput is found in the collection,
		/// otherwise false.
		/// </returns>
		bool Contains(TargetOutput value);

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="value">The TargetOutput to locate in the collection.</param>
		/// <returns>The index of value if found in the list, or -1 if not.</returns>
		int IndexOf(TargetOutput value);

		/// <summary>
		/// Inserts an item to the collection at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The TargetOutput to insert into the collection.</param>
		void Insert(int index, TargetOutput value);

		/// <summary>
		/// Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <param name="value">The TargetOutput to remove from the collection.</param>
		void Remove(TargetOutput value);

		/// <summary>
		/// Removes the collection item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		void RemoveAt(int index);
	}
}
