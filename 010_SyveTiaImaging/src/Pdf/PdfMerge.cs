/*
 * Merges several PDF files into one output file while keeping their internal links, named
 * destinations and bookmarks working across the combined page numbering. Execute opens a reader
 * for each existing input and registers a numeric prefix such as "1." under its path, its
 * slash-separated path and any reference paths. The readers, prefixes and destination map are
 * instance state shared by the later steps. generateWWLayer then writes a temporary layer document
 * with one page per source page, holding marker images at destinations and link annotations
 * retargeted to absolute pages. mergeWWLayer must run after it: it stamps every source page over
 * its layer page, shifts and nests the bookmarks, and writes the output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.util;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SyveTia.Common;
using SyveTia.Common.Exceptions;
using SyveTia.Common.Logging;
using SyveTia.Imaging.Resources;

namespace SyveTia.Imaging.Pdf
{
	/// <summary>
	/// This contains the logic used to merge PDF files together, including 
	/// normalizing bookmarks, normalizing links, and trying to make the
	/// page numbers all work.
	/// </summary>
	public class PdfMerge
	{
		/// <summary>
		/// Each call uses a new instance, so the maps filled during one merge never carry into
		/// another. Returns true only when the output file exists afterwards.
		/// </summary>
		public static bool Merge(List<PdfMergeInfo> pdfPaths, Dictionary<string, string> baggagePaths, string outputPath)
		{
			PdfMerge merger = new PdfMerge();
			return merger.Execute(pdfPaths, baggagePaths, outputPath);
		}

		private PdfMerge()
		{
			mInputPDFList = new List<PdfMergeInfo>();
			// Keys are file paths compared case-insensitively, so paths differing only in letter
			// case share one reader and one prefix.
			mInputPDFReaders = new Dictionary<string, PdfReader>(StringComparer.OrdinalIgnoreCase);
			mPrefixMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			mLinkMapHash = new Dictionary<string, PdfLinkMap>(StringComparer.OrdinalIgnoreCase);
			mBaggageMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			mDestinationMap = new Dictionary<string, PdfExtendedDestination>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Creates the output folder if needed and removes any old output first, so success can be
		/// judged by whether an output file exists at the end. The temporary layer file is deleted
		/// in every case, including when a step throws.
		/// </summary>
		private bool Execute(List<PdfMergeInfo> pdfPaths, Dictionary<string, string> baggagePaths, string outputPath)
		{
			bool success = false;
			mOutputPath = outputPath;
			mBaggageMap = baggagePaths;
			string tempPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
			try
			{
				string outputDir = FileUtil.GetDirectoryName(mOutputPath);

				if (!LongPathIO.DirectoryExists(outputDir))
				{
					LongPathIO.CreateDirectory(outputDir);
				}

				if (LongPathIO.FileExists(mOutputPath))
				{
					LongPathIO.DeleteFile(mOutputPath);
				}

				if (LongPathIO.DirectoryExists(outputDir))
				{
					// Set up our input paths
					int prefixCounter = 0;
					// Missing inputs are only logged and get no reader or prefix; the counter
					// advances only for files that exist, so with inputs A (missing), B and C the
					// prefixes are "1." for B and "2." for C.
					foreach (PdfMergeInfo pdfInfo in pdfPaths)
					{
						if (LongPathIO.FileExists(pdfInfo.Path))
						{
							PdfReader reader = new PdfReader(pdfInfo.Path);
							// The first readable file's first page gives the starting page size of
							// the layer document.
							if (initialPageSize == null)
							{
								initialPageSize = reader.GetPageSize(1);
							}
							// A repeated path replaces its reader entry with the one opened last,
							// while the prefix checks below keep the prefix from its first
							// occurrence.
							mInputPDFReaders[pdfInfo.Path] = reader;
							prefixCounter++;
							// Create a string that looks something like this to make our destinations unique "1."
							// This is intentionally in this form to match the destination names
							// that get generated with our automation strategy.
							string prefix = prefixCounter.ToString() + ".";

							// We might have identical files passed in with
							// the exact same path, but under the covers we want to
							// still keep the destinations in them separate.  So
							// we have to keep track of the raw link (so Case works right) and 
							// a unix delimited version (so FlowDoc works right).
							// Dictionaries are supposed to do the right thing with
							// identical keys as they won't execute the blocks unless the
							// key is not there, but just to be safe we'll check anyway
							if (!mPrefixMap.ContainsKey(pdfInfo.Path))
							{
								mPrefixMap.Add(pdfInfo.Path, prefix);
							}

							// The same prefix is also registered under the slash-separated form
							// and under each reference path, so links that name this file in any
							// of those forms resolve to it.
							string unix = PdfUtil.MakePdfUnixPath(pdfInfo.Path);
							if (!mPrefixMap.ContainsKey(unix))
							{
								mPrefixMap.Add(unix, prefix);
							}

							if (pdfInfo.ReferencePaths != null)
							{
								foreach (string referencePath in pdfInfo.ReferencePaths)
								{
									if (!mPrefixMap.ContainsKey(referencePath))
									{
										mPrefixMap.Add(referencePath, prefix);
									}
								}
							}
						}
						else
						{
							Log.User.Warn(Messages.PDFFileMissingFormat(pdfInfo.Path));
						}
					}

					//Generate our WW layer
					this.mPDF = new Document();

					// The full list is kept, including paths whose files were missing; the layer
					// passes and the merge look up readers by these paths.
					this.mInputPDFList = pdfPaths;
					generateWWLayer(tempPath);

					// Runs even if the layer step failed; mergeWWLayer then finds no layer file,
					// logs it and writes nothing, leaving success false.
					mergeWWLayer(tempPath);
					if (LongPathIO.FileExists(mOutputPath))
					{
						success = true;
					}
				}
			}
			finally
			{
				if (LongPathIO.FileExists(tempPath))
				{
					LongPathIO.DeleteFile(tempPath);
				}
			}

			return success;
		}

		/// <summary>
		/// Writes the link layer to layerPath in two passes over the inputs. Pass 1 records every
		/// named destination with its page number in the merged document; pass 2 emits one page per
		/// source page, marker images at destinations, and link annotations whose targets are
		/// rewritten using the pass 1 map. On any error the partial layer file is deleted, which
		/// mergeWWLayer treats as no layer.
		/// </summary>
		private void generateWWLayer(string layerPath)
		{
			if (mInputPDFList.Count > 0)
			{
				try
				{
					bool layerFailed = false;
					using (FileStream layerFile = new FileStream(layerPath, FileMode.Create))
					{
						PdfWriter lyrWriter = PdfWriter.GetInstance(mPDF, layerFile);
						// Must come before Open; each later page sets its own size before NewPage.
						mPDF.SetPageSize(initialPageSize);
						mPDF.Open();
						try
						{
							PdfLayer linksLayer = new PdfLayer("Links", lyrWriter);
							// The marker image is a transparent PNG, so it needs no transparent colour.
							iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(Images.NamedDestination);
							// Every marker added below is placed on the optional content layer
							// named "Links".
							img.Layer = linksLayer;

							int currentPageCount = 0;
							// Pass 1 to generate link maps
							foreach (PdfMergeInfo pdfInfo in mInputPDFList)
							{
								PdfReader currentFile = mInputPDFReaders[pdfInfo.Path];
								string currentPrefix = mPrefixMap[pdfInfo.Path];

								currentFile.Appendable = true;
								currentFile.ConsolidateNamedDestinations();
								PdfLinkMap linkMap = new PdfLinkMap(currentFile, new PdfMergeLinkResolver(pdfInfo.ReferencePaths, mPrefixMap, mBaggageMap, mOutputPath));
								ArrayList[] destinations = linkMap.PagedDestinations;
								if (destinations != null && destinations.Length > 0)
								{
									for (int page = 1; page <= currentFile.NumberOfPages; page++)
									{
										ArrayList curList = destinations[page - 1];
										if (curList != null && curList.Count > 0)
										{
											foreach (ArrayList dest in curList)
											{
												string destin = dest[0] as string;
												destin = currentPrefix + destin;
												PdfArray destination = dest[1] as PdfArray;
												// Keys join the file prefix and the destination
												// name, and page numbers are absolute: if the first
												// file has 3 pages, a destination "intro" on page 2
												// of the second file is stored as "2.intro" at page
												// 5. A repeated key overwrites the earlier entry.
												this.mDestinationMap[destin] = new PdfExtendedDestination(currentPageCount + page, PdfLinkMap.GetPdfDestination(destination));
											}
										}
									}
								}

								this.mLinkMapHash[pdfInfo.Path] = linkMap;
								// Running total of pages in earlier files, used as the offset
								// above.
								currentPageCount += currentFile.NumberOfPages;
							}

							int fileNumber = 1;
							currentPageCount = 0;

							// Pass 2 to generate destinations and links
							foreach (PdfMergeInfo pdfInfo in mInputPDFList)
							{
								PdfReader currentFile = mInputPDFReaders[pdfInfo.Path];
								string currentPrefix = mPrefixMap[pdfInfo.Path];

								currentFile.Appendable = true;
								currentFile.ConsolidateNamedDestinations();
								PdfLinkMap linkMap = mLinkMapHash[pdfInfo.Path];
								ArrayList[] destinations = linkMap.PagedDestinations;
								ArrayList[] links = linkMap.PagedLinks;
								for (int pageNum = 1; pageNum <= currentFile.NumberOfPages; pageNum++)
								{
									// Each layer page takes the rotated size of its source page so
									// the content stamped in mergeWWLayer fits it.
									mPDF.SetPageSize(currentFile.GetPageSizeWithRotation(pageNum));

									mPDF.NewPage();

									//  We need something on the page to attach a destination to, so add a
									//  tiny rectangle
									Rectangle placeholder = new Rectangle(0f, 0f, 1f, 1f);
									mPDF.Add(placeholder);

									// Each file's first page gets two markers at the top edge,
									// named "N." and "N.F" for the file's position N in the list,
									// e.g. "2." and "2.F" for the second file, giving whole-file
									// link targets.
									if (pageNum == 1)
									{
										// Add a file level destination
										string localDestination = fileNumber.ToString() + ".";
										string fileDestination = localDestination + "F";

										mPDF.Add(new Chunk(img, 0, mPDF.Top).SetLocalDestination(localDestination));
										mPDF.Add(new Chunk(img, 0, mPDF.Top).SetLocalDestination(fileDestination));
									}

									if (destinations != null && destinations.Length > 0)
									{
										ArrayList curList = destinations[pageNum - 1];
										if (curList != null && curList.Count > 0)
										{
											foreach (ArrayList dest in curList)
											{
												string destin = dest[0] as string;
												destin = currentPrefix + destin;

												PdfArray destination = dest[1] as PdfArray;
												// Indexes 2 and 3 of an explicit destination array
												// hold coordinates, as in a /XYZ array of page,
												// type, left and top; destinations without both get
												// no marker.
												PdfNumber x = destination.Size > 2 ? destination.GetAsNumber(2) : null;
												PdfNumber y = destination.Size > 3 ? destination.GetAsNumber(3) : null;

												if (destin != null && x != null && y != null)
												{
													mPDF.Add(new Chunk(img, x.FloatValue, y.FloatValue).SetLocalDestination(destin));
												}
											}
										}
									}

									if (links != null && links.Length > 0)
									{
										ArrayList curList = links[pageNum - 1];
										// Each link entry holds its rectangle at index 0, then
										// either an action or a page destination at index 1, with
										// the target page within the source file at index 2 in the
										// destination case.
										for (int linkNum = 0; linkNum < curList.Count; linkNum++)
										{
											try
											{
												ArrayList linkInfo = curList[linkNum] as ArrayList;
												if (linkInfo != null && linkInfo.Count > 0)
												{
													PdfRectangle linkRec = linkInfo[0] as PdfRectangle;
													if (linkRec != null)
													{
														if (linkInfo.Count >= 2)
														{
															PdfAction linkAction = linkInfo[1] as PdfAction;
															if (linkAction == null && linkInfo.Count > 2)
															{
																PdfDestination pageDest = linkInfo[1] as PdfDestination;
																// Page targets become absolute by adding the earlier
																// files' page count: page 2 of a file that follows 5
																// pages becomes page 7.
																linkAction = PdfAction.GotoLocalPage(currentPageCount + (int)linkInfo[2], pageDest, lyrWriter);
															}
															else if (linkAction.Contains(PdfName.D))
															{
																string destName = linkAction.GetDirectObject(PdfName.D).ToString();
																// Remove the leading '/' so we can do a lookup
																destName = destName.Remove(0, 1);
																if (mDestinationMap.ContainsKey(destName))
																{
																	PdfExtendedDestination extDest = mDestinationMap[destName];
																	linkAction = PdfAction.GotoLocalPage(extDest.PageNumber, extDest.Destination, lyrWriter);
																}
															}
															if (linkAction != null)
															{
																// A zero-width border leaves the link area invisible
																// on the page.
																PdfBorderDictionary border = new PdfBorderDictionary(0, 1);
																PdfAnnotation annotation = PdfAnnotation.CreateLink(lyrWriter, linkRec.Rectangle, PdfName.Transparency, linkAction);
																annotation.BorderStyle = border;
																lyrWriter.AddAnnotation(annotation);
															}
														}
													}
												}
											}
											catch
											{ // For whatever reason we tried to add a bogus link/action, so just ignore it and keep going
											}
										}
									}
								}
								currentPageCount += currentFile.NumberOfPages;
								fileNumber++;
							}
						}
						catch (System.Exception exc)
						{
							layerFailed = true;
							Log.User.Error(Messages.PDFFileProcessingFailureFormat(layerPath));
							Log.User.Error(WWException.ExceptionChainToString(exc));
						}
						finally
						{
							// Closing the Document writes the layer file. This runs even after an
							// error; a partial layer is then deleted so it is not merged.
							mPDF.Close();
						}
					}
					// Checked only after the using block has closed the stream, so the file can be
					// deleted.
					if (layerFailed && LongPathIO.FileExists(layerPath))
					{
						LongPathIO.DeleteFile(layerPath);
					}
				}
				catch (System.Exception exc)
				{
					Log.User.Error(Messages.PDFFileProcessingFailureFormat(layerPath));
					Log.User.Error(WWException.ExceptionChainToString(exc));
					if (LongPathIO.FileExists(layerPath))
					{
						LongPathIO.DeleteFile(layerPath);
					}
				}
			}
		}

		private class PdfExtendedDestination
		{
			private int mPageNumber;
			private PdfDestination mDestination;

			public PdfExtendedDestination(int pageNumber, PdfDestination destination)
			{
				this.mPageNumber = pageNumber;
				this.mDestination = destination;
			}

			public int PageNumber
			{
				get
				{
					return this.mPageNumber;
				}
			}

			public PdfDestination Destination
			{
				get
				{
					return this.mDestination;
				}
			}
		}

		/// <summary>
		/// Adds bookmarksToAppend toclevel-1 levels below the top, always following the last
		/// bookmark at each level. With toclevel 3 they go into the Kids of the last bookmark
		/// inside the last top-level bookmark's Kids. A level of 1 or less, or an empty list at the
		/// current level, appends them there; a last bookmark without a Kids list gets the appended
		/// list itself as its Kids.
		/// </summary>
		private void AppendBookmarks(List<INullValueDictionary<string, object>> topLevelBookmarks, int toclevel, IList<INullValueDictionary<string, object>> bookmarksToAppend)
		{

			if (topLevelBookmarks.Count == 0)
			{
				topLevelBookmarks.AddRange(bookmarksToAppend);
				return;
			}

			if (toclevel <= 1)
			{
				topLevelBookmarks.AddRange(bookmarksToAppend);
				return;
			}

			// Snatch the last bookmark at the specified level
			//  to transfer our bookmarks children
			INullValueDictionary<string, object> bookmark = topLevelBookmarks[topLevelBookmarks.Count - 1];

			if (bookmark.ContainsKey("Kids") && bookmark["Kids"] is List<INullValueDictionary<string, object>>)
			{
				List<INullValueDictionary<string, object>> children = (List<INullValueDictionary<string, object>>)bookmark["Kids"];

				AppendBookmarks(children, toclevel - 1, bookmarksToAppend);
				return;
			}
			else
			{
				bookmark["Kids"] = bookmarksToAppend;
				return;
			}
		}

		/// <summary>
		/// Uses the layer file as the base document and stamps each source page, in list order,
		/// onto the layer page with the same running number, so the source content sits over the
		/// layer's markers and link annotations. Bookmarks from all files are shifted and nested
		/// into one outline. If any step throws, the partial output is deleted, which makes Execute
		/// report failure.
		/// </summary>
		private void mergeWWLayer(string layerPath)
		{
			if (LongPathIO.FileExists(layerPath))
			{
				try
				{
					PdfReader layerReader = new PdfReader(layerPath);

					using (FileStream fs = new System.IO.FileStream(this.mOutputPath, System.IO.FileMode.Create))
					{
						PdfStamper stamper = new PdfStamper(layerReader, fs);

						List<INullValueDictionary<string, object>> totalBookmarks = new List<INullValueDictionary<string, object>>();

						int total_pages = 0;
						int page = 1;
						int viewerPreferences = 0;

						foreach (PdfMergeInfo pdfInfo in mInputPDFList)
						{
							PdfReader reader = mInputPDFReaders[pdfInfo.Path];
							reader.ConsolidateNamedDestinations();
							IList<INullValueDictionary<string, object>> bookmarks = iTextSharp.text.pdf.SimpleBookmark.GetBookmark(reader);
							if (bookmarks != null)
							{
								if (total_pages != 0)
								{
									// Bookmarks of later files move by the pages before them: with
									// 3 earlier pages, a bookmark to page 1 now points to page 4.
									SimpleBookmark.ShiftPageNumbers(bookmarks, total_pages, null);
								}
								AppendBookmarks(totalBookmarks, pdfInfo.TOCLevel, bookmarks);
							}

							total_pages += reader.NumberOfPages;

							// pageNum counts within the source file while page counts across the
							// whole output.
							for (int pageNum = 1; pageNum <= reader.NumberOfPages; pageNum++, page++)
							{
								PdfContentByte cb = stamper.GetOverContent(page);

								iTextSharp.text.pdf.PdfImportedPage upper = stamper.GetImportedPage(reader, pageNum);

								iTextSharp.text.Rectangle size = reader.GetPageSizeWithRotation(pageNum);
								// The matrices turn rotated source pages to fit the rotated page
								// size; for 90 degrees a source point (x, y) maps to (y, top - x),
								// so the source origin lands on the top-left corner.
								switch (size.Rotation)
								{
									case 90:
										cb.AddTemplate(upper, 0, -1f, 1f, 0, 0, size.Top);
										break;
									case 270:
										cb.AddTemplate(upper, 0, 1f, -1f, 0, size.Right, 0);
										break;
									default:
										cb.AddTemplate(upper, 1f, 0, 0, 1f, 0, 0);
										break;
								}
							}
							// The first file with a nonzero setting other than 64 decides the
							// output's viewer preferences; later files are ignored once one is
							// chosen.
							if (viewerPreferences == 0)
							{
								if (reader.SimpleViewerPreferences != 0)
								{
									if (reader.SimpleViewerPreferences != 64)
									{
										viewerPreferences = reader.SimpleViewerPreferences;
									}
								}
							}
						}
						stamper.ViewerPreferences = viewerPreferences;
						// The outline is set only when some input had bookmarks.
						if (totalBookmarks.Count > 0)
						{
							stamper.Outlines = totalBookmarks;
						}
						stamper.Close();
					}
				}
				catch (System.Exception exc)
				{
					Log.User.Warn(Messages.PDFFileProcessingFailureFormat(this.mOutputPath));
					Log.User.Warn(WWException.ExceptionChainToString(exc));
					if (LongPathIO.FileExists(this.mOutputPath))
					{
						LongPathIO.DeleteFile(this.mOutputPath);
					}
				}
			}
			else
			{
				Log.User.Error(Messages.PDFFileMissingFormat(layerPath));
				Log.User.Error(Messages.PDFFileProcessingFailureFormat(this.mOutputPath));
			}
		}

		// Files to merge, from first to last order
		List<PdfMergeInfo> mInputPDFList;

		// A map of file paths to readers
		Dictionary<string, PdfReader> mInputPDFReaders;

		// File to create
		Document mPDF;
		string mOutputPath;
		/// <summary>
		/// Size of page 1 of the first input file that exists; stays null if none exists.
		/// </summary>
		Rectangle initialPageSize;

		// A map of file paths to destination prefixes
		Dictionary<string, string> mPrefixMap;

		/// <summary>
		/// Link maps built in pass 1, keyed by file path and reused in pass 2.
		/// </summary>
		Dictionary<string, PdfLinkMap> mLinkMapHash;

		/// <summary>
		/// Given to each link resolver; Execute replaces this with the caller's dictionary.
		/// </summary>
		Dictionary<string, string> mBaggageMap;
		/// <summary>
		/// Named destinations keyed by prefix plus name, holding the absolute page in the merged
		/// output.
		/// </summary>
		Dictionary<string, PdfExtendedDestination> mDestinationMap;
	}
}
