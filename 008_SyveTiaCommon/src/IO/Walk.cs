/*
 * Walks a directory tree depth first, reporting each directory's files before descending into its
 * subdirectories. A directory rejected by the filter loses only its own callback; its contents are
 * still walked and filtered. A missing root throws DirectoryNotFoundException.
 */
using System.IO;

namespace SyveTia.Common.IO
{
	public class Walk
	{
		#region Construction
		public delegate void FileTraversedEventHandler (string filePath);
		public delegate void DirectoryTraversedEventHandler (string directoryPath);
		#endregion

		#region Properties
		public static void Traverse (
			string path,
			IWalkFilter walkFilter,
			FileTraversedEventHandler fileTraversed,
			DirectoryTraversedEventHandler directoryTraversed
		)
		{
			if (LongPathIO.DirectoryExists (path)) {
				foreach (string filePath in LongPathIO.GetFiles (path)) {
					if (walkFilter.AllowFile (filePath)) {
						fileTraversed (filePath);
					}
				}
				foreach (string directoryPath in LongPathIO.GetDirectories (path)) {
					if (walkFilter.AllowDirectory (directoryPath)) {
						directoryTraversed (directoryPath);
					}
					Walk.Traverse (directoryPath, walkFilter, fileTraversed, directoryTraversed);
				}
			} else {
				throw new DirectoryNotFoundException (path);
			}
		}
		#endregion
	}
}
