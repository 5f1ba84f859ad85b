using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;

namespace SyveTia.Tools.FrameMaker
{
    /// <summary>
    /// Class that provides methods for creating a list of preview images.
    /// </summary>
    internal class FramePreviewImages
    {
        private Hashtable mImageHash = new Hashtable();
        private ArrayList mAnchorNavList = new ArrayList();
        private ArrayList mImageNavList = new ArrayList();
        private ArrayList mImageIdList = new ArrayList();

        private StringDictionary mImageParagraphLocation = new StringDictionary();

        /// <summary>
        /// Construct and initialize the FramePreviewImages instance.
        /// </summary>
        public FramePreviewImages(StringDictionary imageParagraphLocations)
        {
            // With null the dictionary stays empty, so ids are written without being mapped to
            // labels.
            if (imageParagraphLocations != null)
            {
                this.mImageParagraphLocation = imageParagraphLocations;
            }
        }

        /// <summary>
        /// Create a list of preview images in an html document.
        /// </summary>
        /// <param name="htmlPath">The html document to process.</param>
        /// <returns>True or False.</returns>
        public bool CreatePreviewImageListFromHtml(string htmlPath) {
            bool fileCreated = false;
            if (LongPathIO.FileExists(htmlPath)) {
                using (StreamReader outFile = new StreamReader(htmlPath)) {
                    string separater = string.Empty;
                    string inFileId = string.Empty;

                    int imageCount = 0;

                    const string anchorString = "a name=";
                    const string imageString = "img src=";
                    
                    while (outFile.Peek() != -1) {
                        // Lower-casing makes the tag tests case-insensitive but also lower-cases
                        // the stored src keys. Only tags that sit whole on one line are found.
                        separater = outFile.ReadLine().ToLower();

                        if (separater.IndexOf(anchorString) >= 0 || !(separater.IndexOf(imageString) < 0)) {
                            string[] elements = separater.Split('<');

                            foreach (string element in elements) {
                                if (element.StartsWith(anchorString)) {
                                    if (element.IndexOf("pgfid") > 0) {
                                        string[] anchorIds = element.Split('-');
                                        if (anchorIds.Length >= 2) {
                                            string end = anchorIds[1];

                                            // Takes the text after the first hyphen up to the next
                                            // quote, e.g. a name="pgfid-1234"> gives "1234". The
                                            // image counter restarts at each such anchor.
                                            inFileId = end.Substring(0, end.IndexOf("\""));
                                            imageCount = 0;

                                        }
                                    }
                                } else if (element.StartsWith(imageString)) {
                                    string[] imageIds = element.Split('"');
                                    if (imageIds.Length >= 2) {
                                        // Ids read anchor_count, the same form SuffixImageID
                                        // builds. For example, the first two images after anchor
                                        // 1234 get "1234_0" and "1234_1". Images before any anchor
                                        // get "_0", "_1" and so on. A repeated src keeps only its
                                        // last id.
                                        mImageHash[imageIds[1]] = string.Format("{0}_{1}", inFileId, imageCount.ToString());
                                        imageCount++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Write the preview_images.xml            
            fileCreated = WritePreviewImageXML(htmlPath);
            return fileCreated;
        }

        /// <summary>
        /// Create a list of preview images in an xml document.
        /// </summary>
        /// <param name="xmlPath">The xml document to process.</param>
        /// <returns>True or False.</returns>
        public bool CreatePreviewImageList(string xmlPath) {
            bool fileCreated = false;
            if (LongPathIO.FileExists(xmlPath)) {
                XmlDocument theDoc = new XmlDocument();

                theDoc.Load(xmlPath);

                // MatchAndSetIds relies on these lists being in document order, which
                // GetElementsByTagName gives. The tag names match case-sensitively.
                XmlNodeList anchorNodes = theDoc.GetElementsByTagName("A");
                foreach (XmlNode anchorNode in anchorNodes) {
                    XPathNavigator anchorNav = anchorNode.CreateNavigator();
                    mAnchorNavList.Add(anchorNav);
                }

                XmlNodeList imageNodes = theDoc.GetElementsByTagName("IMAGE");
                foreach (XmlNode imageNode in imageNodes) {
                    XPathNavigator imageNav = imageNode.CreateNavigator();
                    mImageNavList.Add(imageNav);
                }

                MatchAndSetIds();

                // Write the preview_images.xml            
                fileCreated = WritePreviewImageXML(xmlPath);
            }

            return fileCreated;
        }

        private void MatchAndSetIds() {
            string anchor_id;
            string image_filename;
            foreach (XPathNavigator image in mImageNavList) {
                anchor_id = string.Empty;
                image_filename = image.GetAttribute("href", string.Empty);
                if (image_filename.Trim() != string.Empty) {
                    // Images before the first anchor or after the last lie between no pair of
                    // anchors, get no entry, and are left out of the list.
                    for (int i = 0; i < mAnchorNavList.Count - 1; i++) {
                        XPathNavigator anchor1 = (XPathNavigator)mAnchorNavList[i];
                        XPathNavigator anchor2 = (XPathNavigator)mAnchorNavList[i + 1];

                        if (image.ComparePosition(anchor1) == XmlNodeOrder.After &&
                                image.ComparePosition(anchor2) == XmlNodeOrder.Before) {
                            string[] idPart = anchor1.GetAttribute("ID", string.Empty).Split('-');
                            if (idPart.Length > 1) {
                                anchor_id = idPart[1];
                                // SuffixImageID must run before the Add below, since it counts
                                // earlier uses of the same anchor id, ignoring case.
                                mImageHash[image_filename] = SuffixImageID(anchor_id);
                                mImageIdList.Add(anchor_id);
                            } else {
                                anchor_id = string.Empty;
                            }
                            break;
                        }
                    }
                }
            }
        }

        private string SuffixImageID(string id) {
            // Get the number of times a certain id has been used.
            int occurences = 0;

            string suffixedId = string.Empty;
            foreach (string mid in mImageIdList) {
                if (string.Compare(id, mid, true) == 0) {
                    occurences++;
                }
            }

            // Make it so that each image has a unique id.
            suffixedId = string.Format("{0}_{1}", id, occurences.ToString());

            return suffixedId;
        }

        /// <summary>
        /// Writes a list of image informations to the preview_images.xml.
        /// </summary>
        /// <param name="xmlPath">The path of the document that they should be relative to.</param>
        /// <returns>Returns true if the file was written.</returns>
        private bool WritePreviewImageXML(string xmlPath) {
            bool fileCreated = false;
            // Applying GetDirectoryName twice puts the list one folder above the document's own,
            // e.g. C:\out\html\doc.xml gives C:\out\preview_images.xml.
            string imageListFilename = Path.Combine(
                FileUtil.GetDirectoryName(FileUtil.GetDirectoryName(xmlPath)),
                "preview_images.xml");

            try {
                XmlDocument xmlDoc = new XmlDocument();

                XmlElement rootElem = xmlDoc.CreateElement("ImageInfos", "urn:SyveTia-Image-Info-Schema");
                rootElem.SetAttribute("version", "1.0");
                rootElem.SetAttribute("xmlns", "urn:SyveTia-Image-Info-Schema");

                foreach (string image in mImageHash.Keys) {
                    string hashId = mImageHash[image].ToString();

                    // Change the image id to correspond with the actual document label.
                    // mImageHash contains a list of image id:s that correspond to the image order in the file,
                    // mImageParagraphLocation contains the labels connected to a certain marker (image order).
                    // Because of this we use the list of image order id's from mImageHash to connect to the
                    // actual label in mImageParagraphLocation.
                    if (mImageParagraphLocation.ContainsValue(hashId)) {
                        // The loop does not stop at a match, so when several labels carry one id
                        // the last one enumerated wins. StringDictionary returns its keys
                        // lower-cased.
                        foreach (DictionaryEntry de in mImageParagraphLocation) {
                            if (de.Value as string == hashId) {
                                hashId = de.Key as string;
                            }
                        }
                    }

                    XmlElement imageElem = xmlDoc.CreateElement("ImageInfo", "urn:SyveTia-Image-Info-Schema");
                    imageElem.SetAttribute("id", hashId);
                    string imagePath = FileUtil.GetAbsoluteFrom(Path.Combine(FileUtil.GetDirectoryName(xmlPath), image), 
                        Environment.CurrentDirectory, 
                        FileAttributes.Directory);
                    Uri xmlUri = new Uri(imageListFilename);
                    Uri imageUri = new Uri(imagePath);
                    string relativeImage = xmlUri.MakeRelativeUri(imageUri).ToString();

                    imageElem.SetAttribute("path", relativeImage);
                    rootElem.AppendChild(imageElem);

                }

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", null, null);
                // XmlDocument requires the declaration to be the first node, so it is appended
                // before the root.
                xmlDoc.AppendChild(xmldecl);

                xmlDoc.AppendChild(rootElem);

                xmlDoc.Save(imageListFilename);
                fileCreated = true;
            } catch (Exception ex) {
                string message = ex.Message;
                string error = ex.Message;
            }

            return fileCreated;
        }
    }
}
