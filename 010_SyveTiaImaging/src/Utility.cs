using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using SyveTia.Common;
using SyveTia.Imaging.ImageManipulation;

namespace SyveTia.Imaging
{
	/// <summary>
	/// Utility methods for imaging.
	/// </summary>
	public class Utility
	{
		/// <summary>
		/// Finds the image codec information using a specified image format.
		/// </summary>
		/// <param name="imageFormat">The image format.</param>
		/// <returns>The image codec information, or null if no encoder matches.</returns>
		public static ImageCodecInfo FindImageCodecInfo(ImageFormat imageFormat)
		{
			ImageCodecInfo imageCodecInfo = null;

			ImageCodecInfo[] imageCodecInfos = ImageCodecInfo.GetImageEncoders();
			for (int i = 0; i < imageCodecInfos.Length; i++)
			{
				// Encoders are matched by format GUID, and the first match wins.
				if (imageCodecInfos[i].FormatID.Equals(imageFormat.Guid))
				{
					imageCodecInfo = imageCodecInfos[i];
					break;
				}
			}

			return imageCodecInfo;
		}

		/// <summary>
		/// Gets an image from file path.
		/// </summary>
		/// <param name="imageFilePath">The image file path.</param>
		/// <returns>The image.</returns>
		public static Image GetImageFromFile(string imageFilePath)
		{
			Image image = null;

			try
			{
				// Only OutOfMemoryException is caught, which GDI+ raises for unreadable image
				// data; a missing file or any other error still throws.
				image = Image.FromFile(imageFilePath);
			}
			catch (System.OutOfMemoryException)
			{
			}

			return image;
		}

		/// <summary>
		/// Transforms an input image according to specified properties and save as output image.
		/// </summary>
		/// <param name="inputImageFilePath">The input image file to be transformed.</param>
		/// <param name="outputImageFormat">The resulting image format. This is only used when saving nonJpeg images.</param>
		/// <param name="outputImageQuality">The resulting image quality, between 1 and 100. This is only used when saving Jpeg images.</param>
		/// <param name="outputImageWidth">The resulting image width.</param>
		/// <param name="outputImageHeight">The resulting image height.</param>
		/// <param name="outputImageFilePath">The resulting image file.</param>
		/// <returns>True if transformed image was saved successfully; false otherwise.</returns>
		public static bool Transform(string inputImageFilePath, ImageFormat outputImageFormat, int outputImageQuality, int outputImageWidth, int outputImageHeight, string outputImageFilePath)
		{
			// Resolution 0 keeps the bitmap's own resolution.
			return Transform(inputImageFilePath, outputImageFormat, outputImageQuality, outputImageWidth, outputImageHeight, outputImageFilePath, 0);
		}

		/// <summary>
		/// Transforms an input image according to specified properties and save as output image.
		/// </summary>
		/// <param name="inputImageFilePath">The input image file to be transformed.</param>
		/// <param name="outputImageFormat">The resulting image format. This is only used when saving nonJpeg images.</param>
		/// <param name="outputImageQuality">The resulting image quality, between 1 and 100. This is only used when saving Jpeg images.</param>
		/// <param name="outputImageWidth">The resulting image width.</param>
		/// <param name="outputImageHeight">The resulting image height.</param>
		/// <param name="outputImageFilePath">The resulting image file.</param>
		/// <param name="outputImageResolution">The resulting image resolution. If <=0 the original image resolution is kept.</param>
		/// <returns>True if transformed image was saved successfully; false otherwise.</returns>
		public static bool Transform(string inputImageFilePath, ImageFormat outputImageFormat, int outputImageQuality, int outputImageWidth, int outputImageHeight, string outputImageFilePath, int outputImageResolution)
		{
			// Colour depth 0 makes the depth follow the input image's pixel format.
			return Transform(inputImageFilePath, outputImageFormat, outputImageQuality, outputImageWidth, outputImageHeight, outputImageFilePath, outputImageResolution, 0);
		}

		/// <summary>
		/// Transforms an input image according to specified properties and save as output image.
		/// </summary>
		/// <param name="inputImageFilePath">The input image file to be transformed.</param>
		/// <param name="outputImageFormat">The resulting image format. This is only used when saving nonJpeg images.</param>
		/// <param name="outputImageQuality">The resulting image quality, between 1 and 100. This is only used when saving Jpeg images.</param>
		/// <param name="outputImageWidth">The resulting image width.</param>
		/// <param name="outputImageHeight">The resulting image height.</param>
		/// <param name="outputImageFilePath">The resulting image file.</param>
		/// <param name="outputImageResolution">The resulting image resolution. If <=0 the original image resolution is kept.</param>
		/// <param name="outputImageColorDepth">The resulting image color depth.</param>
		/// <returns>True if transformed image was saved successfully; false otherwise.</returns>
		public static bool Transform(string inputImageFilePath, ImageFormat outputImageFormat, int outputImageQuality, int outputImageWidth, int outputImageHeight, string outputImageFilePath, int outputImageResolution, int outputImageColorDepth)
		{
			bool result = false;

			try
			{
				// A missing input file gives false without creating the output directory.
				if (LongPathIO.FileExists(inputImageFilePath))
				{
					string outputDir = FileUtil.GetDirectoryName(outputImageFilePath);
					if (!LongPathIO.DirectoryExists(outputDir))
					{
						// The output folder is created first, so the copy onto the output path has
						// a directory to write into.
						LongPathIO.CreateDirectory(outputDir);
					}

					string tmpInputImageFilePath = inputImageFilePath;
					// Image.FromFile keeps the source file locked until the image is disposed, so
					// when input and output are the same path the image is read from a temporary
					// copy and the original can be overwritten.
					if (inputImageFilePath == outputImageFilePath)
					{
						tmpInputImageFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
						LongPathIO.CopyFile(inputImageFilePath, tmpInputImageFilePath, true);
					}

					// GetImageFromFile returns null for a file GDI+ cannot decode; the property
					// access below then throws, the catch-all handles it and the method returns
					// false.
					using (Image inputImage = Utility.GetImageFromFile(tmpInputImageFilePath))
					{
						// A depth of 0 means "match the source": it is derived from the input
						// pixel format, and any format not listed counts as 32 bits.
						if (outputImageColorDepth == 0)
						{
							switch (inputImage.PixelFormat)
							{
								case PixelFormat.Format1bppIndexed:
									outputImageColorDepth = 1;
									break;
								case PixelFormat.Format4bppIndexed:
									outputImageColorDepth = 4;
									break;
								case PixelFormat.Format8bppIndexed:
									outputImageColorDepth = 8;
									break;
								case PixelFormat.Format16bppGrayScale:
									outputImageColorDepth = 16;
									break;
								case PixelFormat.Format16bppRgb555:
									outputImageColorDepth = 16;
									break;
								case PixelFormat.Format16bppRgb565:
									outputImageColorDepth = 16;
									break;
								case PixelFormat.Format16bppArgb1555:
									outputImageColorDepth = 16;
									break;
								case PixelFormat.Format24bppRgb:
									outputImageColorDepth = 24;
									break;
								case PixelFormat.Format32bppRgb:
									outputImageColorDepth = 32;
									break;
								case PixelFormat.Format32bppArgb:
									outputImageColorDepth = 32;
									break;
								case PixelFormat.Format32bppPArgb:
									outputImageColorDepth = 32;
									break;
								case PixelFormat.Format48bppRgb:
									outputImageColorDepth = 48;
									break;
								case PixelFormat.Format64bppArgb:
									outputImageColorDepth = 64;
									break;
								case PixelFormat.Format64bppPArgb:
									outputImageColorDepth = 64;
									break;
								default:
									outputImageColorDepth = 32;
									break;
							}
						}

						using (Bitmap outputImage = new Bitmap(outputImageWidth, outputImageHeight))
						{
							using (Graphics outputGraphics = Graphics.FromImage(outputImage))
							{
								Color backColor;
								// GIF and PNG keep transparency in the new 32-bit ARGB bitmap.
								// Other formats get a white backdrop, so transparent source areas
								// come out white rather than black.
								if (outputImageFormat == ImageFormat.Gif || outputImageFormat == ImageFormat.Png)
								{
									backColor = Color.Transparent;
								}
								else
								{
									backColor = Color.White;
								}
								Rectangle srcRec = new Rectangle(0, 0, inputImage.Width, inputImage.Height);
								Rectangle dstRec = new Rectangle(0, 0, outputImage.Width, outputImage.Height);

								outputGraphics.Clear(backColor);
								// The whole source rectangle is stretched into the whole target
								// one, so the aspect ratio is not kept. A 400x200 source drawn at
								// 100x100 is squashed horizontally.
								outputGraphics.DrawImage(inputImage, dstRec, srcRec, GraphicsUnit.Pixel);
							}

							if (outputImageFormat == ImageFormat.Jpeg)
							{
								// The JPEG branch saves only when an encoder is found; otherwise
								// nothing is written.
								ImageCodecInfo imageCodecInfo = Utility.FindImageCodecInfo(outputImageFormat);
								if (imageCodecInfo != null)
								{
									int output;
									// Quality is clamped into 1..100: 0 becomes 1 and 150 becomes
									// 100.
									if (outputImageQuality < 1)
									{
										output = 1;
									}
									else if (outputImageQuality > 100)
									{
										output = 100;
									}
									else
									{
										output = outputImageQuality;
									}
									// Resolution is set only when positive; otherwise the bitmap
									// keeps its default DPI.
									if (outputImageResolution > 0)
									{
										outputImage.SetResolution(outputImageResolution, outputImageResolution);
									}
									using (EncoderParameter param = new EncoderParameter(Encoder.Quality, (long)output))
									{
										using (EncoderParameters encParams = new EncoderParameters(1))
										{
											encParams.Param[0] = param;

											// The encoder writes to a unique temporary file, which
											// is then copied over the target, so the target is
											// replaced only after a full save.
											string tmpOutputImageFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();
											outputImage.Save(tmpOutputImageFilePath, imageCodecInfo, encParams);
											LongPathIO.CopyFile(tmpOutputImageFilePath, outputImageFilePath, true);
											LongPathIO.DeleteFile(tmpOutputImageFilePath);
										}
									}
								}
							}
							else
							{
								string tmpOutputImageFilePath = SyveTia.Common.IO.Path.Unique.GetUniqueTempFilePath();

								if (outputImageFormat == ImageFormat.Gif)
								{
									//When building Gif, we must create a color palette where:
									//-number of colors is at most 256, so it should have 8 bits per color at most
									//(2 << (numBits - 1)) - 1 is the number of colors to create in the palette.
									int numBits = outputImageColorDepth > 8 ? 8 : outputImageColorDepth;
									// The palette size is (2 << (numBits - 1)) - 1: for 8 bits
									// that is 255 colours, for 4 bits 15, for 1 bit 1. A depth
									// above 8, such as 24, is capped at 8 bits.
									OctreeQuantizer octreeQuantizer = new OctreeQuantizer((2 << (numBits - 1)) - 1, numBits);
									using (Bitmap outputQuantizerImage = (Bitmap)octreeQuantizer.Quantize(outputImage))
									{
										if (outputImageResolution > 0)
										{
											// The quantizer returns a new bitmap, so the
											// resolution must be set on that bitmap, not on
											// outputImage, to reach the saved file.
											outputQuantizerImage.SetResolution(outputImageResolution, outputImageResolution);
										}
										outputQuantizerImage.Save(tmpOutputImageFilePath, ImageFormat.Gif);
									}
								}
								else if (outputImageFormat == ImageFormat.Bmp)
								{
									// Only depths 1 to 8 are reduced to a palette; 16-bit and
									// higher BMPs keep the full-colour bitmap.
									if (outputImageColorDepth >= 1 && outputImageColorDepth <= 8)
									{
										//When building Bmp, we must create a color palette where:
										//-number of colors is at most 256, so it should have 8 bits per color at most
										//(2 << (numBits - 1)) - 1 is the number of colors to create in the palette.
										int numBits = outputImageColorDepth > 8 ? 8 : outputImageColorDepth;
										OctreeQuantizer octreeQuantizer = new OctreeQuantizer((2 << (numBits - 1)) - 1, numBits);
										using (Bitmap outputQuantizerImage = (Bitmap)octreeQuantizer.Quantize(outputImage))
										{
											if (outputImageResolution > 0)
											{
												outputQuantizerImage.SetResolution(outputImageResolution, outputImageResolution);
											}
											outputQuantizerImage.Save(tmpOutputImageFilePath, ImageFormat.Bmp);
										}
									}
									else 
									{
										if (outputImageResolution > 0)
										{
											outputImage.SetResolution(outputImageResolution, outputImageResolution);
										}
										outputImage.Save(tmpOutputImageFilePath, outputImageFormat);
									}
								}
								else if (outputImageFormat == ImageFormat.Png)
								{
									// As with BMP, only depths 1 to 8 give a paletted PNG; larger
									// depths keep full colour and alpha.
									if (outputImageColorDepth >= 1 && outputImageColorDepth <= 8)
									{
										//When building Png, we must create a color palette where:
										//-number of colors is at most 256, so it should have 8 bits per color at most
										//(2 << (numBits - 1)) - 1 is the number of colors to create in the palette.
										int numBits = outputImageColorDepth > 8 ? 8 : outputImageColorDepth;
										OctreeQuantizer octreeQuantizer = new OctreeQuantizer((2 << (numBits - 1)) - 1, numBits);
										using (Bitmap outputQuantizerImage = (Bitmap)octreeQuantizer.Quantize(outputImage))
										{
											if (outputImageResolution > 0)
											{
												outputQuantizerImage.SetResolution(outputImageResolution, outputImageResolution);
											}
											outputQuantizerImage.Save(tmpOutputImageFilePath, ImageFormat.Png);
										}
									}
									else 
									{
										if (outputImageResolution > 0)
										{
											outputImage.SetResolution(outputImageResolution, outputImageResolution);
										}
										outputImage.Save(tmpOutputImageFilePath, outputImageFormat);
									}
								}
								else
								{
									if (outputImageResolution > 0)
									{
										outputImage.SetResolution(outputImageResolution, outputImageResolution);
									}
									outputImage.Save(tmpOutputImageFilePath, outputImageFormat);
								}

								// Copying with overwrite and then deleting the temporary file
								// leaves only the target in place.
								LongPathIO.CopyFile(tmpOutputImageFilePath, outputImageFilePath, true);
								LongPathIO.DeleteFile(tmpOutputImageFilePath);
							}

							// result becomes true only when the steps above run without throwing.
							result = true;
						}
					}

					// The temporary input copy exists only when input and output paths matched. It
					// is deleted after the using block has released its lock.
					if (inputImageFilePath != tmpInputImageFilePath)
					{
						LongPathIO.DeleteFile(tmpInputImageFilePath);
					}
				}
			}
			catch (System.OutOfMemoryException)
			{
			    // Out-of-memory errors reach the caller; every other failure is swallowed and
			    // gives false.
			    throw;
			}
			catch 
			{
			}
			
			return result;
		}
	}
}
