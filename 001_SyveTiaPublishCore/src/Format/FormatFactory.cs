/*
 * Finds and loads format definitions from an ordered list of registered libraries, with an
 * optional base factory as a fallback. A definition path, a URI mapper and the set of format infos
 * are each looked up in this factory's own libraries in registration order first, and only then in
 * the base factory. Create then reads the definition file into a Format. A parse failure becomes a
 * Format that carries the failure messages instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common.Util;
using SyveTia.Common.Xml.Resolver;
using SyveTia.Publish.Core.Resources;

using WWCommon = SyveTia.Common;

namespace SyveTia.Publish.Core.Format
{
	public class FormatFactory : IFormatFactory
	{
		public FormatFactory()
		{
			mBaseFormatFactory = null;
			mLibraries = new List<FormatLibraryInfo>();
		}

		/// <summary>
		/// The base factory is searched only after this factory's own libraries, so its libraries
		/// act as defaults.
		/// </summary>
		public FormatFactory(FormatFactory baseFormatFactory)
		{
			mBaseFormatFactory = baseFormatFactory;
			mLibraries = new List<FormatLibraryInfo>();
		}

		/// <summary>
		/// Returns the path from the first library that answers with a non-null path. If none does,
		/// the base factory is searched, and that search recurses up the chain; the result is null
		/// when nothing matches.
		/// </summary>
		private string GetFormatDefinitionPath(FormatInfo formatInfo)
		{
			string definitionPath = null;
			foreach (FormatLibraryInfo library in mLibraries)
			{
				definitionPath = ((IFormatLibraryInfo)library).GetFormatDefinitionPath(formatInfo);
				if (definitionPath != null)
				{
					break;
				}
			}

			if (definitionPath == null && mBaseFormatFactory != null)
			{
				definitionPath = mBaseFormatFactory.GetFormatDefinitionPath(formatInfo);
			}

			return definitionPath;
		}

		/// <summary>
		/// Registering the same type and path twice has no effect, and the path match ignores case,
		/// so "C:\Lib" and "c:\lib" count as one library.
		/// </summary>
		public void RegisterLibrary(FormatType formatType, string path)
		{
			if (!ContainsLibrary(formatType, path))
			{
				FormatLibraryInfo library = new FormatLibraryInfo(path, formatType);
				mLibraries.Add(library);
			}
		}

		private bool ContainsLibrary(FormatType formatType, string path)
		{
			return GetLibraryIndex(formatType, path) >= 0;
		}

		/// <summary>
		/// Returns the position of the entry, or -1 when no entry has this type and path.
		/// </summary>
		private int GetLibraryIndex(FormatType formatType, string path)
		{
			for (int i = 0; i < mLibraries.Count; i++)
			{
				FormatLibraryInfo library = mLibraries[i];
				if (library.LibraryType == formatType &&
					String.Compare(library.LibraryPath, path, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return i;
				}
			}

			return -1;
		}

		public void UnregisterLibrary(FormatType formatType, string formatLibraryPath)
		{
			int libraryIndex = GetLibraryIndex(formatType, formatLibraryPath);
			if (libraryIndex >= 0)
			{
				mLibraries.RemoveAt(libraryIndex);
			}
		}

		public IFormatInfoCollection GetFormatInfoCollection()
		{
			// Because a name already in storage is skipped, entries gathered earlier win, and a
			// format in this factory hides a base format stored under the same key.
			FormatInfoCollection storage = new FormatInfoCollection();
			GetFormatInfoCollection(storage);

			if (mBaseFormatFactory != null)
			{
				// Get formats for the base factory
				mBaseFormatFactory.GetFormatInfoCollection(storage);
			}
			return storage;
		}

		private void GetFormatInfoCollection(FormatInfoCollection storage)
		{
			foreach (FormatLibraryInfo library in mLibraries)
			{
				foreach (FormatInfo info in ((IFormatLibraryInfo)library).GetFormatInfoCollection())
				{
					if (!storage.ContainsKey(info.Name))
					{
						storage.Add(info);
					}
				}
			}
		}

		/// <summary>
		/// Builds the base mapper first, either from the base factory or, at the root of the chain,
		/// as a new scheme mapper. The first library that returns a mapper for this format wins;
		/// otherwise the base mapper is used as it is.
		/// </summary>
		internal virtual IUriMapper CreateUriMapper(FormatInfo formatInfo)
		{
			IUriMapper uriMapper = null;
			IUriMapper baseUriMapper;
			if (mBaseFormatFactory != null)
			{
				baseUriMapper = mBaseFormatFactory.CreateUriMapper(formatInfo);
			}
			else
			{
				UriSchemeMapper schemeMapper = new UriSchemeMapper(null);
				List<Uri> baseUris = new List<Uri>();
				// register wwhelper
				baseUris.Add(new Uri(WWCommon.PathWithCaching.Combine(HelpersDirectoryPath, "dummy.component")));
				schemeMapper.RegisterSchemeBaseUris("wwhelper", baseUris);

				// register wwadapter
				baseUris = new List<Uri>();
				baseUris.Add(new Uri(WWCommon.PathWithCaching.Combine(SyveTia.Tools.ToolFactory.AdaptersDirectoryPath, "dummy.component")));
				schemeMapper.RegisterSchemeBaseUris("wwadapter", baseUris);

				UriAssemblyMapper assemblyMapper = new UriAssemblyMapper(schemeMapper);

				baseUriMapper = assemblyMapper;
			}

			foreach (FormatLibraryInfo library in mLibraries)
			{
				uriMapper = ((IFormatLibraryInfo)library).CreateUriMapper(formatInfo, baseUriMapper);
				if (uriMapper != null)
				{
					break;
				}
			}

			if (uriMapper == null)
			{
				uriMapper = baseUriMapper;
			}

			return uriMapper;
		}

		public IFormat Create(FormatInfo formatInfo)
		{
			Format format = null;

			string definitionPath = GetFormatDefinitionPath(formatInfo);
			// Returns null when no library knows the format, when the path is relative, or when
			// the file is missing.
			if (definitionPath != null && Path.IsPathRooted(definitionPath) && WWCommon.LongPathIO.FileExists(definitionPath))
			{
				IUriMapper uriMapper = CreateUriMapper(formatInfo);

				try
				{
					using (FileStream fs = new FileStream(definitionPath, FileMode.Open, FileAccess.Read,
						FileShare.Read, 8192))
					{
						using (TextReader reader = new StreamReader(fs))
						{
							format = new Format(definitionPath, formatInfo, uriMapper);
							format.Read(reader);
						}
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception ex)
				{
					// The messages run from the outermost exception inward, so if A wraps B the
					// list is the file message, then A's message, then B's.
					List<string> failureMessages = new List<string>();
					failureMessages.Add(ErrorStrings.FormatFileParseFailedFormat(definitionPath));

					Exception curEx = ex;
					while (curEx != null)
					{
						failureMessages.Add(curEx.Message);
						curEx = curEx.InnerException;
					}

					format = new Format(definitionPath, failureMessages, formatInfo, uriMapper);
				}
			}

			return format;
		}

		private FormatFactory mBaseFormatFactory;
		private List<FormatLibraryInfo> mLibraries;
		/// <summary>
		/// Taken from the "HelpersDirectoryPath" setting, falling back to the helpers folder name
		/// under "..". It is resolved once, when the class is first used.
		/// </summary>
		public static readonly string HelpersDirectoryPath = AppConfig.GetProgramRelativeFullPath("HelpersDirectoryPath",
			Path.Combine("..", FormatLibraryInfo.HelpersDirectoryName));
	}
}
