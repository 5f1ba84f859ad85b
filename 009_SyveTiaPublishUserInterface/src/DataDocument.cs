using SyveTia.Common.Streams;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace SyveTia.Publish.UserInterface
{
    /// <summary>Encapsulates an arbitrary XML data document contained within a <c>Preferences</c> element.</summary>
    public sealed class DataDocument
    {
        private const string VersionElement = "Version";
        private const string DataElement = "Data";
        private const string PreferencesElement = "Preferences";

        /// <summary>Initializes a new instance of the <see cref="DataDocument"/> class.</summary>
        /// <param name="file">The file containing the data.</param>
        public DataDocument(string file)
        {
            // DTDs are ignored and no resolver is set, so a DOCTYPE or external reference in the
            // file is never fetched while loading.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            // XPathDocument reads the whole file into memory, so the reader can be disposed as
            // soon as loading finishes.
            using (XmlReader reader = XmlReader.Create(file, settings))
            {
                XPathDocument document = new XPathDocument(reader);
                LoadInformation(document);
            }
        }

        /// <summary>Write the specified data to the specified file in the data file format.</summary>
        /// <param name="file">The name of the file to create.</param>
        /// <param name="data">The data that should be stored in this file.</param>
        /// <param name="version">The version of the data contained within the file.</param>
        public static void WriteData(string file, string data, Version version)
        {
            // The string is wrapped as a UTF-8 stream so both overloads share one write path.
            WriteData(file, new StringStream(data, Encoding.UTF8), version);
        }

        /// <summary>Write the specified data to the specified file in the data file format.</summary>
        /// <param name="file">The name of the file to create.</param>
        /// <param name="stream">A stream containing the data to store in this file.</param>
        /// <param name="version">The version of the data contained within the file.</param>
        public static void WriteData(string file, Stream stream, Version version)
        {
            using (XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement(PreferencesElement);

                writer.WriteStartElement(DataElement);
                writer.WriteAttributeString(VersionElement, version.ToString(2));

                // read in the stream and write it back out
                char[] buffer = new char[8192];
                // Disposing the StreamReader also closes the caller's stream, so the stream is
                // consumed and closed by this call.
                using (StreamReader reader = new StreamReader(stream))
                {
                    while (!reader.EndOfStream)
                    {
                        // The last block may hold fewer than 8192 chars, so only count chars are
                        // written.
                        int count = reader.ReadBlock(buffer, 0, buffer.Length);
                        // Chars are copied verbatim with no escaping, so the data must already be
                        // a well-formed XML fragment or the file will not load back.
                        writer.WriteRaw(buffer, 0, count);
                    }
                    reader.Close();
                }

                // The first call closes Data and the second closes Preferences.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
        }

        private void LoadInformation(XPathDocument document)
        {
            XPathNavigator navigator = document.CreateNavigator();

            XPathNavigator node = navigator.SelectSingleNode("/Preferences/Data");
            // Without /Preferences/Data, Version stays null and Data stays empty.
            if (node != null)
            {
                // load the version information
                string s = node.GetAttribute(VersionElement, string.Empty);
                m_Version = new Version(s);

                // load the content
                mContent = node.InnerXml;
            }
        }

        /// <summary>Gets a <see cref="Stream"/> containing the <see cref="Data"/>.</summary>
        /// <value>A <see cref="Stream"/> containing the <see cref="Data"/> held within this data file.</value>
        public Stream Stream
        {
            // Each call returns a new stream, and the caller disposes it.
            get { return new StringStream(mContent, Encoding.UTF8); }
        }

        /// <summary>Gets a <see cref="String"/> containing the contents of the data file.</summary>
        /// <value>A <see cref="String"/> containing the contents of this data file.</value>
        public string Data
        {
            get { return mContent; }
        }

        /// <summary>Gets the version of the xml document contained within the preferences document tag.</summary>
        /// <value>The version of the xml document contained within the preferences document tag.</value>
        public Version Version
        {
            get { return m_Version; }
        }

        private Version m_Version;
        private string mContent = String.Empty;
    }
}
