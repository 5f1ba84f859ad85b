/*
 * Exercises KeyedObjectCollection and OrderedKeyedObjectCollection with a small KeyedObject
 * subclass. The cases are adding, rekeying, removing, refusing duplicate keys and keeping
 * insertion order. An item's property changes and key changes are forwarded as collection events.
 * Item raises those events itself by calling VerifyKey, OnKeyChanged and NotifyPropertyChanged
 * from its setters.
 */
using System;
using System.Collections.Generic;
using SyveTia.Common.Collections;
using SyveTia.Common.Exceptions;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class KeyedCollectionTests
	{
		private enum ItemPropertyID
		{
			Title
		}

		private class Item : KeyedObject
		{
			private string mKey;
			private string mTitle;

			public Item(string key)
			{
				mKey = key;
			}

			public override string Key
			{
				get { return mKey; }
				// The new key is checked before it is stored, so a key the owning collection
				// already holds throws KeyExistsException and mKey keeps its old value.
				// OnKeyChanged then gets the old key, after which the item is found under the new
				// one.
				set
				{
					VerifyKey(value);
					string oldKey = mKey;
					mKey = value;
					OnKeyChanged(oldKey);
				}
			}

			public string Title
			{
				get { return mTitle; }
				set
				{
					mTitle = value;
					NotifyPropertyChanged(ItemPropertyID.Title);
				}
			}
		}

		[Fact]
		public void AddRekeyRemoveAndNotify()
		{
			KeyedObjectCollection<Item> collection = new KeyedObjectCollection<Item>();
			Item first = new Item("first");
			Item second = new Item("second");
			collection.Add(first);
			collection.Add(second);

			List<PropertyChangeInfo> changes = new List<PropertyChangeInfo>();
			collection.SubObjectPropertyChanged += changes.Add;
			List<KeyChangedEventArgs> keyChanges = new List<KeyChangedEventArgs>();
			collection.KeyChanged += delegate(object sender, KeyChangedEventArgs args) { keyChanges.Add(args); };

			first.Key = "renamed";
			Assert.Same(first, collection["renamed"]);
			Assert.False(collection.ContainsKey("first"));
			Assert.Equal("first", keyChanges[0].OldKey);
			Assert.Equal("renamed", keyChanges[0].Key);

			second.Title = "Second";
			Assert.Same(second, changes[0].Source);
			Assert.Equal(ItemPropertyID.Title, changes[0].PropertyID);

			collection.Remove("renamed");
			Assert.Equal(1, collection.Count);
			// After removal the item no longer reports to the collection: this title change is not
			// counted, and renaming it below does not throw.
			first.Title = "not reported";
			Assert.Single(changes);
			first.Key = "free again";
		}

		[Fact]
		public void DuplicateKeysAreRefused()
		{
			KeyedObjectCollection<Item> collection = new KeyedObjectCollection<Item>();
			Item first = new Item("first");
			collection.Add(first);
			collection.Add(new Item("second"));

			Assert.Throws<KeyExistsException>(() => collection.Add(new Item("first")));
			// The rekey is refused as a duplicate, and first is still found under its old key.
			Assert.Throws<KeyExistsException>(() => first.Key = "second");
			Assert.Same(first, collection["first"]);
		}

		[Fact]
		public void OrderedCollectionKeepsOrderAndReportsCount()
		{
			OrderedKeyedObjectCollection<Item> collection = new OrderedKeyedObjectCollection<Item>();
			List<PropertyChangeInfo> changes = new List<PropertyChangeInfo>();
			collection.SubObjectPropertyChanged += changes.Add;

			collection.Add(new Item("b"));
			collection.Add(new Item("a"));
			collection.Insert(0, new Item("c"));
			collection.Remove("a");

			List<string> keys = new List<string>();
			foreach (Item item in collection)
				keys.Add(item.Key);
			Assert.Equal(new[] { "c", "b" }, keys);
			// Count is reported once per change: three adds and one removal make four.
			Assert.Equal(4, changes.FindAll(c => CollectionPropertyIDs.Count.Equals(c.PropertyID)).Count);
		}
	}
}
