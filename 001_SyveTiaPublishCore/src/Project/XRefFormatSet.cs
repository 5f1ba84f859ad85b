/*
 * Keeps one XRefFormatCollection per adapter type in a list, found by a linear scan over
 * AdapterType. Collections created through the set share its configuration, so their edits bump
 * its change ID. Sync reconciles the set with another one. It drops types the source lacks, hands
 * matching types to the collection's own Sync, and appends deep copies for new types. Load and
 * Serialize wrap the collections' XML in a set element.
 */
using System.Xml.XPath;
using System.Xml;
using System.Collections.Generic;
using System;

using SyveTia.Common.Collections;
using SyveTia.Publish.Core.Project.Synchronization;
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
	public class XRefFormatSet
	{
		#region Construction
		internal XRefFormatSet(Configuration configuration)
		{
			// Handed to every collection this set creates, so their changes increment this
			// configuration's change ID.
			mConfiguration = configuration;
			mXRefList = new List<XRefFormatCollection>();
		}
		internal XRefFormatSet(XRefFormatSet xRefFormatSet)
		{
			// The collections are deep-copied through XRefFormatCollection.Copy. Those copies are
			// built without a configuration, so edits to them do not bump the shared change ID.
			mConfiguration = xRefFormatSet.mConfiguration;
			mXRefList = new List<XRefFormatCollection>(xRefFormatSet.mXRefList.Count);
			foreach (XRefFormatCollection formats in xRefFormatSet.mXRefList)
			{
				mXRefList.Add(formats.Copy());
			}
		}


		#endregion

		#region Public Members

		/// <summary>
		/// Returns the number of XRef formats.
		/// </summary>
		public int Count
		{
			get { return mXRefList.Count; }
		}

		/// <summary>
		/// Returns the set's keys
		/// </summary>
		public StringCollection Keys
		{
			get 
			{ 
				// Builds a fresh sorted list on each call; a type present twice in the list
				// appears twice.
				StringCollection keys = new StringCollection();
				foreach (XRefFormatCollection formats in mXRefList)
				{
					keys.Add(formats.AdapterType);
				}
				keys.Sort();
				return keys;
			}
		}

		/// <summary>
		/// Returns a boolean indicating if the requested adapter type is contained by the set.
		/// </summary>
		/// <param name="type">The adapter type to look for.</param>
		/// <returns></returns>
		public bool ContainsXRefFormatsForType(string type)
		{
			// Unlike GetXRefFormats, this lookup never creates a collection.
			XRefFormatCollection collection = GetCollectionForType(this, type);
			return (collection != null);
		}

		public XRefFormatCollection AddXRefFormat(string type)
		{
			// Returns the existing collection for the type, or the one GetXRefFormats has just
			// created and registered.
			XRefFormatCollection collection = GetXRefFormats(type);
			if (collection == null)
			{
				collection = new XRefFormatCollection(type, mConfiguration);
				mXRefList.Add(collection);
			}
			return collection;
		}

		/// <summary>
		/// Gets the XRefFormatCollection for a particular adatper
		///	NOTE: If the requested collection doesn't exist, we will create one.
		/// </summary>
		/// <param name="type">AdapterId (Example: HTML)</param>
		/// <returns>XRefFormatCollection refering to the requested CollectionType</returns>
		public XRefFormatCollection GetXRefFormats(string type)
		{
			XRefFormatCollection collection = GetCollectionForType(this, type);
			if (collection == null)
			{
				collection = new XRefFormatCollection(type, mConfiguration);
				mXRefList.Add(collection);
			}
			return collection;
		}

		private XRefFormatCollection GetCollectionForType(XRefFormatSet set, string type)
		{
			// Takes the set explicitly so Sync can search either itself or the source; the first
			// ordinal match on AdapterType wins.
			XRefFormatCollection collection = null;
			foreach (XRefFormatCollection formats in set.mXRefList)
			{
				if (formats.AdapterType == type)
				{
					collection = formats;
					break;
				}
			}
			return collection;
		}

		public void Sync(XRefFormatSet sourceXRefFormatSet, SynchronizationSettings settings)
		{
			// Delete first
			if (settings.Delete)
			{
				// Walks backward so RemoveAt keeps unvisited indexes valid. Whole collections are
				// dropped from the list, so their items raise no removal notifications and bump no
				// change ID.
				for (int i = (mXRefList.Count-1); i >= 0; --i)
				{
					XRefFormatCollection xrefs = mXRefList[i];
					XRefFormatCollection sourceXRefs = GetCollectionForType(sourceXRefFormatSet, xrefs.AdapterType);
					if (sourceXRefs == null)
					{
						this.mXRefList.RemoveAt(i);
					}
				}
			}
			
			if (settings.Update || settings.Create)
			{
				for (int i = 0; i < sourceXRefFormatSet.Count; ++i)
				{
					XRefFormatCollection sourceXRefFormats = sourceXRefFormatSet.mXRefList[i];
					XRefFormatCollection xrefs = GetCollectionForType(this, sourceXRefFormats.AdapterType);
					if (xrefs != null && settings.Update)
					{
						// The same settings are passed down, so Delete and Create also act on the
						// formats inside the matched collection.
						xrefs.Sync(sourceXRefFormats, settings);
					}
					else if (xrefs == null && settings.Create)
					{
						// New types get a deep copy, built without a configuration.
						XRefFormatCollection newFormats = sourceXRefFormats.Copy();
						mXRefList.Add(newFormats);
					}
				}
			}
		}

		#region Load/Save

		public void Load(XPathNavigator xPathNav)
		{
			XPathNodeIterator xPathNodeIter = xPathNav.SelectChildren(ProjectElements.XRefFormats, ProjectElements.Namespace);
			while (xPathNodeIter.MoveNext())
			{
				// Each collection starts with an empty adapter type, which its Load replaces.
				// Collections are appended, so loading twice duplicates types.
				XRefFormatCollection xFormats = new XRefFormatCollection(string.Empty, mConfiguration);
				xFormats.Load(xPathNodeIter.Current);
				mXRefList.Add(xFormats);
			}
		}

		public void Serialize(XmlWriter writer)
		{
			// The set element is always written, even with no collections; empty collections
			// contribute nothing inside it.
			writer.WriteStartElement(ProjectElements.XRefFormatSet);
			foreach (XRefFormatCollection format in mXRefList)
			{
				format.Serialize(writer);
			}
			writer.WriteEndElement();
		}

		#endregion

		#endregion

		#region Private Fields
		private readonly Configuration mConfiguration;
		private List<XRefFormatCollection> mXRefList;
		#endregion
	}
}
