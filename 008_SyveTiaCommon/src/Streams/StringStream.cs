using System.IO;
using System.Text;

namespace SyveTia.Common.Streams
{
	/// <summary>
	/// A readable stream over a text in the given encoding.
	/// </summary>
	public class StringStream : MemoryStream
	{
		public StringStream(string text, Encoding encoding)
			: base(encoding.GetBytes(text ?? string.Empty), false)
		{
		}
	}
}
