/*
 * Builds short identifier strings that are safe in URLs and file names. GenerateID folds a 16-byte
 * Guid into 8 bytes, and GenerateStrongID draws 8 bytes from a cryptographic random generator.
 * Both encode the bytes as Base64, swap '/' and '+' for '_' and '-', and drop the padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SyveTia.Publish.Core.Project
{
	/// <summary>
	/// Helper methods for generating identifiers.
	/// </summary>
	sealed class Utilities
	{
		/// <summary>
		/// Each thread gets its own buffer, so concurrent callers never share one; Buffer creates
		/// it lazily on each thread.
		/// </summary>
		[ThreadStatic]
		private static StringBuilder smBuffer;

		private static StringBuilder Buffer
		{
			get
			{
				if (smBuffer == null)
				{
					smBuffer = new StringBuilder();
				}
				return smBuffer;
			}
		}

		private Utilities()
		{
		}

		internal static string GenerateID()
		{
			Guid guid = Guid.Empty;
			while (guid == Guid.Empty)
			{
				guid = Guid.NewGuid();
			}
			byte[] guidBytes = guid.ToByteArray();
			int count = guidBytes.Length / 2;
			byte[] bytes = new byte[count];
			for (int i = 0; i < count; i++)
			{
				// Adjacent bytes are XORed together, so bytes 0 and 1 become byte 0, and so on for
				// 8 bytes.
				bytes[i] = (byte)(guidBytes[i * 2] ^ guidBytes[i * 2 + 1]);
			}
			StringBuilder buffer = Buffer;
			buffer.Length = 0;
			buffer.Append(Convert.ToBase64String(bytes, Base64FormattingOptions.None));
			buffer.Replace('/', '_');
			buffer.Replace('+', '-');
			// 8 bytes encode to 12 Base64 characters with one '=', leaving 11 characters.
			buffer.Replace("=", string.Empty);
			return buffer.ToString();
		}

		internal static string GenerateStrongID()
		{
			RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
			byte[] bytes = new byte[8];
			provider.GetBytes(bytes);
			StringBuilder buffer = Buffer;
			buffer.Length = 0;
			buffer.Append(Convert.ToBase64String(bytes, Base64FormattingOptions.None));
			buffer.Replace('/', '_');
			buffer.Replace('+', '-');
			buffer.Replace("=", string.Empty);
			return buffer.ToString();
		}
	}
}
