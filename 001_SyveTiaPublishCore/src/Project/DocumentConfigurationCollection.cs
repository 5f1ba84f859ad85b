/*
 * A keyed store of DocumentConfiguration objects indexed by ID, built on a generic Dictionary,
 * that also remembers the owning configuration. Load creates one DocumentConfiguration per
 * DocumentConfig child, owned by that configuration. It loads each one and then adds it under the
 * ID it read. Serialize writes the entries back inside a DocumentConfigs element, but skips
 * stationery saves and empty collections. The enumerator walks the dictionary values directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	[Serializable]
	public class DocumentConfigurationCollection : IDocumentConfigurationDictionary, ICloneable
	{
		private Dictionary<string, DocumentConfiguration> mInnerHash;
        /// <summary>
        /// Owner handed to every configuration that Load creates. Load needs it to be non-null,
        /// because each new DocumentConfiguration reads Target from it. Only the first constructor
        /// sets it.
        /// </summary>
        private Configuration mConfiguration;

		public DocumentConfigurationCollection( Configuration formatConfig)
		{
			mInnerHash		= new Dictionary<string, DocumentConfiguration>();
            mConfiguration  = formatConfig;
		}
        
		public DocumentConfigurationCollection( int capacity)
		{
			mInnerHash		= new Dictionary<string, DocumentConfiguration>(capacity);
		}

		public DocumentConfigurationCollection( DocumentConfigurationCollection dictionary)
		{
			if ( dictionary == null )
				throw new ArgumentNullException( "dictionary");

            // The new dictionary holds the same DocumentConfiguration objects, not copies, so
            // changing an entry is visible in both collections. The owner is not carried over,
            // which also leaves Clone results without one.
            mInnerHash = new Dictionary<string,DocumentConfiguration>(dictionary.mInnerHash);
            mConfiguration  = null;
		}
		
		//-------------------------------------------------------------------------
		// Properties
		//-------------------------------------------------------------------------
		public int Count
		{
			get { return mInnerHash.Count; }
		}

		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// The getter returns null for an unknown ID instead of throwing. The setter adds the entry
		/// or replaces an existing one under that ID.
		/// </summary>
		public virtual DocumentConfiguration this[String documentConfigID]
		{
			get
			{
				DocumentConfiguration docConfig = null;				
				if ( mInnerHash.ContainsKey( documentConfigID ) )
				{
					docConfig = mInnerHash[documentConfigID];
				}
				return docConfig;
			}
			set { mInnerHash[documentConfigID] = value; }
		}
 
		public object SyncRoot
		{
			get { return this; }
		}
        
        public Configuration Configuration
        {
            get { return mConfiguration; }
        }

		//-------------------------------------------------------------------------
		// Methods
		//-------------------------------------------------------------------------
		public virtual void Add( DocumentConfiguration documentConfiguration)
		{
			// The key is the configuration's current ID. Adding a duplicate ID throws
			// ArgumentException, and a null ID, as on an unloaded configuration, throws
			// ArgumentNullException.
			mInnerHash.Add( documentConfiguration.ID, documentConfiguration);
		}

		public virtual void Clear() { mInnerHash.Clear(); }

		public virtual object Clone()
        {
			return new DocumentConfigurationCollection(this);
		}

		public bool Contains( string documentConfigID )
		{
			return mInnerHash.ContainsKey( documentConfigID );
		}

		public bool Contains( DocumentConfiguration value )
		{
			// Linear scan of the values using their default equality.
			return mInnerHash.ContainsValue( value );
		}

		public void CopyTo( DocumentConfiguration[] array, int arrayIndex)
		{
			this.CheckTargetArray( array, arrayIndex);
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
			// The cast throws InvalidCastException unless the array really holds
			// DocumentConfiguration elements.
			this.CopyTo( (DocumentConfiguration[]) array, arrayIndex);
		}

		public IDocumentConfigurationEnumerator GetEnumerator()
		{
			return new DocumentConfigurationEnumerator( this );
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Removing an ID that is not present does nothing.
        /// </summary>
        public virtual void Remove( string docID) { mInnerHash.Remove(docID); }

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

			// Example: 3 entries, an array of length 5 and arrayIndex 3 leave only 2 free slots,
			// so this throws.
			if( this.mInnerHash.Count > array.Length - arrayIndex )
				throw new ArgumentException( 
					"Argument section must be large enough for collection.", "array" );
		}

		private void PerformCopyTo( DocumentConfiguration[] array, int index)
		{
			mInnerHash.Values.CopyTo(array, index);
		}

		public virtual void Serialize( XmlWriter writer, SaveSettings settings)
		{
            // Returning on an empty collection keeps an empty DocumentConfigs element out of the
            // output.
            if ( settings.SaveAsStationery || mInnerHash.Count == 0 )
                return; // DocumentConfigurations are not serialized as part of the
                        // whole stationery object - but are serialized individually

			writer.WriteStartElement( ProjectElements.DocumentConfigs);
			
			foreach( DocumentConfiguration docConfig in this )
			{
				docConfig.Serialize( writer, settings);
			}
			
			writer.WriteEndElement();
		}

		public void Load( XPathNavigator nav)
		{
			// Only direct children named DocumentConfig in the project namespace are read; deeper
			// elements are ignored.
			XPathNodeIterator nodeIterator = nav.SelectChildren(ProjectElements.DocumentConfig, 
				ProjectElements.Namespace );
            
            while( nodeIterator.MoveNext() )
            {
                DocumentConfiguration docConfig = new DocumentConfiguration( mConfiguration);
                docConfig.Load( nodeIterator.Current);  
                // Add runs after Load because the key only exists once Load has read it. A
                // duplicate ID in the XML makes Add throw, and the configurations added before it
                // stay in the collection.
                Add( docConfig );
            }
		}

		//-------------------------------------------------------------------------
		// Enumerator 
		//-------------------------------------------------------------------------

		[Serializable]
		private sealed class DocumentConfigurationEnumerator : IDocumentConfigurationEnumerator
		{
			private readonly IEnumerator _innerEnumerator;

			internal DocumentConfigurationEnumerator( DocumentConfigurationCollection dictionary )
			{
				// The enumerator walks the live Values view, so changing the collection during a
				// foreach makes MoveNext throw InvalidOperationException.
				this._innerEnumerator = dictionary.mInnerHash.Values.GetEnumerator();
			}

			public DocumentConfiguration Current
			{
				get { return (DocumentConfiguration)this._innerEnumerator.Current; }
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
