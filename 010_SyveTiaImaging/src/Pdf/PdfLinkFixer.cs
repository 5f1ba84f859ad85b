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
    /// Used to fix links in our final pdf file
    /// </summary>
    public class PdfLinkFixer
    {
        private string outputFile;

        private PdfLinkResolver linkResolver;
        private PdfLinkMap linkMapper;
        private PdfReader reader;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="linkMap">table with relative input transform paths and the absolute output transformed paths</param>
        /// <param name="inputFile">input file</param>
        /// <param name="outputFile">output file</param>
        /// <param name="referencePaths">references to the current silo</param>
        /// <param name="newFile">file in the current silo: possibly a book or output files</param>
        /// <param name="useAbsPath">use absolute path</param>
        public PdfLinkFixer(
            Dictionary<string, string> linkMap,
            string inputFile, string outputFile,
            List<string> referencePaths, string newFile, bool useAbsPath)
        {
            this.outputFile = outputFile;

            this.reader = this.GetReaderFromFile(inputFile);

            if (null != this.reader)
            {
                // This is important to do so that file based destination names
                // will be names to fix
                this.reader.ConsolidateNamedDestinations();

                // The link map is built here, before stamping, while the reader still holds the
                // original annotations.
                this.linkResolver = new PdfLinkResolver(referencePaths, linkMap, newFile, useAbsPath);
                this.linkMapper = new PdfLinkMap(this.reader, this.linkResolver);
            }
        }

        /// <summary>
        /// Fix links
        /// </summary>
        public void FixLinks()
        {
            if (null == this.reader)
            {
                // A missing input file was already warned about when the reader was created, so
                // there is nothing to write.
                return;
            }

            // create directory if needed
            string outDir = FileUtil.GetDirectoryName(outputFile);
            if (!LongPathIO.DirectoryExists(outDir))
            {
                LongPathIO.CreateDirectory(outDir);
            }

            // Create PdfStamper for creating final link annotations in the target PDF document.
            using (FileStream outFile = LongPathIO.OpenFile(outputFile, FileMode.Create))             
            {
                // The stamper writes onto the reader's pages; each page's original annotations are
                // cleared before the mapped ones are added.
                PdfStamper pdfStamper = new PdfStamper(this.reader, outFile);
                
                for (int page = 0; page < this.linkMapper.PagedLinks.Length; page++)
                {
                    // the actual document pages are one-based
                    int destPageNumber = page + 1;
                    ArrayList pageLinks = linkMapper.PagedLinks[page];

                    PdfDictionary pageDict = this.reader.GetPageN(destPageNumber);
                    pageDict.Remove(PdfName.Annots);

                    // For each link on this page:
                    for (int linkCount = 0; linkCount < pageLinks.Count; linkCount++)
                    {
                        ArrayList pageLink = pageLinks[linkCount] as ArrayList;

                        // A single dictionary entry is a non-link annotation, or a copied one,
                        // that was passed through unchanged.
                        if (pageLink.Count == 1 && pageLink[0] is PdfDictionary)
                        {
                            // We're just copying an annotation - so no transformation was done at all to this link.
                            PdfDictionary linkAnnotation = pageLink[0] as PdfDictionary;

                            PdfRectangle pdfRectangle = PdfLinkMap.GetRectangleFromAnnotation(linkAnnotation);

                            PdfAnnotation annotation = new PdfAnnotation(pdfStamper.Writer, pdfRectangle.Rectangle);

                            // Add relevant key-value pairs to the annotation dictionary.
                            foreach (PdfName keyPair in linkAnnotation.Keys)
                            {
                                // Every key is copied as stored, keeping indirect references, so the new
                                // annotation keeps the original's subtype, appearance and flags.
                                annotation.Put(keyPair, linkAnnotation.Get(keyPair));
                            }
                            // The stamper reads Rect back as a PdfRectangle, not the copied array.
                            annotation.Put(PdfName.Rect, pdfRectangle);

                            // Add annotation to appropriate page in the document.
                            pdfStamper.AddAnnotation(annotation, destPageNumber);
                        }
                        else if ((pageLink.Count >= 2) && (pageLink[0] is PdfRectangle))
                        {
                            // create a new link

                            PdfRectangle pdfRectangle = pageLink[0] as PdfRectangle;

                            PdfAction pdfAction = pageLink[1] as PdfAction;
                            if (null == pdfAction)
                            {
                                PdfDestination pdfDestination = pageLink[1] as PdfDestination;
                                // An entry with no action holds a rectangle, a destination and a
                                // one-based target page in slots 0, 1 and 2.
                                pdfAction = PdfAction.GotoLocalPage((int)pageLink[2], pdfDestination, pdfStamper.Writer);
                            }
                            // Width 0 gives the new link no visible border.
                            PdfBorderDictionary border = new PdfBorderDictionary(0, PdfBorderDictionary.STYLE_DASHED);
                            PdfAnnotation annotation = PdfAnnotation.CreateLink(pdfStamper.Writer,
                                pdfRectangle.Rectangle,
                                PdfAnnotation.HighlightNone,
                                pdfAction);
                            annotation.BorderStyle = border;

                            // Add annotation to appropriate page in the document.
                            pdfStamper.AddAnnotation(annotation, destPageNumber);
                        }
                    }
                }

                // Closing the stamper writes the file; it must happen before the stream is
                // disposed.
                pdfStamper.Close();
            }
        }

        /// <summary>
        /// Get a Pdf reader
        /// </summary>
        /// <param name="pdfPath">path</param>
        /// <returns>pdf reader</returns>
        public PdfReader GetReaderFromFile(string pdfPath)
        {
            PdfReader reader = null;

            if (LongPathIO.FileExists(pdfPath))
            {
                reader = new PdfReader(pdfPath);
                // The reader must be appendable before PdfStamper opens it.
                reader.Appendable = true; // to fix PdfStamper Warning: ... the reader must be in append mode.
            }
            else
            {
                Log.User.Warn(Messages.PDFFileMissingFormat(pdfPath));
            }
            return reader;
        }
    }
}
