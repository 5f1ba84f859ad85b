using System;
using System.Collections;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
	/// <summary>Represents a key/value pair.</summary>
	[Serializable()]
	public struct NameGroupPair
	{
		private string	_key;
		private Group _value;
		
		/// <summary>Initializes a new instance of the NameGroupPair class with the specified key and value.</summary>
		/// <param name="key">The object defining the key of the key/value pair.</param>
		/// <param name="value">The definition associated with key.</param>
		public NameGroupPair(string key, Group value)
		{
			// A null key is refused here, but a default-constructed pair or the conversion from
			// DictionaryEntry can still carry a null key.
			if (key == null) 
			{
				throw new ArgumentNullException("key");
			}
			_key = key;
			_value = value;
		}
		
		/// <summary>Gets or sets the key in the key/value pair.</summary>
		/// <value>The key in the key/value pair.</value>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				// The setter keeps the key from being set to null after construction.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_key = value;
			}
		}
		
		/// <summary>Gets or sets the value in the key/value pair.</summary>
		/// <value>The value in the key/value pair.</value>
		public Group Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		/// <summary>Defines an implicit conversion of a DictionaryEntry structure to a NameGroupPair structure.</summary>
		/// <param name="entry">Dictionary entry that should be converted.</param>
		/// <returns>Pair with key and value.</returns>
		public static implicit operator NameGroupPair(DictionaryEntry entry)	
		{
			// Starts from a default pair, so a null key in the entry leaves Key null and skips the
			// setter's null check.
			NameGroupPair pair = new NameGroupPair();
			if (entry.Key != null)
			{
				// Throws InvalidCastException when the entry's key is not a string.
				pair.Key = (string)entry.Key;
			}
			if (entry.Value!=null)
			{
				// A null value is left as the default, and a value that is not a Group throws
				// InvalidCastException.
				pair.Value = (Group)entry.Value;			
			}
			return pair;
		}

		/// <summary>Defines an implicit conversion of a NameGroupPair structure to a DictionaryEntry structure.</summary>
		/// <param name="pair">Pair with key and value</param>
		/// <returns>Dictionary entry that should be converted.</returns>
		public static implicit operator DictionaryEntry (NameGroupPair pair)	
		{
			DictionaryEntry entry = new DictionaryEntry();
			if (pair.Key != null)
			{
				entry.Key = pair.Key;
			}
			// Value is copied even when null, while a null Key leaves the entry's key null too.
			entry.Value = pair.Value;			
			return entry;
		}
	}
}
