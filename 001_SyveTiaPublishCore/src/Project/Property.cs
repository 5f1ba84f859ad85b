/*
 * Holds one named string value plus the ValueSource it came from, raising a change notification
 * through the base KeyedObject whenever any of the three changes, and writes itself as one XML
 * element. Its Key is its Name, so a rename passes through VerifyKey and then reports the old key
 * to the owner.
 */
using System;
using System.Xml;

using SyveTia.Common;

using SyveTia.Publish.Core.Project.Xml;
using SyveTia.Publish.Core.Resources;

namespace SyveTia.Publish.Core.Project
{
   //simple class to hold key/value
   [System.Diagnostics.DebuggerDisplay("Name = {Name}, Value = {Value}")]
   public class Property : KeyedObject, IProperty, ICloneable
   {
      private string mName;
      private string mValue;
      private ValueSource mSource;

      /// <summary>
      /// Setting an equal name does nothing; a new name is checked by VerifyKey before mName
      /// changes, and OnKeyChanged gets the old name because the field already holds the new one by
      /// then.
      /// </summary>
      public string Name
      {
         get { return mName; }

         set
         {
            if (mName != value)
            {
               VerifyKey(value);
               string prevName = mName;
               mName = value;
               base.NotifyPropertyChanged(PropertyPropertyIDs.Name);
               OnKeyChanged(prevName);//notify the parent collection that the key has changed
            }
         }
      }

      public override string Key
      {
         get { return this.Name; }
         set { this.Name = value; }
      }


      public string Value
      {
         get { return mValue; }

         set
         {
            if (mValue != value)
            {
               mValue = value;
               base.NotifyPropertyChanged(PropertyPropertyIDs.Value);
            }
         }
      }

      public ValueSource Source
      {
         get { return mSource; }

         set
         {
            if (mSource != value)
            {
               mSource = value;
               base.NotifyPropertyChanged(PropertyPropertyIDs.Source);
            }
         }
      }

      /// <summary>
      /// Fields are assigned directly, so neither VerifyKey nor any change notification runs at
      /// construction.
      /// </summary>
      public Property(string name, string propertyValue, ValueSource source)
      {
         mName = name;
         mValue = propertyValue;
         mSource = source;
      }

      /// <summary>
      /// Field-by-field copy used by Clone; as with the other constructor, no notifications are
      /// raised.
      /// </summary>
      public Property(Property srcProperty)
      {
         mName = srcProperty.mName;
         mValue = srcProperty.mValue;
         mSource = srcProperty.mSource;
      }

      /// <summary>
      /// Writes one element with name, value and source attributes; Source is written as its enum
      /// member name through ToString.
      /// </summary>
      internal void Serialize(XmlWriter writer)
      {
         writer.WriteStartElement(ProjectElements.Property);
         {
            writer.WriteAttributeString(ProjectElements.PropertyName, mName);
            writer.WriteAttributeString(ProjectElements.PropertyValue, mValue);
            writer.WriteAttributeString(ProjectElements.PropertySource, mSource.ToString());
         }
         writer.WriteEndElement();
      }

      #region ICloneable Members

      public object Clone()
      {
         return new Property(this);
      }

      #endregion
   }
}
