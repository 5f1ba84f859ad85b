namespace SyveTia.Publish.Core.Format
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// A collection of the stages to perform under one pipeline of a Publishing Engine Output Format.
    /// </summary>
    /// <seealso cref="IStages"/>
    public class Stages : IStages
    {
        /// <summary>
        /// Constructors
        /// </summary>
        internal Stages()
        {
            mList = new List<Stage>();
        }

        #region IStages Members

         /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return mList.Count; }
        }
        #endregion

        #region IEnumerable<Stage> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<Stage> GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion

        internal void Deserialize(XPathNavigator parentNavigator)
        {
            // Works on a clone, so the caller's navigator stays where it was.
            XPathNavigator navigator = parentNavigator.Clone();
            if (navigator.MoveToFirstChild())
            {
                do
                {
                    // Only stage elements in the format namespace are read. Other child elements,
                    // and stage elements in other namespaces, are skipped.
                    if (string.Compare(navigator.LocalName, FormatElements.Stage, StringComparison.Ordinal) == 0 && string.Compare(navigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        Stage stage = new Stage();
                        stage.Deserialize(navigator);
                        mList.Add(stage);
                    }
                } while (navigator.MoveToNext());
            }
        } // Deserialize()

        /// <summary>
        /// Writes only the stage elements. The caller must open and close the parent element.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            foreach (Stage stage in mList)
            {
                stage.Serialize(xmlWriter);
            }
        } // Serialize()

        private List<Stage> mList;
    } // Stages
} // SyveTia.Publish.Core.Format
