/*
 * A keyed store of FormatConfiguration objects indexed by ID, built on a non-generic Hashtable.
 * Constructors can set a capacity and a key comparer, and Synchronized returns a wrapper that
 * shares the same table. The indexer returns null for a missing ID. Serialize always writes a
 * FormatConfigs element, even when it is empty, with each configuration writing its own element
 * inside. Copies and clones share the configuration objects rather than duplicating them.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	[Serializable]
	public class FormatConfigurationCollection : IFormatConfigurationDictionary
	{
		private Hashtable _innerHash;

		public FormatConfigurationCollection()
		{
			_innerHash = new Hashtable();
		}

		/// <summary>
		/// The comparer decides key matching, for example whether IDs differing only in case count
		/// as the same key.
		/// </summary>
		public FormatConfigurationCollection( IEqualityComparer comparer )
		{
			_innerHash = new Hashtable( comparer );
		}

		public FormatConfigurationCollection( int capacity )
		{
			_innerHash = new Hashtable(capacity);
		}

		public FormatConfigurationCollection( int capacity, IEqualityComparer comparer )
		{
			_innerHash = new Hashtable( capacity, comparer );
		}

		public FormatConfigurationCollection( FormatConfigurationCollection dictionary )
		{
			if ( dictionary == null )
				throw new ArgumentNullException( "dictionary");
			
            // The new table starts with the same entries but uses default key equality, because a
            // custom comparer on the source is not passed along.
            _innerHash = new Hashtable((IDictionary) dictionary._innerHash);
		}
		
		//-------------------------------------------------------------------------
		// Properties
		//-------------------------------------------------------------------------
		public int Count
		{
			get { return _innerHash.Count; }
		}

		public virtual bool IsFixedSize
		{
			get { return _innerHash.IsFixedSize; }
		}

		public virtual bool IsReadOnly
		{
			get { return _innerHash.IsReadOnly; }
		}

		public bool IsSynchronized
		{
			// True only for a collection built by Synchronized, whose table is the synchronized
			// wrapper.
			get { return _innerHash.IsSynchronized; }
		}

		public virtual FormatConfiguration this[string documentConfigID]
		{
			// A missing ID returns null; a null ID throws ArgumentNullException.
			get { return (FormatConfiguration) _innerHash[documentConfigID]; }
			set { _innerHash[documentConfigID] = value; }
		}
 
		public object SyncRoot
		{
			get { return _innerHash.SyncRoot; }
		}

		//-------------------------------------------------------------------------
		// Methods
		//-------------------------------------------------------------------------
		public virtual void Add( FormatConfiguration documentConfiguration)
		{
			// A duplicate ID throws ArgumentException.
			_innerHash.Add( documentConfiguration.ID, documentConfiguration);
		}

		public virtual void Clear() { _innerHash.Clear(); }

		public virtual object Clone()
		{
			FormatConfigurationCollection clone = new FormatConfigurationCollection();
			
			// Hashtable.Clone is shallow and keeps the comparer; the configurations themselves are
			// shared with the original.
			clone._innerHash = (Hashtable) _innerHash.Clone();

			return clone;
		}

		public bool Contains( string documentConfigID )
		{
			return _innerHash.Contains( documentConfigID );
		}

		public bool Contains( FormatConfiguration value )
		{
			return _innerHash.ContainsValue( value );
		}

		public void CopyTo( FormatConfiguration[] array, int arrayIndex)
		{
			this.CheckTargetArray( array, arrayIndex);
			// Taking SyncRoot keeps writers out of the table during the copy when this is a
			// synchronized collection.
			if( this.IsSynchronized )
			{
				lock( this.SyncRoot )
				{
					this.PerformCopyTo( array, arrayIndex);
				}	
			}
			else
			{
				this.PerformCopyTo( array, arrayIndex);
			}
		}
	
		public void CopyTo( Array array, int arrayIndex )
		{
			this.CheckTargetArray( array, arrayIndex);
			// This overload locks SyncRoot in every case.
			lock( this.SyncRoot )
			{
				// The copy fails with an exception if the array's element type cannot hold
				// FormatConfiguration.
				_innerHash.Values.CopyTo( array, arrayIndex );
			}
		}

		public IFormatConfigurationEnumerator GetEnumerator()
		{
			return new FormatConfigurationEnumerator( this );
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public virtual void Remove( string key) { _innerHash.Remove( key ); }

		public static FormatConfigurationCollection Synchronized( FormatConfigurationCollection dictionary) 
		{
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");
			FormatConfigurationCollection collection = new FormatConfigurationCollection();
			// The result wraps the same table, so both objects see the same entries; writes
			// through the wrapper are serialized by Hashtable.
			collection._innerHash = Hashtable.Synchronized( dictionary._innerHash );
			return collection;
		}

		//-------------------------------------------------------------------------
		// Private Methods
		//-------------------------------------------------------------------------
		private void CheckTargetArray( Array array, int arrayIndex)
		{
			if( array == null )
				throw new ArgumentNullException( "array");

			if( array.Rank > 1 )
				throw new ArgumentException( 
					"Argument cannot be multidimensional.", "array");

			if( arrayIndex < 0 )
				throw new ArgumentOutOfRangeException(
					"arrayIndex", arrayIndex, 
					"Argument cannot be negative.");

			if( arrayIndex > array.Length )
				throw new ArgumentException( 
					"Argument cannot exceed array length.", "arrayIndex");

			// Example: 4 entries, an array of length 4 and arrayIndex 1 leave 3 slots, so this
			// throws.
			if( this._innerHash.Count > array.Length - arrayIndex )
				throw new ArgumentException( 
					"Argument section must be large enough for collection.", "array" );
		}

		private void PerformCopyTo( FormatConfiguration[] array, int index)
		{
			_innerHash.Values.CopyTo( array, index );
		}

		public virtual void Serialize( XmlWriter writer, SaveSettings settings)
		{
			// Written even when empty, unlike the document configuration collection.
			writer.WriteStartElement( ProjectElements.FormatConfigs);
			foreach( FormatConfiguration docConfig in this )
			{
				docConfig.Serialize( writer, settings);
			}
			writer.WriteEndElement();
		}

		//-------------------------------------------------------------------------
		// Enumerator 
		//-------------------------------------------------------------------------

		[Serializable]
		private sealed class FormatConfigurationEnumerator : IFormatConfigurationEnumerator
		{
			private readonly IEnumerator _innerEnumerator;

			internal FormatConfigurationEnumerator( FormatConfigurationCollection dictionary )
			{
				// Enumeration follows the Hashtable's internal order, not the order of insertion.
				this._innerEnumerator = dictionary._innerHash.Values.GetEnumerator();
			}
			
			public FormatConfiguration Current
			{
				get { return (FormatConfiguration) this._innerEnumerator.Current; }
			}

			object IEnumerator.Current
			{
				get { return this._innerEnumerator.Current; }
			}

			public bool MoveNext()
			{
				return this._innerEnumerator.MoveNext();
			}

			public void Reset()
			{
				this._innerEnumerator.Reset();
			}
		}
	}
}
