using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace SyveTia.Common
{
	/// <summary>
	/// What GDI reports about an installed font family, and the folders fonts are installed in.
	/// </summary>
	public class FontInfo
	{
		/// <summary>
		/// GDI character sets. The *_CHARSET names are the Win32 spellings of the same values.
		/// </summary>
		public enum FontCharSet : byte
		{
			ANSI = 0,
			Default = 1,
			Symbol = 2,
			Mac = 77,
			ShiftJIS = 128,
			Hangeul = 129,
			Johab = 130,
			GB2312 = 134,
			ChineseBIG5 = 136,
			Greek = 161,
			Turkish = 162,
			Vietnamese = 163,
			Hebrew = 177,
			Arabic = 178,
			Baltic = 186,
			Russian = 204,
			Thai = 222,
			EastEuropean = 238,
			OEM = 255,

			ANSI_CHARSET = ANSI,
			DEFAULT_CHARSET = Default,
			SYMBOL_CHARSET = Symbol,
			MAC_CHARSET = Mac,
			SHIFTJIS_CHARSET = ShiftJIS,
			HANGEUL_CHARSET = Hangeul,
			JOHAB_CHARSET = Johab,
			GB2312_CHARSET = GB2312,
			CHINESEBIG5_CHARSET = ChineseBIG5,
			GREEK_CHARSET = Greek,
			TURKISH_CHARSET = Turkish,
			VIETNAMESE_CHARSET = Vietnamese,
			HEBREW_CHARSET = Hebrew,
			ARABIC_CHARSET = Arabic,
			BALTIC_CHARSET = Baltic,
			RUSSIAN_CHARSET = Russian,
			THAI_CHARSET = Thai,
			EASTEUROPE_CHARSET = EastEuropean,
			OEM_CHARSET = OEM
		}

		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private class LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		private readonly string mFamily;
		private readonly FontCharSet mCharSet;

		private FontInfo(string family, FontCharSet charSet)
		{
			mFamily = family;
			mCharSet = charSet;
		}

		public string Family
		{
			get { return mFamily; }
		}

		public FontCharSet CharSet
		{
			get { return mCharSet; }
		}

		/// <summary>
		/// The font family's info, or null when no such family is installed.
		/// </summary>
		public static FontInfo GetFontInfo(string family)
		{
			try
			{
				using (FontFamily fontFamily = new FontFamily(family))
				using (Font font = new Font(fontFamily, 10))
				{
					LOGFONT logFont = new LOGFONT();
					font.ToLogFont(logFont);
					return new FontInfo(fontFamily.Name, (FontCharSet)logFont.lfCharSet);
				}
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		/// <summary>
		/// The folders that hold installed fonts: the system Fonts folder on Windows, the
		/// fontconfig folders that exist elsewhere.
		/// </summary>
		public static List<string> FontPathList
		{
			get
			{
				List<string> paths = new List<string>();
				if (System.IO.Path.DirectorySeparatorChar == '\\')
				{
					paths.Add(Environment.GetFolderPath(Environment.SpecialFolder.Fonts));
				}
				else
				{
					string home = Environment.GetEnvironmentVariable("HOME") ?? string.Empty;
					string[] candidates =
					{
						"/usr/share/fonts",
						"/usr/local/share/fonts",
						System.IO.Path.Combine(home, ".local/share/fonts"),
						System.IO.Path.Combine(home, ".fonts")
					};
					foreach (string candidate in candidates)
					{
						if (Directory.Exists(candidate))
						{
							paths.Add(candidate);
						}
					}
				}
				return paths;
			}
		}
	}
}
