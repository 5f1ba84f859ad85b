/*
 * Downloads an RSS feed on a background thread and exposes its entries as a bindable list of
 * FeedItem objects. Load issues an asynchronous HTTP GET and turns each channel item into two
 * FeedItems: a linked title line, then a date and summary line without a link. It then calls the
 * supplied FeedRenderer. On failure, a fallback link and an empty line are appended instead. Items
 * are added without ListChanged events; only Insert, Remove and RemoveAt raise them, while Add,
 * Clear and the sorting and searching members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.XPath;
using System.Xml;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using System.Text.RegularExpressions;

namespace SyveTia.Publish.Core
{
    public class SyveTiaFeedReader : IBindingList
    {
        private Uri mFeedUri;
        // Synchronization root of the reader
        private static object smSyncRoot = new Object();


        public SyveTiaFeedReader(Uri feedUri)
        {
            this.mFeedUri = feedUri;
        }

        # region IBindingList methods

        // IBindingList Events
        public event System.ComponentModel.ListChangedEventHandler ListChanged;

        // IBindingList Methods
        public void AddIndex(System.ComponentModel.PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public object AddNew()
        {
            throw new NotSupportedException();
        }

        public bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        public bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public void ApplySort(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        public int Find(System.ComponentModel.PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public void RemoveIndex(System.ComponentModel.PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public PropertyDescriptor SortProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public bool SupportsChangeNotification
        {
            get
            {
                return false;
            }
        }

        public bool SupportsSearching
        {
            get
            {
                return false;
            }
        }

        public bool SupportsSorting
        {
            get
            {
                return false;
            }
        }
        # endregion

        #region IList methods

        int IList.Add(object value)
        {
            // Routes to the private Add, which always throws, so binding code cannot append items.
            return Add((FeedItem)value);
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            // Contains and IndexOf cast their argument, so a non-FeedItem throws
            // InvalidCastException instead of returning false or -1.
            return FeedItemCollection.Contains((FeedItem)value);
        }            

        public int IndexOf(object value)
        {
            return FeedItemCollection.IndexOf((FeedItem)value);
        }

        public void Insert(int index, object value)
        {
            FeedItemCollection.Insert(index, (FeedItem)value);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Remove(object value)
        {
            // A value not in the list gives index -1, and RemoveAt then throws
            // ArgumentOutOfRangeException before any event is raised.
            int index = FeedItemCollection.IndexOf((FeedItem)value);
            FeedItemCollection.RemoveAt(index);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        public void RemoveAt(int index)
        {
            FeedItemCollection.RemoveAt(index);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        object IList.this[int index]
        {
            get
            {
                return FeedItemCollection[index];
            }
            set
            {
                FeedItemCollection[index] = (FeedItem)value;
            }
        }
        #endregion

        #region ICollection methods
        public void CopyTo(Array array, int index)
        {
            // The target array must be a FeedItem[]; any other array type throws
            // InvalidCastException.
            FeedItemCollection.CopyTo((FeedItem[])array, index); 
        }

        public int Count
        {
            get
            {
                return FeedItemCollection.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return true;
            }
        }

        public object SyncRoot
        {
            get
            {
                return smSyncRoot;
            }
        }
        #endregion

        public IEnumerator GetEnumerator()
        {
            return FeedItemCollection.GetEnumerator();
        }

        private List<FeedItem> mFeedItemCollection = null;
        public List<FeedItem> FeedItemCollection
        {
            get
            {
                // Created lazily, so Count is 0 before Load has filled anything.
                if (mFeedItemCollection == null)
                {
                    mFeedItemCollection = new List<FeedItem>();
                }

                return mFeedItemCollection;
            }
            set
            {
                mFeedItemCollection = value;
            }
        }

        public FeedItem this[int index]
        {
            get
            {
                return FeedItemCollection[index];
            }
        }

        private int Add(FeedItem feedItem)
        {
            throw new NotSupportedException();
        }

        private void OnListChanged(ListChangedEventArgs changedEvent)
        {
            if (ListChanged != null)
            {
                ListChanged(this, changedEvent);
            }
        }

        /// <summary>
        /// Loads and parses an RSS feed in a background thread and returns
        /// control to the caller. Notifies via a FeedRenderer delegate once
        /// loading and parsing is complete. 
        /// </summary>
        /// <param name="function">Called once the feed items are available.</param>
        public void Load(FeedRenderer function)
        {
            // All work runs off the calling thread: Load returns at once and the collection fills
            // later, so read it after the FeedRenderer call.
            Thread thread = new Thread(delegate()
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.mFeedUri);
                request.Method = System.Net.WebRequestMethods.Http.Get;

                try
                {
                    Object state = new Object();
                    // The response callback runs on a thread-pool thread, so FeedItemCollection is
                    // filled and function is called from there, not from the thread that called
                    // Load.
                    request.BeginGetResponse(delegate(IAsyncResult aresult)
                    {
                        HttpWebResponse response;

                        try
                        {
                            // The response stream is read with DTDs ignored and no XmlResolver, so
                            // the parser does not fetch external entities or DTDs named in the
                            // feed.
                            response = (HttpWebResponse)request.EndGetResponse(aresult);
                            // Get the response stream and parse it.
                            XPathDocument xpathDoc = new XPathDocument(XmlReader.Create(response.GetResponseStream(), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
                            XPathNavigator nav = xpathDoc.CreateNavigator();

                            // Only RSS will work.
                            XPathExpression nodeExpr = nav.Compile("/rss/channel/item");
                            // Only item elements under /rss/channel match; an Atom feed yields no
                            // items and function is still called with an empty list.
                            XPathNodeIterator nodeIterator = nav.Select(nodeExpr);

                            while (nodeIterator.MoveNext())
                            {
                                XPathExpression titleExpr = nodeIterator.Current.Compile("./title");
                                XPathExpression linkExpr = nodeIterator.Current.Compile("./link");
                                XPathExpression dateExpr = nodeIterator.Current.Compile("./pubDate");
                                XPathExpression descExpr = nodeIterator.Current.Compile("./description");
                                // A missing title, link or description leaves a null navigator,
                                // and reading its Value throws into the fallback catch; items
                                // added before that stay in the list.
                                XPathNavigator title = nodeIterator.Current.SelectSingleNode(titleExpr);
                                XPathNavigator link = nodeIterator.Current.SelectSingleNode(linkExpr);
                                XPathNavigator date = nodeIterator.Current.SelectSingleNode(dateExpr);
                                XPathNavigator desc = nodeIterator.Current.SelectSingleNode(descExpr);

                                // description is the full text of the blog post in HTML;
                                // its first child's value is used as the summary.
                                string pText = string.Empty;
                                System.Xml.XmlDocument articleXDoc = new System.Xml.XmlDocument();
                                // Wrapping the description in a j root lets XmlDocument parse text
                                // with several top-level nodes; text that is not well-formed XML
                                // throws into the fallback. Example: "Hi <b>there</b>" gives a
                                // first text node "Hi ". If the first child is an element, its
                                // Value is null and the line shows only the date and " - ".
                                articleXDoc.LoadXml(String.Format("<j>{0}</j>", desc.Value));
                                if (articleXDoc.DocumentElement.ChildNodes.Count > 0)
                                {
                                    pText = articleXDoc.DocumentElement.FirstChild.Value;
                                }
                                // Replace the /feed/ in the URL with the correct path.
                                // Note: the description block includes the rss stub in it's href
                                // so no replacing was needed there.
                                string blogUri = link.Value;
                                Regex blogUriRegex = new Regex("/feed/");

                                // Weird, but you have to check for a match before replacing
                                if (blogUriRegex.IsMatch(blogUri))
                                {
                                    blogUri = blogUriRegex.Replace(blogUri, "/blog/post/", 1);
                                };

                                // Add the feed items to the collection
                                FeedItemCollection.Add(new FeedItem(title.Value, blogUri));
                                // Each item adds two entries, so n items give 2n; the second has
                                // an empty link and reads as date, " - ", summary.
                                FeedItemCollection.Add(new FeedItem(String.Format("{0} - {1}", date.Value, pText), String.Empty));

                            }// nodeIterator.MoveNext()

                            // Trigger the feed renderer delegate.
                            function();
                        }// try
                        catch
                        {
                            // Fall back to a default link.
                            FeedItemCollection.Add(new FeedItem("docs.example", "https://www.docs.example"));
                            // Catches any response or parse error; entries already added stay, and
                            // the fallback pair is appended after them.
                            FeedItemCollection.Add(new FeedItem(String.Empty, String.Empty));
                            function();
                        }// catch

                    }, state);// BeginGetResponse
                }// try
                catch
                {
                    // Fall back to a default link.
                    FeedItemCollection.Add(new FeedItem("docs.example", "https://www.docs.example"));
                    // Covers a synchronous failure from BeginGetResponse itself, with the same
                    // fallback pair and callback.
                    FeedItemCollection.Add(new FeedItem(String.Empty, String.Empty));
                    function();
                }// catch

            });
            thread.Priority = ThreadPriority.Normal;
            // A background thread does not keep the process alive if the application exits while
            // the request is pending.
            thread.IsBackground = true;
            thread.Start();
        }// Load(FeedRenderer) method

    }// class SyveTiaFeedReader
} // namespace SyveTia.Publish.Core
