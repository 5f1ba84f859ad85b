using System;
using SyveTia.Common;
using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Collection class for option values.
	/// </summary>
	public class OptionCollection : KeyedObjectCollection<Option>, ICloneable
	{
		/// <summary>
		/// Sync keyed object collection with given keyed object collection.
		/// </summary>
		/// <param name="source"></param>
		public void Sync( OptionCollection source )
		{
			//First let's make sure we remove anything that shouldn't be there
			//Build an array of the options
			var options = new Option[Count];
			CopyTo( options, 0 );

			for ( int i = 0; i < options.Length; i++ )
			{
				Option option = options[i];
				if ( !source.ContainsKey( option.Name ) )
				{
					Remove( option.Name );
				}
			}

			foreach ( Option option in source )
			{
				// Assumes the indexer returns null for a missing key; existing options are updated
				// in place and keep their identity.
				Option localOption = this[option.Key];
				if ( localOption != null )
				{
					localOption.Value = option.Value;
					localOption.Source = option.Source;
				}
				else
				{
					// Options missing here are copied, so this collection never shares option
					// objects with the source.
					Add( new Option( option ) );
				}
			}
		}

		/// <summary>
		/// Serialize collection of options.
		/// </summary>
		/// <param name="writer"></param>
		public virtual void Serialize( System.Xml.XmlWriter writer )
		{
			// An empty collection writes no Options element at all, not an empty one.
			if ( Count > 0 )
			{
				writer.WriteStartElement( ProjectElements.Options );

				//Sort option nodes.
				string[] keys = new string[Count];
				int n = 0;
				foreach ( Option option in this )
				{
					keys[n] = option.Name;
					++n;
				}
				// Ordinal name order keeps the serialized output stable between saves.
				Array.Sort( keys );

				n = 0;
				for ( ; n < keys.Length; ++n )
				{
					this[keys[n]].Serialize( writer );
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Creates a copy of the collection.
		/// </summary>
		/// <returns>The collection</returns>
		public OptionCollection Copy()
		{
			// Deep copy: each option is cloned; compare Clone, which shares them.
			var options = new OptionCollection( Count );
			foreach ( Option option in this )
			{
				options.Add( option.Clone() as Option );
			}
			return options;
		}

		/// <summary>
		/// Private backing events, exposed through the explicit add and remove accessors below.
		/// </summary>
		private event OptionAddedEventHandler mOptionAdded;
		private event OptionRemovedEventHandler mOptionRemoved;

		/// <summary>
		/// Constructor for Options collection.
		/// </summary>
		public OptionCollection()
		{
		}

		/// <summary>
		/// Constructor for Options collection.
		/// </summary>
		/// <param name="capacity"></param>
		public OptionCollection( int capacity )
			: base( capacity )
		{
		}

		/// <summary>
		/// Event that is called when a new option object is added.(OptionAddedEventHandler)
		/// </summary>
		public event OptionAddedEventHandler OptionAdded
		{
			add
			{
				mOptionAdded += value;
			}
			remove
			{
				mOptionAdded -= value;
			}
		}

		/// <summary>
		/// Event that is called when an option object is removed.(OptionRemovedEventHandler)
		/// </summary>
		public event OptionRemovedEventHandler OptionRemoved
		{
			add
			{
				mOptionRemoved += value;
			}
			remove
			{
				mOptionRemoved -= value;
			}
		}

		/// <summary>
		/// Method to hook-up an option object.
		/// </summary>
		/// <param name="value"></param>
		protected override void HookObject( Option value )
		{
			base.HookObject( value );
			// Every add path goes through hooking, so OptionAdded fires for Add, AddRange and Sync
			// alike.
			OnOptionAdded( value );
		}

		/// <summary>
		/// Method to un-hook an option object.
		/// </summary>
		/// <param name="value"></param>
		protected override void UnHookObject( Option value )
		{
			base.UnHookObject( value );
			// Removal reports only the key, since the option is already unhooked from this
			// collection.
			OnOptionRemoved( value.Key );
		}

		/// <summary>
		/// Called when a option is added.
		/// </summary>
		/// <param name="option"></param>
		private void OnOptionAdded( Option option )
		{
			// The Count change notification fires before the OptionAdded handlers run.
			NotifyPropertyChanged( OptionColPropertyIDs.Count );
			if ( mOptionAdded != null )
			{
				mOptionAdded( new OptionEventArgs( option ) );
			}
		}

		/// <summary>
		/// Called when a option is removed.
		/// </summary>
		/// <param name="optionKey"></param>
		private void OnOptionRemoved( string optionKey )
		{
			NotifyPropertyChanged( OptionColPropertyIDs.Count );
			if ( mOptionRemoved != null )
			{
				mOptionRemoved( new OptionRemovedEventArgs( optionKey ) );
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Clone an option collection.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Shallow copy: the clone holds the same option objects as this collection.
			OptionCollection clone = new OptionCollection( Count );
			clone.AddRange( this );
			return clone;
		}

		#endregion
	}

	/// <summary>
	/// EventArgs class that provides an option argument.
	/// </summary>
	public class OptionEventArgs : EventArgs
	{
		private Option mOption;

		/// <summary>
		/// Property that retrieves the option.
		/// </summary>
		public Option Option
		{
			get
			{
				return mOption;
			}
		}

		/// <summary>
		/// Constructor for OptionEventArgs class.
		/// </summary>
		/// <param name="option"></param>
		public OptionEventArgs( Option option )
		{
			mOption = option;
		}
	}

	/// <summary>
	/// EventArgs class that provides the key of a removed option.
	/// </summary>
	public class OptionRemovedEventArgs : EventArgs
	{
		private string mOptionKey;

		/// <summary>
		/// Property that retrieves the option key.
		/// </summary>
		public string Key
		{
			get
			{
				return mOptionKey;
			}
		}

		/// <summary>
		/// Constructor for OptionRemovedEventArgs class.
		/// </summary>
		/// <param name="key"></param>
		public OptionRemovedEventArgs( string key )
		{
			mOptionKey = key;
		}
	}
}
