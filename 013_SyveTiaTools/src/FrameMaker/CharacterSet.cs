/*
 * Converts text between FrameMaker MIF bytes, MIF escape sequences and .NET strings. MIF bytes
 * first go through UnescapeMifBytes, which resolves backslash escapes, and then through
 * FrameBytesToUnicodeString, which decodes FrameRoman in one pass through a FrameRoman encoding
 * and decodes the Asian multibyte encodings byte by byte in BytesToUnicodeChars. When the
 * DebugFrameAdapter setting is "true", UnicodeCharsToBytes and ProveStringConversion run the
 * reverse path to check a decoding. UnescapeMifUnicode handles text that is already a string and
 * remaps it per font, moving Symbol-charset fonts into the U+F000 private use block. Two
 * per-thread buffers are reused across calls, so both methods that use them reset them first and
 * return a copy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SyveTia.Common;
using SyveTia.Tools.FrameMaker.Encodings;
using System.Diagnostics;
using SyveTia.Common.Logging;
using System.Collections;
using System.Linq;

namespace SyveTia.Tools.FrameMaker
{
    /// <summary>
    /// Static helpers whose only state is the two [ThreadStatic] scratch buffers below, so
    /// concurrent threads never share a buffer.
    /// </summary>
    internal static class CharacterSet
    {
        /// <summary>
        /// Scratch list for BytesToUnicodeChars. [ThreadStatic] gives each thread its own slot, and
        /// that slot starts null on every thread, hence the lazy getter.
        /// </summary>
        [ThreadStatic]
        private static List<char> smCharBuffer;

        /// <summary>
        /// Scratch builder reused by UnescapeMifUnicode; its contents are valid only until the next
        /// call on the same thread.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder smUnicodeStringBuffer;

        /// <summary>
        /// Creates the builder on first use per thread, because a field initializer would run only
        /// once and leave other threads' slots null. The initial capacity is 512 chars, and it
        /// grows as needed.
        /// </summary>
        private static StringBuilder GetUnicodeStringBuffer()
        {
            if (smUnicodeStringBuffer == null) { smUnicodeStringBuffer = new StringBuilder(512); }
            return smUnicodeStringBuffer;
        }
        
        /// <summary>
        /// Uses the same per-thread lazy creation as GetUnicodeStringBuffer; the list keeps the
        /// previous call's contents until the caller clears it.
        /// </summary>
        private static List<char> GetCharBuffer()
        {
            if (smCharBuffer == null) { smCharBuffer = new List<char>(); }
            return smCharBuffer;
        }

        /// <summary>
        /// Maps a font charset to its Windows code page number, e.g. ShiftJIS → 932 and Russian →
        /// 1251. Default resolves to the ANSI code page of the installed UI culture at call time.
        /// Symbol and any unlisted charset both return 0, so a caller cannot tell the two apart
        /// from the result.
        /// </summary>
        internal static int GetCodepage(FontInfo.FontCharSet charset)
        {
            switch (charset)
            {
                case SyveTia.Common.FontInfo.FontCharSet.ANSI:
                    return 1252;
                case SyveTia.Common.FontInfo.FontCharSet.Default:
                    return System.Globalization.CultureInfo.InstalledUICulture.TextInfo.ANSICodePage;
                case SyveTia.Common.FontInfo.FontCharSet.Symbol:
                    return 0;
                case SyveTia.Common.FontInfo.FontCharSet.ShiftJIS:
                    return 932;
                case SyveTia.Common.FontInfo.FontCharSet.Hangeul:
                    return 949;
                case SyveTia.Common.FontInfo.FontCharSet.GB2312:
                    return 936;
                case SyveTia.Common.FontInfo.FontCharSet.ChineseBIG5:
                    return 950;
                case SyveTia.Common.FontInfo.FontCharSet.OEM:
                    return 437;
                case SyveTia.Common.FontInfo.FontCharSet.Johab:
                    return 1361;
                case SyveTia.Common.FontInfo.FontCharSet.Hebrew:
                    return 1255;
                case SyveTia.Common.FontInfo.FontCharSet.Arabic:
                    return 1256;
                case SyveTia.Common.FontInfo.FontCharSet.Greek:
                    return 1253;
                case SyveTia.Common.FontInfo.FontCharSet.Turkish:
                    return 1254;
                case SyveTia.Common.FontInfo.FontCharSet.Vietnamese:
                    return 1258;
                case SyveTia.Common.FontInfo.FontCharSet.Thai:
                    return 874;
                case SyveTia.Common.FontInfo.FontCharSet.EastEuropean:
                    return 1250;
                case SyveTia.Common.FontInfo.FontCharSet.Russian:
                    return 1251;
                case SyveTia.Common.FontInfo.FontCharSet.Mac:
                    return 10000;
                case SyveTia.Common.FontInfo.FontCharSet.Baltic:
                    return 1257;
                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// Picks the .NET Encoding used to decode MIF bytes. FrameRoman uses Windows-1252 as its
        /// base, the Asian encodings use their own code pages, and any other value also falls back
        /// to 1252. The encodings keep their default fallbacks.
        /// </summary>
        internal static Encoding GetSystemEncoding(FrameEncoding frameEncoding)
        {
            switch (frameEncoding)
            {
                case FrameEncoding.FrameRoman: return Encoding.GetEncoding(1252);
                case FrameEncoding.ShiftJIS: return Encoding.GetEncoding(932);
                case FrameEncoding.BIG5: return Encoding.GetEncoding(950);
                case FrameEncoding.GB2312: return Encoding.GetEncoding(936);
                case FrameEncoding.KSC5601: return Encoding.GetEncoding(949);
                default: return Encoding.GetEncoding(1252);
            }
        }

        /// <summary>
        /// Uses the same code page choice as GetSystemEncoding, but unmappable characters and
        /// invalid byte sequences are replaced with nothing. A failed conversion therefore yields
        /// zero bytes or chars. BytesToUnicodeChars and UnicodeCharsToBytes test for that with
        /// Length checks to decide whether to retry through the western font's FrameRoman encoding.
        /// </summary>
        internal static Encoding GetSystemEncodingWithEmptyFallback(FrameEncoding frameEncoding)
        {
            EncoderFallback fallback = new EncoderReplacementFallback("");
            DecoderFallback fallback2 = new DecoderReplacementFallback("");
            switch (frameEncoding)
            {
                case FrameEncoding.FrameRoman: return Encoding.GetEncoding(1252, fallback, fallback2);
                case FrameEncoding.ShiftJIS: return Encoding.GetEncoding(932, fallback, fallback2);
                case FrameEncoding.BIG5: return Encoding.GetEncoding(950, fallback, fallback2);
                case FrameEncoding.GB2312: return Encoding.GetEncoding(936, fallback, fallback2);
                case FrameEncoding.KSC5601: return Encoding.GetEncoding(949, fallback, fallback2);
                default: return Encoding.GetEncoding(1252, fallback, fallback2);
            }
        }

        /// <summary>
        /// Resolves MIF backslash escapes in raw bytes and copies all other bytes unchanged. \xHH
        /// followed by a space becomes the single byte 0xHH, and \n, \t, \&gt;, \q, \Q and \\
        /// become one byte each. An unknown escape, or a backslash that is the last byte, is copied
        /// as a plain backslash, and the byte after it is then processed on its own.
        /// </summary>
        internal static byte[] UnescapeMifBytes(byte[] bytes, FrameEncoding encoding, FrameEncoding mifFileEncoding)
        {
            ArrayList byteList = new ArrayList();
            for (int i = 0; i < bytes.Length; i++)
            {
                byte ch = bytes[i];
                if (ch == '\\' && (i + 1) < bytes.Length)
                {
                    byte ch2 = bytes[i + 1];
                    // A hex escape needs five bytes: backslash, x or X, two hex digits, and a
                    // terminating space at i + 4. Without the space the sequence goes to the
                    // switch below, where 'x' falls to the default case.
                    if (i + 4 < bytes.Length && (ch2 == 'x' || ch2 == 'X')
                        && bytes[i + 4] == 32)
                    {
                        int intFirstChar = FrameUtils.HexToDecimal(System.Convert.ToChar(bytes[i + 2]));
                        int intSecondChar = FrameUtils.HexToDecimal(System.Convert.ToChar(bytes[i + 3]));
                        // With digits '4' and 'F' read as 4 and 15, the byte is 4 * 16 + 15 = 79.
                        byte newChar = System.Convert.ToByte((intFirstChar * 16) + intSecondChar);
                        byteList.Add(newChar);
                        // Skips the x, both digits and the space; with the loop's own increment,
                        // five bytes are consumed in all.
                        i += 4;
                    }
                    else
                    {
                        switch (ch2)
                        {
                            case (byte)'n':
                                // These escape mappings match the char mappings in
                                // UnescapeMifUnicode, so bytes and strings unescape to the same
                                // values.
                                byteList.Add((byte)9);
                                i++;
                                break;
                            case (byte)'t':
                                byteList.Add((byte)8);
                                i++;
                                break;
                            case (byte)'>':
                                byteList.Add((byte)62);
                                i++;
                                break;
                            case (byte)'q':
                                byteList.Add((byte)39);
                                i++;
                                break;
                            case (byte)'Q':
                                byteList.Add((byte)96);
                                i++;
                                break;
                            case (byte)'\\':
                                byteList.Add((byte)92);
                                i++;
                                break;
                            // For an unknown escape only the backslash is emitted and i is not
                            // advanced, so the next iteration copies the following byte.
                            default:
                                byteList.Add(ch);
                                break;
                        }
                    }
                }
                else
                {
                    byteList.Add(ch);
                }
            }
            // Copies the ArrayList of boxed bytes into a plain array whose length is the input
            // length minus the bytes consumed by escapes.
            byte[] unescapedBytes = new byte[byteList.Count];
            for (int offset = 0; offset < byteList.Count; offset++)
            {
                unescapedBytes[offset] = (byte)byteList[offset];
            }
            return unescapedBytes;
        }

        /// <summary>
        /// Unescapes a MIF string that has already been read as chars and remaps it for activeFont,
        /// using the per-thread builder. Hex escapes are decoded through FrameRoman for the font,
        /// and any control codes that result are dropped. Other escapes and plain chars take one of
        /// three font paths. Symbol or ZapfDingbats fonts go through FrameBytesToUnicodeString,
        /// fonts whose FontInfo charset is Symbol are moved into U+F000–U+F0FF, and all other fonts
        /// decode escapes and copy plain chars as they are.
        /// </summary>
        internal static string UnescapeMifUnicode(string mifString, string activeFont)
        {
            var strBldr = GetUnicodeStringBuffer();
            // Discards the output left from the previous call on this thread.
            strBldr.Length = 0;

            char[] mifBytes = mifString.ToCharArray();
            // FrameRoman encoding for the active font, used only for hex escapes; the other paths
            // decode through FrameBytesToUnicodeString.
            FrameRoman frameRoman = new SyveTia.Tools.FrameMaker.Encodings.FrameRoman(activeFont);
            byte[] byteCharArray = new byte[1];
            //first, eliminate escaped (backslash) sequences;
            //these sequences are control codes and entity sequences
            char characterBefore;
            // Holds up to two chars produced by a non-hex escape; '\0' in the second slot means
            // only one char was produced.
            char[] currentChar = new Char[2] { '\0', '\0' };
            String characterConvert;
            for (int i = 0; i < mifBytes.Length; i++)
            {
                characterBefore = mifBytes[i];

                if (characterBefore == '\\' && (i + 1) < mifBytes.Length)
                {
                    char charAfter = mifBytes[i + 1];
                    if ((i + 4) < mifBytes.Length && (charAfter == 'x' || charAfter == 'X')
                        && mifBytes[i + 4] == ' ')
                    {
                        int intFirstChar = FrameUtils.HexToDecimal(mifBytes[i + 2]);
                        int intSecondChar = FrameUtils.HexToDecimal(mifBytes[i + 3]);

                        int byteValue = (intFirstChar * 16) + intSecondChar;

                        byteCharArray[0] = System.Convert.ToByte(byteValue);
                        // Decodes the single byte to UTF-16LE. The next line reads u[0] as the low
                        // byte and u[1] as the high byte of one code unit, so this step relies on
                        // the result having at least two bytes.
                        byte[] u = System.Text.Encoding.Convert(frameRoman, System.Text.Encoding.Unicode, byteCharArray);
                        // E.g. u = { 0x20, 0x00 } gives 0x00 * 256 + 0x20 = 32, the code unit
                        // value tested by the filter below.
                        byteValue = (u[1] * 256) + u[0];
                        // Ignore Illegal range characters \x00 - \x07, \x0b, \x0c, \x0e - \x1f, and \x7f
                        if (!Enumerable.Contains<int>(Enumerable.Range(0, 8), (int)byteValue) && !Enumerable.Contains<int>(Enumerable.Range(11, 2), (int)byteValue) && !Enumerable.Contains<int>(Enumerable.Range(14, 18), (int)byteValue) && byteValue != 127)
                        {
                            // Code units 8, 9, 10 and 13 pass the filter, as does everything from
                            // 32 upward except 127.
                            characterConvert = System.Text.Encoding.Unicode.GetString(u);

                            strBldr.Append(characterConvert);
                        }
                        // With the loop increment, this consumes the five chars of the escape
                        // whether or not a char was appended.
                        i = i + 4;
                    }
                    else
                    {

                        //Reset the buffer
                        currentChar[0] = '\0';
                        // Clearing both slots keeps a one-char escape from carrying a second char
                        // left over from an earlier escape.
                        currentChar[1] = '\0';

                        switch (charAfter)
                        {
                            case 'n': //tab
                                currentChar[0] = '\t';
                                i++;
                                break;
                            case 't': //backspace
                                currentChar[0] = '\b';
                                i++;
                                break;
                            case '>': //greater than
                                currentChar[0] = '>';
                                i++;
                                break;
                            case 'q': //single quote
                                currentChar[0] = '\'';
                                i++;
                                break;
                            case 'Q': //backquote
                                currentChar[0] = '`';
                                i++;
                                break;
                            case '\\': //backslash
                                currentChar[0] = '\\';
                                i++;
                                break;
                            default:
                                //probably a sequence that doesn't need to be unescaped
                                currentChar[0] = characterBefore;
                                // An unknown escape keeps both the backslash and the following
                                // char, and i++ consumes that char here, unlike UnescapeMifBytes,
                                // which leaves the char for the next iteration.
                                currentChar[1] = charAfter;
                                i++;
                                break;
                        }

                        // For these font families, each char from the escape is cast to one byte
                        // and decoded on its own with FrameBytesToUnicodeString for activeFont.
                        if (FrameRomanMap.IsSymbolFont(activeFont) || FrameRomanMap.IsZapfDingbatsFont(activeFont))
                        {
                            byte[] localBytes = new byte[1];
                            localBytes[0] = (byte)currentChar[0];

                            characterConvert = CharacterSet.FrameBytesToUnicodeString(localBytes, activeFont);
                            strBldr.Append(characterConvert);

                            if (currentChar[1] != 0)
                            {
                                localBytes[0] = (byte)currentChar[1];

                                characterConvert = CharacterSet.FrameBytesToUnicodeString(localBytes, activeFont);
                                strBldr.Append(characterConvert);
                            }

                        }
                        else
                        {
                            // FontInfo decides whether a font outside the two named families still
                            // has a Symbol charset.
                            FontInfo currentFontInfo = FontInfo.GetFontInfo(activeFont);
                            //Check to see if the Character Set for this font is Symbol or Default
                            if (currentFontInfo.CharSet == FontInfo.FontCharSet.Symbol)
                            {
                                //In this case we need to step everything up into the Symbol Only Unicode Private Use Area by adding 0xF000 to our character offset
                                int convertChar = System.Convert.ToInt32(currentChar[0]);
                                // E.g. an escaped '>' (0x3E) is appended as 0xF000 + 0x3E =
                                // U+F03E.
                                int result = 0xF000 + convertChar;
                                strBldr.Append(System.Convert.ToChar(result));

                                if (currentChar[1] != '\0')
                                {
                                    convertChar = System.Convert.ToInt32(currentChar[1]);
                                    result = 0xF000 + convertChar;
                                    strBldr.Append(System.Convert.ToChar(result));
                                }
                            }
                            else
                            {
                                // For ordinary fonts, each escaped char is cast to one byte and
                                // decoded through FrameRoman for the font.
                                byte[] localBytes = new byte[1];
                                localBytes[0] = (byte)currentChar[0];

                                characterConvert = CharacterSet.FrameBytesToUnicodeString(localBytes, activeFont);
                                strBldr.Append(characterConvert);

                                if (currentChar[1] != 0)
                                {
                                    localBytes[0] = (byte)currentChar[1];

                                    characterConvert = CharacterSet.FrameBytesToUnicodeString(localBytes, activeFont);
                                    strBldr.Append(characterConvert);
                                }
                            }
                        }
                    }
                }
                else
                {

                    //Add in some additional remapping for Symbol fonts
                    if (FrameRomanMap.IsSymbolFont(activeFont) || FrameRomanMap.IsZapfDingbatsFont(activeFont))
                    {
                        byte[] tempArray;
                        // Gets the UTF-16LE bytes of the char; a zero high byte means the code
                        // unit is in 0x00–0xFF and fits in one FrameRoman byte.
                        tempArray = Encoding.Unicode.GetBytes(characterBefore.ToString());

                        if (tempArray[1] == 0)
                        {
                            byte[] k = new byte[1];

                            k[0] = tempArray[0];
                            // Decodes the low byte again through FrameRoman for the font, so 'A'
                            // (0x41) becomes whatever that decoding gives for byte 0x41.
                            characterConvert = CharacterSet.FrameBytesToUnicodeString(k, activeFont);
                            strBldr.Append(characterConvert);
                        }
                        else
                        {
                            // Keeps code units above 0xFF only if FrameRomanMap lists them as
                            // special; any other such char becomes '?'.
                            if (FrameRomanMap.IsSpecialChar(characterBefore))
                            {
                                strBldr.Append(characterBefore);
                            }
                            else
                            {
                                strBldr.Append("?");
                            }
                        }
                    }
                    else
                    {
                        FontInfo currentFontInfo = FontInfo.GetFontInfo(activeFont);
                        //Check to see if the Character Set for this font is Symbol or Default
                        if (currentFontInfo.CharSet == FontInfo.FontCharSet.Symbol)
                        {
                            //Symbol Only fonts don't really translate well into UTF8 - Need to use the Private Use area of Unicode to map these characters.
                            int characterInt = Convert.ToInt32(characterBefore);

                            // Accepts chars already in the Symbol private use block U+F000–U+F0FF
                            // and chars in 0x00–0xFF.
                            if (0xF000 <= characterInt && characterInt <= 0xF0FF || (0<= characterInt && characterInt <= 0xFF))
                            {
                              
                                int key;
                                // E.g. 'A' (0x41) becomes 0x41 + 0xF000 = U+F041, while U+F041
                                // itself is appended unchanged, so running the mapping twice gives
                                // the same result.
                                if (0xFF >= characterInt)
                                {
                                    key = characterInt + 0xF000;
                                }
                                else
                                {
                                    key = characterInt;
                                }

                                System.Char value = Convert.ToChar(key);

                                strBldr.Append(value);
                            }
                                
                            else{
                                // If the character cannot be verified, append a default character
                                strBldr.Append("?");
                            }
                        }
                        else
                        {
                            // Fonts with any other charset keep unescaped chars exactly as read.
                            strBldr.Append(characterBefore);
                        }
                    }
                }
            }
            // Returns a copy, because the builder itself is reused by the next call on this
            // thread.
            return strBldr.ToString();
        }
        
        /// <summary>
        /// Runs the full MIF decoding path: escapes are resolved on the raw bytes first, and the
        /// result is then decoded per encoding and font. If either step throws, the method logs the
        /// message of the exception and of each inner exception and returns string.Empty instead of
        /// throwing.
        /// </summary>
        internal static string MifBytesToUnicodeString(byte[] bytes, FrameEncoding encoding, FrameEncoding mifFileEncoding, string font, CombinedFontDefinition combinedFont)
        {
            string result = string.Empty;
            try
            {
                byte[] unescapedBytes = UnescapeMifBytes(bytes, encoding, mifFileEncoding);
                result = FrameBytesToUnicodeString(unescapedBytes, encoding, font, combinedFont);
            }
            catch (Exception ex)
            {
                do
                {
                    Log.Debug.Error(ex.Message);
                    ex = ex.InnerException;
                }
                while (ex != null);
            }
            return result;
        }

        /// <summary>
        /// Narrows each char to one byte, treating the string as already holding FrameRoman byte
        /// values. Chars in 0x00–0xFF are kept, e.g. U+00E9 → 0xE9. Higher chars trip a
        /// Debug.Assert, which fires only in debug builds, and are left out of the result, so the
        /// output can be shorter than the input.
        /// </summary>
        internal static byte[] GetFrameRomanBytes(string mifString)
        {

            char[] mifBytes = mifString.ToCharArray();

            //need to test each char value for values greater than FrameRoman
            //non-frame roman chars make the conversion break
            ArrayList byteList = new ArrayList();
            foreach (char mifChar in mifBytes)
            {
                if (mifChar >= 0 && mifChar <= 255)
                {
                    byte value = (byte)mifChar;
                    byteList.Add(value);
                }
                else
                {
                    Debug.Assert(false);
                }
            }

            byte[] mifBytesFrameRomanBytes = new byte[byteList.Count];
            for (int j = 0; j < byteList.Count; j++)
            {
                mifBytesFrameRomanBytes[j] = (byte)byteList[j];
            }

            return mifBytesFrameRomanBytes;
        }

        /// <summary>
        /// Shorthand for FrameRoman bytes with no combined font; UnescapeMifUnicode uses it to
        /// decode single bytes.
        /// </summary>
        internal static string FrameBytesToUnicodeString(byte[] bytes, string font)
        {
            return FrameBytesToUnicodeString(bytes, FrameEncoding.FrameRoman, font, null);
        }

        /// <summary>
        /// Decodes bytes that are already unescaped into a string. FrameRoman input is converted in
        /// one call through a FrameRoman encoding built from the font over Windows-1252. Every
        /// other encoding is decoded byte by byte in BytesToUnicodeChars, where the combined font's
        /// western family, or an empty string when there is none, chooses the fallback mode.
        /// </summary>
        internal static string FrameBytesToUnicodeString(byte[] bytes, FrameEncoding encoding, string font, CombinedFontDefinition combinedFont)
        {
            string result;

            byte[] mifBytes = bytes;
            char[] us = null;
            if (encoding == FrameEncoding.FrameRoman)
            {
                FrameRoman frameRoman = new SyveTia.Tools.FrameMaker.Encodings.FrameRoman(font, CharacterSet.GetSystemEncoding(encoding));
                //first, let the framerom table make corrections
                byte[] x = System.Text.Encoding.Convert(frameRoman, System.Text.Encoding.Unicode, mifBytes);

                //create a chars array that will map to the final string
                us = System.Text.Encoding.Unicode.GetChars(x);
            }
            else
            {
                // An empty western font turns off the empty-fallback retries in
                // BytesToUnicodeChars.
                string westernFont = string.Empty;
                if (combinedFont != null)
                {
                    westernFont = combinedFont.WesternFamily;
                }
                us = BytesToUnicodeChars(mifBytes, encoding, westernFont);
            }

            result = new string(us);

            // When the DebugFrameAdapter setting is exactly "true", the result is round-tripped
            // back to bytes as a check. Failures are only written to debug output and never change
            // the returned string.
            if (SyveTia.Common.Util.AppConfig.Get("DebugFrameAdapter") == "true")
            {
                try
                {
                    ProveStringConversion(bytes, result, font, encoding, combinedFont);
                }
                catch (Exception ex)
                {
                    do
                    {
                        Debug.Write(ex.Message);
                        ex = ex.InnerException;
                    }
                    while (ex != null);
                }
            }

            return result;
        }

        /// <summary>
        /// Re-encodes resultString with the same encoding and font, then walks the original and the
        /// re-encoded bytes with two cursors. Equal bytes advance both cursors. Differences listed
        /// in ProofMap and a few fixed byte pairs are tolerated. A differing original byte that is
        /// absent from ProofMap throws, and so do cursors that do not both reach their ends.
        /// </summary>
        private static void ProveStringConversion(
            byte[] bytes,
            string resultString,
            string font,
            FrameEncoding encoding,
            CombinedFontDefinition combinedFont)
        {
            byte[] u;
            if (encoding == FrameEncoding.FrameRoman)
            {
                FrameRoman frameRoman = new SyveTia.Tools.FrameMaker.Encodings.FrameRoman(font, CharacterSet.GetSystemEncoding(encoding));
                // Encoding.Unicode is UTF-16LE, so these are UTF-16 bytes that are then converted
                // back through FrameRoman.
                byte[] utf8Bytes = System.Text.Encoding.Unicode.GetBytes(resultString);
                u = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, frameRoman, utf8Bytes);
            }
            else
            {
                string westernFont = string.Empty;
                if (combinedFont != null)
                {
                    westernFont = combinedFont.WesternFamily;
                }
                u = UnicodeCharsToBytes(resultString.ToCharArray(), encoding, westernFont);
            }

            int iFB = 0;
            int iUB = 0;
            // The loop stops when either side runs out, and the length check after it catches
            // outputs of different lengths.
            while (iFB < bytes.Length && iUB < u.Length)
            {
                byte chFB = bytes[iFB];
                byte chUB = u[iUB];
                bool lastCharacter = iFB + 1 == bytes.Length;
                if (chFB != chUB)
                {
                    //Check for specific ligature sequence
                    bool isLigature = !lastCharacter
                        && chFB == 0x82
                        && chUB == 0x81
                        && bytes[iFB + 1] == 0xFB
                        && u[iFB + 1] == 0x45;
                    // Skips the pair as a whole: original 0x82 then 0xFB against re-encoded 0x81
                    // with 0x45 at the original's next index. Both cursors advance here and again
                    // at the end of the loop.
                    if (isLigature)
                    {
                        iFB++;
                        iUB++;
                    }
                    else if (Encodings.FrameRomanMap.ProofMap.ContainsKey(chFB))
                    {
                        // ProofMap lists, for an original byte, the re-encoded bytes accepted as
                        // equivalent, and a listed match needs no action.
                        if (Encodings.FrameRomanMap.ProofMap[chFB].Contains(chUB))
                        {
                        }
                        else if ((chFB == 0xD5 || chFB == 0xD2 || chFB == 0xD3) && (chUB == 0xA1))
                        {
                            // For these three original bytes against 0xA1, only the re-encoded
                            // cursor takes an extra step, so the re-encoded side consumes two
                            // bytes for one original byte.
                            iUB++;
                        }
                        else if ((chFB == 0xD1) && (chUB == 0x3F))
                        {
                            //ignore - special mif char
                        }
                        else if ((chFB == 0xA9) && (chUB == 0x63))
                        {
                            //ignore
                        }
                        else
                        {
                            // Other differences for a byte in ProofMap only assert in debug
                            // builds, and the walk continues.
                            Debug.Assert(false);
                        }
                    }
                    else
                    {
                        // throw exception if we happened across a character that we don't have info for
                        throw new Exception(
                            string.Format("Mismatch reverse string map: {0}", resultString));
                    }
                }
                // Both cursors advance after every comparison, including tolerated mismatches.
                iFB++;
                iUB++;
            }

            // Succeeds only when both sides were consumed exactly; e.g. 5 original bytes against 6
            // re-encoded bytes throws below.
            if (iFB == bytes.Length && iUB == u.Length)
            {
                //string likely encoded successfully
            }
            else
            {
                throw new Exception(
                    string.Format("Mismatch reverse string map: {0}", resultString));

            }
        }

        /// <summary>
        /// Decodes multibyte-encoded bytes one character at a time so that lead/trail pairs, lone
        /// bytes and FrameRoman special bytes can each be handled separately. With a western font,
        /// unmappable pairs decode to nothing and are retried byte by byte through FrameRoman for
        /// that font. Without one, the file encoding's normal fallback applies, and special bytes
        /// are looked up in FrameRomanMap.
        /// </summary>
        private static char[] BytesToUnicodeChars(byte[] bytes, FrameEncoding encoding, string westernFont)
        {
            // ThreadStatic, but make sure to clear the contents for each call!
            List<char> us = GetCharBuffer();
            System.Text.Encoding frameEnc = CharacterSet.GetSystemEncoding(FrameEncoding.FrameRoman);
            SyveTia.Tools.FrameMaker.Encodings.FrameRoman specialCharEnc = new SyveTia.Tools.FrameMaker.Encodings.FrameRoman(westernFont, frameEnc);
            try
            {
                us.Clear();

                System.Text.Encoding fileEnc = CharacterSet.GetSystemEncoding(encoding);
                System.Text.Encoding fileEncWithEmptyFallback;
                // Only a non-empty western font turns on empty-fallback decoding. westernFont must
                // not be null, because its Length is read.
                if (westernFont.Length > 0)
                {
                    fileEncWithEmptyFallback = CharacterSet.GetSystemEncodingWithEmptyFallback(encoding);
                }
                else
                {
                    fileEncWithEmptyFallback = null;
                }

                // One-byte and two-byte input arrays, overwritten on each iteration.
                byte[] b = new byte[1];
                byte[] l = new byte[2];

                //now go through all the bytes and convert each one
                for (int i = 0; i < bytes.Length; i++)
                {
                    bool convertSingleByte = false;
                    bool lastCharacter = (i + 1) == bytes.Length;

                    // The last byte is never taken as a lead byte, since it has no trail byte.
                    // E.g. for GB2312 input 0xB0 0xA1 0x41, 0xB0 starts a pair and 0x41 is decoded
                    // alone.
                    if (!lastCharacter && IsWideByteLeader(bytes[i], encoding))
                    {
                        l[0] = bytes[i];
                        l[1] = bytes[i + 1];

                        byte[] converted;
                        if (fileEncWithEmptyFallback != null)
                        {
                            converted = Encoding.Convert(fileEncWithEmptyFallback, Encoding.Unicode, l);
                        }
                        else
                        {
                            converted = Encoding.Convert(fileEnc, Encoding.Unicode, l);
                        }

                        // Zero chars means the pair had no mapping under the empty fallback. The
                        // lead byte is then decoded alone, and its trail byte gets its own
                        // iteration.
                        if (converted.Length > 0)
                        {
                            us.AddRange(System.Text.Encoding.Unicode.GetChars(converted));
                            // Skips the trail byte that was decoded together with the lead.
                            i++;
                        }
                        else
                        {
                            convertSingleByte = true;
                        }
                    }
                    else
                    {
                        convertSingleByte = true;
                    }

                    if (convertSingleByte)
                    {
                        b[0] = bytes[i];

                        //check for the final char with no second byte
                        byte[] converted;
                        // The final byte, and every single byte when a western font is set, go
                        // through FrameRoman for the western font rather than the file encoding.
                        if (lastCharacter || fileEncWithEmptyFallback != null)
                        {
                            converted = Encoding.Convert(specialCharEnc, Encoding.Unicode, b);
                        }
                        else
                        {
                            if (FrameRomanMap.IsSpecialByte(b[0]))
                            {
                                // Without a western font, FrameRoman special bytes map straight to
                                // their chars and skip decoding.
                                char c = FrameRomanMap.GetSpecialCharacter(b[0]); 
                                us.Add(c);
                                converted = null;
                                continue;
                            }

                            converted = Encoding.Convert(fileEnc, Encoding.Unicode, b);
                        }

                        // converted == 0 if no matching mapping
                        if (converted != null && converted.Length != 0)
                        {
                            // Bytes with no mapping add nothing, so the output may have fewer
                            // chars than there were single bytes.
                            us.AddRange(System.Text.Encoding.Unicode.GetChars(converted));
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                do
                {
                    // Logs the message of the exception and of each inner exception; the chars
                    // decoded before the failure are still returned.
                    Log.User.Error(ex.Message);
                    ex = ex.InnerException;
                }
                while (ex != null);
            }

            // ToArray makes a copy, so the returned chars survive the Clear in the next call.
            return us.ToArray();
        }

        /// <summary>
        /// Reverses BytesToUnicodeChars for ProveStringConversion by encoding each UTF-16 code unit
        /// on its own. FrameRomanMap special chars go through FrameRoman for the western font, and
        /// other chars go through the file encoding. With a western font, any char that encodes to
        /// nothing is retried through FrameRoman, and results of zero bytes are dropped.
        /// </summary>
        private static byte[] UnicodeCharsToBytes(char[] chars, FrameEncoding encoding, string westernFont)
        {
            List<byte> bytesList;
            System.Text.Encoding fileEnc = CharacterSet.GetSystemEncoding(encoding);
            System.Text.Encoding fileDecEncWithEmptyFallback;
            if (westernFont.Length > 0)
            {
                fileDecEncWithEmptyFallback = CharacterSet.GetSystemEncodingWithEmptyFallback(encoding);
            }
            else
            {
                fileDecEncWithEmptyFallback = null;
            }

            // The capacity is only a size hint from the byte count of the whole array; the list
            // grows if the per-char path yields more.
            bytesList = new List<byte>(fileEnc.GetByteCount(chars));
            System.Text.Encoding specialCharEnc = new FrameRoman(westernFont, CharacterSet.GetSystemEncoding(FrameEncoding.FrameRoman));

            for (int i = 0; i < chars.Length; ++i)
            {
                byte[] converted;
                // Encodes one char only, so a surrogate pair is converted as two separate code
                // units.
                byte[] utfSurrogatePair = System.Text.Encoding.Unicode.GetBytes(chars, i, 1);
                if (FrameRomanMap.IsSpecialChar(chars[i]))
                {
                    converted = Encoding.Convert(Encoding.Unicode, specialCharEnc, utfSurrogatePair);
                }
                else
                {
                    if (fileDecEncWithEmptyFallback != null)
                    {
                        converted = Encoding.Convert(Encoding.Unicode, fileDecEncWithEmptyFallback, utfSurrogatePair);
                        // Empty output marks a char that the file encoding cannot represent.
                        if (converted.Length == 0)
                        {
                            converted = Encoding.Convert(Encoding.Unicode, specialCharEnc, utfSurrogatePair);
                        }
                    }
                    else
                    {
                        char c = chars[i];
                        if (FrameRomanMap.IsSpecialChar(c))
                        {
                            converted = new byte[1];
                            converted[0] = FrameRomanMap.GetSpecialByte(c);
                        }
                        else
                        {
                            converted = Encoding.Convert(Encoding.Unicode, fileEnc, utfSurrogatePair);
                        }
                    }
                }

                if (converted.Length != 0)
                {
                    bytesList.AddRange(converted);
                }
            }

            return bytesList.ToArray();
        }

        /// <summary>
        /// Tells whether a byte starts a two-byte character in the given encoding. BIG5, GB2312 and
        /// KSC5601 use lead bytes 0x81–0xFE, while ShiftJIS uses 0x81–0xA0 and 0xE0–0xEF. So 0xA5
        /// is a lead byte for BIG5 but a single byte for ShiftJIS. FrameRoman and any other
        /// encoding have no lead bytes.
        /// </summary>
        internal static bool IsWideByteLeader(int byteValue, FrameEncoding encoding)
        {
            bool result = false;

            switch (encoding)
            {
                case FrameEncoding.BIG5:
                    {
                        if (byteValue >= 0x81 && byteValue <= 0xFE)
                        {
                            result = true;
                        }
                    }
                    break;
                case FrameEncoding.GB2312:
                    {
                        if (byteValue >= 0x81 && byteValue <= 0xFE)
                        {
                            result = true;
                        }
                    }
                    break;
                case FrameEncoding.KSC5601:
                    {
                        if (byteValue >= 0x81 && byteValue <= 0xFE)
                        {
                            result = true;
                        }
                    }
                    break;
                case FrameEncoding.ShiftJIS:
                    {
                        if ((byteValue >= 0x81 && byteValue <= 0xA0) || (byteValue >= 0xE0 && byteValue <= 0xEF))
                        {
                            result = true;
                        }
                    }
                    break;
            }

            return result;
        }

    }
}
