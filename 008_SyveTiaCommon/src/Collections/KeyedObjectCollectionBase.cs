using System;
using System.Collections.Generic;

namespace SyveTia.Common.Collections
{
    /// <summary>
    /// Base class for key based data structures
    /// </summary>
    public abstract class KeyedObjectCollectionBase<T> : SubObjectCollectionBase<T>, IKeyedObjectCollection, System.Collections.IEnumerable 
        where T : IKeyedSubObject
    {
        /// <summary>
        /// Created on first use and then reused for every hooked object.
        /// </summary>
        private KeyChangedEventHandler mKeyChangedEventHandler;

        protected abstract T GetItem(string key);

        protected abstract bool InternalRemove(String key);
        public abstract T this[string key] {
            get; set;
        }
        public abstract bool ContainsKey(string key);

	/// <summary>
	///  Gets and sets KeyChangedEvenHandler when raising KeyChanged events.
	/// </summary>
	protected KeyChangedEventHandler KeyChangedEventHandler
	{
	    get
	    {
		if (mKeyChangedEventHandler == null)
		    mKeyChangedEventHandler = new KeyChangedEventHandler(this.Object_KeyChanged);
		
		return mKeyChangedEventHandler;
	    }
	}
	
	// KeyChanged Event notifies of any changes in the key of a contained object
	event KeyChangedEventHandler mKeyChanged;
	public event KeyChangedEventHandler KeyChanged
	{
	    add { mKeyChanged += value; }
	    remove { mKeyChanged -= value; }
	}


        protected virtual void InternalReplace(string key, T value)
        {
            // Ordinal, case-sensitive comparison; a mismatch throws before anything is removed.
            if (String.Compare(key, value.Key, StringComparison.Ordinal) != 0)
            {
                throw new Exception("The specified key does not match the KeyedObject.Key value");
            }

            // Both calls are virtual, so derived collections run their own remove and add logic
            // here.
            this.InternalRemove(key);
            this.InternalAdd(value);
        }

	// OnKeyChanged is called when it is determined that
	// the key has changed.
	protected void OnKeyChanged(String oldKey, T keyedObject)
	{
	    // The args carry the old key and the object's current key.
	    OnKeyChanged(keyedObject, new KeyChangedEventArgs(oldKey, keyedObject.Key));
	}
	
	// Raise the event so derived objects can so choose to listen to the event or override
	// the protected OnKeyChanged method
	protected void RaiseKeyChangedEvent(Object sender, KeyChangedEventArgs args)
	{
	    // With no subscribers nothing is raised.
	    if (mKeyChanged != null)
		mKeyChanged(sender, args);
	}
	

	// OnKeyChanged is a protected virtual allowing derived classes to override the 
	// default implemenation for how they process the event notification.
	protected virtual void OnKeyChanged(Object sender, KeyChangedEventArgs args)
	{
	    RaiseKeyChangedEvent(sender, args);
	}

        #region IKeyedObjectCollection Members

        IKeyedSubObject IKeyedObjectCollection.this[string key]
        {
            get
            {
                return (IKeyedSubObject) this[key];
            }
            set
            {
                this[key] = (T) value;
            }
        }

        /// <summary>
        /// This flag gates both the added and the removed callbacks in HookObject and UnHookObject.
        /// </summary>
        public bool NotifyAdded
        {
            get { return this.mNotifyAdded; }
            set { this.mNotifyAdded = value; }
        }

        void IKeyedObjectCollection.Add(IKeyedSubObject item)
        {
            this.Add((T) item);
        }

        bool IKeyedObjectCollection.ContainsKey(string key)
        {
            return this.ContainsKey(key);
        }

        bool IKeyedObjectCollection.Contains(IKeyedSubObject item)
        {
            return this.Contains((T) item);
        }

        void IKeyedObjectCollection.Remove(string key)
        {
            this.Remove(key);
        }

        void IKeyedObjectCollection.Remove(IKeyedSubObject item)
        {
            base.Remove((T)item);
        }

        #endregion

        public virtual void Remove(string key)
        {
            this.InternalRemove(key);
        }

        /// <summary>
        /// Null and "" throw ArgumentException; a key already present throws KeyExistsException.
        /// </summary>
        public virtual void ValidateKey(string key)
        {
            // verify key content 
            if (key == null || key.Length == 0)
            {
                throw new ArgumentException("Keys can not be null or empty strings");
            }

            // Check to see if key already exist
            if (this.ContainsKey(key))
            {
                throw new Exceptions.KeyExistsException(key);
            }
        }

        protected bool mNotifyAdded = true;

        /// <summary>
        /// Items are added one at a time, so a failure partway keeps the items added before it.
        /// </summary>
        public void AddRange(T[] keyedObjects)
        {
            foreach (T keyedObj in keyedObjects)
            {
                this.InternalAdd(keyedObj);
            }
        }

        public void AddRange(KeyedObjectCollectionBase<T> keyedObjects)
        {
            foreach (T keyedObj in keyedObjects)
            {
                this.InternalAdd(keyedObj);
            }
        }

        /// <summary>
        /// Connect listner callback
        /// </summary>
        /// <param name="value">value</param>
        protected override void HookObject(T value)
        {
            // The base hook runs first, then the key listener is attached; the collection is told
            // of the add only while NotifyAdded is true.
            base.HookObject(value);

            value.KeyChanged +=this.KeyChangedEventHandler;

            if (this.mNotifyAdded)
            {
                value.OnAddedToCollection(this);
            }
        }

        /// <summary>
        /// Disconnect listner callback
        /// </summary>
        /// <param name="value">value</param>
        protected override void UnHookObject(T value)
        {
            // Reverse order of HookObject: detach the listener, send the removal notice if
            // enabled, and unhook in the base last.
            value.KeyChanged -= this.KeyChangedEventHandler;

            if (this.mNotifyAdded)
            {
                value.OnRemovedFromCollection(this);
            }

            base.UnHookObject(value);
        }

	// KeyChanged is called whenever an Object's key is changed
	private void Object_KeyChanged(object sender, KeyChangedEventArgs keyedObjArgs) 
	{
	    // we expect most objects will follow the pattern of raising 
	    // key changed notification to the parent, but you can also 
	    // just listen to the object directly
	    this.OnKeyChanged(keyedObjArgs.OldKey, (T)sender);
	}
    }
}
