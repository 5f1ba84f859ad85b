/*
 * Keeps the entry points listed directly under a task element, in document order, and finds one by
 * scope with a linear search. Deserialize appends the entries read from entry-point children.
 * Serialize writes them back without a wrapper element, so the caller must have the parent element
 * open.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml;

namespace SyveTia.Publish.Core.Format
{
	public class FormatTaskEntryPointCollection : IFormatTaskEntryPointCollection, IEnumerable<FormatTaskEntryPoint>, System.Collections.IEnumerable
    {
        private List<FormatTaskEntryPoint> mEntryPoints;

		internal FormatTaskEntryPointCollection()
		{
            this.mEntryPoints = new List<FormatTaskEntryPoint>();
		}

		#region IFormatTaskEntryPointCollection

        public int Count
		{
            get { return this.mEntryPoints.Count; }
		}

        /// <summary>
        /// Returns null for a missing scope instead of throwing, the same as GetEntryPoint.
        /// </summary>
        public FormatTaskEntryPoint this[EntryPointScope scope]
        {
            get { return this.GetEntryPoint(scope); }
        }

        /// <summary>
        /// Returns the first entry with the given scope, or null. If two entries share a scope, the
        /// later one can be reached only by enumerating the collection.
        /// </summary>
        public FormatTaskEntryPoint GetEntryPoint(EntryPointScope scope)
        {
            foreach (FormatTaskEntryPoint point in this.mEntryPoints)
            {
                if (point.Scope == scope)
                {
                    return point;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same search as the indexer, so each call scans the list.
        /// </summary>
        public bool Contains(EntryPointScope scope)
        {
            return (this.GetEntryPoint(scope) != null);
        }

        #endregion

        #region IEnumerable<IFormatTaskEntryPoint> Members

        public IEnumerator<FormatTaskEntryPoint> GetEnumerator()
        {
            return this.mEntryPoints.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Delegates to the generic enumerator, so both enumerate the same list.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Uses a clone so the caller's navigator stays where it is. Only entry-point elements with
        /// the exact name in the format namespace are read. Each call appends, so reading twice
        /// doubles the list.
        /// </summary>
        internal void Deserialize(XPathNavigator parentNavigator)
        {
            XPathNavigator childNavigator = parentNavigator.Clone();
            if (childNavigator.MoveToFirstChild())
            {
                do
                {
                    if (string.Compare(childNavigator.LocalName, FormatElements.EntryPoint, StringComparison.Ordinal) == 0 &&
                        string.Compare(childNavigator.NamespaceURI, FormatElements.Namespace, StringComparison.Ordinal) == 0)
                    {
                        FormatTaskEntryPoint entryPoint = new FormatTaskEntryPoint();
                        entryPoint.Deserialize(childNavigator);
                        this.mEntryPoints.Add(entryPoint);
                    }
                } while (childNavigator.MoveToNext());
            }
        }

        /// <summary>
        /// Writes one entry-point element per entry in list order. An empty collection writes
        /// nothing.
        /// </summary>
        internal void Serialize(XmlWriter xmlWriter)
        {
            foreach (FormatTaskEntryPoint entryPoint in this.mEntryPoints)
            {
                entryPoint.Serialize(xmlWriter);
            }
        }
        #endregion
    }
}
