namespace SyveTia.Publish.Core
{
	/// <summary>
	/// Indicates the IFileMapping property.
	/// </summary>
	public enum FileMappingPropertyID
	{
		/// <summary>
		/// Returns the ToolAdapter name property.
		/// </summary>
		AdapterName = 0,
		/// <summary>
		/// Returns the FileExtension property.
		/// </summary>
		FileExtension = 1,
	}

	/// <summary>
	/// Maps File extensions to Tool Adapters.
	/// </summary>
	public interface IFileMapping
	{
		/// <summary>
		/// Initial file extension to tool adapter mapping.
		/// </summary>
		/// <remarks>
		/// General mapping pair: "fileExtension", "toolAdapterName"
		/// </remarks>
		string FileExtension{get; set;}
		/// <summary>
		/// Adapter name used to map file extensions.
		/// </summary>
		/// <remarks>
		/// General mapping pair: "fileExtension", "toolAdapterName"
		/// </remarks>
		string ToolAdapterName{get; set;}
	}

	/// <summary>
	/// Encapsulates file extension to tool adapter mapping options.
	/// </summary>
	/// <remarks>
	/// Each unique file extension is used as the KEY for a collection pair.
	/// The VALUE is the tool adapter name.
	/// </remarks>
	public interface IFileMappingCollection
	{
		/// <summary>
		/// Gets the file mapping at the specified index.
		/// </summary>
		IFileMapping this[int index]{get;}
		/// <summary>
		/// Gets the file mapping with given file extension.
		/// </summary>
		IFileMapping this[string fileExtension]{get;}

		/// <summary>
		/// Determines whether the object contains a specific value.
		/// </summary>
		/// <param name="item">The value to check.</param>
		/// <returns>True if the value is found in the collection; otherwise False.</returns>
		bool Contains(IFileMapping item);

		/// <summary>
		/// Gets the index in the collection of the file mapping with the given file extension.
		/// </summary>
		/// <param name="fileExtension">The file extension to be checked in the collection.</param>
		/// <returns>The index of the item if found in the collection; otherwise -1.</returns>
		int IndexOf(string fileExtension);

		/// <summary>
		/// Returns an identical copy of the collection.
		/// </summary>
		/// <returns>A new instance of the current collection.</returns>
		IFileMappingCollection Copy();
	}
}
