/*
 * Holds one licensing payload (version, active flag, expiration and extension dates, keys text and
 * a message) and converts it to and from an XML Payload document in a fixed namespace. Values come
 * from the five-argument constructor or from Load, whose path overload opens the file and passes a
 * TextReader to the reader overload; Serialize mirrors this for writing. Every load and save locks
 * the static smSyncLock, and because Monitor locks are reentrant the path overloads can call the
 * inner overloads while holding it. Load swallows errors and falls back to reset values, while
 * Serialize lets them propagate.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using SyveTia.Common;

namespace SyveTia.License
{
    public class SyveTiaLicensePayload
    {
        /// <summary>
        /// The XML stores version 1.0 as the bare string "1"; Load and Serialize translate between
        /// that form and System.Version.
        /// </summary>
        private Version mVersion;
        private bool mActive;
        private DateTime mExpirationDate;
        private DateTime mExtensionDate;
        private string mKeys;
        private string mMessage;

        /// <summary>
        /// A missing or unreadable file does not throw; the object keeps the ResetFields values,
        /// with Active false unless the file supplies it.
        /// </summary>
        public SyveTiaLicensePayload(string payloadPath)
        {
            Load(payloadPath);
        }

        public SyveTiaLicensePayload(bool active, DateTime expirationDate, DateTime extensionDate, string keys, string message)
        {
            mVersion = new Version(1, 0);
            mActive = active;
            mExpirationDate = expirationDate;
            mExtensionDate = extensionDate;
            mKeys = keys;
            mMessage = message;
        }

        public Version Version
        {
            get
            {
                return mVersion;
            }
        }

        public bool Active
        {
            get
            {
                return mActive;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                return mExpirationDate;
            }
        }

        public DateTime ExtensionDate
        {
            get
            {
                return mExtensionDate;
            }
        }

        public string Keys
        {
            get
            {
                return mKeys;
            }
        }

        public string Message
        {
            get
            {
                return mMessage;
            }
        }

        /// <summary>
        /// Defaults used before every load and after any failure: version 1.0, local midnight today
        /// for both dates, empty strings; mActive is not touched and keeps whatever value it
        /// already had.
        /// </summary>
        private void ResetFields()
        {
            mVersion = new Version(1, 0);
            mExpirationDate = DateTime.Today;
            mExtensionDate = DateTime.Today;
            mKeys = string.Empty;
            mMessage = string.Empty;
        }

        public void Load(string payloadPath)
        {
            lock (smSyncLock)
            {
                ResetFields();

                if (LongPathIO.FileExists(payloadPath))
                {
                    try
                    {
                        //note that we do not specify the stream encoding here
                        //because XmlReader will determine this and expect us to specify
                        //the a different encoding would cause XmlIOException ("switching encoding not allowed" type error)
                        using (Stream stream = new FileStream(payloadPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        using (TextReader textReader = new StreamReader(stream))
                        {
                            Load(textReader);
                        }
                        return;
                    }
                    catch
                    {
                        // Reached when opening the file fails, such as access denied or a sharing
                        // conflict; parse errors never arrive here because Load(TextReader)
                        // catches its own.
                        ResetFields();
                    }
                }
            }
        }

        public void Load(TextReader textReader)
        {
            lock (smSyncLock)
            {
                ResetFields();

                try
                {
                    using (XmlReader reader = XmlReader.Create(textReader))
                    {
                        XPathDocument document = new XPathDocument(reader);
                        // Only a top-level Payload element in the payload namespace is read; any
                        // other root leaves the reset values without an exception.
                        XPathNodeIterator rootIterator = document.CreateNavigator().SelectChildren(SyveTiaLicensePayloadElements.ElementPayload, SyveTiaLicensePayloadElements.Namespace);
                        if (rootIterator.MoveNext())
                        {
                            XPathNavigator navigator = rootIterator.Current;

                            try
                            {
                                string version = navigator.GetAttribute(SyveTiaLicensePayloadElements.AttributeVersion, string.Empty);

                                if (!string.IsNullOrEmpty(version))
                                {
                                    // Version(string) needs at least major and minor parts, so the
                                    // bare "1" is mapped by hand; "2.1" parses normally, while "x"
                                    // throws, is swallowed by the empty catch, and leaves 1.0
                                    // while the remaining attributes are still read.
                                    if (string.Compare(version, "1", StringComparison.Ordinal) == 0)
                                    {
                                        mVersion = new Version(1, 0);
                                    }
                                    else
                                    {
                                        mVersion = new Version(version);
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // TryParse accepts true or false in any case and writes false into
                            // mActive when the attribute is missing or unparsable.
                            bool.TryParse(navigator.GetAttribute(SyveTiaLicensePayloadElements.AttributeActive, string.Empty), out mActive);
                            // On failure TryParse writes DateTime.MinValue, so a missing or
                            // malformed date replaces the reset value of today; RoundtripKind
                            // keeps the Kind from the "o" text, so a trailing Z gives Utc.
                            DateTime.TryParse(navigator.GetAttribute(SyveTiaLicensePayloadElements.AttributeExpirationDate, string.Empty), null, System.Globalization.DateTimeStyles.RoundtripKind, out mExpirationDate);
                            DateTime.TryParse(navigator.GetAttribute(SyveTiaLicensePayloadElements.AttributeExtensionDate, string.Empty), null, System.Globalization.DateTimeStyles.RoundtripKind, out mExtensionDate);

                            XPathNodeIterator iterator = navigator.SelectChildren(SyveTiaLicensePayloadElements.ElementKeys, SyveTiaLicensePayloadElements.Namespace);
                            if (iterator.MoveNext())
                            {
                                // Cloned so moving to the child leaves the iterator alone; the
                                // first child is normally the text node, and an empty Keys element
                                // has none, leaving mKeys empty.
                                XPathNavigator node = iterator.Current.Clone();
                                if (node.MoveToFirstChild())
                                {
                                    mKeys = node.Value;
                                }
                            }

                            iterator = navigator.SelectChildren(SyveTiaLicensePayloadElements.ElementMessage, SyveTiaLicensePayloadElements.Namespace);
                            if (iterator.MoveNext())
                            {
                                XPathNavigator node = iterator.Current.Clone();
                                if (node.MoveToFirstChild())
                                {
                                    // XML parsing turns each line break in text into "\n", so CRLF
                                    // is restored: a message written as "a\r\nb" reads as "a\nb"
                                    // and is stored as "a\r\nb".
                                    mMessage = node.Value.Replace("\n", "\r\n");
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any XML error discards the values already read in this call, except mActive,
                    // which ResetFields leaves alone.
                    ResetFields();
                }
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file and FileShare.None keeps others out during
        /// the write; unlike Load, errors reach the caller.
        /// </summary>
        public void Serialize(string payloadPath)
        {
            lock (smSyncLock)
            {
                //note that we do not specify the stream encoding here
                //because we specify it when creating the text writer below
                using (Stream stream = new FileStream(payloadPath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (TextWriter textWriter = new StreamWriter(stream, Encoding.UTF8))
                {
                    Serialize(textWriter);
                }
            }
        }

        public void Serialize(TextWriter textWriter)
        {
            lock (smSyncLock)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;

                using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
                {
                    // Attributes are written in forms Load parses back: active as lowercase true
                    // or false for bool.TryParse, and dates in the round-trip "o" format.
                    writer.WriteStartDocument();
                    //root element
                    writer.WriteStartElement(SyveTiaLicensePayloadElements.ElementPayload, SyveTiaLicensePayloadElements.Namespace);

                    string versionString;

                    if ((Version.Major == 1) && (Version.Minor == 0))
                    {
                        versionString = "1";
                    }
                    else
                    {
                        // Writes only major and minor, so version 2.1.5 becomes "2.1"; 1.0 is
                        // written as "1", the inverse of Load's mapping.
                        versionString = Version.ToString(2);
                    }

                    //Licensing Key version
                    writer.WriteAttributeString(SyveTiaLicensePayloadElements.AttributeVersion, versionString);
                    //active
                    writer.WriteAttributeString(SyveTiaLicensePayloadElements.AttributeActive, mActive.ToString().ToLower());
                    //expiration Date
                    writer.WriteAttributeString(SyveTiaLicensePayloadElements.AttributeExpirationDate, ExpirationDate.ToString("o"));
                    //extension Date
                    writer.WriteAttributeString(SyveTiaLicensePayloadElements.AttributeExtensionDate, ExtensionDate.ToString("o"));
                    //keys
                    writer.WriteStartElement(SyveTiaLicensePayloadElements.ElementKeys, SyveTiaLicensePayloadElements.Namespace);
                    writer.WriteString(mKeys);
                    writer.WriteEndElement();
                    //message
                    writer.WriteStartElement(SyveTiaLicensePayloadElements.ElementMessage, SyveTiaLicensePayloadElements.Namespace);
                    // Marks the message's whitespace as significant to XML consumers; the xml
                    // prefix is bound to its reserved namespace, so none is passed.
                    writer.WriteAttributeString("xml", "space", null, "preserve");
                    writer.WriteString(mMessage);
                    writer.WriteEndElement();

                    //close root
                    writer.WriteEndElement();
                    // Closes the document; disposing the XmlWriter flushes it but, with default
                    // settings, leaves the TextWriter open for its owner to close.
                    writer.WriteEndDocument();
                }
            }
        }

        /// <summary>
        /// Static and public, so one lock serialises loads and saves across every instance, and
        /// code outside the class can take the same lock.
        /// </summary>
        public static object smSyncLock = new object();
    }

    internal class SyveTiaLicensePayloadElements
    {
        //namespace
        public static readonly string Namespace = @"urn:SyveTia-Licensing-Payload-Schema";
        //elements
        public static readonly string ElementPayload = @"Payload";
        public static readonly string ElementKeys = @"Keys";
        public static readonly string ElementMessage = @"Message";
        //attributes
        public static readonly string AttributeVersion = @"version";
        public static readonly string AttributeActive = @"active";
        public static readonly string AttributeExpirationDate = @"expirationDate";
        public static readonly string AttributeExtensionDate = @"extensionDate";
    }
}
