using System;
using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core.Collections
{
	/// <summary>
	/// Collection of JobInfoBase objects.
	/// </summary>
	public class JobInfoCollection : KeyedObjectList<JobInfo>,ICloneable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public JobInfoCollection()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="capacity">Size of the inital collection</param>
		public JobInfoCollection(int capacity) : base(capacity)
		{
		}

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this collection.  However contained objects are not copied.  
        /// This is a 1 level shallow copy.
        /// </summary>
        /// <returns>Copy of collection</returns>
        public virtual object Clone()
        {
	        JobInfoCollection c = new JobInfoCollection(this.Count);
	        c.AddRange(this);
	        return c;
        }

        #endregion

		/// <summary>
		/// Adds a range of JobInfo objects to the collection.
		/// </summary>
		/// <param name="jobs">Collection to add</param>
		public void AddRange(JobInfoCollection jobs)
		{
			InternalAddRange(jobs);
        }

        /// <summary>
        /// Key lookups ignore case under the current culture, unlike the base lookup.
        /// </summary>
        protected override int InternalIndexOf(string key)
        {
            for (int index = 0; index != this.Count; ++index)
            {
                if (string.Compare(this[index].Key, key, System.StringComparison.CurrentCultureIgnoreCase) == 0)
                    return index;
            }
            return -1;
        }
    }
}
