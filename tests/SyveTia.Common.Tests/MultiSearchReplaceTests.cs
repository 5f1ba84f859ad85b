/*
 * Checks MultiSearchReplaceStrings on a string and MultiSearchReplaceBytes on a file. Both replace
 * several search texts in a single pass.
 */
using System.IO;
using System.Text;
using SyveTia.Common.Util;
using Xunit;

namespace SyveTia.Common.Tests
{
	public class MultiSearchReplaceTests
	{
		[Fact]
		public void StringsAreReplacedInOnePassLongestFirst()
		{
			MultiSearchReplaceStrings replacer = new MultiSearchReplaceStrings();
			replacer.Add(new SearchReplaceStringsEntry("&lt;", "<"));
			replacer.Add(new SearchReplaceStringsEntry("&amp;", "&"));
			replacer.Add(new SearchReplaceStringsEntry("a", "b"));
			// Where two entries start at the same place, the longer wins: "ab" becomes X, not
			// "bb", while a lone "a" still becomes b.
			replacer.Add(new SearchReplaceStringsEntry("ab", "X"));

			// "&amp;lt;" gives "&lt;": replaced text is not searched again.
			Assert.Equal("&lt; < X b", replacer.ReplaceAll("&amp;lt; &lt; ab a"));
		}

		[Fact]
		public void BytesAreReplacedAcrossBufferBoundaries()
		{
			string input = Path.GetTempFileName();
			string output = Path.GetTempFileName();
			try
			{
				File.WriteAllText(input, "<br /> and <hr />, nothing else />", Encoding.ASCII);
				MultiSearchReplaceBytes replacer = new MultiSearchReplaceBytes();
				replacer.Add(new SearchReplaceBytesEntry(Encoding.ASCII.GetBytes(" />"), Encoding.ASCII.GetBytes(">")));
				replacer.Add(new SearchReplaceBytesEntry(Encoding.ASCII.GetBytes("<hr"), Encoding.ASCII.GetBytes("<HR")));

				// A 2-byte buffer splits every match over several reads.
				replacer.ReplaceAllInFile(2, input, output);

				// " />" is replaced three times, including at the very end, and "<hr" once, with
				// no match lost where a buffer ends.
				Assert.Equal("<br> and <HR>, nothing else>", File.ReadAllText(output, Encoding.ASCII));
			}
			finally
			{
				File.Delete(input);
				File.Delete(output);
			}
		}
	}
}
