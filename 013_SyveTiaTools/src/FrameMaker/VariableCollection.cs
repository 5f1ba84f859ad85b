namespace SyveTia.Tools.FrameMaker
{
	#region Namespaces

	using System;
	using System.Collections;

	#endregion

	/// <summary>
	/// Provides a strongly typed collection of <see cref="Variable"/>.
	/// </summary>
	[ Serializable() ]
	public class VariableCollection: IVariableList, IVariableCollection, IList, ICollection, IEnumerable, ICloneable
	{
		private enum Tag
		{
			Default,
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableCollection"/>
		/// class for use by the wrapper collections.
		/// </summary>
		/// <param name="tag">A <see cref="Tag"/> value.</param>
		private VariableCollection( Tag tag )
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="VariableCollection"/>.
		/// </summary>
		public VariableCollection()
		{
			_array = new Variable[ _defaultCapacity ];
		}

		/// <summary>
		/// Initializes a new instance of <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="capacity">The initial capacity of the collection.</param>
		public VariableCollection( int capacity )
		{
			if ( capacity < 0 )
				throw new ArgumentOutOfRangeException( "capacity", capacity, "Argument cannot be negative." );

			_array = new Variable[ capacity ];
		}

		/// <summary>
		/// Initializes a new instance of <see cref="VariableCollection"/>
		/// based on elements copied from an existing collection.
		/// </summary>
		/// <param name="collection">The collection whose elements are copied to the new collection.</param>
		public VariableCollection( VariableCollection collection )
		{
			if ( collection == null )
				throw new ArgumentNullException( "collection" );

			// Sized exactly to the source count; if the source is empty the capacity is zero, and
			// AddRange returns early without touching it.
			_array = new Variable[ collection.Count ];
			// AddRange copies from the source's InnerArray, so passing a wrapper copies the
			// elements of the collection it wraps.
			AddRange( collection );
		}

		/// <summary>
		/// Initializes a new instance of <see cref="VariableCollection"/>
		/// containing elements copied from an array.
		/// </summary>
		/// <param name="array">
		/// The array whose elements are to be added to the new collection.
		/// </param>
		public VariableCollection( Variable[] array )
		{
			if ( array == null )
				throw new ArgumentNullException( "array" );

			// Sized exactly to the source array, so AddRange never has to grow it; an empty source
			// gives capacity zero and the first Add grows to the default of 16.
			_array = new Variable[ array.Length ];
			AddRange( array );
		}

		#endregion

		#region Public Instance Properties

		/// <summary>
		/// Gets the internal data array as a <see cref="Variable"/> Array.
		/// </summary>
		protected virtual Variable[] InnerArray
		{
			get { return _array; }
		}

		/// <summary>
		/// Gets or sets the number of elements that the <see cref="VariableCollection"/>
		/// can contain.
		/// </summary>
		public virtual int Capacity
		{
			get { return _array.Length; }

			set
			{
				// Setting the current capacity is a no-op and keeps the same array instance.
				if ( value == _array.Length )
					return;

				// Shrinking below Count would drop live elements, so it is refused before any copy
				// happens.
				if ( value < _count )
					throw new ArgumentOutOfRangeException( "Capacity", value, "Value cannot be less than Count." );

				// Asking for capacity zero, as TrimToSize does on an empty collection, allocates
				// the default 16 slots instead of an empty array.
				if ( value == 0 )
				{
					_array = new Variable[ _defaultCapacity ];
				}
				else
				{
					// Only the first _count slots are copied; slots past Count are already null
					// and stay null in the new array.
					Variable[] temp = new Variable[ value ];
					Array.Copy( _array, temp, _count );
					_array = temp;
				}
			}
		}

		/// <summary>
		/// Gets the number of elements actually contained in the <see cref="VariableCollection"/>.
		/// </summary>
		public virtual int Count
		{
			get { return _count; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="VariableCollection"/> has a
		/// fixed size.
		/// </summary>
		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="VariableCollection"/> is
		/// read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether access to the <see cref="VariableCollection"/> is
		/// synchronized (thread safe).
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="VariableCollection"/> only contains
		/// unique items.
		/// </summary>
		public virtual bool IsUnique
		{
			get { return false; }
		}

		/// <summary>
		/// Lookup by variable name; returns null when no element has that name rather than
		/// throwing.
		/// </summary>
		public Variable this[ string key ]
		{
			get { return GetByKey( key ); }
		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		/// <returns>
		/// The element at the specified index.
		/// </returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is equal to or greater than <see cref="VariableCollection.Count"/>.</para>
		/// </exception>
		public virtual Variable this[ int index ]
		{
			get
			{
				ValidateIndex( index );
				return _array[ index ];
			}
			set
			{
				ValidateIndex( index );
				// The version bump invalidates every open enumerator, even when the same element
				// is stored back.
				++_version;
				_array[ index ] = value;
			}
		}

		/// <summary>
		/// See <see cref="IList.this"/>.
		/// Accessed using the IList interface.
		/// </summary>
		/// <param name="index">See <see cref="IList.this"/>.</param>
		/// <returns>See <see cref="IList.this"/>.</returns>
		object IList.this[ int index ]
		{
			get { return this[ index ]; }
			// The cast throws InvalidCastException for a non-Variable object; a null object passes
			// through and is stored as null.
			set { this[ index ] = (Variable)value; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the
		/// <see cref="VariableCollection"/>.
		/// </summary>
		public virtual object SyncRoot
		{
			get { return this; }
		}

		#endregion

		#region Public Instance Methods

		/// <summary>
		/// Adds an object to the end of the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Object"/> to be added to the end of the <see cref="VariableCollection"/>.
		/// </param>
		/// <returns>
		/// The <see cref="VariableCollection"/> index at which the <paramref name="value"/> has been added.
		/// </returns>
		public virtual int Add( Variable value )
		{
			// Growth happens only when the array is full; EnsureCapacity at least doubles, so a
			// run of Adds costs amortised constant time.
			if ( _count == _array.Length )
				EnsureCapacity( _count + 1 );

			++_version;
			_array[ _count ] = value;
			// Returns the index the value was stored at, then counts it; for an empty collection
			// this returns 0 and Count becomes 1.
			return _count++;
		}

		/// <summary>
		/// See <see cref="IList.Add"/>.
		/// Accepts value as <see cref="Object"/> type.
		///
		/// Adds an object to the end of the <see cref="VariableCollection"/>.
		///
		/// </summary>
		/// <param name="value">See <see cref="IList.Add"/>.</param>
		/// <returns>See <see cref="IList.Add"/>.</returns>
		int IList.Add( object value )
		{
			return Add( (Variable)value );
		}

		/// <summary>
		/// Adds the elements of a <see cref="VariableCollection"/> to the end of
		/// the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="collection">
		/// The <see cref="VariableCollection"/> whose elements should be added to the end of
		/// the current <see cref="VariableCollection"/>.
		/// </param>
		public virtual void AddRange( VariableCollection collection )
		{
			if ( collection == null )
				throw new ArgumentNullException( "collection" );

			// An empty source leaves the version unchanged, so open enumerators stay valid.
			if ( collection.Count == 0 )
				return;

			// The target grows once to hold both ranges, e.g. 10 held plus 12 added with capacity
			// 16 asks for 22 and EnsureCapacity picks 32.
			if ( _count + collection.Count > _array.Length )
				EnsureCapacity( _count + collection.Count );

			++_version;
			// Reads the source through InnerArray so that a wrapper source supplies the array of
			// the collection it wraps.
			Array.Copy( collection.InnerArray, 0, _array, _count, collection.Count );
			_count += collection.Count;
		}

		/// <summary>
		/// Adds the elements of an <see cref="Variable"/> array to the end of
		/// the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="array">
		/// The <see cref="Array"/> whose elements should be added to the end of the collection.
		/// </param>
		/// <exception cref="ArgumentNullException"><paramref name="array"/> is null.</exception>
		public virtual void AddRange( Variable[] array )
		{
			if ( array == null )
				throw new ArgumentNullException( "array" );

			if ( array.Length == 0 )
				return;

			if ( _count + array.Length > _array.Length )
				EnsureCapacity( _count + array.Length );

			++_version;
			Array.Copy( array, 0, _array, _count, array.Length );
			_count += array.Length;
		}

		/// <summary>
		/// Uses a binary search algorithm to locate a specific element in the
		/// <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="Object"/> to locate.</param>
		/// <returns>
		/// The zero-based index of <paramref name="value"/> in the <see cref="VariableCollection"/>.
		/// </returns>
		/// <remarks>
		/// This method assumes that the <see cref="VariableCollection"/> is sorted.
		/// </remarks>
		public virtual int BinarySearch( Variable value )
		{
			// Searches only the first _count slots; without a sorted range the result has no
			// meaning, and a miss gives the bitwise complement of the insertion point as
			// Array.BinarySearch defines it.
			return Array.BinarySearch( _array, 0, _count, value );
		}

		/// <summary>
		/// Removes all elements from the <see cref="VariableCollection"/>.
		/// </summary>
		public virtual void Clear()
		{
			if ( _count == 0 )
				return;

			++_version;
			// Clears the slots so the collection stops holding references to the removed
			// variables; the capacity is kept.
			Array.Clear( _array, 0, _count );
			_count = 0;
		}

		/// <summary>
		/// Creates a shallow copy of the <see cref="VariableCollection"/>.
		/// </summary>
		/// <returns>
		/// A new <see cref="VariableCollection"/> with a shallow copy of the collection data.
		/// </returns>
		public virtual object Clone()
		{
			// The clone's capacity equals Count, so a clone of an empty collection gets the
			// default 16 slots through the capacity constructor.
			VariableCollection clone = new VariableCollection( _count );
			Array.Copy( _array, 0, clone._array, 0, _count );
			clone._count = _count;
			// The clone takes the source version, but enumerators are bound to one instance, so
			// this has no effect on enumerators of the original.
			clone._version = _version;

			return clone;
		}

		/// <summary>
		/// Determines whether a given element is in the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Object"/> to check for.
		/// </param>
		/// <returns>
		/// <c>true</c> if value is found in the <see cref="VariableCollection"/>; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks>
		/// This method determines equality using <see cref="Object"/>
		/// </remarks>
		public bool Contains( Variable value )
		{
			// Matches by Variable equality, not by name; use ContainsKey to test for a name.
			return ( IndexOf( value ) >= 0 );
		}

		/// <summary>
		/// See <see cref="IList.Contains"/>.
		/// Accepts value as <see cref="Object"/> type.
		///
		/// Determines whether a given element is in the <see cref="VariableCollection"/>.
		///
		/// </summary>
		/// <param name="value">See <see cref="IList.Contains"/>.</param>
		/// <returns>See <see cref="IList.Contains"/>.</returns>
		bool IList.Contains( object value )
		{
			return Contains( (Variable)value );
		}

		public bool ContainsKey( string key )
		{
			// Name match is an ordinal string comparison, so it is case-sensitive.
			return IndexOfKey( key ) >= 0;
		}

		/// <summary>
		/// Copies the entire <see cref="VariableCollection"/> to a one-dimensional
		/// <see cref="Variable"/> array, starting at its beginning.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Variable"/> array that is the
		/// destination of the elements copied from <see cref="VariableCollection"/>.</param>
		public virtual void CopyTo( Variable[] array )
		{
			// Checks null, rank, index range and room before copying, so a too-small array throws
			// ArgumentException instead of a partial copy.
			CheckTargetArray( array, 0 );
			Array.Copy( _array, array, _count );
		}

		/// <summary>
		/// Copies the entire <see cref="VariableCollection"/> to a one-dimensional
		/// <see cref="Variable"/>, starting at the target index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Variable"/> that is the
		/// destination of the elements copied from <see cref="VariableCollection"/>.</param>
		/// <param name="arrayIndex">The zero-based index in <paramref name="array"/>
		/// at which copying begins.</param>
		public virtual void CopyTo( Variable[] array, int arrayIndex )
		{
			CheckTargetArray( array, arrayIndex );
			Array.Copy( _array, 0, array, arrayIndex, _count );
		}

		/// <summary>
		/// See <see cref="ICollection.CopyTo(Array,Int32)"/>.
		/// </summary>
		/// <param name="array"></param>
		/// <param name="arrayIndex"></param>
		void ICollection.CopyTo( Array array, int arrayIndex )
		{
			CheckTargetArray( array, arrayIndex );
			// Casts after the checks; an array of another element type throws
			// InvalidCastException.
			CopyTo( (Variable[])array, arrayIndex );
		}

		public virtual Variable GetByKey( string key )
		{
			// Returns the first element with the name when names repeat.
			int index = IndexOfKey( key );
			if ( index >= 0 )
				return _array[ index ];
			return null;
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the
		/// <see cref="VariableCollection"/>.
		/// </summary>
		/// <returns>
		/// An <see cref="IVariableEnumerator"/> for the entire <see cref="VariableCollection"/>.
		/// </returns>
		public virtual IVariableEnumerator GetEnumerator()
		{
			return new Enumerator( this );
		}

		/// <summary>
		/// See <see cref="IEnumerable.GetEnumerator"/>.
		/// Returns an enumerator that can iterate through the
		/// <see cref="VariableCollection"/>.
		/// </summary>
		/// <returns>See <see cref="IEnumerable.GetEnumerator"/>.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The Enumerator type implements IEnumerator, so the cast always succeeds for the base
			// class.
			return (IEnumerator)GetEnumerator();
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of a value in the
		/// <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="Object"/> to locate in the <see cref="VariableCollection"/>.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="value"/>
		///in the entire <see cref="VariableCollection"/>, if found; otherwise, -1.
		/// </returns>
		/// <remarks>
		/// This method determines equality using <see cref="Object"/>
		/// </remarks>
		public virtual int IndexOf( Variable value )
		{
			// Compares with Object.Equals over the live range only, so the null slots past Count
			// never match.
			return Array.IndexOf( _array, value, 0, _count );
		}

		/// <summary>
		/// See <see cref="IList.IndexOf"/>.
		/// Accepts value as <see cref="Object"/> type.
		///
		/// Returns the zero-based index of the first occurrence of a value in the
		/// <see cref="VariableCollection"/>.
		///
		/// </summary>
		/// <param name="value">See <see cref="IList.IndexOf"/>.</param>
		/// <returns>See <see cref="IList.IndexOf"/>.</returns>
		int IList.IndexOf( object value )
		{
			return IndexOf( (Variable)value );
		}

		/// <summary>
		/// Linear scan from the front; the first match wins when several variables share a name.
		/// </summary>
		public virtual int IndexOfKey( string key )
		{
			int index = 0;
			while ( index < _count )
			{
				// Null elements are allowed and skipped, so a null entry never matches a key and
				// causes no NullReferenceException.
				if ( _array[ index ] == null )
				{
				}
				else if ( _array[ index ].Name == key )
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Inserts an element into the <see cref="VariableCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which <paramref name="value"/> should be inserted.
		/// </param>
		/// <param name="value">
		/// The <see cref="Object"/> to insert.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is greater than <see cref="VariableCollection.Count"/>.</para>
		/// </exception>
		public virtual void Insert( int index, Variable value )
		{
			if ( index < 0 )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot be negative." );

			// Inserting at index == Count is allowed and appends.
			if ( index > _count )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot exceed Count." );

			if ( _count == _array.Length )
				EnsureCapacity( _count + 1 );

			++_version;
			// Shifts the tail up one slot before storing; at index == Count nothing moves.
			if ( index < _count )
				Array.Copy( _array, index, _array, index + 1, _count - index );

			_array[ index ] = value;
			_count++;
		}

		/// <summary>
		/// See <see cref="VariableCollection.Insert"/>.
		/// Accepts value as <see cref="Object"/> type.
		///
		/// Inserts an element into the <see cref="VariableCollection"/> at the specified index.
		///
		/// </summary>
		/// <param name="index">See <see cref="VariableCollection.Insert"/>.</param>
		/// <param name="value">See <see cref="VariableCollection.Insert"/>.</param>
		void IList.Insert( int index, object value )
		{
			Insert( index, (Variable)value );
		}

		/// <summary>
		/// Gets a read-only <see cref="VariableCollection"/> wrapper for the given collection.
		/// </summary>
		/// <param name="collection">The <see cref="VariableCollection"/> to wrap.</param>
		/// <returns>A read-only <see cref="VariableCollection"/> wrapper around the collection.</returns>
		public static VariableCollection ReadOnly( VariableCollection collection )
		{
			if ( collection == null )
				throw new ArgumentNullException( "collection" );

			// The wrapper shares the collection's storage, so later changes to the original show
			// through it.
			return new ReadOnlyList( collection );
		}

		/// <summary>
		/// Removes the first occurrence of a specific <see cref="Variable"/> from the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="value">The <see cref="Variable"/> value to remove from the <see cref="VariableCollection"/>.</param>
		/// <remarks>
		/// This method determines equality using <see cref="Variable"/>
		/// </remarks>
		public virtual void Remove( Variable value )
		{
			// Removes only the first equal element; a value that is absent is ignored with no
			// error and no version change.
			int index = IndexOf( value );
			if ( index >= 0 )
				RemoveAt( index );
		}

		/// <summary>
		/// See <see cref="IList.Remove"/>.
		/// Accepts value as <see cref="Object"/> type.
		///
		/// Removes the first occurrence of a specific <see cref="Object"/> from the <see cref="VariableCollection"/>.
		///
		/// </summary>
		/// <param name="value">See <see cref="IList.Remove"/>.</param>
		void IList.Remove( object value )
		{
			Remove( (Variable)value );
		}

		/// <summary>
		/// Removes the element at the specified index of the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index"/> is equal to or greater than <see cref="VariableCollection.Count"/>.</para>
		/// </exception>
		public virtual void RemoveAt( int index )
		{
			ValidateIndex( index );
			++_version;
			// Count drops first, so _count - index is the number of elements after the removed
			// one; e.g. Count 5, index 1 moves 3 elements down.
			if ( --_count > index )
				Array.Copy( _array, index + 1, _array, index, _count - index );

			// Nulls the now-unused last slot so the removed variable is no longer referenced.
			_array[ _count ] = null;
		}

		/// <summary>
		/// Removes a range of elements from the <see cref="VariableCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// <exception cref="ArgumentException"><paramref name="index"/> and <paramref name="count"/> do not denote
		/// a valid range of elements in the <see cref="VariableCollection"/>.</exception>
		public virtual void RemoveRange( int index, int count )
		{
			if ( index < 0 )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot be negative." );

			if ( count < 0 )
				throw new ArgumentOutOfRangeException( "count", count, "Argument cannot be negative." );

			// Rejects ranges that run past Count, e.g. index 3, count 4 with Count 6.
			if ( ( index + count ) > _count )
				throw new ArgumentException( "Arguments denote invalid range of elements." );

			// A zero-length removal does not bump the version, so open enumerators stay valid.
			if ( count == 0 )
				return;

			++_version;
			// After this subtraction _count is the new length; the tail moves down from index +
			// count to index, e.g. Count 8, index 2, count 3 gives _count 5 and moves 3 elements.
			_count -= count;
			if ( index < _count )
				Array.Copy( _array, index + count, _array, index, _count - index );

			// Clears the count slots left behind at the end so they hold no references.
			Array.Clear( _array, _count, count );
		}

		/// <summary>
		/// Reverses the order of the elements in the <see cref="VariableCollection"/>.
		/// </summary>
		public virtual void Reverse()
		{
			// Zero or one element is already in reverse order, so the version stays the same.
			if ( _count <= 1 )
				return;

			++_version;
			Array.Reverse( _array, 0, _count );
		}

		/// <summary>
		/// Reverses the order of the elements in the specified range.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to reverse.</param>
		/// <param name="count">The number of elements in the range to reverse.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// <exception cref="ArgumentException"><paramref name="index"/> and <paramref name="count"/> do not denote
		/// a valid range of elements in the <see cref="VariableCollection"/>.</exception>
		public virtual void Reverse( int index, int count )
		{
			if ( index < 0 )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot be negative." );

			if ( count < 0 )
				throw new ArgumentOutOfRangeException( "count", count, "Argument cannot be negative." );

			if ( ( index + count ) > _count )
				throw new ArgumentException( "Arguments denote invalid range of elements." );

			// A range of one element, or a collection of one, is left alone without bumping the
			// version.
			if ( count <= 1 || _count <= 1 )
				return;

			++_version;
			Array.Reverse( _array, index, count );
		}

		/// <summary>
		/// Sorts the elements in the <see cref="VariableCollection"/>.
		/// </summary>
		public virtual void Sort()
		{
			if ( _count <= 1 )
				return;

			++_version;
			// Uses each element's IComparable; Variable as shown does not implement it, so sorting
			// two or more non-null elements throws InvalidOperationException.
			Array.Sort( _array, 0, _count );
		}

		/// <summary>
		/// Sorts the elements in the <see cref="VariableCollection"/> using the specified <see cref="IComparer"/> interface.
		/// </summary>
		/// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.</param>
		/// <exception cref="InvalidOperationException">The <see cref="IComparer"/> implementation is invalid.</exception>
		public virtual void Sort( IComparer comparer )
		{
			if ( _count <= 1 )
				return;

			++_version;
			// A null comparer makes Array.Sort fall back to the default comparer.
			Array.Sort( _array, 0, _count, comparer );
		}

		/// <summary>
		/// Sorts the elements in the <see cref="VariableCollection"/> using the specified <see cref="IComparer"/> interface.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range to sort.</param>
		/// <param name="count">The number of elements in the range to sort.</param>
		/// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="index"/> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="count"/> is less than zero.</para>
		/// </exception>
		/// <exception cref="ArgumentException"><paramref name="index"/> and <paramref name="count"/> do not denote
		/// a valid range of elements in the <see cref="VariableCollection"/>.</exception>
		/// <exception cref="InvalidOperationException">The <see cref="IComparer"/> implementation is invalid.</exception>
		public virtual void Sort( int index, int count, IComparer comparer )
		{
			if ( index < 0 )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot be negative." );

			if ( count < 0 )
				throw new ArgumentOutOfRangeException( "count", count, "Argument cannot be negative." );

			if ( ( index + count ) > _count )
				throw new ArgumentException( "Arguments denote invalid range of elements." );

			// Short ranges are left alone and keep the version, as in the other range methods.
			if ( count <= 1 || _count <= 1 )
				return;

			++_version;
			Array.Sort( _array, index, count, comparer );
		}

		/// <summary>
		/// Gets a synchronized (thread-safe) wrapper for the given collection.
		/// </summary>
		/// <param name="collection">The <see cref="VariableCollection"/> to synchronize.</param>
		/// <returns>A synchronized <see cref="VariableCollection"/> wrapper around the collection.</returns>
		public static VariableCollection Synchronized( VariableCollection collection )
		{
			if ( collection == null )
				throw new ArgumentNullException( "collection" );

			// The wrapper locks on the collection's SyncRoot, so it and any direct locking on that
			// root exclude each other.
			return new SyncList( collection );
		}

		/// <summary>
		/// Copies the elements of the <see cref="VariableCollection"/> to a new <see cref="Variable"/> array.
		/// </summary>
		/// <returns>A new <see cref="Variable"/> array containing copies of the elements of the <see cref="VariableCollection"/>.</returns>
		public virtual Variable[] ToArray()
		{
			// Returns an array of exactly Count elements, not the backing array, so callers cannot
			// change the collection through it.
			Variable[] temp = new Variable[ _count ];
			Array.Copy( _array, temp, _count );
			return temp;
		}

		/// <summary>
		/// Sets the capacity to the actual number of elements in the <see cref="VariableCollection"/>.
		/// </summary>
		public virtual void TrimToSize()
		{
			// Goes through Capacity, so an empty collection is trimmed to 16 slots rather than
			// zero.
			Capacity = _count;
		}

		/// <summary>
		/// Gets a wrapper for the given collection that only contains unique objects.
		/// </summary>
		/// <param name="collection">The <see cref="VariableCollection"/> to filter.</param>
		/// <returns>A filtered <see cref="VariableCollection"/> wrapper around the collection.</returns>
		/// <exception cref="ArgumentException">The <paramref name="collection"/> contains non-unique items.</exception>
		public static VariableCollection Unique( VariableCollection collection )
		{
			if ( collection == null )
				throw new ArgumentNullException( "collection" );

			// Ensure no duplicates since unique wrapper is useless with duplicates
			for ( int i = collection.Count - 1; i > 0; --i )
			{
				// O(n²) over the collection, since IndexOf scans from the front for each element.
				if ( collection.IndexOf( collection[ i ] ) < i )
					throw new ArgumentException( "Argument cannot contain duplicate elements.", "collection" );
			}

			return new UniqueList( collection );
		}

		#endregion

		#region Private Instance Methods

		/// <summary>
		/// Current before the first MoveNext (index -1) or after the last (index Count) throws
		/// rather than reading a stale slot.
		/// </summary>
		private void CheckEnumIndex( int index )
		{
			if ( index < 0 || index >= _count )
				throw new InvalidOperationException( "Enumerator is not on a collection element." );
		}

		/// <summary>
		/// Any mutation that bumped _version since the enumerator was created makes its next call
		/// throw.
		/// </summary>
		private void CheckEnumVersion( int version )
		{
			if ( version != _version )
				throw new InvalidOperationException( "Enumerator invalidated by modification to collection." );
		}

		private void CheckTargetArray( Array array, int arrayIndex )
		{
			if ( array == null )
				throw new ArgumentNullException( "array" );

			if ( array.Rank > 1 )
				throw new ArgumentException( "Argument cannot be multidimensional.", "array" );

			if ( arrayIndex < 0 )
				throw new ArgumentOutOfRangeException( "arrayIndex", arrayIndex, "Argument cannot be negative." );

			if ( arrayIndex > array.Length )
				throw new ArgumentException( "Argument cannot exceed array length.", "arrayIndex" );

			// Requires room for all Count elements from arrayIndex, e.g. 5 elements at index 3
			// need a length of at least 8.
			if ( _count > ( array.Length - arrayIndex ) )
				throw new ArgumentException( "Argument section must be large enough for collection.", "array" );
		}

		private void EnsureCapacity( int minimum )
		{
			// Doubles the current capacity, or uses 16 when the array is empty; e.g. 16 grows to
			// 32.
			int temp = ( _array.Length == 0 ? _defaultCapacity : _array.Length * 2 );

			// If doubling is not enough, as in a large AddRange, the exact minimum is used
			// instead.
			if ( temp < minimum )
				temp = minimum;

			Capacity = temp;
		}

		/// <summary>
		/// Valid indices are 0 through Count - 1; slots past Count exist in the array but are not
		/// part of the collection.
		/// </summary>
		private void ValidateIndex( int index )
		{
			if ( index < 0 )
				throw new ArgumentOutOfRangeException( "index", index, "Argument cannot be negative." );

			if ( index >= _count )
				throw new ArgumentOutOfRangeException( "index", index, "Argument must be less than Count." );
		}

		#endregion

		#region Private Class Methods

		/// <summary>
		/// Provides an enumerator for <see cref="VariableCollection"/>.
		/// </summary>
		[ Serializable() ]
		private sealed class Enumerator: IVariableEnumerator, IEnumerator
		{
			#region Constructors

			#region Enumerator

			/// <summary>
			/// Initializes a new instance of the <see cref="Enumerator"/> class.
			/// </summary>
			/// <param name="collection">The <see cref="VariableCollection"/> to read.</param>
			internal Enumerator( VariableCollection collection )
			{
				_collection = collection;
				_version = collection._version;
				// Starts before the first element; MoveNext must be called before Current.
				_index = -1;
			}

			#endregion

			#endregion

			#region Public Instance Properties

			#region Current

			/// <summary>
			/// Gets the current element in the collection.
			/// </summary>
			/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			public Variable Current
			{
				get
				{
					// The index check runs before the version check, so on a modified collection
					// Current past the end reports the position error.
					_collection.CheckEnumIndex( _index );
					_collection.CheckEnumVersion( _version );
					return _collection[ _index ];
				}
			}

			/// <summary>
			/// See <see cref="IEnumerator.Current"/>.
			/// Gets the current element in the collection.
			///
			/// </summary>
			object IEnumerator.Current
			{
				get { return Current; }
			}

			#endregion

			#endregion

			#region Public Instance Methods

			#region MoveNext

			/// <summary>
			/// Advances the enumerator to the next element of the collection.
			/// </summary>
			/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			/// <returns>
			/// <c>true</c> if the enumerator was successfully advanced to the next element;
			/// <c>false</c> if the enumerator has passed the end of the collection.
			/// </returns>
			///
			public bool MoveNext()
			{
				_collection.CheckEnumVersion( _version );
				// Increments even past the end, so repeated calls after the end keep returning
				// false while the collection is unchanged.
				return ( ++_index < _collection.Count );
			}

			#endregion

			#region Reset

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			public void Reset()
			{
				// Reset also fails after a modification; a new enumerator is needed.
				_collection.CheckEnumVersion( _version );
				_index = -1;
			}

			#endregion

			#endregion

			#region Instance Fields

			private readonly VariableCollection _collection;
			private readonly int _version;
			private int _index;

			#endregion
		}

		/// <summary>
		/// Provides a read-only wrapper around a <see cref="VariableCollection"/>.
		/// </summary>
		[ Serializable() ]
		private sealed class ReadOnlyList: VariableCollection
		{
			#region Constructors

			/// <summary>
			/// Initializes a new read-only instance of the VariableCollection class that
			/// wraps the specified collection.
			/// </summary>
			/// <param name="collection">
			/// An <see cref="VariableCollection"/> to wrap.
			/// </param>
#pragma warning disable 169 // The private field '...' is never used
			internal ReadOnlyList( VariableCollection collection ): base( Tag.Default )
			{
				_collection = collection;
			}

#pragma warning restore 169

			#endregion

			#region Public Instance Properties

			/// <summary>
			/// Gets the internal data array as a <see cref="Variable"/> Array.
			/// </summary>
			protected override Variable[] InnerArray
			{
				// Exposes the wrapped storage so AddRange on another collection copies the real
				// elements.
				get { return _collection.InnerArray; }
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="VariableCollection"/> has a
			/// fixed size.
			/// </summary>
			/// <value><c>true</c> in all cases.</value>
			public override bool IsFixedSize
			{
				get { return true; }
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="VariableCollection"/> is
			/// read-only.
			/// </summary>
			/// <value><c>true</c> in all cases.</value>
			public override bool IsReadOnly
			{
				get { return true; }
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="VariableCollection"/> is synchronized.
			/// </summary>
			/// <value>The value of the underlying collection.</value>
			public override bool IsSynchronized
			{
				get { return _collection.IsSynchronized; }
			}

			/// <summary>
			/// Gets a value indicating whether the <see cref="VariableCollection"/> only contains
			/// unique items.
			/// </summary>
			public override bool IsUnique
			{
				get { return _collection.IsUnique; }
			}

			/// <summary>
			/// Gets the number of elements actually contained in the <see cref="VariableCollection"/>.
			/// </summary>
			public override int Count
			{
				get { return _collection.Count; }
			}

			/// <summary>
			/// Gets or sets the number of elements that the <see cref="VariableCollection"/>
			/// can contain.
			/// </summary>
			/// <value>
			/// The capacity of the underlying collection.
			/// </value>
			/// <exception cref="NotSupportedException">
			/// The property is set.
			/// </exception>
			public override int Capacity
			{
				get { return _collection.Capacity; }
				// Setting capacity throws even with an unchanged value, unlike the base setter.
				set { throw new NotSupportedException( "Read-only collections cannot be modified." ); }
			}

			/// <summary>
			/// Gets or sets the element at the specified index.
			/// </summary>
			/// <param name="index">The zero-based index of the element to get or set.</param>
			/// <returns>
			/// The element at the specified index.
			/// </returns>
			/// <value>
			/// The element at the specified index.
			/// </value>
			/// <exception cref="ArgumentOutOfRangeException">
			/// <para><paramref name="index"/> is less than zero.</para>
			/// <para>-or-</para>
			/// <para><paramref name="index"/> is equal to or greater than <see cref="VariableCollection.Count"/>.</para>
			/// </exception>
			/// <exception cref="NotSupportedException">The property is set.</exception>
			public override Variable this[ int index ]
			{
				get { return _collection[ index ]; }
				set { throw new NotSupportedException( "Read-only collections cannot be modified." ); }
			}

			/// <summary>
			/// Gets an object that can be used to synchronize access to the
			/// <see cref="VariableCollection"/>.
			/// </summary>
			public override object SyncRoot
			{
				get { return _collection.SyncRoot; }
			}

			#endregion

			#region Public Instance Methods

			/// <summary>
			/// Adds an object to the end of the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="value">
			/// The <see cref="Object"/> to be added to the end of the <see cref="VariableCollection"/>.
			/// </param>
			/// <returns>
			/// The <see cref="VariableCollection"/> index at which the <paramref name="value"/> has been added.
			/// </returns>
			public override int Add( Variable value )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Adds the elements of a <see cref="VariableCollection"/> to the end of
			/// the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="collection">
			/// The <see cref="VariableCollection"/> whose elements should be added to the end of
			/// the current <see cref="VariableCollection"/>.
			/// </param>
			public override void AddRange( VariableCollection collection )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Adds the elements of an <see cref="Variable"/> array to the end of
			/// the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="array">
			/// The <see cref="Array"/> whose elements should be added to the end of the collection.
			/// </param>
			/// <exception cref="ArgumentNullException"><paramref name="array"/> is null.</exception>
			public override void AddRange( Variable[] array )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Uses a binary search algorithm to locate a specific element in the
			/// <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="value">The <see cref="Object"/> to locate.</param>
			/// <returns>
			/// The zero-based index of <paramref name="value"/> in the <see cref="VariableCollection"/>.
			/// </returns>
			/// <remarks>
			/// <para>
			/// This method assumes that the <see cref="VariableCollection"/> is sorted.
			/// </para>
			/// <para>
			/// This method determines equality using <see cref="Object"/>
			/// </para>
			/// </remarks>
			public override int BinarySearch( Variable value )
			{
				return _collection.BinarySearch( value );
			}

			/// <summary>
			/// Removes all elements from the <see cref="VariableCollection"/>.
			/// </summary>
			public override void Clear()
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Creates a shallow copy of the <see cref="VariableCollection"/>.
			/// </summary>
			/// <returns>
			/// A new <see cref="VariableCollection"/> with a shallow copy of the collection data.
			/// </returns>
			public override object Clone()
			{
				// The clone wraps a fresh copy, so it is still read-only but no longer sees
				// changes to the original.
				return new ReadOnlyList( (VariableCollection)_collection.Clone() );
			}

			/// <summary>
			/// Copies the entire <see cref="VariableCollection"/> to a one-dimensional
			/// <see cref="Variable"/>.
			/// </summary>
			/// <param name="array">The one-dimensional <see cref="Variable"/> that is
			/// the destination of the elements copied from <see cref="VariableCollection"/>.</param>
			public override void CopyTo( Variable[] array )
			{
				_collection.CopyTo( array );
			}

			/// <summary>
			/// Copies the entire <see cref="VariableCollection"/> to a one-dimensional
			/// <see cref="Variable"/>, starting at the target index.
			/// </summary>
			/// <param name="array">The one-dimensional <see cref="Variable"/> that is the
			/// destination of the elements copied from <see cref="VariableCollection"/>.</param>
			/// <param name="arrayIndex">The zero-based index in <paramref name="array"/>
			/// at which copying begins.</param>
			public override void CopyTo( Variable[] array, int arrayIndex )
			{
				_collection.CopyTo( array, arrayIndex );
			}

			public override Variable GetByKey( string key )
			{
				return _collection.GetByKey( key );
			}

			/// <summary>
			/// Returns an enumerator that can iterate through the
			/// <see cref="VariableCollection"/>.
			/// </summary>
			/// <returns>
			/// An <see cref="IVariableEnumerator"/> for the entire <see cref="VariableCollection"/>.
			/// </returns>
			public override IVariableEnumerator GetEnumerator()
			{
				// Returns the wrapped collection's enumerator, so changes made through the
				// original invalidate it.
				return _collection.GetEnumerator();
			}

			/// <summary>
			/// Returns the zero-based index of the first occurrence of a value in the
			/// <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="value">The <see cref="Object"/> to locate in the <see cref="VariableCollection"/>.</param>
			/// <returns>
			/// The zero-based index of the first occurrence of <paramref name="value"/>
			/// in the entire <see cref="VariableCollection"/>, if found; otherwise, -1.
			/// </returns>
			/// <remarks>
			/// This method determines equality using <see cref="Object"/>
			/// </remarks>
			public override int IndexOf( Variable value )
			{
				return _collection.IndexOf( value );
			}

			public override int IndexOfKey( string key )
			{
				return _collection.IndexOfKey( key );
			}

			/// <summary>
			/// Inserts an element into the <see cref="VariableCollection"/> at the specified index.
			/// </summary>
			/// <param name="index">
			/// The zero-based index at which <paramref name="value"/> should be inserted.
			/// </param>
			/// <param name="value">
			/// The <see cref="Object"/> to insert.
			/// </param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void Insert( int index, Variable value )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Removes the first occurrence of a specific <see cref="Variable"/> from the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="value">The <see cref="Variable"/> value to remove from the <see cref="VariableCollection"/>.</param>
			/// <remarks>
			/// This method determines equality using <see cref="Variable"/>
			/// </remarks>
			public override void Remove( Variable value )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Removes the element at the specified index of the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="index">The zero-based index of the element to remove.</param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void RemoveAt( int index )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Removes a range of elements from the <see cref="VariableCollection"/>.
			/// </summary>
			/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
			/// <param name="count">The number of elements to remove.</param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void RemoveRange( int index, int count )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Reverses the order of the elements in the <see cref="VariableCollection"/>.
			/// </summary>
			public override void Reverse()
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Reverses the order of the elements in the specified range.
			/// </summary>
			/// <param name="index">The zero-based starting index of the range to reverse.</param>
			/// <param name="count">The number of elements in the range to reverse.</param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void Reverse( int index, int count )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Sorts the elements in the <see cref="VariableCollection"/>.
			/// </summary>
			public override void Sort()
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Sorts the elements in the <see cref="VariableCollection"/> using the specified <see cref="IComparer"/> interface.
			/// </summary>
			/// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.</param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void Sort( IComparer comparer )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Sorts the elements in the <see cref="VariableCollection"/> using the specified <see cref="IComparer"/> interface.
			/// </summary>
			/// <param name="index">The zero-based starting index of the range to sort.</param>
			/// <param name="count">The number of elements in the range to sort.</param>
			/// <param name="comparer">The <see cref="IComparer"/> implementation to use when comparing elements.</param>
			/// <exception cref="NotSupportedException">The collection is read-only.</exception>
			public override void Sort( int index, int count, IComparer comparer )
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			/// <summary>
			/// Copies the elements of the <see cref="VariableCollection"/> to a new <see cref="Variable"/> array.
			/// </summary>
			/// <returns>A new <see cref="Variable"/> array containing copies of the elements of the <see cref="VariableCollection"/>.</returns>
			public override Variable[] ToArray()
			{
				return _collection.ToArray();
			}

			/// <summary>
			/// Sets the capacity to the actual number of elements in the <see cref="VariableCollection"/>.
			/// </summary>
			public override void TrimToSize()
			{
				throw new NotSupportedException( "Read-only collections cannot be modified." );
			}

			#endregion

			#region Instance Fields

			private VariableCollection _collection;

			#endregion
		}

		/// <summary>
		/// See <see cref="VariableCollection.Synchronized"/>.
		/// </summary>
		[ Serializable() ]
		private sealed class SyncList: VariableCollection
		{
			#region Constructors

			/// <summary>
			/// See <see cref="VariableCollection.Synchronized"/>.
			/// </summary>
			/// <param name="collection"></param>
#pragma warning disable 169 // The private field '...' is never used
			internal SyncList( VariableCollection collection ): base( Tag.Default )
			{
				// Takes the root from the wrapped collection so nested wrappers all lock the same
				// object.
				_root = collection.SyncRoot;
				_collection = collection;
			}

#pragma warning restore 169

			#endregion

			#region Public Instance Properties

			/// <summary>
			/// Gets the internal data array as a <see cref="Variable"/> Array.
			/// </summary>
			protected override Variable[] InnerArray
			{
				get
				{
					lock ( _root )
						return _collection.InnerArray;
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.Capacity"/>.
			/// </summary>
			public override int Capacity
			{
				get
				{
					lock ( _root )
						return _collection.Capacity;
				}
				set
				{
					lock ( _root )
						_collection.Capacity = value;
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.Count"/>.
			/// </summary>
			public override int Count
			{
				get
				{
					lock ( _root )
						return _collection.Count;
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsFixedSize"/>.
			/// </summary>
			public override bool IsFixedSize
			{
				// These flags read fixed or forwarded values without locking.
				get { return _collection.IsFixedSize; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsReadOnly"/>.
			/// </summary>
			public override bool IsReadOnly
			{
				get { return _collection.IsReadOnly; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsSynchronized"/>.
			/// </summary>
			public override bool IsSynchronized
			{
				// Always true, even when wrapping a collection that reports false.
				get { return true; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsUnique"/>.
			/// </summary>
			public override bool IsUnique
			{
				get { return _collection.IsUnique; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.this"/>.
			/// </summary>
			public override Variable this[ int index ]
			{
				get
				{
					lock ( _root )
						return _collection[ index ];
				}
				set
				{
					lock ( _root )
						_collection[ index ] = value;
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.SyncRoot"/>.
			/// </summary>
			public override object SyncRoot
			{
				get { return _root; }
			}

			#endregion

			#region Public Instance Methods

			/// <summary>
			/// See <see cref="VariableCollection.Add"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.Add"/>.</param>
			/// <returns>See <see cref="VariableCollection.Add"/>.</returns>
			public override int Add( Variable value )
			{
				lock ( _root )
					return _collection.Add( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.AddRange(VariableCollection)"/>.
			/// </summary>
			/// <param name="collection">See <see cref="VariableCollection.AddRange(VariableCollection)"/>.</param>
			public override void AddRange( VariableCollection collection )
			{
				lock ( _root )
					_collection.AddRange( collection );
			}

			/// <summary>
			/// See <see cref="VariableCollection.AddRange(Variable[])"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.AddRange(Variable[])"/>.</param>
			public override void AddRange( Variable[] array )
			{
				lock ( _root )
					_collection.AddRange( array );
			}

			/// <summary>
			/// See <see cref="VariableCollection.BinarySearch"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.BinarySearch"/>.</param>
			/// <returns>See <see cref="VariableCollection.BinarySearch"/>.</returns>
			public override int BinarySearch( Variable value )
			{
				lock ( _root )
					return _collection.BinarySearch( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Clear"/>.
			/// </summary>
			public override void Clear()
			{
				lock ( _root )
					_collection.Clear();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Clone"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.Clone"/>.</returns>
			public override object Clone()
			{
				// The clone wraps a new copy, so it locks its own root and not the one shared with
				// the original.
				lock ( _root )
					return new SyncList( (VariableCollection)_collection.Clone() );
			}

			/// <summary>
			/// See <see cref="VariableCollection.CopyTo(Variable[])"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.CopyTo(Variable[])"/>.</param>
			public override void CopyTo( Variable[] array )
			{
				lock ( _root )
					_collection.CopyTo( array );
			}

			/// <summary>
			/// See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.</param>
			/// <param name="arrayIndex">See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.</param>
			public override void CopyTo( Variable[] array, int arrayIndex )
			{
				lock ( _root )
					_collection.CopyTo( array, arrayIndex );
			}

			public override Variable GetByKey( string key )
			{
				lock ( _root )
				{
					return _collection.GetByKey( key );
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.GetEnumerator"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.GetEnumerator"/>.</returns>
			public override IVariableEnumerator GetEnumerator()
			{
				// Only creating the enumerator is locked; iterating afterwards is not, so callers
				// must hold SyncRoot for the whole loop.
				lock ( _root )
					return _collection.GetEnumerator();
			}

			/// <summary>
			/// See <see cref="VariableCollection.IndexOf"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.IndexOf"/>.</param>
			/// <returns>See <see cref="VariableCollection.IndexOf"/>.</returns>
			public override int IndexOf( Variable value )
			{
				lock ( _root )
					return _collection.IndexOf( value );
			}

			public override int IndexOfKey( string key )
			{
				lock ( _root )
					return _collection.IndexOfKey( key );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Insert"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Insert"/>.</param>
			/// <param name="value">See <see cref="VariableCollection.Insert"/>.</param>
			public override void Insert( int index, Variable value )
			{
				lock ( _root )
					_collection.Insert( index, value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Remove"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.Remove"/>.</param>
			public override void Remove( Variable value )
			{
				lock ( _root )
					_collection.Remove( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.RemoveAt"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.RemoveAt"/>.</param>
			public override void RemoveAt( int index )
			{
				lock ( _root )
					_collection.RemoveAt( index );
			}

			/// <summary>
			/// See <see cref="VariableCollection.RemoveRange"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.RemoveRange"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.RemoveRange"/>.</param>
			public override void RemoveRange( int index, int count )
			{
				lock ( _root )
					_collection.RemoveRange( index, count );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Reverse()"/>.
			/// </summary>
			public override void Reverse()
			{
				lock ( _root )
					_collection.Reverse();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.</param>
			public override void Reverse( int index, int count )
			{
				lock ( _root )
					_collection.Reverse( index, count );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort()"/>.
			/// </summary>
			public override void Sort()
			{
				lock ( _root )
					_collection.Sort();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort(IComparer)"/>.
			/// </summary>
			/// <param name="comparer">See <see cref="VariableCollection.Sort(IComparer)"/>.</param>
			public override void Sort( IComparer comparer )
			{
				lock ( _root )
					_collection.Sort( comparer );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			/// <param name="comparer">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			public override void Sort( int index, int count, IComparer comparer )
			{
				lock ( _root )
					_collection.Sort( index, count, comparer );
			}

			/// <summary>
			/// See <see cref="VariableCollection.ToArray"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.ToArray"/>.</returns>
			public override Variable[] ToArray()
			{
				lock ( _root )
					return _collection.ToArray();
			}

			/// <summary>
			/// See <see cref="VariableCollection.TrimToSize"/>.
			/// </summary>
			public override void TrimToSize()
			{
				lock ( _root )
					_collection.TrimToSize();
			}

			#endregion

			#region Instance Fields

			private VariableCollection _collection;
			private object _root;

			#endregion
		}

		/// <summary>
		/// See <see cref="VariableCollection.Unique"/>.
		/// </summary>
		[ Serializable() ]
		private sealed class UniqueList: VariableCollection
		{
			#region Constructors

			/// <summary>
			/// See <see cref="VariableCollection.Unique"/>.
			/// </summary>
			/// <param name="collection"></param>
#pragma warning disable 169 // The private field '...' is never used
			internal UniqueList( VariableCollection collection ): base( Tag.Default )
			{
				_collection = collection;
			}
#pragma warning restore 169

			#endregion

			#region Public Instance Properties

			/// <summary>
			/// Gets the internal data array as a <see cref="Variable"/> Array.
			/// </summary>
			protected override Variable[] InnerArray
			{
				get { return _collection.InnerArray; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.Capacity"/>.
			/// </summary>
			public override int Capacity
			{
				get { return _collection.Capacity; }
				// Capacity changes cannot create duplicates, so they are forwarded without checks.
				set { _collection.Capacity = value; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.Count"/>.
			/// </summary>
			public override int Count
			{
				get { return _collection.Count; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsFixedSize"/>.
			/// </summary>
			public override bool IsFixedSize
			{
				get { return _collection.IsFixedSize; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsReadOnly"/>.
			/// </summary>
			public override bool IsReadOnly
			{
				get { return _collection.IsReadOnly; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsSynchronized"/>.
			/// </summary>
			public override bool IsSynchronized
			{
				get { return _collection.IsSynchronized; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.IsUnique"/>.
			/// </summary>
			public override bool IsUnique
			{
				get { return true; }
			}

			/// <summary>
			/// See <see cref="VariableCollection.this"/>.
			/// </summary>
			public override Variable this[ int index ]
			{
				get { return _collection[ index ]; }
				set
				{
					// Storing a value at the index it already occupies is allowed; storing one
					// found elsewhere throws.
					CheckUnique( index, value );
					_collection[ index ] = value;
				}
			}

			/// <summary>
			/// See <see cref="VariableCollection.SyncRoot"/>.
			/// </summary>
			public override object SyncRoot
			{
				get { return _collection.SyncRoot; }
			}

			#endregion

			#region Public Instance Methods

			/// <summary>
			/// See <see cref="VariableCollection.Add"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.Add"/>.</param>
			/// <returns>See <see cref="VariableCollection.Add"/>.</returns>
			public override int Add( Variable value )
			{
				CheckUnique( value );
				return _collection.Add( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.AddRange(VariableCollection)"/>.
			/// </summary>
			/// <param name="collection">See <see cref="VariableCollection.AddRange(VariableCollection)"/>.</param>
			public override void AddRange( VariableCollection collection )
			{
				// Every value is checked before anything is added, against the collection and
				// against the values before it in the source, so a duplicate leaves the
				// collection unchanged.
				for ( int i = 0; i < collection.Count; ++i )
				{
					CheckUnique( collection[ i ] );
					if ( collection.IndexOf( collection[ i ] ) != i )
						throw new NotSupportedException( "Unique collections cannot contain duplicate elements." );
				}

				_collection.AddRange( collection );
			}

			/// <summary>
			/// See <see cref="VariableCollection.AddRange(Variable[])"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.AddRange(Variable[])"/>.</param>
			public override void AddRange( Variable[] array )
			{
				for ( int i = 0; i < array.Length; ++i )
				{
					CheckUnique( array[ i ] );
					if ( Array.IndexOf( array, array[ i ] ) != i )
						throw new NotSupportedException( "Unique collections cannot contain duplicate elements." );
				}

				_collection.AddRange( array );
			}

			/// <summary>
			/// See <see cref="VariableCollection.BinarySearch"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.BinarySearch"/>.</param>
			/// <returns>See <see cref="VariableCollection.BinarySearch"/>.</returns>
			public override int BinarySearch( Variable value )
			{
				return _collection.BinarySearch( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Clear"/>.
			/// </summary>
			public override void Clear()
			{
				_collection.Clear();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Clone"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.Clone"/>.</returns>
			public override object Clone()
			{
				// The clone wraps a copy that already has no duplicates, so it needs no check.
				return new UniqueList( (VariableCollection)_collection.Clone() );
			}

			/// <summary>
			/// See <see cref="VariableCollection.CopyTo(Variable[])"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.CopyTo(Variable[])"/>.</param>
			public override void CopyTo( Variable[] array )
			{
				_collection.CopyTo( array );
			}

			/// <summary>
			/// See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.
			/// </summary>
			/// <param name="array">See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.</param>
			/// <param name="arrayIndex">See <see cref="VariableCollection.CopyTo(Variable[],Int32)"/>.</param>
			public override void CopyTo( Variable[] array, int arrayIndex )
			{
				_collection.CopyTo( array, arrayIndex );
			}

			public override Variable GetByKey( string key )
			{
				return _collection.GetByKey( key );
			}

			/// <summary>
			/// See <see cref="VariableCollection.GetEnumerator"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.GetEnumerator"/>.</returns>
			public override IVariableEnumerator GetEnumerator()
			{
				return _collection.GetEnumerator();
			}

			/// <summary>
			/// See <see cref="VariableCollection.IndexOf"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.IndexOf"/>.</param>
			/// <returns>See <see cref="VariableCollection.IndexOf"/>.</returns>
			public override int IndexOf( Variable value )
			{
				return _collection.IndexOf( value );
			}

			public override int IndexOfKey( string key )
			{
				return _collection.IndexOfKey( key );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Insert"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Insert"/>.</param>
			/// <param name="value">See <see cref="VariableCollection.Insert"/>.</param>
			public override void Insert( int index, Variable value )
			{
				// Checked before delegating, so a duplicate insert throws before anything is
				// shifted.
				CheckUnique( value );
				_collection.Insert( index, value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Remove"/>.
			/// </summary>
			/// <param name="value">See <see cref="VariableCollection.Remove"/>.</param>
			public override void Remove( Variable value )
			{
				_collection.Remove( value );
			}

			/// <summary>
			/// See <see cref="VariableCollection.RemoveAt"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.RemoveAt"/>.</param>
			public override void RemoveAt( int index )
			{
				_collection.RemoveAt( index );
			}

			/// <summary>
			/// See <see cref="VariableCollection.RemoveRange"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.RemoveRange"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.RemoveRange"/>.</param>
			public override void RemoveRange( int index, int count )
			{
				_collection.RemoveRange( index, count );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Reverse()"/>.
			/// </summary>
			public override void Reverse()
			{
				_collection.Reverse();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.Reverse(Int32,Int32)"/>.</param>
			public override void Reverse( int index, int count )
			{
				_collection.Reverse( index, count );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort()"/>.
			/// </summary>
			public override void Sort()
			{
				_collection.Sort();
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort(IComparer)"/>.
			/// </summary>
			/// <param name="comparer">See <see cref="VariableCollection.Sort(IComparer)"/>.</param>
			public override void Sort( IComparer comparer )
			{
				_collection.Sort( comparer );
			}

			/// <summary>
			/// See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.
			/// </summary>
			/// <param name="index">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			/// <param name="count">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			/// <param name="comparer">See <see cref="VariableCollection.Sort(Int32,Int32,IComparer)"/>.</param>
			public override void Sort( int index, int count, IComparer comparer )
			{
				_collection.Sort( index, count, comparer );
			}

			/// <summary>
			/// See <see cref="VariableCollection.ToArray"/>.
			/// </summary>
			/// <returns>See <see cref="VariableCollection.ToArray"/>.</returns>
			public override Variable[] ToArray()
			{
				return _collection.ToArray();
			}

			/// <summary>
			/// See <see cref="VariableCollection.TrimToSize"/>.
			/// </summary>
			public override void TrimToSize()
			{
				_collection.TrimToSize();
			}

			#endregion

			#region Private Instance Methods

			/// <summary>
			/// Verifies that an item is unique.
			/// </summary>
			/// <param name="value">The object to verify for uniqueness.</param>
			private void CheckUnique( Variable value )
			{
				// Uses the wrapper's IndexOf, which forwards to the wrapped collection; a second
				// null counts as a duplicate too.
				if ( IndexOf( value ) >= 0 )
					throw new NotSupportedException( "Unique collections cannot contain duplicate elements." );
			}

			/// <summary>
			/// Verifies that an item is unique.
			/// </summary>
			/// <param name="index">The index in which the item is guaranteeable unique.</param>
			/// <param name="value">The object to verify for uniqueness.</param>
			private void CheckUnique( int index, Variable value )
			{
				int test = IndexOf( value );

				// OK to set at existing location
				if ( test >= 0 && test != index )
					throw new NotSupportedException( "Unique collections cannot contain duplicate elements." );
			}
			#endregion

			#region Instance Fields

			private VariableCollection _collection;

			#endregion
		}

		#endregion

		#region Private Static Fields

		/// <summary>
		/// Used by the parameterless constructor, by Capacity = 0 and by EnsureCapacity when the
		/// array is empty.
		/// </summary>
		private const int _defaultCapacity = 16;

		#endregion

		#region Instance Fields

		private Variable[] _array = null;
		private int _count = 0;
		/// <summary>
		/// The version is not serialized, so a deserialized collection starts again at version 0.
		/// </summary>
		[ NonSerialized() ]
		private int _version = 0;

		#endregion
	} // VariableCollection
}
