/*
 * Holds the output options that pick and configure a serializer, defaulting to XML 1.0 in UTF-8
 * without indentation. Some properties normalize their values: OmitXmlDeclaration is forced on for
 * html, text and fragment output, and empty doctype identifiers become null. ToXmlWriterSettings
 * copies the options into a System.Xml XmlWriterSettings.
 */
using System;
using System.Text;

namespace SyveTia.Common.Xml
{
	/// <summary>
	/// Settings that control how output is serialized.
	/// </summary>
	public class TransmuterSettings
	{
		public enum MethodEnum
		{
			html,
			text,
			xml,
			xhtml,
			fragment
		};

		MethodEnum mMethod;		// xml, html, text, xhtml, fragment
		string mVersion; // nominally "1.0"
		System.Text.Encoding mEncoding;
		bool mIndent;
		bool mOmitXmlDeclaration;
		bool mStandalone;
		string mDocTypePublic;
		string mDocTypeSystem;
		string mTextHandlingNamespaceUri;

		public TransmuterSettings()
		{
			mMethod = MethodEnum.xml;
			mVersion = "1.0";
			// The replacement fallbacks turn anything UTF-8 cannot encode or decode, such as a
			// lone surrogate, into a question mark instead of throwing.
			mEncoding = Encoding.GetEncoding("utf-8", new EncoderReplacementFallback("?"), new DecoderReplacementFallback("?"));
			mIndent = false;
			mOmitXmlDeclaration = false;
			mStandalone = false;
			mDocTypePublic = null;
			mDocTypeSystem = null;
			mTextHandlingNamespaceUri = null;
		}

		public MethodEnum Method
		{
			get { return mMethod; }
			set { mMethod = value; }
		}
		public string Version
		{
			get { return mVersion; }
			set { mVersion = value; }
		}
		public System.Text.Encoding Encoding
		{
			get { return mEncoding; }
			set { mEncoding = value; }
		}
		public bool Indent
		{
			get { return mIndent; }
			set { mIndent = value; }
		}
		public bool OmitXmlDeclaration
		{
			get
			{
				// The stored flag only counts for xml and xhtml; with Method set to html and the
				// flag set to false, this still returns true.
				bool omit = mOmitXmlDeclaration;
				switch (mMethod)
				{
					case MethodEnum.html:
						omit = true;
						break;
					case MethodEnum.text:
						omit = true;
						break;
					case MethodEnum.fragment:
						omit = true;
						break;
				}
				return omit;
			}
			set { mOmitXmlDeclaration = value; }
		}
		public bool Standalone
		{
			get { return mStandalone; }
			set { mStandalone = value; }
		}
		public string DocTypePublic
		{
			get { return mDocTypePublic; }
			set
			{
				mDocTypePublic = value;
				// An empty identifier is kept as null, so readers need only a null test to know
				// that no doctype part was given.
				if (String.IsNullOrEmpty(mDocTypePublic))
				{
					mDocTypePublic = null;
				}
			}
		}
		public string DocTypeSystem
		{
			get { return mDocTypeSystem; }
			set
			{
				mDocTypeSystem = value;
				if (String.IsNullOrEmpty(mDocTypeSystem))
				{
					mDocTypeSystem = null;
				}
			}
		}
		public string TextHandlingNamespaceUri
		{
			get { return mTextHandlingNamespaceUri; }
			set { mTextHandlingNamespaceUri = value; }
		}
		public System.Xml.XmlWriterSettings ToXmlWriterSettings()
		{
			System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
			xmlWriterSettings.Encoding = Encoding.GetEncoding(mEncoding.WebName, mEncoding.EncoderFallback, mEncoding.DecoderFallback);
			xmlWriterSettings.Indent = this.Indent;
			xmlWriterSettings.OmitXmlDeclaration = this.OmitXmlDeclaration;
			// With character checking off, characters that are invalid in XML reach the encoder
			// rather than making the writer throw.
			xmlWriterSettings.CheckCharacters = false;
			// Only fragment changes the conformance level; every other method keeps the
			// XmlWriterSettings default.
			switch (mMethod)
			{
				case MethodEnum.fragment:
					xmlWriterSettings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
					break;

				case MethodEnum.html:
					break;

				case MethodEnum.text:
					break;

				case MethodEnum.xml:
					break;

				case MethodEnum.xhtml:
					break;
			}
			return xmlWriterSettings;
		}
	}
}
