/*
 * Describes an image file, giving its format name, pixel size, resolution, bit depth, grayscale
 * flag and path, and can write that description as one XML element. The path constructor first
 * tries SVG detection for .svg files, then loads the file as a raster image, and when that fails
 * tries SVG detection again whatever the extension. An SVG's size comes from the root element's
 * width and height, or else its viewBox. Static helpers map between ImageFormat values and the
 * names bmp, gif, jpeg, png and tiff; svg has no ImageFormat. Instances have only getters, so they
 * do not change after construction.
 */
namespace SyveTia.Imaging
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Xml;

	using SyveTia.Common;
	using SyveTia.Common.Exceptions;
	using SyveTia.Common.Util;
	using SyveTia.Common.Xml;
	using SyveTia.Common.Xml.Resolver;

	/// <summary>
	/// Class ImageInfo
	/// </summary>
	public class ImageInfo
	{
		/// <summary>
		/// ImagingInfoNameSpace
		/// </summary>
		public static readonly string ImagingInfoNameSpace = "urn:SyveTia-Imaging-Info";
		/// <summary>
		/// BMP
		/// </summary>
		public static readonly string BMP = "bmp";
		/// <summary>
		/// GIF
		/// </summary>
		public static readonly string GIF = "gif";
		/// <summary>
		/// JPEG
		/// </summary>
		public static readonly string JPEG = "jpeg";
		/// <summary>
		/// PNG
		/// </summary>
		public static readonly string PNG = "png";
		/// <summary>
		/// SVG
		/// </summary>
		public static readonly string SVG = "svg";
		/// <summary>
		/// TIFF
		/// </summary>
		public static readonly string TIFF = "tiff";

		/// <summary>
		/// ImageTypeToImageFormat
		/// </summary>
		private static Dictionary<string, ImageFormat> smImageTypeToImageFormat;
		/// <summary>
		/// Initializes static members of the ImageInfo class
		/// </summary>
		static ImageInfo()
		{
			// Lookups ignore case, so "PNG" and "png" both give ImageFormat.Png. SVG is not added
			// because it has no ImageFormat.
			smImageTypeToImageFormat = new Dictionary<string, ImageFormat>(StringComparer.OrdinalIgnoreCase);
			smImageTypeToImageFormat.Add(BMP, ImageFormat.Bmp);
			smImageTypeToImageFormat.Add(GIF, ImageFormat.Gif);
			smImageTypeToImageFormat.Add(JPEG, ImageFormat.Jpeg);
			smImageTypeToImageFormat.Add(PNG, ImageFormat.Png);
			smImageTypeToImageFormat.Add(TIFF, ImageFormat.Tiff);
		}
		/// <summary>
		/// ImageFormatToString
		/// </summary>
		/// <param name="imageFormat">ImageFormat</param>
		/// <returns>Returns string value</returns>
		public static string ImageFormatToString(ImageFormat imageFormat)
		{
			// Formats outside these five, such as Icon, give an empty string.
			string imageFormatAsString = string.Empty;
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				imageFormatAsString = BMP;
			}
			else if (imageFormat.Equals(ImageFormat.Gif))
			{
				imageFormatAsString = GIF;
			}
			else if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				imageFormatAsString = JPEG;
			}
			else if (imageFormat.Equals(ImageFormat.Png))
			{
				imageFormatAsString = PNG;
			}
			else if (imageFormat.Equals(ImageFormat.Tiff))
			{
				imageFormatAsString = TIFF;
			}
			return imageFormatAsString;
		}
		/// <summary>
		/// StringToImageFormat
		/// </summary>
		/// <param name="imageFormatAsString">string</param>
		/// <param name="defaultImageFormat">ImageFormat</param>
		/// <returns>Returns ImageFormat</returns>
		public static ImageFormat StringToImageFormat(string imageFormatAsString, ImageFormat defaultImageFormat)
		{
			// Unknown names, including "svg", return the given default; for example "JPEG" gives
			// ImageFormat.Jpeg. A null name makes ContainsKey throw ArgumentNullException.
			ImageFormat imageFormat = defaultImageFormat;
			if (smImageTypeToImageFormat.ContainsKey(imageFormatAsString))
			{
				imageFormat = smImageTypeToImageFormat[imageFormatAsString];
			}
			return imageFormat;
		}

		/// <summary>
		/// IsSVGImage
		/// </summary>
		/// <param name="imageFilePath">string</param>
		/// <returns>Returns true or false value</returns>
		private static bool IsSVGImage(string imageFilePath)
		{
			// True only when the root element is named svg and at least one of the checks below
			// matches. Any failure to read the file other than OutOfMemoryException gives false.
			bool isSVG = false;
			try
			{
				SyveTia.Common.Xml.XmlInfo xmlInfo = new SyveTia.Common.Xml.XmlInfo(imageFilePath);
				if (string.Compare(xmlInfo.RootElementName, "svg", StringComparison.OrdinalIgnoreCase) == 0)
				{
					if (!isSVG)
					{
						// First check is the SVG namespace URI on the root element.
						if (string.Compare(xmlInfo.NamespaceUri, "http://www.w3.org/2000/svg", StringComparison.OrdinalIgnoreCase) == 0)
						{
							isSVG = true;										// SVG namespace
						}
					}
					if (!isSVG)
					{
						// Next check is the public identifier for the SVG 1.0 or 1.1 DTD.
						if ((string.Compare(xmlInfo.PublicId, "-//W3C//DTD SVG 1.0//EN", StringComparison.OrdinalIgnoreCase) == 0) ||
							(string.Compare(xmlInfo.PublicId, "-//W3C//DTD SVG 1.1//EN", StringComparison.OrdinalIgnoreCase) == 0))		// Or public id
						{
							isSVG = true;										// SVG document type definition (DTD)
						}
					}
					if (!isSVG)
					{
						// Last check is the system identifier for the SVG 1.0 or 1.1 DTD.
						if ((string.Compare(xmlInfo.SystemUri, "http://www.w3.org/TR/2001/REC-SVG-20010904/DTD/svg10.dtd", StringComparison.OrdinalIgnoreCase) == 0) ||
							(string.Compare(xmlInfo.SystemUri, "http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd", StringComparison.OrdinalIgnoreCase) == 0))				// Or system uri
						{
							isSVG = true;										// SVG document type definition (DTD)
						}
					}
				}
			}
			catch (System.OutOfMemoryException)
			{
				throw;
			}
			catch
			{
				// IGNORE
			}
			return isSVG;
		}

		/// <summary>
		/// emptyXmlPath
		/// </summary>
		private static string smEmptyXmlPath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

		/// <summary>
		/// EmptyXmlFileUri
		/// </summary>
		private static Uri smEmptyXmlUri = new Uri(smEmptyXmlPath);

		/// <summary>
		/// ConvertDimensionAsStringToPixels
		/// </summary>
		/// <param name="dimensionAsString">string</param>
		/// <returns>Returns int value</returns>
		private static int ConvertDimensionAsStringToPixels(string dimensionAsString)
		{
			// Returns 0 when the numeric prefix does not parse.
			int dimension = 0;
			string numericPrefix = Units.NumericPrefix(dimensionAsString);
			string unitSuffix = Units.UnitsSuffix(dimensionAsString);
			double numericValue;
			if (TryParse.ParseDouble(numericPrefix, out numericValue))
			{
				// A missing or unknown unit is treated as pixels, and the result is rounded up.
				// For example, "100.2" gives 101; other units are first converted by
				// Units.Convert.
				UnitInfo dimensionUnitInfo = Units.GetUnitInfo(unitSuffix);
				string dimensionUnit = (dimensionUnitInfo != null) ? dimensionUnitInfo.Unit : Unit.PIXEL;
				dimension = (int)Math.Ceiling(Units.Convert(numericValue, dimensionUnit, Unit.PIXEL));
			}
			return dimension;
		}

		/// <summary>
		/// GetSVGWidthHeight
		/// </summary>
		/// <param name="imageFilePath">string</param>
		/// <returns>Returns System.Drawing.Point value</returns>
		private static System.Drawing.Point GetSVGWidthHeight(string imageFilePath)
		{
			// (0, 0) is returned for a missing file, unreadable XML, or a root element with no
			// usable size.
			System.Drawing.Point point = new Point(0, 0);
			if (SyveTia.Common.LongPathIO.FileExists(imageFilePath))
			{
				try
				{
					// pdfFileUri holds the file's absolute URI.
					Uri pdfFileUri = new Uri(System.IO.Path.GetFullPath(imageFilePath));
					// smEmptyXmlUri comes from a field initializer that reads smEmptyXmlPath. This
					// works only because that field is declared first, since static initializers
					// run in text order.
					XmlResolver xmlResolver = new EmptyUrlResolver(smEmptyXmlUri, imageFilePath, pdfFileUri);

					XmlReaderSettings readerSettings = new XmlReaderSettings();
					// Invalid XML characters are not rejected, so loosely written files can still
					// be sized.
					readerSettings.CheckCharacters = false;
					// DTD parsing is enabled so a DOCTYPE does not throw, and its external
					// references go through the resolver above.
					readerSettings.DtdProcessing = DtdProcessing.Parse;
					readerSettings.XmlResolver = xmlResolver;

					using (XmlReader xmlReader = XmlReader.Create(imageFilePath, readerSettings))
					{
						bool done = false;
						// Only the first element, the root, is examined, and the loop ends as soon
						// as it is reached.
						while (!done && xmlReader.Read())
						{
							// <svg xmlns="http://www.w3.org/2000/svg" version="1.1" baseProfile="full" width="500" height="450">
							if (xmlReader.NodeType == XmlNodeType.Element)
							{
								int width = 0, height = 0;
								if (xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
								{
									do
									{
										if (string.Compare(xmlReader.Name, "width", StringComparison.OrdinalIgnoreCase) == 0)
										{
											width = ConvertDimensionAsStringToPixels(xmlReader.Value);
										}
										else if (string.Compare(xmlReader.Name, "height", StringComparison.OrdinalIgnoreCase) == 0)
										{
											height = ConvertDimensionAsStringToPixels(xmlReader.Value);
										}
									} while (xmlReader.MoveToNextAttribute());
								}
								// The viewBox is used only when both values are 0; if just one is
								// set, the other stays 0.
								if ((width == 0) && (height == 0)) // IF NO WIDTH/HEIGHT TRY THE VIEWBOX
								{
									if (xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
									{
										do
										{
											if (string.Compare(xmlReader.Name, "viewBox", StringComparison.OrdinalIgnoreCase) == 0)
											{
												// Spaces and commas both separate values, so "0 0
												// 500 450" and "0,0,500,450" each give four entries.
												string[] viewBoxSplitValues = xmlReader.Value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
												if (viewBoxSplitValues.Length == 4)
												{
													double minX, minY;
													// The third and fourth numbers are taken as width
													// and height and rounded up: "0 0 500 450" gives 500
													// by 450.
													if (TryParse.ParseDouble(viewBoxSplitValues[2], out minX) && TryParse.ParseDouble(viewBoxSplitValues[3], out minY))
													{
														width = (int)Math.Ceiling(minX);
														height = (int)Math.Ceiling(minY);
													}
												}
											}
										} while ((width == 0) && (height == 0) && xmlReader.MoveToNextAttribute());
									}
								}
								point = new System.Drawing.Point(width, height);
								done = true;
							}
						}
						xmlReader.Close();
					}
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
			return point;
		}


		/// <summary>
		/// Format
		/// </summary>
		private string mFormat = string.Empty;
		/// <summary>
		/// Width
		/// </summary>
		private int mWidth;
		/// <summary>
		/// Height
		/// </summary>
		private int mHeight;
		/// <summary>
		/// HorizontalResolution
		/// </summary>
		private float mHorizontalResolution = 96;
		/// <summary>
		/// VerticalResolution
		/// </summary>
		private float mVerticalResolution = 96;
		/// <summary>
		/// BitDepth
		/// </summary>
		private int mBitDepth;
		/// <summary>
		/// Grayscale
		/// </summary>
		private bool mGrayscale;
		/// <summary>
		/// Path
		/// </summary>
		private string mPath = string.Empty;

		/// <summary>
		/// Initializes a new instance of the ImageInfo class
		/// </summary>
		/// <param name="format">string</param>
		/// <param name="width">int</param>
		/// <param name="height">int</param>
		/// <param name="horizontalResolution">float</param>
		/// <param name="verticalResolution">float</param>
		/// <param name="bitDepth">int</param>
		/// <param name="grayscale">bool</param>
		/// <param name="path">string</param>
		public ImageInfo(string format, int width, int height, float horizontalResolution, float verticalResolution, int bitDepth, bool grayscale, string path)
		{
			// Values are stored as given, without checks.
			mFormat = format;
			mWidth = width;
			mHeight = height;
			mHorizontalResolution = horizontalResolution;
			mVerticalResolution = verticalResolution;
			mBitDepth = bitDepth;
			mGrayscale = grayscale;
			mPath = path;
		}
		/// <summary>
		/// Initializes a new instance of the ImageInfo class
		/// </summary>
		/// <param name="image">Image</param>
		/// <param name="imagePath">string</param>
		public ImageInfo(Image image, string imagePath)
		{
			this.InitializeWithImage(image, imagePath);
		}

		/// <summary>
		/// Initializes a new instance of the ImageInfo class
		/// </summary>
		/// <param name="path">string</param>
		public ImageInfo(string path)
		{
			// For a missing file every field keeps its default: empty format and path, zero size
			// and depth, and 96 dpi.
			if (SyveTia.Common.LongPathIO.FileExists(path))
			{
				Image image = null;
				try
				{
					// The extension test comes first, so the XML check runs up front only for .svg
					// files.
					if ((String.Compare(System.IO.Path.GetExtension(path), ".svg", StringComparison.OrdinalIgnoreCase) == 0) && ImageInfo.IsSVGImage(path))
					{
						this.InitializeFromSVG(path);
					}
					// The format is still empty when the SVG branch was not taken, because
					// InitializeFromSVG always sets it.
					if (String.IsNullOrEmpty(mFormat))
					{
						// When the file does not load as an image, SVG detection is tried whatever
						// the extension.
						image = Utility.GetImageFromFile(path);
						if (image != null)
						{
							// An image in a format outside the five known names gets an empty
							// Format, while its other fields are still filled.
							this.InitializeWithImage(image, path);
						}
						else if (ImageInfo.IsSVGImage(path))
						{
							this.InitializeFromSVG(path);
						}
					}
				}
				finally
				{
					// The image is disposed here; InitializeWithImage has copied only plain values
					// from it.
					if (image != null)
					{
						image.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// InitializeWithImage
		/// </summary>
		/// <param name="image">Image</param>
		/// <param name="imagePath">string</param>
		private void InitializeWithImage(Image image, string imagePath)
		{
			// Bit depth comes from the pixel format, so 24-bit RGB gives 24. Grayscale is always
			// false on this path.
			mFormat = ImageInfo.ImageFormatToString(image.RawFormat);
			mWidth = image.Width;
			mHeight = image.Height;
			mHorizontalResolution = image.HorizontalResolution;
			mVerticalResolution = image.VerticalResolution;
			mBitDepth = Image.GetPixelFormatSize(image.PixelFormat);
			mGrayscale = false;
			mPath = imagePath;
		}


		/// <summary>
		/// InitializeFromSVG
		/// </summary>
		/// <param name="path">string</param>
		private void InitializeFromSVG(string path)
		{
			// Size may be 0 by 0 when the file has no usable width, height or viewBox. Resolution
			// is fixed at 96 dpi and depth at 32.
			System.Drawing.Point point = GetSVGWidthHeight(path);
			mFormat = ImageInfo.SVG;
			mWidth = point.X;
			mHeight = point.Y;
			mHorizontalResolution = 96;
			mVerticalResolution = 96;
			mBitDepth = 32;
			mGrayscale = false;
			mPath = path;
		}

		/// <summary>
		/// Format
		/// </summary>
		public string Format
		{
			get { return mFormat; }
		}

		/// <summary>
		/// Width
		/// </summary>
		public int Width
		{
			get { return mWidth; }
		}

		/// <summary>
		/// Height
		/// </summary>
		public int Height
		{
			get { return mHeight; }
		}

		/// <summary>
		/// HorizontalResolution
		/// </summary>
		public float HorizontalResolution
		{
			get { return mHorizontalResolution; }
		}

		/// <summary>
		/// VerticalResolution
		/// </summary>
		public float VerticalResolution
		{
			get { return mVerticalResolution; }
		}

		/// <summary>
		/// BitDepth
		/// </summary>
		public int BitDepth
		{
			get { return mBitDepth; }
		}

		/// <summary>
		/// Grayscale
		/// </summary>
		public bool Grayscale
		{
			get { return mGrayscale; }
		}

		/// <summary>
		/// Path
		/// </summary>
		public string Path
		{
			get { return mPath; }
		}

		/// <summary>
		/// Serialize
		/// </summary>
		/// <param name="xmlTextWriter">XmlTextWriter</param>
		public void Serialize(System.Xml.XmlTextWriter xmlTextWriter)
		{
			// <ImageInfo format="gif" width="101" height="85" bitdepth="8" grayscale="False" path="/Images/Image1.gif"/>
			xmlTextWriter.WriteStartElement(nameof(ImageInfo), ImagingInfoNameSpace);

			// Attributes are written without a namespace; only the element carries
			// ImagingInfoNameSpace.
			xmlTextWriter.WriteStartAttribute("format", string.Empty);
			xmlTextWriter.WriteString(mFormat);
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("width", string.Empty);
			// Integers use the current culture's ToString.
			xmlTextWriter.WriteString(mWidth.ToString());
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("height", string.Empty);
			xmlTextWriter.WriteString(mHeight.ToString());
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("horizontal-resolution", string.Empty);
			// The invariant culture keeps the decimal point a period, so 72.5 is written as "72.5"
			// under any locale.
			xmlTextWriter.WriteString(mHorizontalResolution.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("vertical-resolution", string.Empty);
			xmlTextWriter.WriteString(mVerticalResolution.ToString(System.Globalization.CultureInfo.InvariantCulture));
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("bitdepth", string.Empty);
			xmlTextWriter.WriteString(mBitDepth.ToString());
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("grayscale", string.Empty);
			// Written as "True" or "False".
			xmlTextWriter.WriteString(mGrayscale.ToString());
			xmlTextWriter.WriteEndAttribute();

			xmlTextWriter.WriteStartAttribute("path", string.Empty);
			xmlTextWriter.WriteString(mPath);
			xmlTextWriter.WriteEndAttribute();

			// Only this one element is closed; the caller owns the writer and any flushing.
			xmlTextWriter.WriteEndElement();
		}
	}

}
