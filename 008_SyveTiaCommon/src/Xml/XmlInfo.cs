/*
 * Holds the root element name, namespace URI and DOCTYPE public and system ids of an XML document.
 * These are either given directly or read by scanning the document only up to its first element.
 * Values that are not found stay String.Empty.
 */
using System;
using System.Xml;
using SyveTia.Common.Logging;

namespace SyveTia.Common.Xml
{
	public class XmlInfo
	{
      protected string     mPublicId          = String.Empty;
      protected string     mSystemUri         = String.Empty;
      protected string     mRootElementName   = String.Empty;
      protected string     mNamespaceUri      = String.Empty;

      /// <summary>
      /// Arguments are stored as given, so a null replaces the String.Empty default.
      /// </summary>
      public XmlInfo(
         string rootElementName,
         string publicId,
         string systemUri,
         string namespaceUri)
      {
         mRootElementName     = rootElementName;
         mPublicId            = publicId;
         mSystemUri           = systemUri;
         mNamespaceUri        = namespaceUri;
      }

      /// <summary>
      /// peek the xml without loading the entire content
      /// </summary>
      /// <param name="uriAsString"></param>
      public XmlInfo(string uriAsString)
      {
         // Peek's result is not kept. A document that can't be read leaves the fields empty, or
         // partly filled if the failure comes after the DOCTYPE.
         Peek(uriAsString);
      }

      public string RootElementName
      {
         get { return mRootElementName; }
      }      

      public string PublicId
      {
         get { return mPublicId; }
      }

      public string SystemUri
      {
         get { return mSystemUri; }
      }

      public string NamespaceUri
      {
         get { return mNamespaceUri; }
      }

      /// <summary>
      /// retrieve just the start information before loading a document
      /// </summary>
      /// <param name="uriAsString"></param>
      private bool Peek(string uriAsString)
      {
        bool peekedXml = false;

        try
        {            
          XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
          // DTDs are parsed so the DOCTYPE node and its ids are available. The null resolver keeps
          // external resources from being fetched, and entity expansion is capped at 1024
          // characters.
          xmlReaderSettings.CheckCharacters = false; 
          xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
          xmlReaderSettings.MaxCharactersFromEntities = 1024;
          xmlReaderSettings.XmlResolver = null;

          using (XmlReader xmlDoc = XmlReader.Create(uriAsString, xmlReaderSettings))
          {
            bool gotElement = false;
            // Stops at the first element, so the rest of the document is never read.
            while (!gotElement && !xmlDoc.EOF && xmlDoc.Read())
            {
              switch (xmlDoc.NodeType)
              {
                case XmlNodeType.DocumentType:

                  // handle any attributes of the document type
                  if (xmlDoc.HasAttributes)
                  {
                    if (xmlDoc.MoveToFirstAttribute())
                    {
                      do
                      {
                        // XmlReader exposes the DOCTYPE public and system ids as attributes named
                        // PUBLIC and SYSTEM.
                        if (string.Compare(xmlDoc.Name, "PUBLIC", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                          mPublicId = xmlDoc.Value;
                        }
                        else if (string.Compare(xmlDoc.Name, "SYSTEM", StringComparison.OrdinalIgnoreCase)  == 0)
                        {
                          mSystemUri = xmlDoc.Value;
                        }
                      }
                      while (xmlDoc.MoveToNextAttribute());
                    }
                  }
                  break;

                case XmlNodeType.Element:
                  mRootElementName = xmlDoc.LocalName;
                  mNamespaceUri = xmlDoc.NamespaceURI;
                  gotElement = true;
                  break;

                default:
                  break;
              }
            }
            xmlDoc.Close();
            peekedXml = gotElement;
          }
        }
        catch (XmlException e)
        {
          if (e.LineNumber > 1 && e.LinePosition > 1)
          {
            for (Exception inner = e; inner != null; inner = inner.InnerException)
            {
              Log.User.Warn(inner.Message);
            }
          }
        }
        catch (Exception e)
        {
          // Other failures, such as a missing file, log each message in the inner-exception chain.
          while (e != null)
          {
            Log.User.Warn(e.Message);
            e = e.InnerException;
          }
        }
        return peekedXml;
      }
	}
}
