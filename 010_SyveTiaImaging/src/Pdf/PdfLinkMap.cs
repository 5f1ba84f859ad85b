using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using iTextSharp.text.pdf;
using SyveTia.Common;
using SyveTia.Common.Logging;
using SyveTia.Imaging.Resources;

namespace SyveTia.Imaging.Pdf
{
    /// <summary>
    /// Maps links in a PDF document page by page.
    /// </summary>
    public class PdfLinkMap
    {
        /// <summary>
        /// Pages are keyed to PdfObject.IndRef.ToString() and map to the page number starting with the value that Number has when passed in - 1.
        /// </summary>
        private static int RecordPageIDsToPageNumbers(PdfDictionary pagesContainer, int startingPageNumber, Dictionary<string, int> pageIDsToPageNumbers)
        {
            // The page tree is walked depth-first, so page numbers follow document order across
            // nested Pages nodes.
            int pageNumber = startingPageNumber;

            if (null != pagesContainer)
            {
                if (pagesContainer.Get(PdfName.Kids) is PdfArray kidList) // Pdf Branch
                {
                    foreach (PdfObject kidObj in kidList.ArrayList)
                    {
                        if (PdfReader.GetPdfObjectRelease(kidObj) is PdfDictionary kid)
                        {
                            if(kid.Get(PdfName.TYPE) is PdfName objType)
                            {
                                if(objType.Equals(PdfName.Pages)) // Intermediate Node: Recurse to flatten the structure
                                {
                                    // The recursion returns the next free number, so numbering
                                    // carries on through the siblings that follow.
                                    pageNumber = RecordPageIDsToPageNumbers(kid, pageNumber, pageIDsToPageNumbers);
                                }
                                else if(objType.Equals(PdfName.Page))
                                {
                                    // The key is the indirect reference text of the kid, which is
                                    // the same form later matched against destination page
                                    // references.
                                    pageIDsToPageNumbers[kidObj.ToString()] = pageNumber;
                                    pageNumber++;
                                }
                            }
                            else
                            {
                                // Shouldn't happen; i.e. no Type defined in node
                            }
                        }
                        else
                        {
                            // Shouldn't happen; kid was somehow empty
                        }
                    }
                }
                else
                {
                    // Shouldn't happen; pagesObj has no Kids
                }
            }
            else
            {
                // Shouldn't happen; No Pages array
            }
            return pageNumber;
        }

        /// <summary>
        /// Create a dictionary that maps pages to page ids
        /// </summary>
        /// <param name="reader">pdf reader representing the pdf</param>
        /// <returns>dictionary that maps pages to page ids</returns>
        private static Dictionary<string, int> CreatePageIDsToPageNumbers(PdfReader reader)
        {
            // Ordinal comparison is used because keys are reference strings compared by exact
            // text.
            Dictionary<string, int> pageIDsToPageNumbers = new Dictionary<string, int>(reader.NumberOfPages, StringComparer.Ordinal);
            PdfDictionary pagesObj = reader.Catalog.GetDirectObject(PdfName.Pages) as PdfDictionary;
            // Numbering starts at 1 to match the page numbers iTextSharp uses.
            RecordPageIDsToPageNumbers(pagesObj, 1, pageIDsToPageNumbers);
            return pageIDsToPageNumbers;
        }

        /// <summary>
        /// deleagate to resolve PdfActions
        /// </summary>
        private IPdfLinkResolver LinkResolver;

        /// <summary>
        /// constructor
        /// </summary>
        public PdfLinkMap(PdfReader reader, IPdfLinkResolver resolver)
        {
            LinkResolver = resolver;
            // The page map has to be built before destinations and links are found, since both
            // look up page IDs in it.
            mPageIDsToPageNumbers = CreatePageIDsToPageNumbers(reader);
            this.pagedDestinations = FindPagedDestinations(reader);
            this.pagedLinks = FindReaderLinks(reader);
            // This reset runs after FindReaderLinks has already counted, so the counter reads zero
            // once construction ends.
            mTotalUnresolvedRemoteLinks = 0;
        }
        /// <summary>
        /// pagedLinks getter
        /// </summary>
        public ArrayList[] PagedLinks
        {
            get { return this.pagedLinks; }
        }
        /// <summary>
        /// pagedDestinations getter
        /// </summary>
        public ArrayList[] PagedDestinations
        {
            get { return this.pagedDestinations; }
        }

        /// <summary>
        /// finds the appropriate list of elements for the given reader
        /// </summary>
        /// <param name="reader">the PDF being read</param>
        /// <returns>all reader links for the given reader</returns>
        private ArrayList[] FindReaderLinks(PdfReader reader)
        {
            ArrayList[] pagedLinks = new ArrayList[reader.NumberOfPages];
            for (int i = 0; i < reader.NumberOfPages; i++)
            {
                // Do this for each page.
                ArrayList annotationsList = new ArrayList();
                // Every page gets a list, even an empty one, so the array length always equals the
                // page count.
                PdfDictionary page = reader.GetPageN(i + 1); // PDF pages are 1-indexed, C# lists are 0-indexed

                if (page.Get(PdfName.Annots) != null)
                {
                    // The key "Annots" exists so we have annotations.
                    PdfArray annotations = PdfReader.GetPdfObject(page.Get(PdfName.Annots)) as PdfArray;

                    for (int j = 0; j < annotations.ArrayList.Count; j++)
                    {
                        // Go through each annotation seeking ones to update.
                        ArrayList linkList = new ArrayList();
                        if (PdfReader.GetPdfObjectRelease((PdfObject)annotations.ArrayList[j]) is PdfDictionary annotation)
                        {
                            int pageNumber = i + 1; // Our target pages are 1-indexed
                            PdfName subtype = annotation.GetAsName(PdfName.Subtype);
                            // Only Link annotations are rewritten; every other subtype is copied
                            // as it is.
                            if (subtype != null && subtype.Equals(PdfName.Link)) // SL2021
                            {
                                // These will eventually be indirect PdfReferences pointing to a dictionary.
                                // We only care about the latter when editing. (Optimally references will be converted probably.)
                                linkList = GetNewLink(annotation, pageNumber);
                            }
                            else
                            {
                                // We're not looking at a link - so just copy it.
                                linkList = new ArrayList();
                                linkList.Add(annotation);
                            }

                            // An empty list means the link could not be resolved, so that
                            // annotation is left out of the output.
                            if (linkList.Count > 0) // SL2021
                            {
                                annotationsList.Add(linkList);
                            }
                        }
                    }
                }

                pagedLinks[i] = annotationsList;
            }

            return pagedLinks;
        }

        /// <summary>
        /// finds all paged destinations for a particular list
        /// </summary>
        /// <param name="reader">the PDF being read</param>
        /// <returns>all paged destinations associated with a particular reader</returns>
        private ArrayList[] FindPagedDestinations(PdfReader reader)
        {
            var namedDestinations = reader.GetNamedDestination();
            // Slots stay null for pages with no named destinations.
            ArrayList[] pagedDestinations = new ArrayList[reader.NumberOfPages];

            foreach (KeyValuePair<object, PdfObject> entryPair in namedDestinations)
            {
                // Get the PageID for the destination after fetching it from the pair.
                string pageID = (entryPair.Value as PdfArray).ArrayList[0].ToString();

                if (mPageIDsToPageNumbers.ContainsKey(pageID))
                {
                    // For example, a destination on page 3 goes into slot 2.
                    int pageNumber = mPageIDsToPageNumbers[pageID] - 1; // Pages are 1-indexed. Lists are 0-indexed
                    if (null == pagedDestinations[pageNumber])
                    {
                        pagedDestinations[pageNumber] = new ArrayList();
                    }

                    // The name of the destination being tracked.
                    string destinationName = entryPair.Key.ToString();

                    // This is an empty list being created, which stores the name and the PdfArray within the named destination.
                    ArrayList destinationArray = new ArrayList();
                    destinationArray.Add(destinationName);
                    destinationArray.Add(entryPair.Value);

                    // This is the actual pair: Contains name, source, and number of page.
                    pagedDestinations[pageNumber].Add(destinationArray);
                }
            }

            return pagedDestinations;
        }

        /// <summary>
        /// finds the appropriate borders to draw around links
        /// </summary>
        /// <param name="annotation">the annotation</param>
        /// <returns>a new border for a link annotation</returns>
        public static PdfRectangle GetRectangleFromAnnotation(PdfDictionary annotation)
        {
            PdfArray foundAnnotations = annotation.GetAsArray(PdfName.Rect);

            // Each corner is parsed from its text form into a float; a missing Rect array throws
            // here.
            PdfNumber lowerLeftX = new PdfNumber(foundAnnotations.ArrayList[0].ToString());
            PdfNumber lowerLeftY = new PdfNumber(foundAnnotations.ArrayList[1].ToString());
            PdfNumber upperRightX = new PdfNumber(foundAnnotations.ArrayList[2].ToString());
            PdfNumber upperRightY = new PdfNumber((foundAnnotations.ArrayList[3].ToString()));

            return new PdfRectangle(lowerLeftX.FloatValue,
                lowerLeftY.FloatValue,
                upperRightX.FloatValue,
                upperRightY.FloatValue);
        }

        /// <summary>
        /// gets a new PdfAction with the corresponding remote destination name, original location set
        /// </summary>
        /// <param name="annotation">the link annotation</param>
        /// <returns>A PdfAction ArrayList to corresponding remote location with updated destination name.</returns>
        private ArrayList GetNewRemoteLink(PdfDictionary annotation)
        {
            ArrayList newRemoteLink = new ArrayList();
            PdfDictionary action = annotation.GetDirectObject(PdfName.A) as PdfDictionary;

            PdfObject dest = action.GetDirectObject(PdfName.D);
            if (dest != null && dest.IsArray())
            {
                // A destination array inside the action points at a page in this document, so it
                // is treated as an internal link.
                newRemoteLink = GetNewLocalLinkToIndirectReference(dest as PdfArray, annotation);
            }
            else
            {
                PdfObject file = action.GetDirectObject(PdfName.F);
                if (file != null)
                {
                    if (file.IsString() || file.IsDictionary())
                    {
                        PdfString unicodeFile = null;
                        PdfString asciiFile = null;
                        if (file.IsDictionary())
                        {
                            // The UF entry is tried first and the F entry second, as file
                            // specifications carry both.
                            unicodeFile = (file as PdfDictionary).GetAsString(PdfName.Uf);
                            asciiFile = (file as PdfDictionary).GetAsString(PdfName.F);
                        }
                        else
                        {
                            unicodeFile = file as PdfString;
                        }
                        string destination = string.Empty;
                        if (dest != null)
                        {
                            if (dest.IsString())
                            {
                                destination = (dest as PdfString).ToString();
                            }
                            else if (dest.IsName())
                            {
                                // Remove drops the leading slash from the PDF name, so "/intro"
                                // becomes "intro".
                                destination = (dest as PdfName).ToString().Remove(0, 1);
                            }
                        }
                        PdfAction newRemote = null;
                        if (unicodeFile != null)
                        {
                            string unicode = unicodeFile.ToUnicodeString();
                            newRemote = LinkResolver.Resolve(unicode, destination);
                        }
                        if (null == newRemote && asciiFile != null)
                        {
                            string ascii = asciiFile.ToUnicodeString();
                            newRemote = LinkResolver.Resolve(ascii, destination);
                        }
                        if (null == newRemote && unicodeFile == null && asciiFile == null)
                        {
                            // Only a file specification with neither name falls back to the empty
                            // path, which the resolvers map to the last reference.
                            newRemote = LinkResolver.Resolve(string.Empty, destination);
                        }
                        if (null != newRemote)
                        {
                            newRemoteLink.Add(GetRectangleFromAnnotation(annotation));
                            newRemoteLink.Add(newRemote);
                        }
                        else
                        {
                            string fileName;
                            if (unicodeFile != null)
                            {
                                fileName = unicodeFile.ToUnicodeString();
                            }
                            else if (asciiFile != null)
                            {
                                fileName = asciiFile.ToUnicodeString();
                            }
                            else
                            {
                                fileName = string.Empty;
                            }

                            mTotalUnresolvedRemoteLinks++;
                            // Only the first unresolved link is logged, which keeps the log short
                            // for large books.
                            if (mTotalUnresolvedRemoteLinks <= 1)
                            {
                                Log.User.Info(Messages.PDFUnableToResolveLinkFormat(Path.GetFileName(fileName), destination));
                            }
                        }
                    }
                }
                // A URI entry in the action is also added to the same list, after any remote link.
                PdfString uriPath = action.GetDirectObject(PdfName.Uri) as PdfString;
                if (uriPath != null)
                {
                    PdfAction uri = new PdfAction(uriPath.ToString());
                    newRemoteLink.Add(GetRectangleFromAnnotation(annotation));
                    newRemoteLink.Add(uri);
                }
            }

            return newRemoteLink;
        }

        internal static PdfDestination GetPdfDestination(PdfArray destination)
        {
            // Slots 2 to 4 are read as the left, top and zoom values of an XYZ destination; values
            // that are missing, as in a shorter Fit array, or not numbers default to -1, -1 and 0.
            PdfNumber destWidth = destination.Size > 2 ? destination.ArrayList[2] as PdfNumber : null;
            PdfNumber destHeight = destination.Size > 3 ? destination.ArrayList[3] as PdfNumber : null;
            PdfNumber destZoom = destination.Size > 4 ? destination.ArrayList[4] as PdfNumber : null;

            if (null == destWidth)
            {
                destWidth = new PdfNumber(-1);
            }
            if (null == destHeight)
            {
                destHeight = new PdfNumber(-1);
            }
            if (null == destZoom)
            {
                destZoom = new PdfNumber(0);
            }

            return new PdfDestination(PdfDestination.XYZ, destWidth.FloatValue, destHeight.FloatValue, destZoom.FloatValue);
        }

        /// <summary>
        /// gets a new local link to a new page within the destination
        /// </summary>
        /// <param name="Dest">the destination object</param>
        /// <param name="annotation">the link annotation</param>
        /// <returns>an ArrayList to our updated PdfDestination</returns>
        private ArrayList GetNewLocalLinkToIndirectReference(PdfArray Dest, PdfDictionary annotation)
        {
            ArrayList newLocalLink = new ArrayList();
            PdfDestination destination = GetPdfDestination(Dest);

            // The first item in the destination should contain a reference to the referenced page.
            PdfObject referencedPage = PdfReader.GetPdfObjectRelease(Dest.ArrayList[0] as PdfObject);
            // A destination whose page is a direct object has no IndRef and yields no link.
            if (null != referencedPage.IndRef)
            {
                string pageID = referencedPage.IndRef.ToString();
                if (mPageIDsToPageNumbers.ContainsKey(pageID))
                {
                    int pageToGoTo = mPageIDsToPageNumbers[pageID];
                    newLocalLink.Add(GetRectangleFromAnnotation(annotation));
                    newLocalLink.Add(destination);
                    newLocalLink.Add(pageToGoTo);
                }
            }

            return newLocalLink;
        }

        /// <summary>
        /// gets a new PdfAction with the corresponding local destination name
        /// </summary>
        /// <param name="annotation">the link annotation</param>
        /// <returns>A PdfAction to corresponding local location with updated destination name</returns>
        private ArrayList GetNewLocalLink(PdfDictionary annotation, int pageNumber)
        {
            ArrayList newLocalLink = new ArrayList();
            PdfObject dest = annotation.GetDirectObject(PdfName.Dest);

            if (dest.Type == PdfObject.STRING)
            {
                // A string destination is kept as a named jump within this document.
                PdfAction newLocal = PdfAction.GotoLocalPage(dest.ToString(), false);
                newLocalLink.Add(GetRectangleFromAnnotation(annotation));
                newLocalLink.Add(newLocal);
            }
            else if (dest.Type == PdfObject.ARRAY)
            {
                newLocalLink = GetNewLocalLinkToIndirectReference(dest as PdfArray, annotation);
            }

            return newLocalLink;
        }

        /// <summary>
        /// gets the new link to be created
        /// </summary>
        /// <param name="annotation">the existing link annotation</param>
        /// <returns>the new link placed within an ArrayList</returns>
        private ArrayList GetNewLink(PdfDictionary annotation, int pageNumber)
        {
            ArrayList newLink = new ArrayList();

            // An action entry takes precedence over a Dest entry when both are present.
            if (annotation.Contains(PdfName.A))
            {
                newLink = GetNewRemoteLink(annotation);
            }
            else if (annotation.Contains(PdfName.Dest)) // SL2021 (This was actually changed to use pageNumber because annotations should not know what page they're on.)
            {
                newLink = GetNewLocalLink(annotation, pageNumber);
            }

            return newLink;
        }

        /// <summary>
        /// the paged destinations
        /// </summary>
        private ArrayList[] pagedDestinations;

        /// <summary>
        /// the paged links
        /// </summary>
        private ArrayList[] pagedLinks;

        /// <summary>
        /// Track how many remote links we have that we can't resolve.
        /// </summary>
        private int mTotalUnresolvedRemoteLinks;

        /// <summary>
        /// Hashtable to store the mapping of PdfObjects to Pdf Page Numbers (starting at 1) used for fast link lookup.
        /// </summary>
        private Dictionary<string, int> mPageIDsToPageNumbers;
    }
}
