/*
 * Reads a MediaWiki API query result in chunks and hands out each XML child node under
 * /api/query/<listName> in turn. The constructor copies the caller's arguments, minus "limit", and
 * stores a prefixed limit instead. MoveNext walks the loaded node list. When that list is used up
 * and more data remains, it calls LoadChunk. LoadChunk sends a "query" request, swaps in the new
 * nodes through SetIter, and copies the query-continue attributes into the arguments so the next
 * request resumes there. mLast turns true once a response has no query-continue element for this
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace SyveTia.Deploy.MediaWiki.Client.Listing
{
    public class List : IEnumerator, IEnumerable
    {
        protected Site mSite = null;
        protected XmlNodeList mNodeList = null;
        protected bool mLast = false;
        protected Dictionary<string, string> mArgs = null;
        protected int mCurrentIndex = 0;

        /// <summary>
        /// A limit of -1 tells the main constructor to use the site's ApiLimit.
        /// </summary>
        public List(Site site, string listName, string prefix, Dictionary<string, string> kwargs)
            :this(site, listName, prefix, -1, kwargs)
        {
        }

        public List(Site site, string listName, string prefix, int limit, Dictionary<string, string> kwargs)
            :this(site, listName, prefix, limit, string.Empty, kwargs)
        {
        }

        protected string mListName = string.Empty;
        protected string mGenerator = "list";
        protected string mPrefix =  string.Empty;
        protected string mResultMember = string.Empty;
        protected string mReturnValues = string.Empty;

        public List(Site site, string listName, string prefix, int limit, string returnValues, Dictionary<string, string> kwargs)
        {
            mSite = site;
            mListName = listName;
            mGenerator = "list";
            mPrefix = prefix;

            mArgs = new Dictionary<string,string>();
            // kwargs must not be null. A plain "limit" key is dropped because the limit is stored
            // under the prefixed name; for example, prefix "ap" with limit 500 gives "aplimit" =
            // "500".
            foreach (string s in kwargs.Keys)
            {
                if (s != "limit")
                {
                    mArgs[s] = kwargs[s];
                }
            }

            if (limit == -1)
            {
                limit = site.ApiLimit;
            }

            mArgs[string.Format("{0}limit", mPrefix)] = Convert.ToString(limit);
            mLast = false;
            mResultMember = listName;
            mReturnValues = returnValues;
        }

        protected virtual void LoadChunk()
        {
            // The arguments are copied so that the generator key is sent with this request without
            // being added to mArgs. Add throws if mArgs already holds a key equal to mGenerator.
            Dictionary<string, string> dct = new Dictionary<string, string>();
            foreach (string s in mArgs.Keys)
            {
                dct.Add(s, mArgs[s]);
            }

            dct.Add(mGenerator, mListName);

            MediaWikiResponse data = mSite.Api("query", dct);
            if (data == null)
            {
                throw new Exception("Data was null.");
            }

            // The cast assumes the response's Document is an XmlDocument.
            XmlDocument doc = (XmlDocument)data.Document;
            SetIter(doc);

            // Each attribute of the continue element overwrites or adds an argument of the same
            // name, so the next LoadChunk starts where this chunk stopped.
            if (doc.SelectSingleNode(string.Format("/api/query-continue/{0}", mListName)) != null)
            {
                foreach (XmlNode n in doc.SelectNodes(string.Format("/api/query-continue/{0}/@*", mListName)))
                {
                    mArgs[n.LocalName] = n.Value;
                }
            }
            else
            {
                mLast = true;
            }
        }

        public virtual void SetIter(XmlDocument dataDocument)
        {
            // node() matches every child node, including text nodes, so all of them are
            // enumerated.
            mNodeList = dataDocument.SelectNodes(String.Format("/api/query/{0}/node()", mResultMember));

            // The index starts at -1 so that the increment in MoveNext lands on index 0.
            mCurrentIndex = -1;
        }

        public virtual bool MoveNext()
        {
            bool keepGoing = false;

            try
            {
                // Before the first chunk has loaded, the list is null. The exception sends control
                // to the catch block, which loads the first chunk.
                if (mNodeList == null)
                {
                    throw new NullIterableException();
                }

                mCurrentIndex++;

                if (mCurrentIndex < mNodeList.Count)
                {
                    keepGoing = true;
                }
                else if (!mLast)
                {
                    // SetIter inside LoadChunk has reset the index to -1, so the next increment
                    // points at the new chunk's first node. If that chunk is empty, MoveNext
                    // returns false.
                    LoadChunk();

                    mCurrentIndex++;
                    if (mCurrentIndex < mNodeList.Count)
                    {
                        keepGoing = true;
                    }
                }
            }
            catch (NullIterableException)
            {
                if (!mLast)
                {
                    LoadChunk();

                    // the query could have failed above, don't want anything weird
                    mCurrentIndex++;
                    if (mCurrentIndex < mNodeList.Count)
                    {
                        keepGoing = true;
                    }
                }
            }

            return keepGoing;
        }

        /// <summary>
        /// Lazily yields a two-item list [prefix+name, value] for each non-null value. For example,
        /// prefix "ap" with {"from": "B"} yields ["apfrom", "B"].
        /// </summary>
        public static IEnumerable GenerateKWArgs(string prefix, Dictionary<string, string> kwargs)
        {
            foreach (string name in kwargs.Keys)
            {
                if (kwargs[name] != null)
                {
                    List<string> l = new List<string>(2);
                    l.Add(string.Format("{0}{1}", prefix, name));
                    l.Add(kwargs[name]);
                    yield return l;
                }
            }
        }

        #region IEnumerator Members

        /// <summary>
        /// Returns null before any chunk has loaded. Otherwise it returns the node at the cursor,
        /// which is meaningful only after MoveNext has returned true.
        /// </summary>
        public XmlNode Current
        {
            get
            {
                if (mNodeList == null)
                {
                    return null;
                }
                return mNodeList[mCurrentIndex];
            }
        }

        public void Reset()
        {
            throw new NotSupportedException("Reset is not supported.");
        }
        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }


        void IEnumerator.Reset()
        {
            throw new NotSupportedException("Reset is not supported.");
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// A foreach over a List variable binds to this public method. It advances the object's own
        /// cursor, so it never starts over from the beginning.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            while (MoveNext())
            {
                yield return Current;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }

    /// <summary>
    /// Thrown and caught only inside MoveNext to mark that no node list has been loaded yet.
    /// </summary>
    class NullIterableException : Exception
    {
        public NullIterableException()
            : base()
        {
        }

        public NullIterableException(string message)
            :base(message)
        {
        }
    }
}
