namespace SyveTia.Publish.Core.Format
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// A collection of TaskGroups in a Publishing Engine Output Format.
    /// </summary>
    /// <seealso cref="IFormatTaskGroupList"/>
    public class FormatTaskGroupList : IFormatTaskGroupList
    {
        /// <summary>
        /// Constructors
        /// </summary>
        internal FormatTaskGroupList()
        {
            mList = new List<FormatTaskGroup>();
        }

        #region IFormatTaskGroupList Members

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return mList.Count; }
        }

        /// <summary>
        /// Gets the <see cref="T:FormatTaskGroup"/> with the specified name, cast as an "IFormatTaskGroup".
        /// </summary>
        /// <value>An IFormatTaskGroup reference, or null if a TaskGroup with that name is not found in this list</value>
        IFormatTaskGroup IFormatTaskGroupList.this[string name]
        {
            get { return FindTaskGroup(name); }
        }

        /// <summary>
        /// Gets the <see cref="T:FormatTaskGroup"/> with the specified name.
        /// </summary>
        /// <value>A reference to a FormatTaskGroup object, or null if a TaskGroup with that name is not found in this list</value>
        public FormatTaskGroup this[string name]
        {
            get { return FindTaskGroup(name); }
        }

        /// <summary>
        /// Determines whether the list contains a format task group for the specified name.
        /// </summary>
        /// <param name="name">The name of the format task group.</param>
        /// <returns>
        /// 	<c>true</c> if the list contains the specified name; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(string name)
        {
            return FindTaskGroup(name) != null;
        }

        /// <summary>
        /// Linear search with a case-insensitive match, returning the first match. If two groups
        /// differ only in case, the later one can never be found by name.
        /// </summary>
        private FormatTaskGroup FindTaskGroup(string name)
        {
            foreach (FormatTaskGroup taskGroup in mList)
            {
                if (String.Compare(taskGroup.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return taskGroup;
                }
            }

            return null;
        }
        #endregion

        #region IEnumerable<FormatTaskGroup> Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<FormatTaskGroup> GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Group elements are expected inside a taskgroups wrapper under the parent. Group elements
        /// placed directly under the parent are ignored. Several wrappers are all read, and their
        /// groups are appended in order.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            XPathNavigator navigator = parentNavigator.Clone();
            if (navigator.MoveToFirstChild())
            {
                do
                {
                    if (string.Compare(navigator.LocalName, FormatElements.TaskGroups, StringComparison.Ordinal) == 0 && string.Compare(navigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        // Cloned so that stepping through the groups does not move the navigator
                        // that walks the wrapper's siblings.
                        XPathNavigator taskGroupsNavigator = navigator.Clone();
                        if (taskGroupsNavigator.MoveToFirstChild())
                        {
                            do
                            {
                                if (string.Compare(taskGroupsNavigator.LocalName, FormatElements.TaskGroup, StringComparison.Ordinal) == 0 && string.Compare(taskGroupsNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                                {
                                    FormatTaskGroup taskGroup = new FormatTaskGroup();
                                    taskGroup.Deserialize(taskGroupsNavigator);
                                    mList.Add(taskGroup);
                                }
                            } while (taskGroupsNavigator.MoveToNext());
                        }
                    }
                } while (navigator.MoveToNext());
            }
        }

        internal void Serialize(XmlWriter xmlWriter)
        {
            // A taskgroups wrapper is always written, even when the list is empty, which matches
            // the shape Deserialize expects.
            xmlWriter.WriteStartElement(FormatElements.TaskGroups, FormatElements.Namespace);
            foreach (FormatTaskGroup taskGroup in mList)
            {
                taskGroup.Serialize(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }

        List<FormatTaskGroup> mList;
    }
}
