using System;
using System.Collections.Generic;

namespace SyveTia.Tools.FrameMaker.Encodings
{
	/// <summary>
	/// The FrameRoman character table. Bytes below 0x80 are ASCII; the table below gives the
	/// characters of 0x80 - 0xFF. The "special" characters are the ones above U+00FF that
	/// FrameRoman holds (dashes, typographic quotes, daggers, ligatures, ...), which no single
	/// Latin-1 byte can carry.
	/// </summary>
	internal static class FrameRomanMap
	{
		internal static readonly char[] HighTable = {
			'\u00C4', '\u00C5', '\u00C7', '\u00C9', '\u00D1', '\u00D6', '\u00DC', '\u00E1', '\u00E0', '\u00E2', '\u00E4', '\u00E3', '\u00E5', '\u00E7', '\u00E9', '\u00E8',
			'\u00EA', '\u00EB', '\u00ED', '\u00EC', '\u00EE', '\u00EF', '\u00F1', '\u00F3', '\u00F2', '\u00F4', '\u00F6', '\u00F5', '\u00FA', '\u00F9', '\u00FB', '\u00FC',
			'\u2020', '\u00B0', '\u00A2', '\u00A3', '\u00A7', '\u2022', '\u00B6', '\u00DF', '\u00AE', '\u00A9', '\u2122', '\u00B4', '\u00A8', '\u2260', '\u00C6', '\u00D8',
			'\u221E', '\u00B1', '\u2264', '\u2265', '\u00A5', '\u00B5', '\u2202', '\u2211', '\u220F', '\u03C0', '\u222B', '\u00AA', '\u00BA', '\u03A9', '\u00E6', '\u00F8',
			'\u00BF', '\u00A1', '\u00AC', '\u221A', '\u0192', '\u2248', '\u2206', '\u00AB', '\u00BB', '\u2026', '\u00A0', '\u00C0', '\u00C3', '\u00D5', '\u0152', '\u0153',
			'\u2013', '\u2014', '\u201C', '\u201D', '\u2018', '\u2019', '\u00F7', '\u25CA', '\u00FF', '\u0178', '\u2044', '\u20AC', '\u2039', '\u203A', '\uFB01', '\uFB02',
			'\u2021', '\u00B7', '\u201A', '\u201E', '\u2030', '\u00C2', '\u00CA', '\u00C1', '\u00CB', '\u00C8', '\u00CD', '\u00CE', '\u00CF', '\u00CC', '\u00D3', '\u00D4',
			'\uF8FF', '\u00D2', '\u00DA', '\u00DB', '\u00D9', '\u0131', '\u02C6', '\u02DC', '\u00AF', '\u02D8', '\u02D9', '\u02DA', '\u00B8', '\u02DD', '\u02DB', '\u02C7' };

		private static readonly Dictionary<char, byte> smCharToByte = new Dictionary<char, byte>();

		/// <summary>
		/// FrameRoman bytes that may come back as another byte after a round trip through Unicode
		/// and the system code page: the typographic dashes and quotes, which fall back to their
		/// ASCII forms.
		/// </summary>
		internal static readonly Dictionary<byte, List<byte>> ProofMap = new Dictionary<byte, List<byte>>();

		static FrameRomanMap()
		{
			for (int i = 0; i < HighTable.Length; i++)
			{
				smCharToByte[HighTable[i]] = (byte)(0x80 + i);
			}
			ProofMap.Add(0xD0, new List<byte> { (byte)'-' });
			ProofMap.Add(0xD1, new List<byte> { (byte)'-' });
			ProofMap.Add(0xD2, new List<byte> { (byte)'"' });
			ProofMap.Add(0xD3, new List<byte> { (byte)'"' });
			ProofMap.Add(0xD4, new List<byte> { (byte)'\'' });
			ProofMap.Add(0xD5, new List<byte> { (byte)'\'' });
		}

		/// <summary>
		/// Gets the FrameRoman byte of a character, or -1 when FrameRoman has none.
		/// </summary>
		internal static int GetByte(char c)
		{
			byte b;
			if (c < 0x80)
			{
				return c;
			}
			return smCharToByte.TryGetValue(c, out b) ? b : -1;
		}

		internal static bool IsSpecialChar(char c)
		{
			return c > '\u00FF' && smCharToByte.ContainsKey(c);
		}

		internal static bool IsSpecialByte(byte b)
		{
			return b >= 0x80 && HighTable[b - 0x80] > '\u00FF';
		}

		internal static byte GetSpecialByte(char c)
		{
			return smCharToByte[c];
		}

		internal static char GetSpecialCharacter(byte b)
		{
			return HighTable[b - 0x80];
		}

		internal static bool IsSymbolFont(string font)
		{
			return string.Compare(font, "Symbol", StringComparison.OrdinalIgnoreCase) == 0;
		}

		internal static bool IsZapfDingbatsFont(string font)
		{
			return string.Compare(font, "ZapfDingbats", StringComparison.OrdinalIgnoreCase) == 0
				|| string.Compare(font, "Zapf Dingbats", StringComparison.OrdinalIgnoreCase) == 0;
		}
	}
}
