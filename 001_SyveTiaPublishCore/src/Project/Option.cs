using System;
using SyveTia.Common;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Option object.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay( "Name = {Name}, Value = {Value}" )]
	public class Option : KeyedObject, IOption, ICloneable
	{
		private string mName;
		private string mValue;
		private ValueSource mSource;

		/// <summary>
		/// Name of option.
		/// </summary>
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				if ( mName != value )
				{
					// The new key is checked before the field changes, so a failed check leaves
					// the old name in place.
					VerifyKey( value );
					string oldName = mName;
					mName = value;
					NotifyPropertyChanged( OptionPropertyIDs.Name );
					// Listeners get the old name so a keyed collection can re-index the option.
					OnKeyChanged( oldName );
				}
			}
		}

		/// <summary>
		/// Gets or sets the key of the Option
		/// </summary>
		public override string Key
		{
			// The key is the name, so renaming an option also re-keys it in its collection.
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// Value of option
		/// </summary>
		public string Value
		{
			get { return mValue; }
			set
			{
				if ( mValue != value )
				{
					mValue = value;
					NotifyPropertyChanged( OptionPropertyIDs.Value );
				}
			}
		}

		/// <summary>
		/// Origin of this option
		/// </summary>
		public ValueSource Source
		{
			get
			{
				return mSource;
			}
			set
			{
				if ( mSource != value )
				{
					mSource = value;
					NotifyPropertyChanged( OptionPropertyIDs.Source );
				}
			}
		}

		/// <summary>
		/// Constructor for Option class.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="optionValue"></param>
		/// <param name="source">Where it came from</param>
		public Option( string name, string optionValue, ValueSource source )
		{
			// The constructor stores values as given, with no key check and no change
			// notification.
			mName = name;
			mValue = optionValue;
			mSource = source;
		}

		/// <summary>
		/// Copy constructor for re-keying entries, Clone is also implemented.
		/// </summary>
		/// <param name="srcOption"></param>
		public Option( Option srcOption )
		{
			//N.B.: Do NOT validate input fields because we assume this is
			//following a rename operation.
			mName = srcOption.mName;
			mValue = srcOption.mValue;
			mSource = srcOption.mSource;
		}

		/// <summary>
		/// Serialize the option.
		/// </summary>
		/// <param name="writer"></param>
		internal void Serialize( System.Xml.XmlWriter writer )
		{
			writer.WriteStartElement( ProjectElements.Option );
			writer.WriteAttributeString( ProjectElements.OptionName, mName );
			writer.WriteAttributeString( ProjectElements.OptionValue, mValue );
			// The source is written as its enum name text.
			writer.WriteAttributeString( ProjectElements.OptionSource, mSource.ToString() );
			writer.WriteEndElement();
		}

		#region ICloneable Members

		/// <summary>
		/// Clone an option.
		/// </summary>
		/// <returns>An object of type Option</returns>
		public object Clone()
		{
			return new Option( this );
		}

		#endregion
	}
}
