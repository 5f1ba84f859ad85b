// Stand-in for the Microsoft Word host: the WWDOC_* macros of the wwdoc add-in, reached through
// Application.Run(macroName, arguments...). Each macro does its work on the .docx/.docm package
// itself (styles, custom document properties, condition fields, sub-documents). Macros that need
// Word's page layout or printing (preview images, PostScript, page counts) report failure, as
// they would in a Word whose add-in cannot do them.
// Results use the adapter's pair format (CollectionSerializers): key "\nP\n" value "\nE\n".

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
	public partial class Application
	{
		private const string WordNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
		private const string RelationshipsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";
		private const string OfficeDocumentRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
		private const string StylesRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
		private const string SubDocumentRelationship = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/subDocument";
		private const string CustomPropertiesNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties";

		private readonly Dictionary<string, string> mConfiguration = new Dictionary<string, string>();
		private string mDefaultPrinter = string.Empty;
		private bool mAbort;
		private string mPreProcessDocumentPath;

		/// <summary>
		/// Runs a macro of the loaded add-in by name. An unknown macro throws, as Word does.
		/// </summary>
		public object Run(string MacroName, params object[] Args)
		{
			object[] args = Args ?? new object[0];
			// Word also finds a macro whose name differs in case or is qualified by its module or
			// project (for example "Module.Macro"); here only the exact bare name matches, and any
			// other form throws below.
			switch (MacroName)
			{
				// Set-up and control. The host runs in the caller's process, so it reports no
				// process of its own to watch or end.
				case "WWDOC_GetPID":
					return 0;
				case "WWDOC_GetWord64":
					return Environment.Is64BitProcess;
				case "WWDOC_SetConfiguration":
					ReadPairs(Convert.ToString(args[0]), mConfiguration);
					return true;
				case "WWDOC_SetAbort":
					mAbort = true;
					return null;
				case "WWDOC_GetDefaultPrinter":
					return mDefaultPrinter;
				case "WWDOC_SetDefaultPrinter":
					mDefaultPrinter = Convert.ToString(args[0]);
					return true;

				// Scanning
				case "WWDOC_GetDocumentType":
					return GetDocumentType(Convert.ToString(args[0]));
				case "WWDOC_GetAllSubDocNames":
					return string.Join("\n", GetSubDocumentPaths(Convert.ToString(args[0])).ToArray());
				case "WWDOC_GetInUseParagraphStyles":
					return WritePairs(GetInUseStyles(Convert.ToString(args[0]), "paragraph"));
				case "WWDOC_GetInUseCharacterStyles":
					return WritePairs(GetInUseStyles(Convert.ToString(args[0]), "character"));
				case "WWDOC_GetInUseTableStyles":
					return WritePairs(GetInUseStyles(Convert.ToString(args[0]), "table"));
				case "WWDOC_GetMediaTypes":
					return WritePairs(GetConditions(Convert.ToString(args[0])));
				case "WWDOC_GetCustomDocumentProperties":
					return WritePairs(GetCustomDocumentProperties(Convert.ToString(args[0])));
				case "WWDOC_GetInUseGraphicStyles":
				case "WWDOC_GetInUsePageStyles":
				case "WWDOC_GetInUseMarkerTypes":
					// A package has no graphic styles, page styles or marker types of its own.
					return string.Empty;

				// Preparing the working copy: the copy the adapter made is already a package, so
				// it is kept as it is.
				case "WWDOC_LockExternalReferences":
					return File.Exists(Convert.ToString(args[0]));
				case "WWDOC_WriteBuiltInStyleNames":
					return WriteBuiltInStyleNames(Convert.ToString(args[0]));
				case "WWDOC_BeginPreProcessPhase":
					mPreProcessDocumentPath = Convert.ToString(args[0]);
					return File.Exists(mPreProcessDocumentPath);
				case "WWDOC_SetDocumentProperties":
				case "WWDOC_SetConditions":
				case "WWDOC_RegisterXRefOverrides":
				case "WWDOC_DoXRefOverrides":
				case "WWDOC_DeleteUnusableItems":
				case "WWDOC_UpdateDocument":
					return mPreProcessDocumentPath != null;
				case "WWDOC_EndPreProcessPhase":
					{
						bool ended = mPreProcessDocumentPath != null && File.Exists(mPreProcessDocumentPath);
						if (ended)
							WriteDocumentInfo(mPreProcessDocumentPath);
						mPreProcessDocumentPath = null;
						return ended;
					}

				// Unique paragraph ids, navigation, layout and printing need Word itself.
				case "WWDOC_ContainsUniqueID":
				case "WWDOC_UpdateUniqueIDs":
				case "WWDOC_Navigate":
				case "WWDOC_CreatePreviewImages":
				case "WWDOC_CreatePrintDocument":
				case "WWDOC_CreatePostScriptForImage":
				case "WWDOC_CreatePostScriptForImageByIndex":
				case "WWDOC_GeneratePostScriptForPDF":
				case "WWDOC_GenerateXML":
					return false;
				case "WWDOC_Reanchor":
					return string.Empty;
				case "WWDOC_GetNumberOfPages":
					return 0;
				case "WWDOC_TestDLL":
					return null;
			}
			// Through interop, Word reports a macro it cannot find as a COM error (a
			// COMException), not as MissingMethodException, so a caller that catches only the COM
			// error type will not catch this exception.
			throw new MissingMethodException("Application", MacroName);
		}

		#region Package access

		private static XmlDocument LoadPart(ZipArchive package, string partName)
		{
			ZipArchiveEntry entry = package.GetEntry(partName.TrimStart('/'));
			if (entry == null)
				return null;
			XmlDocument document = new XmlDocument();
			using (Stream stream = entry.Open())
			{
				document.Load(stream);
			}
			return document;
		}

		private static XmlNamespaceManager Namespaces(XmlDocument document)
		{
			XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
			namespaces.AddNamespace("w", WordNamespace);
			namespaces.AddNamespace("rel", RelationshipsNamespace);
			namespaces.AddNamespace("cp", CustomPropertiesNamespace);
			namespaces.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			return namespaces;
		}

		/// <summary>Part name of the main document, from the package relationships.</summary>
		private static string MainPartName(ZipArchive package)
		{
			XmlDocument rels = LoadPart(package, "_rels/.rels");
			XmlNode target = rels == null ? null : rels.SelectSingleNode("/rel:Relationships/rel:Relationship[@Type = '" + OfficeDocumentRelationship + "']/@Target", Namespaces(rels));
			return target == null ? "word/document.xml" : target.Value.TrimStart('/');
		}

		/// <summary>Relationships of a part: id to (type, target as written).</summary>
		private static Dictionary<string, KeyValuePair<string, string>> PartRelationships(ZipArchive package, string partName)
		{
			Dictionary<string, KeyValuePair<string, string>> relationships = new Dictionary<string, KeyValuePair<string, string>>();
			string folder = partName.Contains("/") ? partName.Substring(0, partName.LastIndexOf('/') + 1) : string.Empty;
			XmlDocument rels = LoadPart(package, folder + "_rels/" + partName.Substring(folder.Length) + ".rels");
			if (rels != null)
			{
				foreach (XmlElement relationship in rels.SelectNodes("/rel:Relationships/rel:Relationship", Namespaces(rels)))
				{
					relationships[relationship.GetAttribute("Id")] = new KeyValuePair<string, string>(relationship.GetAttribute("Type"), relationship.GetAttribute("Target"));
				}
			}
			return relationships;
		}

		private static string ResolvePartName(string partName, string target)
		{
			string folder = partName.Contains("/") ? partName.Substring(0, partName.LastIndexOf('/') + 1) : string.Empty;
			return target.StartsWith("/") ? target.TrimStart('/') : folder + target;
		}

		/// <summary>Opens a Word package; other files cannot be read without Word.</summary>
		private static ZipArchive OpenPackage(string documentPath)
		{
			// Word itself opens .doc, .rtf and other formats through its converters; here any
			// extension other than .docx, .docm or .dotm throws NotSupportedException before the
			// file is read.
			if (Document.FormatOf(documentPath) == Document.wdFormatDocument97)
			{
				throw new NotSupportedException(string.Format("'{0}' is not a Word package.", documentPath));
			}
			return ZipFile.OpenRead(documentPath);
		}

		#endregion

		#region Macros

		private static string GetDocumentType(string documentPath)
		{
			// A master document lists its sub-documents and so is a book.
			return GetSubDocumentPaths(documentPath).Count > 0 ? "book" : "normal";
		}

		private static List<string> GetSubDocumentPaths(string documentPath)
		{
			List<string> paths = new List<string>();
			using (ZipArchive package = OpenPackage(documentPath))
			{
				string mainPart = MainPartName(package);
				XmlDocument document = LoadPart(package, mainPart);
				Dictionary<string, KeyValuePair<string, string>> relationships = PartRelationships(package, mainPart);
				foreach (XmlElement subDocument in document.SelectNodes("//w:subDoc", Namespaces(document)))
				{
					KeyValuePair<string, string> relationship;
					if (relationships.TryGetValue(subDocument.GetAttribute("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), out relationship)
						&& relationship.Key == SubDocumentRelationship)
					{
						Uri target = new Uri(new Uri(System.IO.Path.GetFullPath(documentPath)), relationship.Value);
						paths.Add(target.IsFile ? target.LocalPath : target.ToString());
					}
				}
			}
			return paths;
		}

		/// <summary>
		/// Styles of one type that the document uses, by name, each with the name of the style it
		/// is based on (empty for none). Paragraphs without a style use the default paragraph style.
		/// </summary>
		private static Dictionary<string, string> GetInUseStyles(string documentPath, string styleType)
		{
			Dictionary<string, string> styles = new Dictionary<string, string>();
			using (ZipArchive package = OpenPackage(documentPath))
			{
				string mainPart = MainPartName(package);
				XmlDocument document = LoadPart(package, mainPart);
				XmlNamespaceManager namespaces = Namespaces(document);
				XmlDocument stylesPart = null;
				foreach (KeyValuePair<string, string> relationship in PartRelationships(package, mainPart).Values)
				{
					if (relationship.Key == StylesRelationship)
						stylesPart = LoadPart(package, ResolvePartName(mainPart, relationship.Value));
				}
				if (stylesPart == null)
					return styles;

				Dictionary<string, XmlElement> stylesById = new Dictionary<string, XmlElement>();
				XmlElement defaultStyle = null;
				foreach (XmlElement style in stylesPart.SelectNodes("/w:styles/w:style[@w:type = '" + styleType + "']", Namespaces(stylesPart)))
				{
					stylesById[style.GetAttribute("styleId", WordNamespace)] = style;
					if (style.GetAttribute("default", WordNamespace) == "1")
						defaultStyle = style;
				}

				string reference = styleType == "paragraph" ? "w:pPr/w:pStyle" : (styleType == "character" ? "w:rPr/w:rStyle" : "w:tblPr/w:tblStyle");
				string owner = styleType == "paragraph" ? "//w:p" : (styleType == "character" ? "//w:r" : "//w:tbl");
				foreach (XmlElement element in document.SelectNodes(owner, namespaces))
				{
					XmlElement styleReference = element.SelectSingleNode(reference, namespaces) as XmlElement;
					XmlElement style = null;
					if (styleReference != null)
						stylesById.TryGetValue(styleReference.GetAttribute("val", WordNamespace), out style);
					else if (styleType == "paragraph")
						style = defaultStyle;
					if (style != null)
						AddStyle(style, stylesById, styles);
				}
			}
			return styles;
		}

		private static string StyleName(XmlElement style)
		{
			XmlElement name = style.SelectSingleNode("w:name", Namespaces(style.OwnerDocument)) as XmlElement;
			return name != null ? DisplayName(name.GetAttribute("val", WordNamespace)) : style.GetAttribute("styleId", WordNamespace);
		}

		private static void AddStyle(XmlElement style, Dictionary<string, XmlElement> stylesById, Dictionary<string, string> styles)
		{
			string name = StyleName(style);
			if (styles.ContainsKey(name))
				return;
			XmlElement basedOn = style.SelectSingleNode("w:basedOn", Namespaces(style.OwnerDocument)) as XmlElement;
			XmlElement parent = null;
			if (basedOn != null)
				stylesById.TryGetValue(basedOn.GetAttribute("val", WordNamespace), out parent);
			styles[name] = parent != null ? StyleName(parent) : string.Empty;
			if (parent != null)
				AddStyle(parent, stylesById, styles);
		}

		/// <summary>
		/// Conditions are the names that "PRIVATE WWMTS name" fields open; the value "false" says
		/// the condition is not hidden.
		/// </summary>
		private static Dictionary<string, string> GetConditions(string documentPath)
		{
			Dictionary<string, string> conditions = new Dictionary<string, string>();
			using (ZipArchive package = OpenPackage(documentPath))
			{
				XmlDocument document = LoadPart(package, MainPartName(package));
				XmlNamespaceManager namespaces = Namespaces(document);
				foreach (XmlElement paragraph in document.SelectNodes("//w:p", namespaces))
				{
					StringBuilder code = new StringBuilder();
					foreach (XmlElement run in paragraph.SelectNodes(".//w:r", namespaces))
					{
						XmlElement fieldChar = run.SelectSingleNode("w:fldChar", namespaces) as XmlElement;
						if (fieldChar != null && fieldChar.GetAttribute("fldCharType", WordNamespace) == "begin")
						{
							code.Length = 0;
						}
						foreach (XmlNode instruction in run.SelectNodes("w:instrText", namespaces))
						{
							code.Append(instruction.InnerText);
						}
						if (fieldChar != null && fieldChar.GetAttribute("fldCharType", WordNamespace) != "begin")
						{
							string field = code.ToString().Trim();
							if (field.StartsWith("PRIVATE WWMTS ") || field.StartsWith("PRIVATE WWMTS!"))
								conditions[field.Substring(14)] = "false";
							code.Length = 0;
						}
					}
				}
			}
			return conditions;
		}

		/// <summary>Custom document properties (docProps/custom.xml) by name with their values.</summary>
		private static Dictionary<string, string> GetCustomDocumentProperties(string documentPath)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
			using (ZipArchive package = OpenPackage(documentPath))
			{
				XmlDocument custom = LoadPart(package, "docProps/custom.xml");
				if (custom != null)
				{
					foreach (XmlElement property in custom.SelectNodes("/cp:Properties/cp:property", Namespaces(custom)))
					{
						properties[property.GetAttribute("name")] = property.InnerText;
					}
				}
			}
			return properties;
		}

		/// <summary>
		/// Writes doc-info.xml beside the prepared document: the font size (half-points) of the
		/// Normal style, which the conversion uses when the package sets no default size.
		/// </summary>
		private static void WriteDocumentInfo(string documentPath)
		{
			string size = null;
			using (ZipArchive package = OpenPackage(documentPath))
			{
				XmlDocument styles = LoadPart(package, "word/styles.xml");
				if (styles != null)
				{
					XmlNamespaceManager namespaces = Namespaces(styles);
					XmlElement sizeElement = (styles.SelectSingleNode("/w:styles/w:style[@w:type = 'paragraph'][@w:default = '1']/w:rPr/w:sz", namespaces)
						?? styles.SelectSingleNode("/w:styles/w:docDefaults/w:rPrDefault/w:rPr/w:sz", namespaces)) as XmlElement;
					if (sizeElement != null)
						size = sizeElement.GetAttribute("val", WordNamespace);
				}
			}
			XmlDocument info = new XmlDocument();
			XmlElement root = info.CreateElement("wwdi", "DocInfo", "urn:SyveTia-Word-Document-Info-Schema");
			info.AppendChild(root);
			if (!string.IsNullOrEmpty(size))
			{
				XmlElement normalFontSize = info.CreateElement("wwdi", "NormalFontSize", "urn:SyveTia-Word-Document-Info-Schema");
				normalFontSize.SetAttribute("value", size);
				root.AppendChild(normalFontSize);
			}
			info.Save(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(documentPath)), "doc-info.xml"));
		}

		/// <summary>Internal names of Word's built-in styles (English display names derive from them).</summary>
		private static readonly string[] smBuiltInStyleNames = new string[] {
			"Normal", "heading 1", "heading 2", "heading 3", "heading 4", "heading 5", "heading 6", "heading 7", "heading 8", "heading 9",
			"Title", "Subtitle", "caption", "toc 1", "toc 2", "toc 3", "toc 4", "toc 5", "toc 6", "toc 7", "toc 8", "toc 9",
			"index 1", "index 2", "index 3", "index heading", "footnote text", "footnote reference", "endnote text", "endnote reference",
			"header", "footer", "Hyperlink", "FollowedHyperlink", "Table Grid", "List Paragraph", "List Bullet", "List Number",
			"Quote", "Intense Quote", "Strong", "Emphasis", "Default Paragraph Font", "No List", "Normal Table" };

		/// <summary>
		/// The name Word shows for a style: built-in styles are stored under an internal name
		/// ("heading 1") and shown capitalised ("Heading 1"); other styles show their own name.
		/// </summary>
		private static string DisplayName(string name)
		{
			// Only the names in smBuiltInStyleNames count as built-in here. Word has many more
			// built-in styles, such as "index 4" or "table of figures", and shows them
			// capitalised; here those names come back exactly as stored.
			if (Array.IndexOf(smBuiltInStyleNames, name) < 0)
				return name;
			StringBuilder displayName = new StringBuilder();
			foreach (string word in name.Split(' '))
			{
				if (displayName.Length > 0)
					displayName.Append(' ');
				displayName.Append(word == "toc" ? "TOC" : char.ToUpperInvariant(word[0]) + word.Substring(1));
			}
			return displayName.ToString();
		}

		/// <summary>
		/// Writes a package whose styles part lists each built-in style under its internal name
		/// with the alias "E_P_U_B_L_I_S_H_E_R_" + its display name.
		/// </summary>
		private static bool WriteBuiltInStyleNames(string outputPath)
		{
			StringBuilder styles = new StringBuilder();
			styles.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:styles xmlns:w=\"" + WordNamespace + "\">");
			foreach (string name in smBuiltInStyleNames)
			{
				string displayName = DisplayName(name);
				string escapedName = System.Security.SecurityElement.Escape(name);
				styles.Append("<w:style w:styleId=\"" + escapedName.Replace(" ", string.Empty) + "\"><w:name w:val=\"" + escapedName + "\"/>");
				styles.Append("<w:aliases w:val=\"E_P_U_B_L_I_S_H_E_R_" + System.Security.SecurityElement.Escape(displayName) + "\"/></w:style>");
			}
			styles.Append("</w:styles>");

			using (ZipArchive package = ZipFile.Open(outputPath, ZipArchiveMode.Create))
			{
				WriteEntry(package, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/><Override PartName=\"/word/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml\"/></Types>");
				WriteEntry(package, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"" + RelationshipsNamespace + "\"><Relationship Id=\"rId1\" Type=\"" + OfficeDocumentRelationship + "\" Target=\"word/document.xml\"/></Relationships>");
				WriteEntry(package, "word/_rels/document.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"" + RelationshipsNamespace + "\"><Relationship Id=\"rId1\" Type=\"" + StylesRelationship + "\" Target=\"styles.xml\"/></Relationships>");
				WriteEntry(package, "word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:document xmlns:w=\"" + WordNamespace + "\"><w:body><w:p/></w:body></w:document>");
				WriteEntry(package, "word/styles.xml", styles.ToString());
			}
			return true;
		}

		private static void WriteEntry(ZipArchive package, string name, string content)
		{
			using (StreamWriter writer = new StreamWriter(package.CreateEntry(name).Open(), new UTF8Encoding(false)))
			{
				writer.Write(content);
			}
		}

		#endregion

		#region Pair strings

		private static void ReadPairs(string pairs, Dictionary<string, string> dictionary)
		{
			dictionary.Clear();
			foreach (string entry in pairs.Split(new string[] { "\nE\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int separator = entry.IndexOf("\nP\n", StringComparison.Ordinal);
				if (separator >= 0)
				{
					dictionary[entry.Substring(0, separator).Replace("\nN\n", "\n")] = entry.Substring(separator + 3).Replace("\nN\n", "\n");
				}
			}
		}

		private static string WritePairs(Dictionary<string, string> dictionary)
		{
			StringBuilder pairs = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in dictionary)
			{
				pairs.Append(pair.Key.Replace("\n", "\nN\n")).Append("\nP\n").Append(pair.Value.Replace("\n", "\nN\n")).Append("\nE\n");
			}
			return pairs.ToString();
		}

		#endregion
	}
}
