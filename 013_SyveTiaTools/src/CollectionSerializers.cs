using System;
using System.Text;
using System.Collections;

namespace SyveTia.Tools
{
    public class CollectionSerializers
    {
		// delimiters used when serializing pairs of strings (like dictionary entries or property bags)
		public const string EntryDelimiter = "\nE\n"; // delimiter used between property/value pairs
		public const string PairDelimiter = "\nP\n"; // delimiter used between property(key) and value
		public const string NewlineDelimiter = "\nN\n"; // used when a newline (\n) is included as part of the property name or value
		
		public const string vbCrLf = "\r\n";
		public const string vbLf = "\n";
		

		// decodes a string into pairs to use as dictionary entries or properties
		public static void PairsStringToDictionary(string ParamString, IDictionary ParamDictionary)
		{
			int nStart = 0;
			int nEntryPos = IndexOfDelimiter(ParamString, EntryDelimiter, nStart);
			
			// Only entries that end with EntryDelimiter are read; an empty string gives no
			// entries, and any trailing text with no closing delimiter is ignored.
			while (nEntryPos != -1)
			{
				// The search starts at the current entry, so the first PairDelimiter after nStart
				// splits that entry into key and value.
				int nPairPos = IndexOfDelimiter(ParamString, PairDelimiter, nStart);
				int nValueStart = nPairPos + PairDelimiter.Length;
				
				string strPropertyName = ParamString.Substring(nStart, nPairPos - nStart);
				string strPropertyValue = ParamString.Substring(nValueStart, nEntryPos - nValueStart);
				
				// convert the new newline delimiter string back to \n
				string strTmpPropertyName = strPropertyName.Replace(NewlineDelimiter, "\n");
				string strTmpPropertyValue = strPropertyValue.Replace(NewlineDelimiter, "\n");
				
				// If a key repeats, the later entry overwrites the earlier one.
				ParamDictionary[strTmpPropertyName] = strTmpPropertyValue;
					
				nStart = nEntryPos + EntryDelimiter.Length;
				nEntryPos = IndexOfDelimiter(ParamString, EntryDelimiter, nStart);
			}
		}
		
		// finds Delimiter from Start, reading each newline-led token whole so escaped newlines are never split
		private static int IndexOfDelimiter(string ParamString, string Delimiter, int Start)
		{
			int nPos = Start;
			while (nPos < ParamString.Length)
			{
				if (ParamString[nPos] != '\n')
				{
					nPos++;
					continue;
				}
				if (string.CompareOrdinal(ParamString, nPos, Delimiter, 0, Delimiter.Length) == 0)
					return nPos;
				nPos += Delimiter.Length;
			}
			return -1;
		}
		
		public static string DictionaryToPairsString(IDictionary ParamDictionary)
		{
			StringBuilder strDictionary = new StringBuilder();
			
			IDictionaryEnumerator itEnum = ParamDictionary.GetEnumerator();
			
			itEnum.Reset();
			while (itEnum.MoveNext())
			{
				// Every newline is escaped, and the decoder reads each escape as a whole token, so
				// a key or value never yields a delimiter. For example, "x\ny" becomes "x\nN\ny".
				string strKey = (itEnum.Key as string).Replace("\n", NewlineDelimiter);
				string strValue = (itEnum.Value as string).Replace("\n", NewlineDelimiter);
				// Every entry, including the last, ends with EntryDelimiter because the decoder
				// depends on it.
				strDictionary.AppendFormat("{0}{1}{2}{3}", strKey, PairDelimiter, strValue, EntryDelimiter);
			}
			
			return strDictionary.ToString();
		}
    }
}
