/*
 * Drives Ghostscript through Pelagon.GhostScript.CallGSDll to turn PostScript into a raster image
 * or a PDF, and to merge several inputs into one PDF. Each public method makes sure the target
 * folder exists and deletes any old target. It then builds a gs-style argument list with the
 * shared font options, makes the call, and copies the result to the target when the two paths
 * differ. A finally block removes the temporary copies it made. Any input or output path longer
 * than 190 characters is replaced by a unique temp file path before it reaches Ghostscript. The
 * font search option is built once from FontInfo.FontPathList in a per-thread StringBuilder and
 * then kept for the whole process.
 */
namespace SyveTia.Imaging
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.IO;
	using System.Drawing.Imaging;
	using Pelagon;
	using SyveTia.Common;
	using SyveTia.Common.IO.Path;
	using SyveTia.Common.Util;


	/// <summary>
	/// Class GhostScript
	/// </summary>
	public class GhostScript
	{
		/// <summary>
		/// GhostScriptsFontsDirectoryPath
		/// </summary>
		private static readonly string GhostScriptsFontsDirectoryPath = AppConfig.GetProgramRelativeFullPath("GhostScriptFontsDirectoryPath", @"..\Helpers\gs\fonts");

		/// <summary>
		/// Buffer
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smBuffer;
		/// <summary>
		/// GetBuffer
		/// </summary>
		/// <returns>Returns StringBuilder</returns>
		private static StringBuilder GetBuffer()
		{
			// The field is [ThreadStatic], so each thread has its own buffer. A field initializer
			// would set it only on the first thread, so the buffer is created lazily here on each
			// thread's first call.
			if (smBuffer == null)
			{
				// 1024 is only the starting capacity; the builder grows as paths are appended.
				smBuffer = new StringBuilder(1024);
			}
			return smBuffer;
		}


		/// <summary>
		/// FontPathListOption
		/// </summary>
		private static string smFontPathListOption = null;

		/// <summary>
		/// FontPathListOption
		/// </summary>
		private static string FontPathListOption
		{
			get
			{
				// The cache is a plain static, so FontInfo.FontPathList is read only on the first
				// call. An empty list yields an empty string, which is non-null and so is also
				// cached.
				if (smFontPathListOption == null)
				{
					StringBuilder buffer = GetBuffer();
					// The buffer is reused on each thread, so its length is cleared before any
					// appending.
					buffer.Length = 0;
					foreach (string path in FontInfo.FontPathList)
					{
						// Paths are joined with semicolons and no trailing separator: "a" and "b"
						// become "a;b".
						if (buffer.Length > 0)
						{
							buffer.Append(";");
						}
						buffer.Append(path);
					}
					smFontPathListOption = buffer.ToString();
				}
				return smFontPathListOption;
			}
		}

		/// <summary>
		/// GetOutputDevice
		/// </summary>
		/// <param name="imageFormat">ImageFormat</param>
		/// <param name="bitdepth">int</param>
		/// <param name="grayscale">bool</param>
		/// <param name="transparent">bool</param>
		/// <returns>Returns string value</returns>
		private static string GetOutputDevice(ImageFormat imageFormat, int bitdepth, bool grayscale, bool transparent)
		{
			// png256 is the result for any format not matched below, TIFF for example.
			string outputDevice = "png256";
			// For BMP the transparent flag is ignored. Grayscale wins at every depth except 1 and
			// 2, and unlisted depths such as 16 fall back to bmp16m.
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				switch (bitdepth)
				{
					case 1:
						outputDevice = "bmpmono";
						break;
					case 2:
						outputDevice = "bmpgray";
						break;
					case 4:
						outputDevice = grayscale ? "bmpgray" : "bmp16";
						break;
					case 8:
						outputDevice = grayscale ? "bmpgray" : "bmp256";
						break;
					case 24:
						outputDevice = grayscale ? "bmpgray" : "bmp16m";
						break;
					case 32:
						outputDevice = grayscale ? "bmpgray" : "bmp32b";
						break;
					default:
						outputDevice = grayscale ? "bmpgray" : "bmp16m";
						break;
				}
			}
			else if (imageFormat.Equals(ImageFormat.Gif))
			{
				// GIF output is rendered as PNG, and the Transform step in RasterizePostScript
				// later rewrites it. Transparency overrides depth and grayscale, and depths above
				// 8 fall back to png256.
				if (transparent)
				{
					outputDevice = "pngalpha";
				}
				else
				{
					switch (bitdepth)
					{
						case 1:
							outputDevice = "pngmono";
							break;
						case 2:
							outputDevice = "pnggray";
							break;
						case 4:
							outputDevice = grayscale ? "pnggray" : "png16";
							break;
						case 8:
							outputDevice = grayscale ? "pnggray" : "png256";
							break;
						default:
							outputDevice = grayscale ? "pnggray" : "png256";
							break;
					}
				}
			}
			else if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				// JPEG output is rendered as 24-bit colour or gray PNG. Bit depth and transparency
				// are ignored here and handled by the later Transform step.
				outputDevice = grayscale ? "pnggray" : "png16m";
			}
			else if (imageFormat.Equals(ImageFormat.Png))
			{
				// Worked case: PNG at depth 32, not transparent, gives pngalpha, or pnggray when
				// grayscale is set. Transparent at any depth gives pngalpha.
				if (transparent)
				{
					outputDevice = "pngalpha";
				}
				else
				{
					switch (bitdepth)
					{
						case 1:
							outputDevice = "pngmono";
							break;
						case 2:
							outputDevice = "pnggray";
							break;
						case 4:
							outputDevice = grayscale ? "pnggray" : "png16";
							break;
						case 8:
							outputDevice = grayscale ? "pnggray" : "png256";
							break;
						case 24:
							outputDevice = grayscale ? "pnggray" : "png16m";
							break;
						case 32:
							outputDevice = grayscale ? "pnggray" : "pngalpha";
							break;
						default:
							outputDevice = grayscale ? "pnggray" : "png16m";
							break;
					}
				}
			}
			return outputDevice;
		}

		/// <summary>
		/// RasterizePostScript
		/// </summary>
		/// <param name="postScriptFilePath">string</param>
		/// <param name="watermark">bool</param>
		/// <param name="renderHorizontalDPI">int</param>
		/// <param name="renderVerticalDPI">int</param>
		/// <param name="renderWidth">int</param>
		/// <param name="renderHeight">int</param>
		/// <param name="targetImageFormat">ImageFormat</param>
		/// <param name="targetImageColorDepth">int</param>
		/// <param name="targetImageGrayscale">bool</param>
		/// <param name="targetImageTransparent">bool</param>
		/// <param name="targetImageInterlaced">bool</param>
		/// <param name="targetImageQuality">int</param>
		/// <param name="targetFilePath">string</param>
		/// <returns>Returns true or false value</returns>
		public static bool RasterizePostScript(string postScriptFilePath, bool watermark, int renderHorizontalDPI, int renderVerticalDPI, int renderWidth, int renderHeight, ImageFormat targetImageFormat, int targetImageColorDepth, bool targetImageGrayscale, bool targetImageTransparent, bool targetImageInterlaced, int targetImageQuality, string targetFilePath)
		{
			// Stays false when the source file does not exist. Exceptions from the steps below are
			// not caught; they propagate once the finally block has cleaned up.
			bool success = false;
			// An empty string means nothing was created yet, so the finally block skips cleanup
			// for any step that never ran.
			string workingPostScriptFileName = string.Empty;
			string resultFileName = string.Empty;
			try
			{
				string device = GetOutputDevice(targetImageFormat, targetImageColorDepth, targetImageGrayscale, targetImageTransparent);

				string targetDirectoryPath = FileUtil.GetDirectoryName(targetFilePath);
				if (!LongPathIO.DirectoryExists(targetDirectoryPath))
				{
					LongPathIO.CreateDirectory(targetDirectoryPath);
				}
				// The old target is deleted before the source is checked, so a missing source
				// still leaves no target behind.
				if (LongPathIO.FileExists(targetFilePath))
				{
					LongPathIO.DeleteFile(targetFilePath);
				}
				if (LongPathIO.FileExists(postScriptFilePath))
				{
					// A source path over 190 characters is copied to a unique temp path, and
					// Ghostscript reads that copy; the finally block deletes it.
					if (postScriptFilePath.Length > 190)
					{
						workingPostScriptFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
						LongPathIO.CopyFile(postScriptFilePath, workingPostScriptFileName, true);
					}
					else
					{
						workingPostScriptFileName = postScriptFilePath;
					}

					// Unlike the PDF methods, raster output always goes to a temp file, which is
					// then copied over the target.
					resultFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

					List<string> args = new List<string>();
					// The first element stands in the program-name position of a gs command line.
					// Options come next, and the input file is added last so that every option
					// applies to it.
					args.Add("gs");
					args.Add(String.Format("-I{0}", GhostScriptsFontsDirectoryPath));									// Ghostscript option
					args.Add("-q");                    // Ghostscript option            // Command line option
					args.Add("-dSAFER");               // Ghostscript option
					args.Add(String.Format("-sFONTPATH={0}", FontPathListOption));
					args.Add("-sSUBSTFONT=ArialMT");
					// ADVANCED OPTIONS
					args.Add("-dNOPAUSE");    // Command line option
					if (watermark)
					{
						args.Add("-dDOWATERMARK");        // ORIGRIN IW-program.ps // Command line option
					}
					args.Add("-dDOINTERPOLATE");		// IMAGE IW-program.ps
					args.Add("-dTextAlphaBits=4");		// Ghostscript option
					args.Add("-dGraphicsAlphaBits=4");	// Ghostscript option
					// These are passed as PostScript definitions with the value 1 or 0.
					args.Add(String.Format("-dtransparent={0}", (targetImageTransparent ? "1" : "0")));		// MISC IW-program.ps
					args.Add(String.Format("-dinterlaced={0}", (targetImageInterlaced ? "1" : "0")));		// MISC IW-program.ps
					// -r sets the resolution in dpi and -g sets the page size in device pixels;
					// for example, -r96x96 with -g800x600 gives an 800 by 600 pixel page.
					args.Add(String.Format("-r{0}x{1}", renderHorizontalDPI, renderVerticalDPI));				// Ghostscript option
					args.Add(String.Format("-g{0}x{1}", renderWidth, renderHeight));										// Ghostscript option
					args.Add(String.Format("-sDEVICE={0}", device));										// Ghostscript option
					// Ghostscript writes to the temp result path, not to the target directly.
					args.Add(String.Format("-sOutputFile={0}", resultFileName));								// Ghostscript option // DEVICE OUTPUT // FILENAME.EXT
					args.Add(workingPostScriptFileName);	// .PS // Ghostscript option
					Pelagon.GhostScript.CallGSDll(args.ToArray());
					args = null;

					// The rendered file replaces the target here; the temp result is removed in
					// finally.
					if ((resultFileName != targetFilePath))
					{
						LongPathIO.CopyFile(resultFileName, targetFilePath, true);
					}
					// GIF and JPEG targets, and any depth of 8 or less, go through
					// Utility.Transform. It reads and rewrites targetFilePath in place with the
					// requested format, quality, size, horizontal resolution and depth, and its
					// result is returned. For example, PNG at 8 bits is transformed and PNG at 24
					// bits is not.
					if (targetImageFormat.Equals(ImageFormat.Gif) || targetImageFormat.Equals(ImageFormat.Jpeg) || (targetImageColorDepth <= 8))
					{
						success = Utility.Transform(targetFilePath, targetImageFormat, targetImageQuality, renderWidth, renderHeight, targetFilePath, renderHorizontalDPI, targetImageColorDepth);
					}
					else
					{
						// Otherwise success only means that the copied target file exists.
						success = LongPathIO.FileExists(targetFilePath);
					}
				}
			}
			finally
			{
				// Only a temp copy is deleted. When the working name equals the caller's path it
				// is the caller's own file and is left in place.
				if (workingPostScriptFileName.Length > 0)
				{
					if (workingPostScriptFileName != postScriptFilePath)
					{
						if (LongPathIO.FileExists(workingPostScriptFileName))
						{
							try
							{
								LongPathIO.DeleteFile(workingPostScriptFileName);
							}
							catch (System.OutOfMemoryException)
							{
								// OutOfMemoryException is rethrown; any other delete error is
								// swallowed, so a failed cleanup does not change the result.
								throw;
							}
							catch
							{
								// IGNORE
							}
						}
					}
				}
				// The temp result is removed the same way, only when it is not the caller's
				// target.
				if (resultFileName.Length > 0)
				{
					if (resultFileName != targetFilePath)
					{
						if (LongPathIO.FileExists(resultFileName))
						{
							try
							{
								LongPathIO.DeleteFile(resultFileName);
							}
							catch (System.OutOfMemoryException)
							{
								throw;
							}
							catch
							{
								// IGNORE
							}
						}
					}
				}
			}
			return success;
		}

		/// <summary>
		/// PostScriptToPDF
		/// </summary>
		/// <param name="postScriptFilePath">string</param>
		/// <param name="watermark">bool</param>
		/// <param name="pdfJobSettings">string</param>
		/// <param name="pdfFilePath">string</param>
		/// <returns>Returns true or false value</returns>
		public static bool PostScriptToPDF(string postScriptFilePath, bool watermark, string pdfJobSettings, string pdfFilePath)
		{
			// Set true once the call and any copy return without an exception; the PDF's existence
			// is not checked.
			bool success = false;
			string workingPostScriptFileName = string.Empty;
			string resultFileName = string.Empty;
			try
			{
				string pdfDirectoryPath = FileUtil.GetDirectoryName(pdfFilePath);
				if (!LongPathIO.DirectoryExists(pdfDirectoryPath))
				{
					LongPathIO.CreateDirectory(pdfDirectoryPath);
				}
				if (LongPathIO.FileExists(pdfFilePath))
				{
					LongPathIO.DeleteFile(pdfFilePath);
				}
				// A missing source returns false, with the old PDF already deleted.
				if (LongPathIO.FileExists(postScriptFilePath))
				{
					if (postScriptFilePath.Length > 190)
					{
						workingPostScriptFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
						LongPathIO.CopyFile(postScriptFilePath, workingPostScriptFileName, true);
					}
					else
					{
						workingPostScriptFileName = postScriptFilePath;
					}

					// The PDF is written straight to pdfFilePath unless that path exceeds 190
					// characters. In that case a temp file is written and copied over afterwards.
					if (pdfFilePath.Length > 190)
					{
						resultFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
					}
					else
					{
						resultFileName = pdfFilePath;
					}

					List<string> args = new List<string>();
					args.Add("gs");
					args.Add(String.Format("-I{0}", GhostScriptsFontsDirectoryPath));   // Ghostscript option
					args.Add("-q");    // Ghostscript option	 
					// ADVANCED OPTIONS
					args.Add("-dNOPAUSE");    // Command line option
					if (watermark)
					{
						args.Add("-dDOWATERMARK");  // ORIGRIN IW-program.ps // Command line option
					}
					args.Add("-sDEVICE=pdfwrite");  // Ghostscript option
					// Settings match case-insensitively: "screen" and "ebook" map to themselves,
					// "print" to /printer, and "press" to /prepress. Anything else, including null
					// or "printer", gets /default.
					if (string.Compare(pdfJobSettings, "screen", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/screen");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "ebook", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/ebook");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "print", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/printer");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "press", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/prepress");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else
					{
						args.Add("-dPDFSETTINGS=/default");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					// Each page is rotated on its own rather than the whole document following one
					// orientation.
					args.Add("-dAutoRotatePages=/PageByPage");  // Ghostscript option: /All,PageByPage
					args.Add(String.Format("-sFONTPATH={0}", FontPathListOption)); // Ghostscript option
					args.Add("-sSUBSTFONT=ArialMT");
					args.Add(String.Format("-sOutputFile={0}", resultFileName));    // Ghostscript option
					args.Add(workingPostScriptFileName);    // Ghostscript option
					Pelagon.GhostScript.CallGSDll(args.ToArray());
					args = null;

					// The copy happens only when a temp output was used because the target path is
					// long.
					if ((resultFileName != pdfFilePath))
					{
						LongPathIO.CopyFile(resultFileName, pdfFilePath, true);
					}
					success = true;
				}
			}
			finally
			{
				// Cleanup works as in RasterizePostScript: only copies that differ from the
				// caller's paths are deleted, and delete errors other than OutOfMemoryException
				// are ignored.
				if (workingPostScriptFileName.Length > 0)
				{
					if (workingPostScriptFileName != postScriptFilePath)
					{
						if (LongPathIO.FileExists(workingPostScriptFileName))
						{
							try
							{
								LongPathIO.DeleteFile(workingPostScriptFileName);
							}
							catch (System.OutOfMemoryException)
							{
								throw;
							}
							catch
							{
								// IGNORE
							}
						}
					}
				}
				// A temp PDF exists only in the long-path case, and it is deleted after its copy.
				if (resultFileName.Length > 0)
				{
					if (resultFileName != pdfFilePath)
					{
						if (LongPathIO.FileExists(resultFileName))
						{
							try
							{
								LongPathIO.DeleteFile(resultFileName);
							}
							catch (System.OutOfMemoryException)
							{
								throw;
							}
							catch
							{
								// IGNORE
							}
						}
					}
				}
			}

			return success;
		}

		/// <summary>
		/// MergeToPDF
		/// </summary>
		/// <param name="sourceFilesToMerge">List of strings List<string></param>
		/// <param name="watermark">bool</param>
		/// <param name="pdfJobSettings">string</param>
		/// <param name="targetFilePath">string</param>
		/// <returns>Returns true or false</returns>
		public static bool MergeToPDF(List<string> sourceFilesToMerge, bool watermark, string pdfJobSettings, string targetFilePath)
		{
			bool success = false;
			string resultFileName = string.Empty;
			// Collects the temp copies of long source paths, since each of several inputs may need
			// one.
			List<string> tempFilesToDelete = new List<string>();
			try
			{
				// An empty list returns false without touching the target or calling Ghostscript.
				if (sourceFilesToMerge.Count > 0)
				{
					string targetDirectoryPath = FileUtil.GetDirectoryName(targetFilePath);
					if (!LongPathIO.DirectoryExists(targetDirectoryPath))
					{
						LongPathIO.CreateDirectory(targetDirectoryPath);
					}
					if (LongPathIO.FileExists(targetFilePath))
					{
						LongPathIO.DeleteFile(targetFilePath);
					}

					List<string> args = new List<string>();
					args.Add("gs");
					args.Add(String.Format("-I{0}", GhostScriptsFontsDirectoryPath));	// Ghostscript option
					args.Add("-q");    // Ghostscript option	 
					// ADVANCED OPTIONS
					args.Add("-dNOPAUSE");    // Command line option
					if (watermark)
					{
						args.Add("-dDOWATERMARK");  // ORIGRIN IW-program.ps // Command line option
					}
					args.Add("-sDEVICE=pdfwrite");  // Ghostscript option
					// Same case-insensitive mapping as PostScriptToPDF: "print" to /printer,
					// "press" to /prepress, and unmatched values to /default.
					if (string.Compare(pdfJobSettings, "screen", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/screen");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "ebook", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/ebook");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "print", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/printer");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else if (string.Compare(pdfJobSettings, "press", StringComparison.OrdinalIgnoreCase) == 0)
					{
						args.Add("-dPDFSETTINGS=/prepress");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					else
					{
						args.Add("-dPDFSETTINGS=/default");  // Ghostscript option: screen,ebook,printer,prepress,default
					}
					args.Add("-dAutoRotatePages=/PageByPage");  // Ghostscript option: /All,PageByPage

					// The output goes straight to the target unless its path exceeds 190
					// characters.
					if (targetFilePath.Length > 190)
					{
						resultFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
					}
					else
					{
						resultFileName = targetFilePath;
					}

					args.Add(String.Format("-sFONTPATH={0}", FontPathListOption)); // Ghostscript option
					args.Add("-sSUBSTFONT=ArialMT");
					// The output option is placed before the input entries so that it covers every
					// merged file.
					args.Add(String.Format("-sOUTPUTFILE={0}", resultFileName));    // Ghostscript option
					// Inputs are added in list order, which sets the page order of the merged PDF.
					foreach (string sourceFilePath in sourceFilesToMerge)
					{
						string workingFileName = string.Empty;
						if (sourceFilePath.Length > 190)
						{
							workingFileName = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
							// The copy is recorded right away, so finally deletes it even if a
							// later step throws.
							LongPathIO.CopyFile(sourceFilePath, workingFileName, true);
							tempFilesToDelete.Add(workingFileName);
						}
						else
						{
							workingFileName = sourceFilePath;
						}
						// Each input is wrapped in pdfmark NamespacePush and NamespacePop, giving
						// each file its own pdfmark name scope. Two sources therefore append six
						// elements.
						args.Add("-c [/NamespacePush pdfmark");
						args.Add("-f " + workingFileName);
						args.Add("-c [/NamespacePop pdfmark");
					}
					Pelagon.GhostScript.CallGSDll(args.ToArray());
					args = null;

					if ((resultFileName != targetFilePath))
					{
						LongPathIO.CopyFile(resultFileName, targetFilePath, true);
					}

					// True means the call and copy finished without an exception; the output is
					// not inspected.
					success = true;
				}
			}
			finally
			{
				// Temp copies are deleted without an existence check, and failures other than
				// OutOfMemoryException are ignored.
				if (tempFilesToDelete.Count > 0)
				{
					foreach (string tempFilePath in tempFilesToDelete)
					{
						try
						{
							LongPathIO.DeleteFile(tempFilePath);
						}
						catch (System.OutOfMemoryException)
						{
							throw;
						}
						catch
						{
							// IGNORE
						}
					}
				}
				// A temp PDF is removed only when it is not the target itself.
				if (resultFileName.Length > 0)
				{
					if (resultFileName != targetFilePath)
					{
						if (LongPathIO.FileExists(resultFileName))
						{
							try
							{
								LongPathIO.DeleteFile(resultFileName);
							}
							catch (System.OutOfMemoryException)
							{
								throw;
							}
							catch
							{
								// IGNORE
							}
						}
					}
				}
			}
			return success;
		}
	}
}
