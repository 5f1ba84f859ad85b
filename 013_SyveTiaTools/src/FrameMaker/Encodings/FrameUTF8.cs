namespace SyveTia.Tools.FrameMaker.Encodings
{
	/// <summary>
	/// The form in which UTF-8 text travels through the FDK bridge: the UTF-8 byte order mark, the
	/// UTF-8 bytes and a terminating zero byte (the bridge reads the bytes as a C string).
	/// </summary>
	internal static class FrameUTF8
	{
		private static readonly byte[] smTag = { 0xEF, 0xBB, 0xBF };

		/// <summary>
		/// Returns the plain UTF-8 bytes of tagged bytes: the tag and anything from the first zero
		/// byte on are dropped. Untagged bytes are taken as plain UTF-8.
		/// </summary>
		internal static byte[] GetUTF8Bytes(byte[] taggedBytes)
		{
			int start = 0;
			if (taggedBytes.Length >= smTag.Length && taggedBytes[0] == smTag[0] && taggedBytes[1] == smTag[1] && taggedBytes[2] == smTag[2])
			{
				start = smTag.Length;
			}
			int end = System.Array.IndexOf(taggedBytes, (byte)0, start);
			if (end < 0)
			{
				end = taggedBytes.Length;
			}
			byte[] result = new byte[end - start];
			System.Array.Copy(taggedBytes, start, result, 0, result.Length);
			return result;
		}

		/// <summary>
		/// Returns the tagged, zero-terminated form of plain UTF-8 bytes.
		/// </summary>
		internal static byte[] SetUTF8Bytes(byte[] utf8Bytes)
		{
			byte[] result = new byte[smTag.Length + utf8Bytes.Length + 1];
			smTag.CopyTo(result, 0);
			utf8Bytes.CopyTo(result, smTag.Length);
			return result;
		}
	}
}
