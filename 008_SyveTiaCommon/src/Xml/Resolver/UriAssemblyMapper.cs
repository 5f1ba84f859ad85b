using System;
using System.Collections.Generic;
using System.Reflection;

using SyveTia.Common.IO.Path;
using SyveTia.Common.Util;

namespace SyveTia.Common.Xml.Resolver
{
	/// <summary>
	/// Summary description for UriAssemblyMapper.
	/// </summary>
	public class UriAssemblyMapper : IUriMapper
	{
		/// <summary>
		/// Custom scheme for URIs that name a CLR namespace; the path part is looked up in the
		/// namespace dictionary and mapped to the file of the assembly declaring it.
		/// </summary>
		public static readonly string AssemblyScheme = "wwassembly";

		/// <summary>
		/// Number of app-domain assemblies already scanned; a rescan happens only when the domain
		/// holds more assemblies than this.
		/// </summary>
		static int smAssemblyCount = 0;
		/// <summary>
		/// Dictionary of namespaces to assembly file names.
		/// </summary>
		/// <remarks>
		/// The namespace portion matches the CLR namespace, ie
		/// <example>
		/// 	<code>SyveTia.WebHelpCSH30.Xml.Resolver</code>
		/// </example>
		/// </remarks>
		static Dictionary<string, Uri> smAssemblyDictionary;

		private IUriMapper mBaseUriMapper;

		static UriAssemblyMapper()
		{
			smAssemblyDictionary = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
			UpdateAssemblyDictionary();
		}

		private static void UpdateAssemblyDictionary()
		{
			// list all the assemblies in this app domain
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			// Assemblies are never unloaded from the domain, so a larger count is the only sign
			// that new ones arrived; every assembly is rescanned, and the ContainsKey check keeps
			// existing entries.
			if (assemblies.Length > smAssemblyCount)
			{
				foreach (Assembly assembly in assemblies)
				{
					try
					{
						// Skipped are compiled XSLT query assemblies and in-memory or dynamic
						// assemblies with no file on disk, since neither can be mapped to a local
						// path.
						if (!assembly.FullName.StartsWith("System.Xml.Xsl.CompiledQuery.") &&
							!string.IsNullOrEmpty(assembly.Location) &&
							LongPathIO.FileExists(assembly.Location))
						{
							// get each type declared in each assembly...
							foreach (Type type in assembly.GetTypes())
							{
								// save off the type's namespace and the 
								// assembly filepath (using the Uri class because
								// the real assembly names contain invalid filename
								// chars (ie the comma in the version number)
								if (!string.IsNullOrEmpty(type.Namespace) && !smAssemblyDictionary.ContainsKey(type.Namespace))
								{
									// The first assembly seen for a namespace wins; later
									// assemblies declaring the same namespace never replace it.
									smAssemblyDictionary[type.Namespace] = new Uri(assembly.Location);
								}
							}
						}
					}
					catch (Exception)
					{
					}
				}
				// Any assembly whose GetTypes threw is still counted, so it is not retried until
				// another assembly loads.
				smAssemblyCount = assemblies.Length;
			}
		}

		/// <summary>
		/// Constructor. Use to create a Uri map resolver that maps wwassemblys to filenames.
		/// </summary>
		/// <param name="baseUriMapper">
		/// base resolver to fall back to for those schemes not handled by this component
		/// </param>
		public UriAssemblyMapper(IUriMapper baseUriMapper)
		{
			// A null base mapper is allowed; every lookup then ends with this mapper's own result.
			mBaseUriMapper = baseUriMapper;
			// Rescanned per instance so assemblies loaded after the static constructor ran are
			// visible.
			UpdateAssemblyDictionary();
		}

		#region IUriMapper Members

		/// <summary>
		/// Returns the URI's that match mapping strings passed in. This is used
		/// to get the Uri mapping without creating a XmlReader or XmlResolver
		/// </summary>
		/// <param name="uriToMapAsString">
		/// An uri string to get the possible mapped URIs for
		/// </param>
		/// <returns>
		/// The mapped to Uri if it was mapped, others null. The Uri can
		/// either be an assembly or a file uri for a file on disk.
		/// </returns>
		public List<Uri> PossibleMappedUris(string uriToMapAsString)
		{
			List<Uri> mappedUris = new List<Uri>();

			// This mapper's own result comes first, so callers trying the list in order prefer the
			// assembly file.
			Uri possibleUri = MapUri(uriToMapAsString);
			if (possibleUri != null)
			{
				mappedUris.Add(possibleUri);
			}

			//
			// get all the base uri maps and add them
			//
			if (mBaseUriMapper != null)
			{
				List<Uri> possibleBaseUris = mBaseUriMapper.PossibleMappedUris(uriToMapAsString);
				if (possibleBaseUris.Count > 0)
				{
					foreach (Uri possibleBaseUri in possibleBaseUris)
					{
						// Duplicates are removed by Uri equality, so the same target from both
						// mappers appears once.
						if (!mappedUris.Contains(possibleBaseUri))
						{
							mappedUris.Add(possibleBaseUri);
						}
					}
				}
			}

			return mappedUris;
		}

		/// <summary>
		/// Returns the URI that matches mapping strings passed in. This is used
		/// to get the Uri mapping without creating a XmlReader or XmlResolver
		/// </summary>
		/// <param name="uriToMapAsString">
		/// An uri string to get the mapped URI for
		/// </param>
		/// <returns>
		/// The mapped to Uri. The Uri can either be an assembly or a file uri
		/// for a file on disk.
		/// </returns>
		public Uri MapUri(string uriToMapAsString)
		{
			Uri mappedUri = null;

			//
			// make sure it is an uri
			//
			if (UriInfo.UriSchemeExpression.IsMatch(uriToMapAsString))
			{
				try
				{
					//
					// check if it's the assembly scheme
					//
					Uri uri = new Uri(uriToMapAsString);
					if (string.Compare(uri.Scheme, UriAssemblyMapper.AssemblyScheme, StringComparison.Ordinal) == 0)
					{
						//
						// the authority needs to specify namespaces
						// loaded into the main thread's appdomain
						//
						UpdateAssemblyDictionary();
						if (smAssemblyDictionary.ContainsKey(uri.PathAndQuery))
						{
							mappedUri = smAssemblyDictionary[uri.PathAndQuery];
						}
					}
				}
				catch (UriFormatException)
				{
					// just ignore it
				}
			}

			// ask mBaseUriMapper if it has something registered...
			if ((mappedUri == null) && (mBaseUriMapper != null))
			{
				// Reached for non-URIs, other schemes, malformed URIs and unknown namespaces
				// alike.
				mappedUri = mBaseUriMapper.MapUri(uriToMapAsString);
			}

			return mappedUri;
		}

		#endregion // IUriMapper Members

	}
}
