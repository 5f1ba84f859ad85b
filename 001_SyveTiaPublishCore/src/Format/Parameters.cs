using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// The parameters of one stage, kept in document order.
    /// </summary>
    public class Parameters : IParameters, IEnumerable<Parameter>, System.Collections.IEnumerable
    {
        private List<Parameter> mList;

        internal Parameters()
        {
            mList = new List<Parameter>();
        }

        public int Count
        {
            get { return mList.Count; }
        }

        #region IEnumerable<Parameter> Members

        public IEnumerator<Parameter> GetEnumerator()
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
        /// Only direct Parameter children in the format namespace are read. The clone leaves the
        /// caller's navigator unmoved.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            XPathNavigator childNavigator = parentNavigator.Clone();
            if (childNavigator.MoveToFirstChild())
            {
                do
                {
                    if (string.Compare(childNavigator.LocalName, FormatElements.Parameter, StringComparison.Ordinal) == 0 &&
                        string.Compare(childNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        Parameter parameter = new Parameter();
                        parameter.Deserialize(childNavigator);
                        this.mList.Add(parameter);
                    }
                } while (childNavigator.MoveToNext());
            }
        }

        /// <summary>
        /// Writes Parameter elements without a wrapper. The caller supplies the enclosing element.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            foreach (Parameter parameter in this.mList)
            {
                parameter.Serialize(xmlWriter);
            }
        }
        #endregion
    }
}
