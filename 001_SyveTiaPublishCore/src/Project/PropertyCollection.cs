/*
 * Keyed collection of Property objects, looked up by name, that adds XML output, copying and two
 * merge operations. Update mirrors a source collection completely, while Sync applies only the
 * delete, update and create steps its settings enable. Items added or removed pass through
 * HookObject and UnHookObject, which report a Count change and then raise PropertyAdded or
 * PropertyRemoved.
 */
using System;
using System.Xml;
using System.Collections;

using SyveTia.Common.Collections;

using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
   public class PropertyCollection : KeyedObjectCollection<Property>, IPropertyCollection, IEnumerable, ICloneable
   {
      //
      // Private Member Variables
      //
      private event PropertyAddedEventHandler mPropertyAdded;
      private event PropertyRemovedEventHandler mPropertyRemoved;

      //
      // Constructor Methods
      //
      public PropertyCollection()
      {
      }

      public PropertyCollection(int capacity) : base(capacity)
      {
      }


      /// <summary>
      /// A method that will attempt to syncronize the existing
      /// properties with the incoming ones.
      /// </summary>
      public void Update(PropertyCollection source)
      {
         //Remove existing properties that are not in the source
         var properties = new Property[this.Count];
         // Removal works over a copied array so the collection is not changed while it is being
         // enumerated. Example: this holds a and b, source holds b and c, so a is removed here, b
         // is updated below and a copy of c is added.
         this.CopyTo(properties, 0);
         for (int i = 0; i < properties.Length; i++)
         {
            var property = properties[i];
            if (!source.ContainsKey(property.Name))
            {
               this.Remove(property.Name);
            }
         }

         //Update or add in incoming properties
         foreach (Property property in source)
         {
            // A null result means no property with that key exists; existing properties keep their
            // identity and take only Value and Source, while missing ones are added as copies so
            // the two collections share no instance.
            var newProp = this[property.Key];
            if (newProp != null)
            {
               newProp.Value = property.Value;
               newProp.Source = property.Source;
            }
            else
            {
               Add(new Property(property));
            }
         }
      }
      /// <summary>
      /// method to serialize Properties
      /// </summary>
      public virtual void Serialize(XmlWriter writer)
      {
         // An empty collection writes nothing at all, not even an empty Properties element.
         if (this.Count > 0)
         {
            writer.WriteStartElement(ProjectElements.Properties);

            var keys = new string[this.Count];
            int i = 0;
            foreach (Property property in this)
            {
               keys[i++] = property.Name;
            }
            // Names are sorted before writing so the XML order does not depend on insertion order;
            // for properties added as b then a, a is written first.
            System.Array.Sort(keys);

            i = 0;
            foreach (string key in keys)
            {
               var property = this[key];
               property.Serialize(writer);
            }

            writer.WriteEndElement();
         }
      }

      /// <summary>
      /// Builds a new collection of Clone results, so edits to the copies do not reach this
      /// collection's properties.
      /// </summary>
      public PropertyCollection Copy()
      {
         PropertyCollection destCollection = new PropertyCollection(this.Count);
         foreach (Property property in this)
         {
            destCollection.Add(property.Clone() as Property);
         }

         return destCollection;
      }

      //
      // Public Events
      //

      #region Events
      public event PropertyAddedEventHandler PropertyAdded
      {
         add { mPropertyAdded += value; }
         remove { mPropertyAdded -= value; }
      }

      public event PropertyRemovedEventHandler PropertyRemoved
      {
         add { mPropertyRemoved += value; }
         remove { mPropertyRemoved -= value; }
      }

      /// <summary>
      /// Runs the base hook first, then reports the new Count and raises PropertyAdded with the
      /// property itself.
      /// </summary>
      protected override void HookObject(Property value)
      {
         base.HookObject(value);
         OnPropertyAdded(value);
      }

      /// <summary>
      /// The removal event carries only the key, read from the property after the base unhook.
      /// </summary>
      protected override void UnHookObject(Property value)
      {
         base.UnHookObject(value);
         OnPropertyRemoved(value.Key);
      }

      //
      // Event Helper Methods
      //
      private void OnPropertyAdded(Property property)
      {
         base.NotifyPropertyChanged(PropertyColPropertyIDs.Count);
         if (mPropertyAdded != null)
         {
            mPropertyAdded(new PropertyEventArgs(property));
         }
      }

      private void OnPropertyRemoved(string propertyKey)
      {
         base.NotifyPropertyChanged(PropertyColPropertyIDs.Count);
         if (mPropertyRemoved != null)
         {
            mPropertyRemoved(new PropertyRemovedEventArgs(propertyKey));
         }
      }

      #endregion

      #region ICloneable Members

      /// <summary>
      /// Unlike Copy, this hands the collection itself to AddRange and does not call Clone on its
      /// items here.
      /// </summary>
      public object Clone()
      {
         PropertyCollection properties = new PropertyCollection(this.Count);
         properties.AddRange(this);
         return properties;
      }

      #endregion

      IProperty IPropertyCollection.this[string key]
      {
         get { return this[key]; }
      }

      #region IEnumerable Members

      IEnumerator IEnumerable.GetEnumerator()
      {
         return this.GetEnumerator();
      }

      #endregion

      #region Sync Members

      /// <summary>
      /// Synchronizes these properties with the source properties.
      /// </summary>
      /// <param name="source">The source project properties.</param>
      /// <param name="settings">The synchronization settings.</param>
      public void Sync(PropertyCollection source, Synchronization.SynchronizationSettings settings)
      {
         // With Delete set, names absent from source are removed, working over a copied array as
         // in Update.
         if (settings.Delete)
         {
            var properties = new Property[this.Count];
            this.CopyTo(properties, 0);
            for (int i = 0; i < properties.Length; i++)
            {
               var property = properties[i];
               if (!source.ContainsKey(property.Name))
               {
                  this.Remove(property.Name);
               }
            }
         }

         // Update changes Value and Source of matches and Create adds clones of missing ones; with
         // only Create set an existing property keeps its old value, and with only Update set
         // source properties missing here are ignored.
         if (settings.Update || settings.Create)
         {
            foreach (Property property in source)
            {
               var newProp = this[property.Name];
               if (newProp != null && settings.Update)
               {
                  newProp.Value = property.Value;
                  newProp.Source = property.Source;
               }
               else if (newProp == null && settings.Create)
               {
                  Add(property.Clone() as Property);
               }
            }
         }
      }

      #endregion
   }

   public class PropertyEventArgs : EventArgs
   {
      private Property mProperty;

      public Property Property { get { return mProperty; } }

      public PropertyEventArgs(Property property)
      {
         mProperty = property;
      }
   }

   public class PropertyRemovedEventArgs : EventArgs
   {
      private string mPropertyKey;

      public string Key { get { return mPropertyKey; } }

      public PropertyRemovedEventArgs(string key)
      {
         mPropertyKey = key;
      }
   }
}
