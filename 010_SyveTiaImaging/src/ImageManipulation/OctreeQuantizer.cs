using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace SyveTia.Imaging.ImageManipulation
{
	/// <summary>
	/// Reduces an image to a palette of at most maxColors colours with an octree of maxColorBits
	/// levels, and returns it as an 8-bit indexed bitmap. Fully transparent pixels get one extra
	/// palette entry of their own, after the colours.
	/// </summary>
	public class OctreeQuantizer
	{
		private static readonly int[] smMask = new int[] { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };

		private int mMaxColors;
		private int mMaxColorBits;
		private Node mRoot;
		private int mLeafCount;
		private List<Node>[] mReducibleNodes;

		/// <param name="maxColors">The most colours in the palette (at most 255).</param>
		/// <param name="maxColorBits">The bits per colour channel that are told apart (1 to 8).</param>
		public OctreeQuantizer(int maxColors, int maxColorBits)
		{
			mMaxColors = maxColors;
			mMaxColorBits = maxColorBits;
		}

		/// <summary>
		/// Returns a new 8-bit indexed bitmap holding the quantized image; the source is left as it is.
		/// </summary>
		public Image Quantize(Image source)
		{
			int width = source.Width;
			int height = source.Height;
			int[] pixels = new int[width * height];

			using (Bitmap copy = new Bitmap(width, height, PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(copy))
				{
					graphics.PageUnit = GraphicsUnit.Pixel;
					graphics.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
				}
				BitmapData sourceData = copy.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					for (int y = 0; y < height; y++)
					{
						Marshal.Copy(new IntPtr(sourceData.Scan0.ToInt64() + (long)y * sourceData.Stride), pixels, y * width, width);
					}
				}
				finally
				{
					copy.UnlockBits(sourceData);
				}
			}

			// First pass: build the tree and cut it down to the palette size.
			mLeafCount = 0;
			mReducibleNodes = new List<Node>[9];
			for (int i = 0; i < mReducibleNodes.Length; i++)
			{
				mReducibleNodes[i] = new List<Node>();
			}
			mRoot = new Node(0, this);
			foreach (int pixel in pixels)
			{
				if (((pixel >> 24) & 0xFF) > 0)
				{
					mRoot.AddColor(pixel, 0, this);
					while (mLeafCount > mMaxColors)
					{
						Reduce();
					}
				}
			}

			List<Color> palette = new List<Color>();
			mRoot.ConstructPalette(palette);
			int transparentIndex = palette.Count;

			Bitmap output = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
			ColorPalette outputPalette = output.Palette;
			for (int i = 0; i < outputPalette.Entries.Length; i++)
			{
				outputPalette.Entries[i] = (i < palette.Count) ? palette[i] : Color.FromArgb(0, 0, 0, 0);
			}
			output.Palette = outputPalette;

			// Second pass: map every pixel to its palette entry.
			BitmapData outputData = output.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
			try
			{
				byte[] row = new byte[outputData.Stride];
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						int pixel = pixels[y * width + x];
						row[x] = (((pixel >> 24) & 0xFF) > 0) ? (byte)mRoot.GetPaletteIndex(pixel, 0) : (byte)transparentIndex;
					}
					Marshal.Copy(row, 0, new IntPtr(outputData.Scan0.ToInt64() + (long)y * outputData.Stride), outputData.Stride);
				}
			}
			finally
			{
				output.UnlockBits(outputData);
			}
			return output;
		}

		/// <summary>
		/// Folds the children of the deepest reducible node into that node.
		/// </summary>
		private void Reduce()
		{
			int level = mMaxColorBits - 1;
			while ((level > 0) && (mReducibleNodes[level].Count == 0))
			{
				level--;
			}
			List<Node> nodes = mReducibleNodes[level];
			Node node = nodes[nodes.Count - 1];
			nodes.RemoveAt(nodes.Count - 1);
			mLeafCount -= node.Reduce() - 1;
		}

		private class Node
		{
			private bool mLeaf;
			private int mPixelCount;
			private long mRed;
			private long mGreen;
			private long mBlue;
			private Node[] mChildren;
			private int mPaletteIndex;

			public Node(int level, OctreeQuantizer quantizer)
			{
				mLeaf = (level == quantizer.mMaxColorBits);
				if (mLeaf)
				{
					quantizer.mLeafCount++;
				}
				else
				{
					mChildren = new Node[8];
					quantizer.mReducibleNodes[level].Add(this);
				}
			}

			private static int ChildIndex(int pixel, int level)
			{
				int shift = 7 - level;
				int red = (pixel >> 16) & 0xFF;
				int green = (pixel >> 8) & 0xFF;
				int blue = pixel & 0xFF;
				return (((red & smMask[level]) >> shift) << 2) | (((green & smMask[level]) >> shift) << 1) | ((blue & smMask[level]) >> shift);
			}

			public void AddColor(int pixel, int level, OctreeQuantizer quantizer)
			{
				if (mLeaf)
				{
					mPixelCount++;
					mRed += (pixel >> 16) & 0xFF;
					mGreen += (pixel >> 8) & 0xFF;
					mBlue += pixel & 0xFF;
				}
				else
				{
					int index = ChildIndex(pixel, level);
					if (mChildren[index] == null)
					{
						mChildren[index] = new Node(level + 1, quantizer);
					}
					mChildren[index].AddColor(pixel, level + 1, quantizer);
				}
			}

			/// <summary>Makes this node a leaf; returns how many children it had.</summary>
			public int Reduce()
			{
				int children = 0;
				for (int i = 0; i < 8; i++)
				{
					if (mChildren[i] != null)
					{
						mRed += mChildren[i].mRed;
						mGreen += mChildren[i].mGreen;
						mBlue += mChildren[i].mBlue;
						mPixelCount += mChildren[i].mPixelCount;
						mChildren[i] = null;
						children++;
					}
				}
				mLeaf = true;
				return children;
			}

			public void ConstructPalette(List<Color> palette)
			{
				if (mLeaf)
				{
					mPaletteIndex = palette.Count;
					int count = Math.Max(mPixelCount, 1);
					palette.Add(Color.FromArgb((int)(mRed / count), (int)(mGreen / count), (int)(mBlue / count)));
				}
				else
				{
					for (int i = 0; i < 8; i++)
					{
						if (mChildren[i] != null)
						{
							mChildren[i].ConstructPalette(palette);
						}
					}
				}
			}

			public int GetPaletteIndex(int pixel, int level)
			{
				if (mLeaf)
				{
					return mPaletteIndex;
				}
				Node child = mChildren[ChildIndex(pixel, level)];
				return (child != null) ? child.GetPaletteIndex(pixel, level + 1) : mPaletteIndex;
			}
		}
	}
}
