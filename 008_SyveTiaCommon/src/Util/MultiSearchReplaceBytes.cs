using System;
using System.Collections.Generic;
using System.IO;
using SyveTia.Common.Streams;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Replaces many byte sequences in one pass over a file; where several match at the same
	/// place the longest wins.
	/// </summary>
	public class MultiSearchReplaceBytes
	{
		private List<SearchReplaceBytesEntry> mEntries = new List<SearchReplaceBytesEntry>();

		public void Add(SearchReplaceBytesEntry entry)
		{
			mEntries.Add(entry);
		}

		public void Clear()
		{
			mEntries.Clear();
		}

		/// <summary>
		/// Copies inputFilePath to outputFilePath, bufferSize bytes at a time, replacing every
		/// entry's match with its replacement.
		/// </summary>
		public void ReplaceAllInFile(int bufferSize, string inputFilePath, string outputFilePath)
		{
			Dictionary<byte[], byte[]> searchReplaceBytes = new Dictionary<byte[], byte[]>();
			foreach (SearchReplaceBytesEntry entry in mEntries)
			{
				searchReplaceBytes.Add(entry.Match, entry.Replacement);
			}

			using (FileStream input = LongPathIO.OpenFile(inputFilePath, FileMode.Open, FileAccess.Read))
			{
				using (Stream output = new ReplaceBytesStream(LongPathIO.OpenFile(outputFilePath, FileMode.Create, FileAccess.Write), searchReplaceBytes))
				{
					byte[] buffer = new byte[bufferSize];
					int read;
					while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, read);
					}
				}
			}
		}
	}
}
