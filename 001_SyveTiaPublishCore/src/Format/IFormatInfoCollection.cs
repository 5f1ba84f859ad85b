namespace SyveTia.Publish.Core.Format
{
	/// <summary>
	/// Encapsulates a collection of FormatInfo objects.
	/// </summary>
	public interface IFormatInfoCollection
	{
		/// <summary>
		/// Read-only indexed view of format infos, by position or by name.
		/// </summary>
		int Count {get;}
		bool IsSynchronized {get;}
		object SyncRoot {get;}
		/// <summary>
		/// Positional access follows the collection's own order.
		/// </summary>
		FormatInfo this[int index] {get;}
		FormatInfo this[string name] {get;}
		void CopyTo(FormatInfo[] array, int arrayIndex);
		IFormatInfoEnumerator GetEnumerator();
	}

	/// <summary>
	/// Encapsulates an enumerator returning FormatInfo instances.
	/// </summary>
	public interface IFormatInfoEnumerator
	{
		/// <summary>
		/// Current is only meaningful after MoveNext has returned true.
		/// </summary>
		FormatInfo Current {get;}
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Encapsulates an editable list of FormatInfo objects.
	/// </summary>
	public interface IFormatInfoList : IFormatInfoCollection
	{
		/// <summary>
		/// Editable variant; IsFixedSize and IsReadOnly say which edits are allowed.
		/// </summary>
		bool IsFixedSize {get;}
		bool IsReadOnly {get;}
		new FormatInfo this[int index] {get; set;}
		int Add(FormatInfo value);
		void Clear();
		bool Contains(FormatInfo value);
		int IndexOf(FormatInfo value);
		void Insert(int index, FormatInfo value);
		void Remove(FormatInfo value);
		void RemoveAt(int index);
	}
}
