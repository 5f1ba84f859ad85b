/*
 * Collects the pipelines of a format from its XML and writes them back. Deserialize walks the
 * parent's children, looks inside each Pipelines element in the format namespace, and passes every
 * Pipeline element there to Pipeline.Deserialize, appending the results in document order. Any
 * other element is skipped. Serialize writes the list back under one wrapper, and each Pipeline
 * writes its own dependencies and stages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    /// <summary>
    /// The pipelines of a format, kept in document order.
    /// </summary>
    public class Pipelines : IPipelines, IEnumerable<Pipeline>, System.Collections.IEnumerable
    {
        private List<Pipeline> mList;

        internal Pipelines()
        {
            mList = new List<Pipeline>();
        }

        public int Count
        {
            get { return mList.Count; }
        }

        #region IEnumerable<Pipeline> Members

        public IEnumerator<Pipeline> GetEnumerator()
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
        /// Reads Pipeline elements from every Pipelines child, so several such blocks are
        /// combined into one list.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            // Cloning leaves the caller's navigator on the parent element, so the caller can go on
            // reading the parent's other children.
            XPathNavigator childNavigator = parentNavigator.Clone();
            // A parent with no children leaves the list empty and raises no error.
            if (childNavigator.MoveToFirstChild())
            {
                do
                {
                    // Local name and namespace must both match ordinally, so a Pipelines element
                    // in another namespace or in different letter case is ignored.
                    if (string.Compare(childNavigator.LocalName, FormatElements.Pipelines, StringComparison.Ordinal) == 0 &&
                        string.Compare(childNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        // A second clone is walked, so childNavigator stays on the Pipelines
                        // element and the outer loop can move on to its next sibling.
                        XPathNavigator pipelinesNavigator = childNavigator.Clone();
                        if (pipelinesNavigator.MoveToFirstChild())
                        {
                            do
                            {
                                if (string.Compare(pipelinesNavigator.LocalName, FormatElements.Pipeline, StringComparison.Ordinal) == 0 &&
                                    string.Compare(pipelinesNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                                {
                                    Pipeline pipeline = new Pipeline();
                                    // Pipeline.Deserialize does not move the navigator, so
                                    // MoveToNext carries on from this Pipeline element.
                                    pipeline.Deserialize(pipelinesNavigator);
                                    this.mList.Add(pipeline);
                                }
                            } while (pipelinesNavigator.MoveToNext());
                        }
                    }
                } while (childNavigator.MoveToNext());
            }
        }

        /// <summary>
        /// All pipelines are written inside one Pipelines element.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            // For example, two Pipelines blocks holding 2 and 1 pipelines are read as 3 entries
            // and written back as one element holding all 3. An empty list still writes an empty
            // Pipelines element.
            xmlWriter.WriteStartElement(FormatElements.Pipelines, FormatElements.Namespace);
            foreach (Pipeline pipeline in this.mList)
            {
                pipeline.Serialize(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
