using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Xml.XPath;

using SyveTia.Common;

namespace SyveTia.Automap.Core.Collections
{
    /// <summary>
    /// Strongly typed collection for Condition's that contains a mix Condition Expressions
    /// </summary>
    [Serializable]
    public class ConditionCollection : SubObjectBase, IList<Condition>, ICloneable
    {
        #region Members

        /// <summary>
        /// Starting size of the backing array, also used when Capacity is set to zero or when
        /// growing an empty array.
        /// </summary>
        private const int DefaultCapacity = 16;
        private Condition[] mArray;
        private int mCount;
        private bool mUseClassicConditions = false;
        private bool mDeclared = false;
        private bool mExpressionDeclared = false;
        private string mExpression = string.Empty;
        private bool mUseDocumentExpression = true;
        /// <summary>
        /// Created once per instance so the same delegate is both subscribed and unsubscribed; a
        /// new delegate each time would never detach.
        /// </summary>
        private SubObjectPropertyChangedEventHandler mConditionPropertyChanged;
        /// <summary>
        /// Only the version counter is excluded from binary serialization, so a deserialized
        /// collection starts its enumerator versioning at zero.
        /// </summary>
        [NonSerialized]
        private int mVersion;

        #endregion Members

        #region Initialization

        /// <summary>
        /// Initializes a new instance of ConditionCollection using the default capacity.
        /// </summary>
        public ConditionCollection()
        {
            // The handler is created before the array so every Add can subscribe items to it.
            mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
            mArray = new Condition[ConditionCollection.DefaultCapacity];
        }

        /// <summary>
        /// Initializes a new instance of ConditionCollection using the specified capacity.
        /// </summary>
        /// <param name="capacity">The max number of conditions this collection holds</param>
        public ConditionCollection(int capacity)
        {
            mConditionPropertyChanged = new SubObjectPropertyChangedEventHandler(Condition_SubObjectPropertyChanged);
            if (capacity < 0)
            {
                throw new ArgumentOutOfRangeException("capacity", capacity, "Argument cannot be negative.");
            }
            mArray = new Condition[capacity];
        }
        #endregion Initialization

        #region Public Members

        protected virtual Condition[] InnerArray
        {
            get { return mArray; }
        }

        /// <summary>
        /// Gets or sets the number of elements the collection can store.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return mArray.Length;
            }
            set
            {
                if (value == mArray.Length)
                {
                    return;
                }

                if (value < mCount)
                {
                    throw new ArgumentOutOfRangeException("Capacity", value, "Value cannot be less than Count.");
                }
                // Setting Capacity to zero (for example TrimToSize on an empty collection)
                // reallocates at DefaultCapacity rather than an empty array.
                if(value == 0)
                {
                    mArray = new Condition[DefaultCapacity];
                }
                else
                {
                    // Only the first mCount slots are copied; slots past Count are always null, so
                    // nothing is lost.
                    Condition[] newArray = new Condition[value];
                    Array.Copy(mArray, newArray, mCount);
                    mArray = newArray;
                }
            }
        }

        /// <summary>
        /// Gets the number of elements actually contained in the collection.
        /// </summary>
        /// <value>
        /// The number of elements actually contained in the collection.
        /// </value>
        public virtual int Count
        {
            get
            {
                return mCount;
            }
        }

        /// <summary>
        /// Gets the Condition with the specified key.
        /// </summary>
        public Condition this[string key]
        {
            get
            {
                return GetByKey(key);
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether the collection has a fixed size.
        /// </summary>
        public virtual bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether the collection is read-only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether access to the collection is
        /// synchronized (thread-safe).
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a Condition below the current index.
        /// </summary>
        public virtual Condition this[int index]
        {
            get
            {
                ValidateIndex(index);

                return mArray[index];
            }
            set
            {
                ValidateIndex(index);

                // Replacing an item by index moves the change subscription: the old item is
                // unhooked and the new one is hooked.
                mVersion++;
                Condition oldValue = mArray[index];
                mArray[index] = value;

                if (oldValue != null)
                {
                    OnConditionRemoved(oldValue);
                }
                if (value != null)
                {
                    OnConditionAdded(value);
                }
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public virtual object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets and sets the Conditions Expression
        /// </summary>
        public virtual string Expression
        {
            get { return mExpression; }
            set
            {
                // Assigning the same text does not mark the expression as declared, so an
                // unchanged value is not written back by Serialize.
                if(string.Compare(mExpression, value, StringComparison.Ordinal) != 0)
                {
                    mExpression = value;
                    mExpressionDeclared = true;
                }
            }
        }

        /// <summary>
        /// This property is used to determin if the 7.0 and prior style conditions should be used. 
        /// If UseClassicConditions is true, the 8.0 expression will be ignored and when each base element
        /// that has conditions in a 7.0-style topic it will get all PossibleOutputs from the collection 
        /// with a result of true.
        /// </summary>
        public virtual bool UseClassicConditions
        {
            get { return mUseClassicConditions; }
            set
            {
                if(mUseClassicConditions != value)
                {
                    mUseClassicConditions = value;
                    // Any real change to expression settings marks them declared, which stops
                    // InheritExpressionSettings from overwriting them.
                    mExpressionDeclared = true;
                }
            }
        }

        /// <summary>
        /// This property is used to determin if the document specific condition expression should be used
        /// or if the stationery version should be used instead. 
        /// To indicate user intentions, set this property to true when the document specific expression is used
        /// and false when the stationery version of the expression is to be used instead of a custom 
        /// expression for the document
        /// </summary>
        public virtual bool UseDocumentExpression
        {
            get { return mUseDocumentExpression; }
            set
            {
                if(mUseDocumentExpression != value)
                {
                    mUseDocumentExpression = value;
                    mExpressionDeclared = true;
                }
            }
        }

        internal bool IsDeclared
        {
            get
            {
                // The collection counts as declared if it was loaded from XML, its expression
                // settings were set, or any contained condition is declared.
                if(mDeclared || mExpressionDeclared)
                {
                    return true;
                }

                foreach(Condition condition in this)
                {
                    if(condition.IsDeclared)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal bool IsExpressionDeclared
        {
            get { return mExpressionDeclared; }
        }

        #endregion Public Members

        #region Public Methods

        /// <summary>
        /// Adds a specified Condition to the collection.
        /// </summary>
        public virtual void Add(Condition value)
        {
            if (mCount == mArray.Length)
            {
                // Grows only when full, so a collection of 16 grows to 32 on the 17th Add.
                EnsureCapacity(mCount + 1);
            }

            mVersion++;
            mArray[mCount] = value;
            mCount++;

            // Subscribing after the item is stored means a throwing growth step leaves nothing
            // hooked.
            OnConditionAdded(value);
        }


        /// <summary>
        /// Adds the elements of another ConditionCollection to the current ConditionCollection.
        /// </summary>
        public virtual void AddRange(ConditionCollection collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            if (collection.Count == 0)
            {
                return;
            }

            if ((mCount + collection.Count) > mArray.Length)
            {
                EnsureCapacity(mCount + collection.Count);
            }

            mVersion++;
            // Copies straight from the other collection's backing array; only its first Count
            // slots are read.
            Array.Copy(collection.InnerArray, 0, mArray, mCount, collection.Count);
            mCount += collection.Count;

            // Each added item is hooked, so the same condition can end up subscribed by both
            // collections.
            foreach(Condition condition in collection) { OnConditionAdded(condition); }
        }

        /// <summary>
        /// Adds the elements of a Condition array to the current ConditionCollection.
        /// </summary>
        public virtual void AddRange(Condition[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (array.Length == 0)
            {
                return;
            }

            if ((mCount + array.Length) > mArray.Length)
            {
                EnsureCapacity(mCount + array.Length);
            }

            mVersion++;
            Array.Copy(array, 0, mArray, mCount, array.Length);
            mCount += array.Length;

            foreach (Condition condition in array) { OnConditionAdded(condition); }
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        public virtual void Clear()
        {
            if(mCount == 0)
            {
                return;
            }

            // Items are saved before clearing so they can be unhooked afterwards; without the
            // copy, their references would already be gone.
            Condition[] lastArray = new Condition[mCount];
            Array.Copy(mArray, lastArray, mCount);

            mVersion++;
            Array.Clear(mArray, 0, mCount);
            mCount = 0;

            foreach(Condition condition in lastArray) { OnConditionRemoved(condition);}
            
        }

        /// <summary>
        /// Creates a copy of the ConditionCollection with cloned conditions.
        /// </summary>
        public ConditionCollection Copy()
        {
            // Conditions are deep-cloned, unlike Clone, which shares the same condition objects.
            ConditionCollection conditionCollection = new ConditionCollection(Count);
            foreach (Condition condition in this)
            {
                conditionCollection.Add((Condition)condition.Clone());
            }

            // These property setters only mark the copy declared when the value differs from the
            // copy's defaults, so the declared state may differ from the source.
            conditionCollection.Expression = Expression;
            conditionCollection.UseClassicConditions = UseClassicConditions;
            conditionCollection.UseDocumentExpression = UseDocumentExpression;

            return conditionCollection;
        }

        internal void InheritExpressionSettings(Publish.Core.Project.ConditionCollection stationeryConditions)
        {
            // Stationery settings fill in only values this document never declared; they go
            // straight into the fields so they stay undeclared and are not written back out.
            if(!mExpressionDeclared)
            {
                mExpression = stationeryConditions.Expression;
                mUseClassicConditions = stationeryConditions.UseClassicConditions;
                mUseDocumentExpression = stationeryConditions.UseDocumentExpression;
            }
        }

        /// <summary>
        /// Creates a shallow copy of the collection.
        /// </summary>
        public virtual object Clone()
        {
            // The shallow clone hooks no items and copies no expression settings, so property
            // changes on shared conditions reach only the original.
            ConditionCollection clone = new ConditionCollection(mCount);
            Array.Copy(mArray, 0, clone.mArray, 0, mCount);
            clone.mCount = mCount;
            clone.mVersion = mVersion;

            return clone;
        }

        /// <summary>
        /// Determines whether an element is in the collection.
        /// </summary>
        public bool Contains(Condition value)
        {
            return (IndexOf(value) >= 0);
        }

        /// <summary>
        /// Determines if the collection contans a Condition with the specified key.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return (IndexOfKey(key) >= 0);
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, starting 
        /// at the beginning of the target array.
        /// </summary>
        public virtual void CopyTo(Condition[] array)
        {
            CheckTargetArray(array, 0);
            Array.Copy(mArray, array, mCount);
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, 
        /// starting at the specified index of the target array.
        /// </summary>
        public virtual void CopyTo(Condition[] array, int arrayIndex)
        {
            CheckTargetArray(array, arrayIndex);
            Array.Copy(mArray, 0, array, arrayIndex, mCount);
        }
        
        /// <summary>
        /// Gets a Condition by the specified key.
        /// </summary>
        public virtual Condition GetByKey(string key)
        {
            int index = IndexOfKey(key);
            if(index >= 0)
            {
                return mArray[index];
            }
            return null;
        }

        public virtual IEnumerator<Condition> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a value in the collection.
        /// </summary>
        public virtual int IndexOf(Condition value)
        {
            return Array.IndexOf(mArray, value, 0, mCount); 
        }

        /// <summary>
        /// Gets the zero-based index of the Condition with the specified key.
        /// </summary>
        public virtual int IndexOfKey(string key)
        {
            for (int i = 0; i < mCount; i++)
            {
                // Null entries are skipped; the name match is ordinal and case-sensitive, and the
                // first match wins.
                if (mArray[i] != null && mArray[i].Name == key)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        public virtual void Insert(int index, Condition value)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (index > mCount)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot exceed Count.");
            }

            if(mCount == mArray.Length)
            {
                EnsureCapacity(mCount + 1);
            }

            mVersion++;

            // Items from index onward shift right one place; inserting at Count appends without
            // shifting. The inserted item is hooked.
            if(index < mCount)
            {
                Array.Copy(mArray, index, mArray, index + 1, mCount - index);
            }

            mArray[index] = value;
            mCount++;

            if (value != null)
            {
                OnConditionAdded(value);
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        public virtual bool Remove(Condition value)
        {
            int index = this.IndexOf(value);
            if (index >= 0)
            {
                RemoveAt(index);
            }

            return (index >= 0);
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            mVersion++;
            Condition value = this[index];

            // Count is decremented first, so for 5 items removing index 1 shifts 3 items (indices
            // 2 to 4) left.
            if (index < --mCount)
            {
                Array.Copy(mArray, index + 1, mArray, index, mCount - index);
            }

            // The now unused last slot is nulled so the array keeps no stale reference.
            mArray[mCount] = null;

            OnConditionRemoved(value);
        }

        /// <summary>
        /// Removes the specified range of elements from the collection.
        /// </summary>
        public virtual void RemoveRange(int index, int count)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", count, "Argument cannot be negative.");
            }
            if ((index + count) > mCount)
            {
                throw new ArgumentException("Arguments denote invalid range of elements.");
            }
            if (count == 0)
            {
                return;
            }

            // Removed items are saved before shifting so they can be unhooked after the array is
            // compacted.
            Condition[] removedConditions = new Condition[count];
            Array.Copy(mArray, index, removedConditions, 0, count);

            mVersion++;

            // Example: Count 10, index 2, count 3 leaves 7 and moves 5 items from index 5 to index
            // 2.
            mCount = mCount - count;
            if (index < mCount)
            {
                Array.Copy(mArray, index + count, mArray, index, mCount - index);
            }

            // Clears the count slots that shifting left behind at the tail.
            Array.Clear(mArray, mCount, count);

            foreach (Condition condition in removedConditions)
            {
                OnConditionRemoved(condition);
            }
        }

        /// <summary>
        /// Copies the elements of the collection to a new array.
        /// </summary>
        public virtual Condition[] ToArray()
        {
            Condition[] array = new Condition[mCount];
            Array.Copy(mArray, array, mCount);
            return array;
        }

        /// <summary>
        /// Sets the capacity to the actual number of elements in the collection.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = mCount;
        }
        #endregion Public Methods

        #region Private Methods

        private void CheckEnumIndex(int index)
        {
            if (index < 0 || index >= mCount)
            {
                throw new InvalidOperationException("Enumerator is not on a collection element.");
            }
        }

        private void CheckEnumVersion(int version)
        {
            if (version != mVersion)
            {
                throw new InvalidOperationException("Enumerator invalidated by modification to collection.");
            }
        }

        private void CheckTargetArray(Array array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (array.Rank > 1)
            {
                throw new ArgumentException("Argument cannot be multidimensional.", "array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex, "Argument cannot be negative.");
            }
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("Argument cannot exceed array length.", "arrayIndex");
            }
            if (mCount > (array.Length - arrayIndex))
            {
                throw new ArgumentException("Argument section must be large enough for collection.", "array");
            }
        }

        private void EnsureCapacity(int minimum)
        {
            // Doubles the capacity, or uses DefaultCapacity when the array is empty, but never
            // goes below the requested minimum.
            int increment = (mArray.Length == 0) ? DefaultCapacity : (mArray.Length * 2);
            
            if(increment < minimum)
            {
                increment = minimum;
            }

            this.Capacity = increment;
        }

        private void ValidateIndex(int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument cannot be negative.");
            }
            if (index >= mCount)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument must be less than Count.");
            }
        }

        private void OnConditionAdded(Condition condition)
        {
            if (mConditionPropertyChanged != null)
            {
                condition.SubObjectPropertyChanged += mConditionPropertyChanged;
            }
        }

        private void OnConditionRemoved(Condition condition)
        {
            if (mConditionPropertyChanged != null)
            {
                condition.SubObjectPropertyChanged -= mConditionPropertyChanged;
            }
        }

        #endregion Private Methods

        #region Serialization

        public void Serialize(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Conditions");

            // Expression attributes are written only when declared, so settings inherited from
            // stationery are not saved with the document.
            if(mExpressionDeclared)
            {
                writer.WriteAttributeString("Expression", Expression);
                writer.WriteAttributeString("UseClassicConditions", UseClassicConditions.ToString());
                writer.WriteAttributeString("UseDocumentExpression", UseDocumentExpression.ToString());
            }

            foreach(Condition condition in this)
            {
                // Only declared conditions are written; undeclared ones are dropped on save.
                if(condition.IsDeclared)
                {
                    condition.Serialize(writer);
                }
            }
            
            writer.WriteEndElement();
        }

        public void Deserialize(XPathNavigator nav)
        {
            // Being loaded marks the collection declared even if the element has no attributes or
            // children.
            mDeclared = true;

            // A missing attribute returns an empty string, so this setter still marks the
            // expression declared whenever the old value was not empty; the flag is recomputed
            // below.
            Expression = nav.GetAttribute("Expression", string.Empty);

            //new in 10.2: for backwards compatability, if this is an empty string, don't set the value
            string useClassic = nav.GetAttribute("UseClassicConditions", string.Empty);
            // An absent attribute leaves the current value alone; a present value that is not a
            // Boolean makes Convert.ToBoolean throw.
            if(string.Compare(useClassic, string.Empty, StringComparison.OrdinalIgnoreCase) != 0)
            {
                UseClassicConditions = Convert.ToBoolean(useClassic);
            }

            //new in 10.4: for backwards compatability, if this is an empty string, don't set the value
            string useDocument = nav.GetAttribute("UseDocumentExpression", string.Empty);
            if(string.Compare(useDocument, string.Empty, StringComparison.OrdinalIgnoreCase) != 0)
            {
                UseDocumentExpression = Convert.ToBoolean(useDocument);
            }

            // Recomputed after the setters so that only attributes actually present in the XML
            // count as declared.
            mExpressionDeclared = (HasAttribute(nav, "Expression") || HasAttribute(nav, "UseClassicConditions") || HasAttribute(nav, "UseDocumentExpression"));

            XPathNodeIterator conditions = nav.SelectChildren("Condition", nav.NamespaceURI);
            while(conditions.MoveNext())
            {
                Condition condition = new Condition();
                // Conditions whose Load returns false are skipped.
                if(condition.Load(conditions.Current))
                {
                    Add(condition);
                }
            }
        }

        static private bool HasAttribute(XPathNavigator nav, string name)
        {
            // Uses a clone so the caller's navigator stays on the element instead of moving to the
            // attribute.
            return nav.Clone().MoveToAttribute(name, string.Empty);
        }

        private void Condition_SubObjectPropertyChanged(PropertyChangeInfo changeInfo)
        {
            NotifyPropertyChanged(changeInfo);
        }

        #endregion Serialization

        #region Private Classes

        [Serializable]
        private sealed class Enumerator : System.Collections.Generic.IEnumerator<Condition>
        {
            readonly ConditionCollection _collection;
            readonly int _version;
            int _index;

            internal Enumerator(ConditionCollection collection)
            {
                _collection = collection;
                _version = collection.mVersion;
                _index = -1;
            }

            public Condition Current
            {
                get
                {
                    // Reading Current before MoveNext or after the end throws rather than
                    // returning null.
                    _collection.CheckEnumIndex(_index);
                    _collection.CheckEnumVersion(_version);
                    return _collection[_index];
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                // Any change that bumps the version after the enumerator was created makes the
                // next MoveNext throw.
                _collection.CheckEnumVersion(_version);
                return ++_index < _collection.Count;
            }

            public void Reset()
            {
                _collection.CheckEnumVersion(_version);
                _index = -1;
            }

            public void Dispose()
            {
            }
        }

        #endregion Private Classes
    }
}
