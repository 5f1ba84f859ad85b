using System;
using System.Collections.Generic;
using System.Text;

namespace SyveTia.Common.Util
{
	/// <summary>
	/// Pairs a string to find with the string that replaces it.
	/// </summary>
	public class SearchReplaceStringsEntry
	{
		public SearchReplaceStringsEntry(string match, string replacement)
		{
			mMatch = match;
			mReplacement = replacement;
		}
		public string Match
		{
			get { return mMatch; }
		}
		public string Replacement
		{
			get { return mReplacement; }
		}
		private string mMatch;
		private string mReplacement;
	}

	/// <summary>
	/// Replaces many strings in one pass from left to right. Where several entries match at the
	/// same place the longest wins; replaced text is not searched again. Entries with an empty
	/// match are ignored, and a later entry for the same match replaces an earlier one.
	/// </summary>
	public class MultiSearchReplaceStrings
	{
		/// <summary>
		/// Receives the text no entry matched and each replacement, in input order.
		/// </summary>
		public interface IReplaceStrategy
		{
			void Passthrough(string passthrough);
			void Replace(string replacement);
		}

		private class BuilderStrategy : IReplaceStrategy
		{
			public readonly StringBuilder Builder = new StringBuilder();

			public void Passthrough(string passthrough)
			{
				Builder.Append(passthrough);
			}

			public void Replace(string replacement)
			{
				Builder.Append(replacement);
			}
		}

		// Entries grouped by their first character, longest match first.
		private Dictionary<char, List<SearchReplaceStringsEntry>> mEntries = new Dictionary<char, List<SearchReplaceStringsEntry>>();

		public void Add(SearchReplaceStringsEntry entry)
		{
			if (string.IsNullOrEmpty(entry.Match))
			{
				return;
			}

			List<SearchReplaceStringsEntry> list;
			if (!mEntries.TryGetValue(entry.Match[0], out list))
			{
				list = new List<SearchReplaceStringsEntry>();
				mEntries.Add(entry.Match[0], list);
			}

			list.RemoveAll(delegate(SearchReplaceStringsEntry existing) { return existing.Match == entry.Match; });
			int index = 0;
			while (index < list.Count && list[index].Match.Length >= entry.Match.Length)
			{
				++index;
			}
			list.Insert(index, entry);
		}

		public void Clear()
		{
			mEntries.Clear();
		}

		public string ReplaceAll(string input)
		{
			BuilderStrategy strategy = new BuilderStrategy();
			ReplaceAll(strategy, input);
			return strategy.Builder.ToString();
		}

		public void ReplaceAll(IReplaceStrategy strategy, string input)
		{
			int passthroughStart = 0;
			int position = 0;
			while (position < input.Length)
			{
				SearchReplaceStringsEntry found = null;
				List<SearchReplaceStringsEntry> list;
				if (mEntries.TryGetValue(input[position], out list))
				{
					foreach (SearchReplaceStringsEntry entry in list)
					{
						if (string.CompareOrdinal(input, position, entry.Match, 0, entry.Match.Length) == 0)
						{
							found = entry;
							break;
						}
					}
				}

				if (found == null)
				{
					++position;
					continue;
				}

				if (position > passthroughStart)
				{
					strategy.Passthrough(input.Substring(passthroughStart, position - passthroughStart));
				}
				strategy.Replace(found.Replacement);
				position += found.Match.Length;
				passthroughStart = position;
			}

			if (input.Length > passthroughStart)
			{
				strategy.Passthrough(input.Substring(passthroughStart));
			}
		}
	}
}
