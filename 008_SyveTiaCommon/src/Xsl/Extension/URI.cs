using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Text;
using SyveTia.Common.Logging;
using SyveTia.Common.Resources;
using SyveTia.Common.Util;
using SyveTia.Common.IO;
using SyveTia.Common.Xml.Resolver;

namespace SyveTia.Common.Xsl.Extension
{
	/// <summary>
	/// Provides support for URI type operations.
	/// </summary>
	public class URI
	{
		public static readonly string NameSpace = "urn:SyveTia-XSLT-Extension-URI";

		static readonly StringReader smEmptyStringReader = new StringReader("<?xml version=\"1.0\" encoding=\"utf-8\" ?><Empty />");
		static readonly XPathDocument smEmptyXPathDocument = new XPathDocument(smEmptyStringReader);
		static readonly XPathNodeIterator smEmptyXPathNodeIterator = smEmptyXPathDocument.CreateNavigator().Select("/*");

		static readonly string ReservedCharacters = ";/?:@&=+$,#";
		static readonly string ControlCharacters = "";
		static readonly string SpaceCharacters = " ";
		static readonly string DelimsCharacters = "<>%\"";
		static readonly string UnwiseCharacters = "{}|\\^[]`";

		static MultiSearchReplaceStrings smEscapeUriCharacters = CreateEscapeMap(ControlCharacters + SpaceCharacters + DelimsCharacters + UnwiseCharacters);
		static MultiSearchReplaceStrings smEscapeDataCharacters = CreateEscapeMap(ReservedCharacters + ControlCharacters + SpaceCharacters + DelimsCharacters + UnwiseCharacters);

		static MultiSearchReplaceStrings CreateEscapeMap(string charactersToEscape)
		{
			MultiSearchReplaceStrings multiSearchReplaceStrings = new MultiSearchReplaceStrings();
			for (int i = 0; i < charactersToEscape.Length; i++)
			{
				char character = charactersToEscape[i];
				string key = character.ToString();
				string value = String.Format("%{0:X2}", Convert.ToInt32(character));
				multiSearchReplaceStrings.Add(new SearchReplaceStringsEntry(key, value));
			}
			return multiSearchReplaceStrings;
		}

		readonly ExtendedUrlResolver mTransformUrlResolver;

		public URI(ExtendedUrlResolver transformUrlResolver)
		{
			mTransformUrlResolver = transformUrlResolver;
		}

		void LogException(string uriAsString, Exception exception)
		{
			Log.User.Warn(Messages.InvalidUriFormatFormat(uriAsString));
			while (exception != null)
			{
				Log.User.Warn(exception.Message);
				exception = exception.InnerException;
			}
		}

		XPathDocument SerializeToXPathDocument(System.Collections.Generic.List<Uri> uris)
		{
			XPathDocument xPathDocument;

			string uniqueTempFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
			using (FileStream fileStream = new FileStream(uniqueTempFilePath, FileMode.Create))
			{
				using (XmlTextWriter xmlTextWriter = new XmlTextWriter(fileStream, Encoding.UTF8))
				{
					xmlTextWriter.WriteStartDocument();
					xmlTextWriter.WriteStartElement("wwuri", "Uris", NameSpace);
					foreach (Uri uri in uris)
					{
						xmlTextWriter.WriteStartElement("wwuri", "Uri", NameSpace);
						xmlTextWriter.WriteStartAttribute("", "value", "");
						xmlTextWriter.WriteString(SanitizeUri(uri.ToString()));
						xmlTextWriter.WriteEndAttribute();
						xmlTextWriter.WriteEndElement();
					}
					xmlTextWriter.WriteEndElement();
					xmlTextWriter.WriteEndDocument();
				}
			}

			using (FileStream fileStream = new FileStream(uniqueTempFilePath, FileMode.Open))
			{
				using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
				{
					xPathDocument = new XPathDocument(streamReader);
				}
			}

			if (LongPathIO.FileExists(uniqueTempFilePath)) LongPathIO.DeleteFile(uniqueTempFilePath);

			return xPathDocument;
		}

		string SanitizeUri(string escapedUri)
		{
			return EscapeUri(Unescape(escapedUri));
		}

		/// <summary>
		/// Determines whether the given uri is a file.
		/// </summary>
		/// <param name="uriAsString">A string uri to check</param>
		/// <returns>boolean</returns>
		public bool IsFile(string uriAsString)
		{
			bool isFile = false;
			if (uriAsString.Length > 0)
			{
				try
				{
					Uri uri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
					if (uri != null)
					{
						isFile = uri.IsFile;
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					LogException(uriAsString, exception);
				}
			}
			return isFile;
		}

		/// <summary>
		/// Converts a string uri to a path.
		/// </summary>
		/// <param name="uriAsString">A string uri to convert</param>
		/// <returns>path</returns>
		public string AsFilePath(string uriAsString)
		{
			string filePath = string.Empty;
			if (uriAsString.Length > 0)
			{
				try
				{
					Uri uri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
					if (uri != null)
					{
						filePath = uri.LocalPath;
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					LogException(uriAsString, exception);
				}
			}
			return filePath;
		}

		/// <summary>
		/// Converts a string uri to an absolute uri.
		/// </summary>
		/// <param name="uriAsString">A partial or full uri to convert</param>
		/// <returns>An absolute uri</returns>
		public string AsURI(string uriAsString)
		{
			string absoluteUri = string.Empty;
			if (uriAsString.Length > 0)
			{
				try
				{
					Uri uri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
					if (uri != null)
					{
						absoluteUri = uri.ToString();
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					LogException(uriAsString, exception);
				}
			}
			return SanitizeUri(absoluteUri);
		}

		/// <summary>
		/// Gets a list of all possible resolved uris for a given input uri.
		/// </summary>
		/// <remarks>
		/// Returns a node set of node documents.
		/// <c>
		/// &lt;wwuri:Uris&gt;
		///		&lt;wwuri:Uri value="file:///C:/Example/bin/example.xml" /&gt;
		/// &lt;/wwuri:Uris&gt;
		/// </c>
		/// </remarks>
		/// <param name="uriAsString">A partial uri to convert</param>
		/// <returns>A node set of the possible resolved uris</returns>
		public XPathNodeIterator PossibleResolvedUris(string uriAsString)
		{
			XPathNodeIterator xPathNodeIterator = null;
			if (uriAsString.Length > 0)
			{
				try
				{
					System.Collections.Generic.List<Uri> resolvedUris = mTransformUrlResolver.PossibleResolvedUris(uriAsString);
					xPathNodeIterator = SerializeToXPathDocument(resolvedUris).CreateNavigator().Select("/");
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					LogException(uriAsString, exception);
				}
			}
			if (xPathNodeIterator == null)
			{
				xPathNodeIterator = smEmptyXPathNodeIterator.Clone();
			}
			return xPathNodeIterator;
		}

		/// <summary>
		/// Makes a given uri relative to another uri given as a controlling uri.
		/// </summary>
		/// <param name="uriAsString">The uri to make relative</param>
		/// <param name="anchorUriAsString">The controlling uri that you are relative to</param>
		/// <returns>A relative uri</returns>
		public string GetRelativeTo(string uriAsString, string anchorUriAsString)
		{
			string relativeUri = string.Empty;
			try
			{
				Uri uri = mTransformUrlResolver.ResolveAbsoluteUri(uriAsString);
				if (uri != null)
				{
					Uri anchorUri = mTransformUrlResolver.ResolveAbsoluteUri(anchorUriAsString);
					if (anchorUri != null)
					{
						relativeUri = anchorUri.MakeRelativeUri(uri).ToString();
					}
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exception)
			{
				LogException(uriAsString, exception);
			}
			return SanitizeUri(relativeUri);
		}

		/// <summary>
		/// Seeks the given uri against an anchor uri.
		/// </summary>
		/// <param name="absoluteUriAsString">The anchor uri</param>
		/// <param name="uriAsString">The uri to resolve against the anchor uri</param>
		/// <returns>An absolute uri</returns>
		public string MakeAbsolute(string absoluteUriAsString, string uriAsString)
		{
			string absoluteUri = string.Empty;
			try
			{
				absoluteUri = (new Uri(new Uri(absoluteUriAsString), uriAsString)).ToString();
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exception)
			{
				LogException(uriAsString, exception);
			}
			return SanitizeUri(absoluteUri);
		}

		/// <summary>
		/// Encodes a uri so that it can be used as a href hyperlink for example.
		/// </summary>
		/// <param name="unescapedUri">Uri to encode</param>
		/// <returns>A uri suitable for using in a href</returns>
		public string EscapeUri(string unescapedUri)
		{
			return smEscapeUriCharacters.ReplaceAll(unescapedUri);
		}

		/// <summary>
		/// Encodes a string so that it can be used as a string in a uri.
		/// </summary>
		/// <param name="unescapedString">String to encode</param>
		/// <returns>An encoded string</returns>
		public string EscapeData(string unescapedString)
		{
			return smEscapeDataCharacters.ReplaceAll(unescapedString);
		}

		/// <summary>
		/// Unencodes an encoded uri so that can it be used locally on disk.
		/// </summary>
		/// <param name="escapedString">Uri to decode</param>
		/// <returns>A decoded uri suitable for local use</returns>
		public string Unescape(string escapedString)
		{
			return Uri.UnescapeDataString(escapedString);
		}
	}
}
