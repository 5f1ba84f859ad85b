/*
 * Keeps format trait groups as a dictionary that remembers insertion order. A List of keys holds
 * the order, and a Dictionary with a current-culture, case-insensitive comparer holds the groups.
 * Every member that adds or removes a group updates both, so the two always name the same groups.
 * Enumerators, CopyTo and the Values view walk the key list and look each key up in the
 * dictionary, always against the live collection. Load fills it from the Group children of an XML
 * node.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using SyveTia.Common.Collections;

namespace SyveTia.Publish.Core.FormatTraitInfo
{
    /// <summary>
    /// Format trait groups by name, in the order they were added. Names are compared without regard
    /// to case.
    /// </summary>
    public class GroupCollection : IGroupDictionary
    {
        private List<string> mKeys = new List<string>();
        /// <summary>
        /// With this comparer, "Main" and "main" find the same group, while mKeys keeps the
        /// spelling that was added first.
        /// </summary>
        private Dictionary<string, Group> mGroups = new Dictionary<string, Group>(StringComparer.CurrentCultureIgnoreCase);

        public int Count { get { return mKeys.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return ((System.Collections.ICollection)mKeys).SyncRoot; } }
        public bool IsFixedSize { get { return false; } }
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// A missing key gives null. Setting adds the key if absent and replaces the value if present.
        /// </summary>
        public Group this[string key]
        {
            get
            {
                Group group;
                // TryGetValue leaves group null for a missing name, so an absent key gives null
                // instead of throwing; a null key still throws ArgumentNullException.
                mGroups.TryGetValue(key, out group);
                return group;
            }
            set
            {
                // Checking first means that replacing a value does not list its key twice, which
                // would make Count and the enumerators count it twice.
                if (!mGroups.ContainsKey(key))
                {
                    mKeys.Add(key);
                }
                mGroups[key] = value;
            }
        }

        public IStringCollection Keys
        {
            get
            {
                // Built fresh on every read from an array copy of the key list, in insertion
                // order.
                StringCollection keys = new StringCollection();
                keys.AddRange(mKeys.ToArray());
                return keys;
            }
        }

        public IGroupCollection Values
        {
            get { return new ValueList(this); }
        }

        /// <summary>
        /// Throws ArgumentException when the key is already present.
        /// </summary>
        public void Add(string key, Group value)
        {
            // The dictionary add comes first, so a duplicate key throws before mKeys changes, and
            // the two stay in step.
            mGroups.Add(key, value);
            mKeys.Add(key);
        }

        public void Clear()
        {
            mGroups.Clear();
            mKeys.Clear();
        }

        public bool Contains(string key)
        {
            return mGroups.ContainsKey(key);
        }

        public void Remove(string key)
        {
            if (mGroups.Remove(key))
            {
                // Matches with the same case-insensitive rule as the dictionary, because the
                // caller's spelling may differ from the stored one; removing "MAIN" drops a stored
                // "Main".
                mKeys.RemoveAll(k => string.Compare(k, key, StringComparison.CurrentCultureIgnoreCase) == 0);
            }
        }

        public void CopyTo(NameGroupPair[] array, int arrayIndex)
        {
            // Writes pairs in insertion order; if the array has fewer than Count free slots from
            // arrayIndex, an IndexOutOfRangeException is thrown partway through.
            foreach (string key in mKeys)
            {
                array[arrayIndex++] = new NameGroupPair(key, mGroups[key]);
            }
        }

        public IStringGroupEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Adds the Group children of the node; the first group of a name wins.
        /// </summary>
        public void Load(XPathNavigator xpathNav)
        {
            XPathNodeIterator iter = xpathNav.SelectChildren(Xml.FormatTraitInfoElements.Group, Xml.FormatTraitInfoElements.Namespace);
            while (iter.MoveNext())
            {
                Group group = Group.Load(iter.Current);
                // Skipping names already present keeps the first Group element of each name, where
                // Add would throw on the second one; null results from Group.Load are skipped.
                if (group != null && !Contains(group.Name))
                {
                    Add(group.Name, group);
                }
            }
        }

        private sealed class Enumerator : IStringGroupEnumerator
        {
            private GroupCollection mOwner;
            private int mIndex = -1;

            internal Enumerator(GroupCollection owner)
            {
                mOwner = owner;
            }

            public NameGroupPair Current { get { return Entry; } }
            public NameGroupPair Entry { get { return new NameGroupPair(Key, Value); } }
            public string Key { get { return mOwner.mKeys[mIndex]; } }
            public Group Value { get { return mOwner.mGroups[Key]; } }

            public bool MoveNext()
            {
                return ++mIndex < mOwner.mKeys.Count;
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }

        /// <summary>
        /// A view over the owner, not a copy: its Count and contents follow later adds and removes.
        /// </summary>
        private sealed class ValueList : IGroupCollection
        {
            private GroupCollection mOwner;

            internal ValueList(GroupCollection owner)
            {
                mOwner = owner;
            }

            public int Count { get { return mOwner.Count; } }
            public bool IsSynchronized { get { return false; } }
            public object SyncRoot { get { return mOwner.SyncRoot; } }

            public void CopyTo(Group[] array, int arrayIndex)
            {
                foreach (string key in mOwner.mKeys)
                {
                    array[arrayIndex++] = mOwner.mGroups[key];
                }
            }

            public IGroupEnumerator GetEnumerator()
            {
                return new ValueEnumerator(mOwner);
            }
        }

        private sealed class ValueEnumerator : IGroupEnumerator
        {
            private GroupCollection mOwner;
            private int mIndex = -1;

            internal ValueEnumerator(GroupCollection owner)
            {
                mOwner = owner;
            }

            /// <summary>
            /// Going through the key list gives values in insertion order, which walking the
            /// dictionary alone does not promise.
            /// </summary>
            public Group Current { get { return mOwner.mGroups[mOwner.mKeys[mIndex]]; } }

            public bool MoveNext()
            {
                return ++mIndex < mOwner.mKeys.Count;
            }

            public void Reset()
            {
                mIndex = -1;
            }
        }
    }
}
