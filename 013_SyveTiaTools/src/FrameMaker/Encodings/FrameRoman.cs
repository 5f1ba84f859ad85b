using System.Text;
using SyveTia.Tools.FrameMaker.Font;

namespace SyveTia.Tools.FrameMaker.Encodings
{
	/// <summary>
	/// The FrameRoman encoding as text in the given font uses it: Symbol font bytes are read
	/// through the Symbol table, ZapfDingbats bytes are kept as they are, and any other font uses
	/// the FrameRoman table (FrameRomanMap). A character FrameRoman cannot hold is encoded through
	/// the system encoding, when one is given, else as '?'.
	/// </summary>
	internal class FrameRoman : Encoding
	{
		private readonly string mFont;
		private readonly Encoding mSystemEncoding;

		public FrameRoman(string font) : this(font, null)
		{
		}

		public FrameRoman(string font, Encoding systemEncoding)
		{
			mFont = font ?? string.Empty;
			mSystemEncoding = systemEncoding;
		}

		private char ToChar(byte b)
		{
			if (FrameRomanMap.IsSymbolFont(mFont))
			{
				return Symbols.GetChar(b);
			}
			if (b < 0x80 || FrameRomanMap.IsZapfDingbatsFont(mFont))
			{
				return (char)b;
			}
			return FrameRomanMap.HighTable[b - 0x80];
		}

		private byte[] ToBytes(char c)
		{
			if (FrameRomanMap.IsSymbolFont(mFont))
			{
				for (int b = 0; b < 256; b++)
				{
					if (Symbols.GetChar((byte)b) == c)
					{
						return new byte[] { (byte)b };
					}
				}
			}
			else if (FrameRomanMap.IsZapfDingbatsFont(mFont))
			{
				if (c <= '\u00FF')
				{
					return new byte[] { (byte)c };
				}
			}
			else
			{
				int b = FrameRomanMap.GetByte(c);
				if (b >= 0)
				{
					return new byte[] { (byte)b };
				}
			}
			if (mSystemEncoding != null)
			{
				return mSystemEncoding.GetBytes(new char[] { c });
			}
			return new byte[] { (byte)'?' };
		}

		public override int GetByteCount(char[] chars, int index, int count)
		{
			int total = 0;
			for (int i = index; i < index + count; i++)
			{
				total += ToBytes(chars[i]).Length;
			}
			return total;
		}

		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			int start = byteIndex;
			for (int i = charIndex; i < charIndex + charCount; i++)
			{
				foreach (byte b in ToBytes(chars[i]))
				{
					bytes[byteIndex++] = b;
				}
			}
			return byteIndex - start;
		}

		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			return count;
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			for (int i = 0; i < byteCount; i++)
			{
				chars[charIndex + i] = ToChar(bytes[byteIndex + i]);
			}
			return byteCount;
		}

		public override int GetMaxByteCount(int charCount)
		{
			return charCount * 4;
		}

		public override int GetMaxCharCount(int byteCount)
		{
			return byteCount;
		}
	}
}
