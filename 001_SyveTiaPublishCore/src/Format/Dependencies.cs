/*
 * Collects the depends entries found directly under a parent element into an ordered list and
 * writes them back as sibling depends elements. Serialize adds no wrapper element, so the caller
 * must call it while the parent element is open in the writer.
 */
using System ;
using System.Xml ;
using System.Xml.XPath ;
using System.Collections.Generic;

namespace SyveTia.Publish.Core.Format
{
    public class Dependencies : IDependencies, IEnumerable<Depends>, System.Collections.IEnumerable
    {
        private List<Depends> mList;

        internal Dependencies()
        {
            mList = new List<Depends>();
        }

        public int Count
        {
            get { return mList.Count; }
        }

        #region IEnumerable<IDepends> Members

        public IEnumerator<Depends> GetEnumerator()
        {
            return this.mList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mList.GetEnumerator();
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Works on a clone so the caller's navigator does not move. Only direct children with the
        /// exact depends name in the format namespace are taken. Each call appends to the list, so
        /// reading the same element twice doubles its entries.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            XPathNavigator childNavigator = parentNavigator.Clone();
            if (childNavigator.MoveToFirstChild())
            {
                do
                {
                    if (string.Compare(childNavigator.LocalName, FormatElements.Depends, StringComparison.Ordinal) == 0 &&
                        string.Compare(childNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        Depends depends = new Depends();
                        depends.Deserialize(childNavigator);
                        this.mList.Add(depends);
                    }
                } while (childNavigator.MoveToNext()); 
            }
        }

        /// <summary>
        /// Writes one depends element per entry in list order. An empty list writes nothing at all.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            foreach (Depends depends in this.mList)
            {
                depends.Serialize(xmlWriter);
            }
        }
        #endregion
    }
}
