/*
 * Describes a plugin package file and installs it into a folder. The constructor opens the file as
 * a zip archive, takes its checksum, and reads format, version and layer from the first Plugin
 * element of its info.xml. Any failure leaves the defaults, so Valid is false. Install extracts
 * the entries whose path begins with plugin and then writes the checksum to a sibling file.
 * UpToDate compares against that file, and Uninstall deletes it along with the folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using SyveTia.Common;

namespace SyveTia.Publish.Core.Project
{
    public class Plugin
    {
		private string mPath;
		private string mChecksum;
		private string mFormat;
		private string mVersion;
		private string mLayer;

		public Plugin( string param_path )
		{
			mPath = param_path;
			mChecksum = string.Empty;
			mFormat = string.Empty;
			// "0.0" doubles as the not-read marker that Valid rejects.
			mVersion = "0.0";
			mLayer = string.Empty;

			UpdateInfo();
		}

		/// <summary>
		/// True only when a checksum was computed and info.xml supplied a non-empty format, a
		/// non-empty layer and a version other than "0.0".
		/// </summary>
		public bool Valid
		{
			get
			{
				bool ret_valid = true;

				if ( string.IsNullOrEmpty( mChecksum ) )
				{
					ret_valid = false;
				}
				if ( string.IsNullOrEmpty( mFormat ) )
				{
					ret_valid = false;
				}
				if ( string.IsNullOrEmpty( mVersion ) ||
					 mVersion == "0.0" )
				{
					ret_valid = false;
				}
				if ( string.IsNullOrEmpty( mLayer ) )
				{
					ret_valid = false;
				}
				return ret_valid;
			}
		}

		public string Path
		{
			get { return mPath; }
		}

		public string Checksum
		{
			get { return mChecksum; }
		}

		public string Format
		{
			get { return mFormat; }
		}

		public string Version
		{
			get { return mVersion; }
		}

		public string Layer
		{
			get { return mLayer; }
		}

		private void UpdateInfo()
		{
			try
			{
				if ( LongPathIO.FileExists( mPath ) )
				{
					mChecksum = FileUtil.Checksum( mPath );
					using ( ZipArchive archive = ZipFile.OpenRead( mPath ) )
					{
						using ( MemoryStream memStream = new MemoryStream( 4096 ) )
						{
							// A missing info.xml makes GetEntry return null, and the catch below
							// then resets every field.
							using ( Stream entryStream = archive.GetEntry( "info.xml" ).Open() )
							{
								byte[] buff = new byte[4096];
								int byteCount = entryStream.Read( buff, 0, buff.Length );
								while ( byteCount > 0 && memStream.Position < memStream.Capacity )
								{
									memStream.Write( buff, 0, byteCount );
									byteCount = entryStream.Read( buff, 0, buff.Length );
								}
							}

							memStream.Position = 0;
							using ( StreamReader reader = new StreamReader( memStream, Encoding.UTF8, true ) )
							{
								XPathDocument xmlDocument = new XPathDocument( reader );
								// Only the first Plugin element under the Info root is read, and
								// absent attributes come back as empty strings.
								XPathNodeIterator pluginNodeIterator = xmlDocument.CreateNavigator().Select( "/Info/Plugin[1]" );
								if ( pluginNodeIterator.MoveNext() )
								{
									mFormat = pluginNodeIterator.Current.GetAttribute( "format", "" );
									mVersion = pluginNodeIterator.Current.GetAttribute( "version", "" );
									mLayer = pluginNodeIterator.Current.GetAttribute( "layer", "" );
								}
							}
						}
					}
				}
			}
			catch
			{
				// Restores the constructor's defaults so a partly read package never counts as
				// valid.
				mChecksum = string.Empty;
				mFormat = string.Empty;
				mVersion = "0.0";
				mLayer = string.Empty;
			}
		}

		public bool UpToDate( string param_target_path )
		{
			bool ret_update = false;
			if ( Valid && LongPathIO.DirectoryExists( param_target_path ) )
			{
				string checksum_path = GetChecksumPath( param_target_path );
				if ( LongPathIO.FileExists( checksum_path ) )
				{
					string old_checksum = string.Empty;
					try
					{
						using ( FileStream inStream = new FileStream( checksum_path, FileMode.Open, FileAccess.Read, FileShare.Read, 4096 ) )
						{
							using ( StreamReader reader = new StreamReader( inStream, Encoding.UTF8, true ) )
							{
								// An empty checksum file makes ReadLine return null. The resulting
								// exception is swallowed, and the empty old value never matches a
								// valid checksum.
								old_checksum = reader.ReadLine().TrimEnd();
							}
						}
					}
					catch ( Exception )
					{
					}

					ret_update = ( Checksum == old_checksum );
				}
			}

			return ret_update;
		}

		public void Install( string param_target_path )
		{
			if ( Valid && LongPathIO.FileExists( mPath ) )
			{
				string entry_head = "plugin";

				using ( ZipArchive archive = ZipFile.OpenRead( mPath ) )
				{
					// Entries with an empty Name are directory entries and are skipped.
					foreach ( ZipArchiveEntry currEntry in from entry in archive.Entries
														   where entry.FullName.StartsWith( entry_head )
														   where !string.IsNullOrEmpty( entry.Name )
														   select entry )
					{
						// Everything up to the first slash is dropped, so on Windows
						// "plugin/bin/a.dll" lands at bin\a.dll under the target folder.
						int split = currEntry.FullName.IndexOf( '/' );
						string target_file = currEntry.FullName.Substring( split + 1 ).Replace( '/', System.IO.Path.DirectorySeparatorChar );
						string output_path = System.IO.Path.Combine( param_target_path, target_file );
						// Entries whose path resolves outside the target folder, for example
						// through .. segments, are not extracted.
						if ( !IsInsideFolder( param_target_path, output_path ) )
						{
							continue;
						}
						try
						{
							// Creates the file's folder. Failures here are ignored, and any real
							// problem shows up in ExtractToFile.
							LongPathIO.CreateDirectory( output_path.Substring( 0, output_path.LastIndexOf( System.IO.Path.DirectorySeparatorChar ) ) );
						}
						catch ( Exception )
						{
						}

						currEntry.ExtractToFile( output_path, /* overwrite existing file*/ true );
					}
				}

				// The checksum is written only after every entry has been extracted, so an
				// exception during extraction leaves no checksum file.
				using ( FileStream checksum_stream = new FileStream( GetChecksumPath( param_target_path ), FileMode.Create, FileAccess.Write, FileShare.None, 4096 ) )
				{
					using ( StreamWriter writer = new StreamWriter( checksum_stream, Encoding.UTF8, /*buffer size*/4096 ) )
					{
						writer.WriteLine( Checksum );
					}
				}
			}
		}

		public void Uninstall( string param_target_path )
		{
			if ( Valid )
			{
				if ( SyveTia.Common.LongPathIO.DirectoryExists( param_target_path ) )
				{
					// Deletes the whole target folder first, then its checksum file, which sits
					// beside the folder rather than inside it.
					FileUtil.DeleteDirectory( param_target_path, true, false );
				}

				string checksum_path = GetChecksumPath( param_target_path );

				if ( LongPathIO.FileExists( checksum_path ) )
				{
					FileUtil.UnsetReadOnly( checksum_path );
					LongPathIO.DeleteFile( checksum_path );
				}
			}
		}

		private static bool IsInsideFolder( string param_base_path, string param_file_path )
		{
			// A trailing separator is added so that a sibling such as C:\out2 does not pass as
			// inside C:\out, and the comparison ignores case.
			string full_base = System.IO.Path.GetFullPath( string.IsNullOrEmpty( param_base_path ) ? "." : param_base_path );
			if ( !full_base.EndsWith( System.IO.Path.DirectorySeparatorChar.ToString() ) )
			{
				full_base += System.IO.Path.DirectorySeparatorChar;
			}
			string full_file = System.IO.Path.GetFullPath( param_file_path );
			return full_file.StartsWith( full_base, StringComparison.OrdinalIgnoreCase );
		}

		public static string GetChecksumPath( string param_plugin_path )
		{
			// Appends the suffix to the path as given, so "out/myplugin" becomes
			// "out/myplugin.checksum".
			return param_plugin_path + CHECKSUM;
		}

		public static readonly string EXTENSION = ".weplugin";

		public static readonly string CHECKSUM = ".checksum";
	}
}
