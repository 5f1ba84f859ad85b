/*
 * Converts platform directory separators in a path to forward slashes, so one file can be matched
 * under either form.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SyveTia.Common.Logging;

namespace SyveTia.Imaging.Pdf
{
	internal class PdfUtil
	{
		#region Path Normalization Functions

		internal static string MakePdfUnixPath(string path)
		{
			return path.Replace(Path.DirectorySeparatorChar, '/');
		}

		#endregion
	}
}
