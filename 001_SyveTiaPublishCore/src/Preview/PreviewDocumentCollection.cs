using System;
using System.Collections;

namespace SyveTia.Publish.Core.Preview
{
	/// <summary>
	///   <para>Provides a collection for documents to be kept in memory while 
	///   the project is open.</para>
	/// </summary>
	[Serializable()]
	public class PreviewDocumentCollection : IPreviewDocumentDictionary, IPreviewDocumentCollection, ICloneable, IEnumerable, IDisposable
	{
		/// <summary>
		/// Keys are the DocumentID strings used by Add and Remove; values are PreviewDocument
		/// instances.
		/// </summary>
		private Hashtable mInnerHash;

		/// <summary>
		/// Tag only picks the private constructor, which leaves mInnerHash unset so Clone and
		/// Synchronized can assign it themselves.
		/// </summary>
		private enum Tag
		{
			Default
		}

		private PreviewDocumentCollection( Tag tag )
		{
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="PreviewDocumentCollection"/> class.</para>
		/// </summary>
		public PreviewDocumentCollection()
		{
			mInnerHash = new Hashtable();
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="PreviewDocumentCollection"/> class.
		///   Contains parameter that is the initial capacity for the documents to be contained.</para>
		/// </summary>
		/// <param name="capacity"></param>
		public PreviewDocumentCollection( int capacity )
		{
			mInnerHash = new Hashtable( capacity );
		}

		/// <summary>
		///   <para>Initializes a new instance of the <see cref="PreviewDocumentCollection"/> class.
		///   Parameter passed in will be filled with documents contained in parameter.</para>
		/// </summary>
		/// <param name="dictionary"></param>
		public PreviewDocumentCollection( PreviewDocumentCollection dictionary )
		{
			if( dictionary == null ) {
				throw new ArgumentNullException( "dictionary" );
			}
			// Copies entries into a new table; the PreviewDocument objects are shared, not
			// duplicated.
			mInnerHash = new Hashtable( dictionary.mInnerHash );
		}

		/// <summary>
		///   <para>Gets the number of elements contained in the collection.</para>
		/// </summary>
		public int Count
		{
			get
			{
				return mInnerHash.Count;
			}
		}

		/// <summary>
		///   <para>Gets a value indicating whether the collection has a fixed size.</para>
		/// </summary>
		public virtual bool IsFixedSize
		{
			get
			{
				return mInnerHash.IsFixedSize;
			}
		}

		/// <summary>
		///   <para>Gets a value indicating whether the collection is read-only.</para>
		/// </summary>
		public virtual bool IsReadOnly
		{
			get
			{
				return mInnerHash.IsReadOnly;
			}
		}

		/// <summary>
		///   <para>Gets a value indicating whether access to the collection is
		///   synchronized (thread-safe).</para>
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return mInnerHash.IsSynchronized;
			}
		}

		/// <summary>
		///   <para>Gets the <see cref="PreviewDocument"/> associated with the
		///   specified document configuration ID.</para>
		/// </summary>
		public virtual PreviewDocument this[string documentConfigID]
		{
			get
			{
				// Returns null for a missing key instead of throwing, as Hashtable does.
				return (PreviewDocument)mInnerHash[documentConfigID];
			}
			set
			{
				mInnerHash[documentConfigID] = value;
			}
		}

		/// <summary>
		///   <para>Gets an object that can be used to synchronize access to the collection.</para>
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return mInnerHash.SyncRoot;
			}
		}

		/// <summary>
		///   <para>Method used to add a value to the collection, keyed based on the document's
		///   unique id.</para>
		/// </summary>
		/// <param name="previewDocument"></param>
		public virtual void Add( PreviewDocument previewDocument )
		{
			// Reads previewDocument.Document, which is null once the document is collected; a
			// duplicate DocumentID throws from Hashtable.Add.
			mInnerHash.Add( previewDocument.Document.DocumentID, previewDocument );
		}

		/// <summary>
		///   <para>Method used to remove all the elements from the collection.</para>
		/// </summary>
		public virtual void Clear()
		{
			mInnerHash.Clear();
		}

		/// <summary>
		///   <para>Method used to create a shallow copy of the collection.</para>
		/// </summary>
		/// <returns>Shallow copy of the collection.</returns>
		public virtual object Clone()
		{
			// New table holding the same PreviewDocument objects; disposing either collection
			// disposes those shared items.
			return new PreviewDocumentCollection( Tag.Default ) {
				mInnerHash = (Hashtable)mInnerHash.Clone(),
			};
		}

		/// <summary>
		///   <para>Method used to determine whether the collection contains a
		///   specific key.</para>
		/// </summary>
		/// <param name="documentConfigID">The key to locate in the collection.</param>
		/// <returns>true if the collection contains an element with the
		///   specified key; otherwise, false.</returns>
		public bool Contains( string documentConfigID )
		{
			return mInnerHash.Contains( documentConfigID );
		}

		/// <summary>
		///   <para>Method used to determine whether the collection contains a
		///   specific value.</para>
		/// </summary>
		/// <param name="value">The Object to locate in the collection.</param>
		/// <returns>true if the collection contains an element with the
		///   specified value; otherwise, false.</returns>
		public bool Contains( PreviewDocument value )
		{
			return mInnerHash.ContainsValue( value );
		}

		/// <summary>
		///   <para>Method used to copy the collection elements to a one-dimensional
		///   Array instance at the specified index.</para>
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the
		///   destination of the values copied from collection. The Array
		///   must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		public void CopyTo( PreviewDocument[] array, int arrayIndex )
		{
			CheckTargetArray( array, arrayIndex );
			// For the synchronized wrapper, the copy holds the table's SyncRoot so no writer
			// changes Count between the size check and the copy.
			if( IsSynchronized ) {
				lock( SyncRoot ) {
					PerformCopyTo( array, arrayIndex );
				}
			} else {
				PerformCopyTo( array, arrayIndex );
			}
		}

		/// <summary>
		///   <para>Method used to copy the collection elements to a one-dimensional
		///   Array instance at the specified index.</para>
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the
		///   destination of the values copied from collection. The Array
		///   must have zero-based indexing.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		public void CopyTo( Array array, int arrayIndex )
		{
			CheckTargetArray( array, arrayIndex );
			// Throws InvalidCastException unless the array really is a PreviewDocument[].
			CopyTo( (PreviewDocument[])array, arrayIndex );
		}

		/// <summary>
		///   <para>Method used to get a copy of an enumerator.</para>
		/// </summary>
		/// <returns>A new IPreviewDocumentEnumerator positioned before the
		///   first element of the collection.</returns>
		public IPreviewDocumentEnumerator GetEnumerator()
		{
			return new PreviewDocumentCollectionEnumerator( this );
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}

		/// <summary>
		///   <para>Method used to remove an element from the collection.</para>
		/// </summary>
		/// <param name="docID">The key of the element to remove.</param>
		public virtual void Remove( string docID )
		{
			mInnerHash.Remove( docID );
		}

		/// <summary>
		///   <para>Method used to remove an element from the collection.</para>
		/// </summary>
		/// <param name="previewDocument">The element to remove.</param>
		public virtual void Remove( PreviewDocument previewDocument )
		{
			// Needs the document still alive to find the key; for a collected document use
			// Remove(string).
			mInnerHash.Remove( previewDocument.Document.DocumentID );
		}

		/// <summary>
		///   <para>Method providing a wrapper around a specified
		///   <see cref="PreviewDocumentCollection"/> so that all access to the
		///   wrapper is synchronized (thread-safe).</para>
		/// </summary>
		/// <param name="dictionary">The <see cref="PreviewDocumentCollection"/>
		///   to synchronize.</param>
		/// <returns>A new collection wrapped around original that provides
		///   synchronized access.</returns>
		public static PreviewDocumentCollection Synchronized( PreviewDocumentCollection dictionary )
		{
			if( dictionary == null ) {
				throw new ArgumentNullException( "dictionary" );
			}

			// The wrapper shares the same underlying table, so changes made through either one
			// show in both.
			return new PreviewDocumentCollection( Tag.Default ) {
				mInnerHash = Hashtable.Synchronized( dictionary.mInnerHash ),
			};
		}

		private void CheckTargetArray( Array array, int arrayIndex )
		{
			if( array == null ) {
				throw new ArgumentNullException( "array" );
			}
			if( array.Rank > 1 ) {
				throw new ArgumentException( "Argument cannot be multidimensional.", "array" );
			}
			if( arrayIndex < 0 ) {
				throw new ArgumentOutOfRangeException( "arrayIndex", arrayIndex,
					"Argument cannot be negative." );
			}
			if( arrayIndex > array.Length ) {
				throw new ArgumentException( "Argument cannot exceed array length.",
					"arrayIndex" );
			}
			// Example: 3 items, array length 5, index 3 leaves 2 slots and throws.
			if( mInnerHash.Count > array.Length - arrayIndex ) {
				throw new ArgumentException( "Argument section must be large enough for collection.",
					"array" );
			}
		}

		private void PerformCopyTo( PreviewDocument[] array, int index )
		{
			mInnerHash.Values.CopyTo( array, index );
		}

		/// <summary>
		///   <para>Method disposes of any containing items as well AND clears itself.</para>
		/// </summary>
		public void Dispose()
		{
			// Disposes every item before clearing, so any clone or wrapper sharing these items
			// holds disposed documents afterwards.
			foreach( DictionaryEntry aDoc in mInnerHash ) {
				PreviewDocument previewDoc = (PreviewDocument)aDoc.Value;
				previewDoc.Dispose();
			}

			mInnerHash.Clear();
		}

		/// <summary>
		///   <para>Class used as an iterator for the <see cref="PreviewDocumentCollection"/>.</para>
		/// </summary>
		[Serializable()]
		private sealed class PreviewDocumentCollectionEnumerator : IPreviewDocumentEnumerator, IEnumerator
		{
			private readonly IEnumerator _innerEnumerator;

			internal PreviewDocumentCollectionEnumerator( PreviewDocumentCollection dictionary )
			{
				// Enumerates the values only; changing the table during enumeration makes MoveNext
				// throw, as Hashtable enumerators do.
				_innerEnumerator = dictionary.mInnerHash.Values.GetEnumerator();
			}

			/// <summary>
			///   <para>Gets the current element in the collection.</para>
			/// </summary>
			public PreviewDocument Current
			{
				get
				{
					return (PreviewDocument)_innerEnumerator.Current;
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return _innerEnumerator.Current;
				}
			}

			/// <summary>
			///   <para>Advances the enumerator to the next element of the collection.</para>
			/// </summary>
			/// <returns>
			///   <para>true if the enumerator was successfully advanced to the next element; false
			///   if the enumerator has passed the end of the collection.</para>
			/// </returns>
			public bool MoveNext()
			{
				return _innerEnumerator.MoveNext();
			}

			/// <summary>
			///   <para>Sets the enumerator to its initial position, which is before the first
			///   element in the collection.</para>
			/// </summary>
			public void Reset()
			{
				_innerEnumerator.Reset();
			}
		}
	}
}
