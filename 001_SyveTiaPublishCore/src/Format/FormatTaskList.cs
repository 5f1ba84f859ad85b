/*
 * Keeps an ordered, changeable list of FormatTask items with lookup by position or by
 * case-insensitive task name. Deserialize appends one FormatTask for each matching child element
 * of the given node, and Serialize writes the tasks back in list order. Serialize writes no
 * enclosing element, so the caller must open and close it around the call, as FormatTaskGroup does
 * with its task group element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.Core.Format
{
    public class FormatTaskList : IFormatTaskList
    {
        #region Public functions
        public FormatTaskList()
        {
            mList = new List<FormatTask>();
        } // FormatTaskList()

        /// <summary>
        /// Capacity only reserves room in the list; Count still starts at zero.
        /// </summary>
        public FormatTaskList(int capacity)
        {
            mList = new List<FormatTask>(capacity);
        } // FormatTaskList()

        public void Add(FormatTask task)
        {
            mList.Add(task);
        } // Add()

        public void AddRange(FormatTask[] tasks)
        {
            mList.AddRange(tasks);
        } // AddRange()

        public void AddRange(IFormatTaskList tasks)
        {
            // Appends the tasks in the order the given list enumerates them, after any existing
            // items.
            mList.AddRange(tasks);
        } // AddRange()

        public void Remove(FormatTask task)
        {
            // Removes only the first item equal to task, and does nothing if the list does not
            // contain it.
            mList.Remove(task);
        } // Remove()

        public void Clear()
        {
            mList.Clear();
        } // Clear()

        /// <summary>
        /// Determines whether the list contains a task with the specified name.
        /// </summary>
        /// <param name="name">The task name.</param>
        /// <returns>
        /// 	<c>true</c> if this list contains the specified name; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(string name)
        {
            return FindTask(name) != null;
        }

        /// <summary>
        /// Linear scan that returns the first match, ignoring case under ordinal rules. For
        /// example, with tasks "Build" and "build" in that order, "BUILD" returns "Build". Returns
        /// null when nothing matches.
        /// </summary>
        private FormatTask FindTask(string name)
        {
            foreach (FormatTask task in mList)
            {
                if (string.Compare(task.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return task;
                }
            }

            return null;
        }


        internal void Deserialize(XPathNavigator parentNavigator)
        {
            // Works on a clone, so the caller's navigator stays on the parent node.
            XPathNavigator navigator = parentNavigator.Clone();
            if (navigator.MoveToFirstChild())
            {
                do
                {
                    // Local name and namespace must both match exactly, case included. Text nodes
                    // and any other elements are skipped.
                    if (string.Compare(navigator.LocalName, FormatElements.Task, StringComparison.Ordinal) == 0 && string.Compare(navigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        FormatTask task = new FormatTask();
                        task.Deserialize(navigator);
                        // Adds to what is already there, so calling Deserialize twice on one list
                        // holds every task twice.
                        mList.Add(task);
                    }
                } while (navigator.MoveToNext());
            }
        } // Deserialize()

        /// <summary>
        /// Writes each task directly under whatever element the writer currently has open.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            foreach (FormatTask task in mList)
            {
                task.Serialize(xmlWriter);
            }
        } // Serialize()
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count { get { return mList.Count; } }

        /// <summary>
        /// Gets a read-only reference to the <see cref="IFormatTask"/> at the specified list position..
        /// </summary>
        public FormatTask this[int index]
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
            get { return mList[index]; }
        }
        #endregion

        /// <summary>
        /// Unlike the int indexer, an unknown name gives null rather than an exception.
        /// </summary>
        public FormatTask this[string taskName]
        {
            get { return FindTask(taskName); }
        }
        #region Public members
        public void CopyTo(FormatTask[] array)
        {
            // The array must have room for Count items, or the call throws.
            mList.CopyTo(array);
        }

        public void CopyTo(FormatTask[] array, int index)
        {
            mList.CopyTo(array, index);
        }

        public IEnumerator<FormatTask> GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Hands back the same list enumerator as the generic method.
            return GetEnumerator();
        }
        #endregion // IEnumerable Members

        private List<FormatTask> mList;
    } // FormatTaskList
}
