// Stand-in for the Microsoft Word host (out-of-process COM server "Word.Application").
// Word is a host program and cannot run here; this plain, in-process replacement provides the
// Application and Document objects the Word adapter creates, implementing the adapter's own interop
// interfaces (_Application, _Document, Documents, AddIns, AddIn, Options). The VBA macros of the
// wwdoc add-in that the adapter runs through Application.Run are in WordHostMacros.cs.
// Only .docx/.docm packages can be read; anything that needs Word's own layout or file
// converters fails as it would with a Word that cannot open the file.
// Built into SyveTia.Tools (see SyveTia.Tools.csproj): `new Application()` there binds to this class.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The Word application: its open documents, add-ins, options and macros.</summary>
	public partial class Application : _Application
	{
		private readonly DocumentList mDocuments;
		private readonly AddInList mAddIns;
		private readonly OptionSet mOptions = new OptionSet();

		public Application()
		{
			mDocuments = new DocumentList(this);
			mAddIns = new AddInList();
		}

		public string Name
		{
			get { return "Microsoft Word"; }
		}

		public Documents Documents
		{
			get { return mDocuments; }
		}

		public AddIns AddIns
		{
			get { return mAddIns; }
		}

		public bool Visible { get; set; }

		public string Version
		{
			get { return "16.0"; }
		}

		/// <summary>Folder of the host program.</summary>
		public string Path
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar); }
		}

		public Options Options
		{
			get { return mOptions; }
		}

		public WdAlertLevel DisplayAlerts { get; set; }

		/// <summary>Closes every open document without saving.</summary>
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			mDocuments.CloseAll();
		}

		public void Activate()
		{
		}
	}

	/// <summary>An open document: a file that the host has opened.</summary>
	public class Document : _Document
	{
		// Word's WdSaveFormat values the adapter compares against.
		internal const int wdFormatDocument97 = 0;
		internal const int wdFormatXMLDocument = 12;
		internal const int wdFormatXMLDocumentMacroEnabled = 13;

		private readonly Application mApplication;
		private readonly DocumentList mOwner;
		private string mFullName;

		internal Document(Application application, DocumentList owner, string fullName)
		{
			mApplication = application;
			mOwner = owner;
			mFullName = System.IO.Path.GetFullPath(fullName);
		}

		public string Name
		{
			get { return System.IO.Path.GetFileName(mFullName); }
		}

		public Application Application
		{
			get { return mApplication; }
		}

		public string Path
		{
			get { return System.IO.Path.GetDirectoryName(mFullName); }
		}

		public string FullName
		{
			get { return mFullName; }
		}

		public int SaveFormat
		{
			get { return FormatOf(mFullName); }
		}

		public bool GrammarChecked { get; set; }

		public bool SpellingChecked { get; set; }

		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			mOwner.Remove(this);
		}

		public void Activate()
		{
		}

		/// <summary>
		/// Writes the document under a new name. Only a package (.docx/.docm) can be written as a
		/// package; converting between Word's file formats needs Word itself.
		/// </summary>
		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
		{
			string target = FileName is string ? System.IO.Path.GetFullPath((string)FileName) : mFullName;
			int format = (FileFormat == null || FileFormat is System.Reflection.Missing) ? FormatOf(target) : Convert.ToInt32(FileFormat);
			if (format != SaveFormat)
			{
				throw new NotSupportedException(string.Format("Cannot convert '{0}' to file format {1}.", mFullName, format));
			}
			if (string.Compare(target, mFullName, StringComparison.Ordinal) != 0)
			{
				File.Copy(mFullName, target, true);
				mFullName = target;
			}
		}

		internal static int FormatOf(string path)
		{
			string extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
			if (extension == ".docx")
				return wdFormatXMLDocument;
			if (extension == ".docm" || extension == ".dotm")
				return wdFormatXMLDocumentMacroEnabled;
			return wdFormatDocument97;
		}
	}

	internal class DocumentList : Documents
	{
		private readonly Application mApplication;
		private readonly List<Document> mDocuments = new List<Document>();

		internal DocumentList(Application application)
		{
			mApplication = application;
		}

		public int Count
		{
			get { return mDocuments.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Document>(mDocuments).GetEnumerator();
		}

		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			string path = Convert.ToString(FileName);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("Word could not find the file.", path);
			}
			Document document = new Document(mApplication, this, path);
			mDocuments.Add(document);
			return document;
		}

		internal void Remove(Document document)
		{
			mDocuments.Remove(document);
		}

		internal void CloseAll()
		{
			mDocuments.Clear();
		}
	}

	internal class AddInEntry : AddIn
	{
		private readonly List<AddInEntry> mOwner;
		private readonly string mFullName;

		internal AddInEntry(List<AddInEntry> owner, string fullName, bool installed)
		{
			mOwner = owner;
			mFullName = System.IO.Path.GetFullPath(fullName);
			Installed = installed;
		}

		public string Name
		{
			get { return System.IO.Path.GetFileName(mFullName); }
		}

		public string Path
		{
			get { return System.IO.Path.GetDirectoryName(mFullName); }
		}

		public bool Installed { get; set; }

		public void Delete()
		{
			mOwner.Remove(this);
		}
	}

	internal class AddInList : AddIns
	{
		private readonly List<AddInEntry> mAddIns = new List<AddInEntry>();

		public IEnumerator GetEnumerator()
		{
			return new List<AddInEntry>(mAddIns).GetEnumerator();
		}

		public AddIn Add(string FileName, ref object Install)
		{
			if (!File.Exists(FileName))
			{
				throw new FileNotFoundException("Word could not find the add-in.", FileName);
			}
			bool install = Install == null || Install is System.Reflection.Missing || Convert.ToBoolean(Install);
			AddInEntry addIn = new AddInEntry(mAddIns, FileName, install);
			mAddIns.Add(addIn);
			return addIn;
		}

		public void Unload(bool RemoveFromList)
		{
			foreach (AddInEntry addIn in mAddIns)
			{
				addIn.Installed = false;
			}
			if (RemoveFromList)
			{
				mAddIns.Clear();
			}
		}
	}

	internal class OptionSet : Options
	{
		public bool Pagination { get; set; }
		public bool UpdateLinksAtOpen { get; set; }
		public bool UpdateFieldsAtPrint { get; set; }
		public bool UpdateLinksAtPrint { get; set; }
		public bool PrintBackground { get; set; }
		public bool BackgroundSave { get; set; }
		public bool CheckSpellingAsYouType { get; set; }
		public bool CheckGrammarAsYouType { get; set; }
		public bool SuggestSpellingCorrections { get; set; }
		public bool CheckGrammarWithSpelling { get; set; }
	}
}
