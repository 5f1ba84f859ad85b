/*
 * Declares the preview contracts: a collection of PreviewDocument objects indexed by document ID,
 * a dictionary form that adds Add, Clear and Remove, a typed enumerator, and IPreviewDocument. A
 * preview document pairs a Document with the paths of its HTML, styles and overrides. It offers
 * separate up-to-date checks for conversion, WIF, HTML, styles and overrides, plus an overall
 * UpToDate, and a Generate method that reports to an IProgress.
 */
using System;
using SyveTia.Common.Logging;
using SyveTia.Publish.Core.Project.Documents;

namespace SyveTia.Publish.Core.Preview
{
	public interface IPreviewDocumentCollection
	{
		int Count { get; }
		bool IsSynchronized { get; }
		object SyncRoot { get; }

		PreviewDocument this[string documentID] { get; }

		void CopyTo(PreviewDocument[] array, int arrayIndex);
		IPreviewDocumentEnumerator GetEnumerator();

		bool Contains(string documentConfigID);
	}

	public interface IPreviewDocumentDictionary : IPreviewDocumentCollection
	{
		bool IsFixedSize { get; }
		bool IsReadOnly { get; }
		/// <summary>
		/// Add takes no key, unlike Remove, which takes a string key.
		/// </summary>
		void Add(PreviewDocument previewDocument);
		void Clear();
		void Remove(string key);
	}

	public interface IPreviewDocumentEnumerator
	{
		PreviewDocument Current { get; }
		bool MoveNext();
		void Reset();
	}

	/// <summary>
	/// Stores the HTML, CSS, and Override paths of a Preview document/configuration
	/// </summary>
	public interface IPreviewDocument : IDisposable
	{
		object SyncRoot { get; }

		Document Document { get; }

		string HTMLPath { get; }
		string StylesPath { get; }
		string OverridesPath { get; }

		bool Generating { get; }

		bool ConversionUpToDate();
		bool WIFUpToDate();
		bool HTMLUpToDate();
		bool StylesUpToDate();
		bool OverridesUpToDate();
		bool UpToDate();

		void Generate(IProgress progress);
	}
}
