using System;
using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core.Collections
{
	/// <summary>
	/// Collection class
	/// </summary>
	public class JobCollection : KeyedObjectList<Job>,ICloneable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public JobCollection()
		{
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="capacity">Size of the inital collection</param>
		public JobCollection(int capacity) : base(capacity)
		{
		}

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: both collections share the same Job objects.
        /// </summary>
        public virtual object Clone()
        {
            JobCollection c = new JobCollection(this.Count);
	        c.AddRange(this);
	        return c;
        }

        #endregion

	}
}
