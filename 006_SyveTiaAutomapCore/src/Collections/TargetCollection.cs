using System;
using System.Xml;
using System.Xml.XPath;
using SyveTia.Common;
using SyveTia.Common.Collections;

namespace SyveTia.Automap.Core.Collections
{
    /// <summary>
    /// Strongly typed collection to be used epsecially for keeping track of target objects.
    /// </summary>
    public class TargetCollection : KeyedObjectList<Target>, ICloneable
	{

        private Job mJob;

        /// <summary>
        /// The job to with the collection belongs. 
        /// </summary>
        public Job Job
        {
            get{ return mJob; }
        }

		/// <summary>
		/// Initializes a new TargetCollection.
		/// </summary>
        public TargetCollection() : base()
        {
        }

		/// <summary>
		/// Initializes a new TargetCollection with the specified initial size.
		/// </summary>
		/// <param name="capacity">Initial size of the collection.</param>
        public TargetCollection(int capacity) : base(capacity) {
        }

        /// <summary>
        /// Only this constructor sets the job, which Deserialize passes to each new Target; in
        /// other instances it is null.
        /// </summary>
        internal TargetCollection(Job job)
        {
            mJob = job;
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            TargetCollection clone = new TargetCollection(this.Count);

            clone.AddRange(this);

            return clone;
        }

        #endregion

        public void AddRange(TargetCollection fileMappings)
        {
            InternalAddRange(fileMappings);
        }

        #region Serialization
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Targets");

            foreach(Target target in this)
            {
                // A target is written if it is declared or marked to build, so undeclared targets
                // set to build are still saved.
                if(target.IsDeclared || target.Build)
                {
                    target.Serialize(writer);
                }
            }

            writer.WriteEndElement();
        }

        public void Deserialize(XPathNavigator nav)
        {
            XPathNodeIterator targets = nav.SelectChildren("Target", nav.NamespaceURI);
            
            while(targets.MoveNext())
            {
                Target target = new Target(mJob);
                // Targets whose Load returns false are skipped.
                if(target.Load(targets.Current))
                {
                    Add(target);
                }
            }
        }

        #endregion Serialization
    }
}
